using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneas : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void playGame()
    {
        SceneManager.LoadScene("game");
        SceneManager.UnloadSceneAsync("main");
        
    }
}
