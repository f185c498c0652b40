using UnityEngine;

public class swapTexture : MonoBehaviour
{
    public Texture[] textures;
    public int currentTexture = 0;

    // Update is called once per frame
    void Update()
    {
        
    }
}
