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
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
