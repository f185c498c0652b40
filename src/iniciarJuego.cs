using UnityEngine;

/// <summary>
/// Attaching this adds no behaviour; Start and Update are empty.
/// </summary>
public class iniciarJuego : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
