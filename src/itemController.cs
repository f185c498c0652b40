using UnityEngine;

/// <summary>
/// playerOwner is rewritten by whichever player touches the item.
/// </summary>
public class itemController : MonoBehaviour
{
    //El identificador del item
    public string id;
    // Variable que dice si se usa como cofre
    public bool isCofre;
    //Variable que almacena el Rigibody del elemento
    private Rigidbody rigidbody;
    //Variable que guarda el id del jugador a que pertenece el item
    public int playerOwner;
    // Start is called before the first frame update
    void Start()
    {
        //Guarda en la variable el Rigyboy
        rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /*En caso de caerse el elemento al mapa
      este elimina la gravedad que esta afectandolo
      y evitar que se caiga del mapa*/
    void OnTriggerEnter(Collider other)
    {
        // Destroying the Rigidbody ends all physics motion for the item. The other object must be
        // named exactly "Terreno".
        if (other != null && other.name =="Terreno")
        {
            Destroy(rigidbody);
        }
    }
}
