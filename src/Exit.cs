/*
 * Exposes close, which quits the player; the Unity editor ignores Application.Quit.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
    public void close()
    {
        Application.Quit();
    }
}
