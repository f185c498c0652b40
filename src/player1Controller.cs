using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves one player with its own keys and carries up to three items in slots. Pressing action away
/// from any item drops them all.
/// </summary>
public class player1Controller : MonoBehaviour
{
    //Velocidad del personaje
    public float speed =20.0f;
    //Gravedad
    public float gravity =20.0f;
    //Vector de movimiento
    private Vector3 moveDirection = Vector3.zero;
    //CApa de animacion que se le pasa
    [SerializeField] private GameObject _player1;
    /// <summary>
    /// Stamped on every item this player touches. It must equal the chest's playerOwner for
    /// deliveries to count.
    /// </summary>
    [SerializeField] private int playerOwner;
    private CharacterController characterController;
    // Script que gestiona el spawn aleatorio
    [SerializeField] RandomSpawnManager randScript;
    // Booleano del objeto
    [SerializeField] bool isTake;
    private GameObject _item;
    //Lista de slots
    [SerializeField] List<GameObject> slots;
    //Lista de items
    private List<GameObject> globalItemList;
    // Lista de items que tiene el personaje
    public List<GameObject> items;
    // Variable que almacena el tag del personaje
    [SerializeField] string tagPlayer;
    //Animador del personaje
    Animator anim;
    // Booleano que dice si el personaje mira a la derecha
    bool m_FacingRight = true;
    /// <summary>
    /// Animator bool toggled for movement. It switches to "peso" while carrying and back to
    /// "correr" after a drop.
    /// </summary>
    string animParam = "correr";
    //Inputs
    [SerializeField] private KeyCode left;
    [SerializeField] private KeyCode right;
    [SerializeField] private KeyCode up;
    [SerializeField] private KeyCode down;
    [SerializeField] private KeyCode action;
    //booleano que congela al jugador
    [SerializeField] public bool freeze;
    void Start()
    {
        //Guarda el componente en la variable
        characterController = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        items = new List<GameObject>();
        // An object tagged Game and one named RandomManager must exist at Start, or these lines
        // throw.
        globalItemList = GameObject.FindWithTag("Game").GetComponent<mapController>().itemsList;
        _player1 = GameObject.FindWithTag(tagPlayer);
        randScript = GameObject.Find("RandomManager").GetComponent<RandomSpawnManager>();
    }
    void OnTriggerEnter(Collider other)
    {
        //Variable que guarda el "script" del item atravesado
        itemController item = other.GetComponent<itemController>();
        /*Condicional que pregunta si la variable de itmeScript
          esta vacio y que el item no sea un cofre, ademas guarda
          el id del jugador que toma ese item en especifico, la variable
          isTake guarda el estado true que indica que se atraveso un 
          item y finalmente la variable _item guarda el gameObject el cual
          se usara en la creacion de los clones*/
        if (item!=null && item.isCofre != true)
        {
            // Claims the item for this player on touch, even before it is taken.
            item.playerOwner = playerOwner;
            _item = other.gameObject;
            isTake = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<itemController>() != null)
        {
            // Leaving any item clears isTake, even if another item is still overlapped.
            isTake = false;
        }
    }
    void Update()
    {
        /* Se le indica que si el personaje no esta
               congelado puede realize acciones y movimientos,
               sino, congela al personaje y no le permite hacer nada
               hasta que se le de la indicaccion */
        if (!freeze)
        {
            // Si se cumple la gravedad, es decir esta sobre un terreno
            if (characterController.isGrounded)
            {
                //Variable que guardara la dirx
                float dirx = 0;
                //Variable que guardara la diry
                float diry = 0;
                /* Pregunta por un input, en este caso es
                   para que cuando se le indique, cambie la dirx
                   e indique hacia donde debe ir*/
                if (Input.GetKey(left))
                {
                    dirx = -1;
                }
                //Cambia la dirx para moverlo a la derecha
                if (Input.GetKey(right))
                {
                    // Checked after left, so holding both keys moves right; up likewise overrides
                    // down.
                    dirx = 1;
                }
                //Cambia la diry para moverlo hacia abajo
                if (Input.GetKey(down))
                {
                    diry = -1;
                }
                // Cambia la diry para moverlo hacia arriba
                if (Input.GetKey(up))
                {
                    diry = 1;
                }
                /*Itera los valores de dirx y diry en el
                  objeto de tipo Vector3 llamado moveDirection
                  ademas la posicion en y no se usara, por eso el 0 */
                moveDirection = new Vector3(dirx, 0, diry);
                //Multiplica el vector3 por la velocidad del personaje
                moveDirection *= speed;
                /*Condiciones que pregunta la dirx del personaje, es decir
                  para que la animaciones de "Idle" o caminar se devuelvan
                  en caso de ser mirando hacia la derecha o la izq*/
                if (dirx < 0 && m_FacingRight) {
                        // On a frame that flips, the animator bool is left unchanged.
                        Flip();
                }else if (dirx > 0 && !m_FacingRight)
                {
                        Flip();
                } 
                /*Este codigo sirve para pasarle un parametro al animator
                 para que active o desactive otra animaccion(En este caso
                 es para el vilano1 para que tenga la animaccion de
                 "Run", como la de "Idle") */ 
                else if (dirx != 0 || diry != 0)
                {
                    //Pasa como paramentro al animator
                    anim.SetBool(animParam, true);
                }else
                {
                    //Pasa como parametro al animator
                    anim.SetBool(animParam, false);
                }
                // Condicion que pregunta si es verdadero que el personaje se haya atravezado un objeto
                //No es necesario pregunta que senal es, en este caso es para tomar los objetos que atravieze
                if (isTake && _item != null && Input.GetKeyDown(action))
                {
                    // Condicion que pregunta cuantos items tiene, en caso de tener menoz de 3 
                    if (items.Count < 3)
                    {
                        // Cap of three. slots must hold at least three entries, since TakeItem
                        // places the new item at slots[Count-1].
                        TakeItem();
                    }
                }else if(Input.GetKeyDown(action))
                {
                    Drop();
                }
            }
                /*Una vez se cumple todo, se indica que el personaje es afectado por la gravedad
                  esto con el motivo de evitar que el personaje atraviese el mapa o se caiga
                  en el */
                moveDirection.y -= gravity * Time.deltaTime;
                //Le asigna la respectiva gravedad
                characterController.Move(moveDirection * Time.deltaTime);
        }
    }
    /*Este metodo es para hacer las invertir la animaccion, es decir
   para que el personaje mire hacia un lado o hacia otro*/
    void Flip()
    {
        //Invierte el lado por el que mira el personaje
        m_FacingRight = !m_FacingRight;
        //Almacena el scale del gameObject
        Vector3 theScale = transform.localScale;
        //Invierte el valor en x del Vector3 de tamaño del personaje
        theScale.x *= -1;
        //Le asigna el respectivo Vector3 al personaje
        transform.localScale = theScale;
    }
    /*Metodo que indica que el personaje, recibe un Item y se llama a 1 vez, es
     decir cuenta como 1 Item, no importa cuantos atraviese luego*/
    void TakeItem()
    {
        /* Condicional que pregunta si el item que atravieza concuerda
         con sus id o si el _item no es null, es decir vacio
         */
        isTake = false;
        // Looks up the entry in the map's itemsList by id. The carried copy is a fresh instance of
        // that entry, not the touched object.
        foreach (GameObject item in globalItemList)
        {
            if (_item != null && item.GetComponent<itemController>().id == _item.GetComponent<itemController>().id)
            {
                //Variable que crea instancias basadas en el item
                items.Add(item);
                GameObject instance = Instantiate(item);
                // Disabling its SphereCollider keeps the carried copy from firing trigger
                // callbacks through that collider.
                instance.GetComponent<SphereCollider>().enabled = false;
                //Asigna la respectiva instancias al slot de 3 que haya quedado vacio
                instance.transform.SetParent(slots[items.Count-1].transform);
                //Le asigna una posicion a cada instancias
                instance.transform.position = slots[items.Count-1].transform.position;
                //Disminuye el contador de prefabs
                randScript._PrifabsCounter--;
                break;
            }
        }
        //Destruye el item recibido
        Destroy(_item);
        //Le indica el animator que el personaje tomo un item y cambie la animacion a "Walk
        animParam = "peso";
        //Disminuye la velocidad del personaje en caso d etomar un item
        speed -= 2;
        //Al personaje y a su animacion
        anim.speed -= 0.1f;
    }
    /*En caso de no atravesar items, este se encarga de destruir los objetos
     que lleva en la barra de vida*/
    void Drop ()
    {
        for(int i = 0; i < items.Count; i++)
        {
            // Each slot's first child is the carried copy, removed before the stored item is
            // respawned.
            Destroy(slots[i].transform.GetChild(0).gameObject);
            //En este caso se mueve el objeto y se le indica la gravedad para que caiga
            Vector3 pos = transform.position;
            // Int Random.Range(-1, 2) returns -1, 0 or 1, so drops land up to one unit either way
            // in x and z, at height 6.
            pos.x = pos.x + Random.Range(-1, 2);
            pos.y = 6;
            pos.z = pos.z + Random.Range(-1, 2);
            var instance = GameObject.Instantiate(items[i], pos, Quaternion.identity);
            instance.GetComponent<Rigidbody>().useGravity = true;
        }
        //Lista vacia de nuevo, es decir existen 0 items
        items = new List<GameObject>();
        // Cambia la animacion "Walk" por "Idle"
        animParam = "correr";
        // Velocidad del personaje sin el peso
        speed = 20.0f;
        // Three pickups take speed from 20 to 14 and anim.speed from 1 to 0.7. A drop then sets
        // them back to 20 and 1.
        anim.speed = 1;
    }
}
