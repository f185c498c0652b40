/*
 * Polls the particle system every half second once enabled, and when no particle is left alive it
 * deactivates or destroys the whole object and ends the coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        // Started by name each time the object is enabled, so a reused object gets a fresh check.
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive ()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            // Passing true also counts child particle systems.
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                    break;
                }
                else
                {
                    GameObject.Destroy(this.gameObject);
                    break;
                }
            }
        }
    }

}
