using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
public class PlayVideo : MonoBehaviour
{

    [SerializeField]
    GameObject game, video;
    [SerializeField]
    VideoPlayer v;

    [SerializeField]
    GameObject canvas;

    // Start is called before the first frame update
    void Start()
    {
        v.Play();
        video.SetActive(true);
        game.SetActive(false);
        canvas.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (video.activeSelf && !v.isPlaying)
        {
            video.SetActive(false);
            game.SetActive(true);
            canvas.SetActive(true);
        }
    }
}
