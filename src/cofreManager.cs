using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chest for one player. It accepts only items whose playerOwner matches, parks them on the
/// platform, and advances the tombstone at each count in limites.
/// </summary>
public class cofreManager : MonoBehaviour
{
    [SerializeField] private float pos = -0.5f; // Posicion en y inicial de Items, en primer spawn 0;
    [SerializeField] private int playerOwner;
    [SerializeField] List<GameObject> cofre;
    [SerializeField] int[] limites;
    [SerializeField] GameObject plataform;
    [SerializeField] Texture[] textures;
    [SerializeField] int currentTexture = 0;
    [SerializeField] GameObject lapida;
    [SerializeField] GameObject party;
    [SerializeField] GameObject _DEVI;
    [SerializeField] int i;
    [SerializeField] GameObject[] particulas;
    // Start is called before the first frame update
    void Start()
    {
        cofre = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        //Pregunta si es item y si el item es del mismo dueño
        if (other.GetComponent<itemController>() != null && other.GetComponent<itemController>().playerOwner== playerOwner)
        {
            //Ahora el item es cofre
            other.GetComponent<itemController>().isCofre = true;
            //Se añade a la lista
            cofre.Add(other.gameObject);
            //Se pasa a la plataforma
            if (other.GetComponent<Rigidbody>() != null)
                other.GetComponent<Rigidbody>().useGravity = false;

            // Gravity off (an item that has landed has no Rigidbody left) and reparented, so the
            // item rides the platform.
            other.transform.SetParent(plataform.transform);
            other.transform.Rotate(new Vector3(45,0,0));
            other.transform.position = plataform.transform.position;

            //Pregunta si tiene el limite
            if (cofre.Count == limites[2])
            {
                lapida.GetComponent<MeshRenderer>().material.mainTexture = textures[currentTexture];
                // The final stage uses particulas[2], brings the creature 3 s later and freezes
                // both players; Restart follows 10 s after.
                GameObject particula = Instantiate(particulas[2], party.transform.position, Quaternion.identity);
                Invoke("invokeDevi", 3);
                finish(particula);
                currentTexture++;
            }
            else if(cofre.Count == limites[1])
            {
                lapida.GetComponent<MeshRenderer>().material.mainTexture = textures[currentTexture];
                GameObject particula = Instantiate(particulas[1], party.transform.position, Quaternion.identity);
                particula.transform.SetParent(party.transform);
                // Rotated after parenting, so the new particles tilt with party.
                party.transform.Rotate(new Vector3(-90, 0, 0));
                particula.transform.localScale *=2;
                currentTexture++;
            }
            else if (cofre.Count == limites[0])
            {
                lapida.GetComponent<MeshRenderer>().material.mainTexture = textures[currentTexture];
                GameObject particula = Instantiate(particulas[0], party.transform.position,Quaternion.identity);
                particula.transform.SetParent(party.transform);
                party.transform.Rotate(new Vector3(-90, 0,0));
                particula.transform.localScale *= 2;
                currentTexture++;
            }
        }
    }

    /// <summary>
    /// Invoke finds this by name, so the string must match.
    /// </summary>
    void invokeDevi()
    {
        GameObject devi = Instantiate(_DEVI, party.transform.position,Quaternion.identity);
        devi.transform.SetParent(party.transform);
    }
    void finish(GameObject particula)
    {
        // Each tag must exist on an object holding that controller. Depth 2 draws the main camera
        // over lower-depth cameras.
        GameObject.FindGameObjectWithTag("Player1").GetComponent<player1Controller>().freeze=true;
        GameObject.FindGameObjectWithTag("Player2").GetComponent<player2Controller>().freeze=true;
        GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>().depth = 2;
        particula.transform.SetParent(party.transform);
        party.transform.Rotate(new Vector3(-90, 0, 0));
        particula.transform.localScale*=1.5f;
        Invoke("Restart",10);
    }
    void Restart()
    {
        SceneManager.LoadScene("main");
        SceneManager.UnloadSceneAsync("game");
    }
}
