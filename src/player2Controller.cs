/*
 * Drives one player with configurable keys through a CharacterController, picking up touched items
 * and dropping everything carried. The trigger callbacks record the touched item in _item and
 * isTake, and Update acts on them when the action key is pressed. TakeItem puts a copy into the
 * next slot, slows the player and lowers the spawn manager's counter. Drop respawns every carried
 * item near the player and restores speed. Setting freeze stops all movement and input.
 */
using System.Collections.Generic;
using UnityEngine;

public class player2Controller : MonoBehaviour
{
    [SerializeField]
    GameObject _player;
    [SerializeField]
    int playerOwner;
    CharacterController characterController;
    [SerializeField]
    RandomSpawnManager randScript;
    [SerializeField]
    bool isTake;
    GameObject _item;
    [SerializeField]
    List<GameObject> slots;
    List<GameObject> globalItemList;
    public List<GameObject> items;
    [SerializeField]
    string tagPlayer;
    Animator anim;
    [SerializeField]
    KeyCode left;
    [SerializeField]
    KeyCode right;
    [SerializeField]
    KeyCode up;
    [SerializeField]
    KeyCode down;
    [SerializeField]
    KeyCode action;
    [SerializeField]
    public bool freeze;

    // Use this for initialization
    void Start()
    {
        characterController = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        items = new List<GameObject>();
        // Items are matched by id against this list, whose entries are what gets copied and
        // carried.
        globalItemList = GameObject.FindWithTag("Game").GetComponent<mapController>().itemsList;
        _player = GameObject.FindWithTag(tagPlayer);
        randScript = GameObject.Find("RandomManager").GetComponent<RandomSpawnManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<itemController>() != null && !other.GetComponent<itemController>().isCofre)
        {
            // Only items whose isCofre is false can be picked up; they are stamped with this
            // player's number.
            other.GetComponent<itemController>().playerOwner = playerOwner;

            _item = other.gameObject;

            isTake = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<itemController>() != null)
        {
            // Any itemController leaving clears isTake, even one other than _item.
            isTake = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!freeze)
        {
            if (characterController.isGrounded)
            {
                // The reset happens only on the ground, so in the air the last horizontal velocity
                // and the falling y carry over.
                moveDirection = Vector3.zero;
                if (Input.GetKey(left))
                {
                    moveDirection.x = -1;
                }
                if (Input.GetKey(right))
                {
                    // Right is checked after left and up after down, so it wins when both keys are
                    // held; diagonals give x=1, z=1, about 28.3 units per second at speed 20.
                    moveDirection.x = 1;
                }

                if (Input.GetKey(down))
                {
                    moveDirection.z = -1;
                }
                if (Input.GetKey(up))
                {
                    moveDirection.z = 1;
                }
                moveDirection *= speed;
                // On a turning frame only Flip runs and the animator bool is left unchanged.
                if (moveDirection.x < 0 && m_FacingRight)
                {
                    Flip();
                }
                else if (moveDirection.x > 0 && !m_FacingRight)
                {
                    Flip();
                }
                else if (moveDirection.x != 0 || moveDirection.z != 0)
                    anim.SetBool(animParam, true);
                else
                    anim.SetBool(animParam, false);


                // With three items held the press does nothing; it drops only when no item is in
                // reach.
                if (isTake && _item != null && Input.GetKeyDown(action))
                {
                    if (items.Count < 3)
                        TakeItem();
                }
                else if (Input.GetKeyDown(action))
                {
                    Drop();
                }

            }
            // Apply gravity. Gravity is multiplied by deltaTime twice (once here, and once below
            // when the moveDirection is multiplied by deltaTime). This is because gravity should be applied
            // as an acceleration (ms^-2)
            moveDirection.y -= gravity * Time.deltaTime;
            // Move the controller
            characterController.Move(moveDirection * Time.deltaTime);
        }
    }

    private void Flip()
    {
        // Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1;
        transform.localScale = theScale;
    }
    void TakeItem()
    {
        isTake = false;
        foreach (GameObject item in globalItemList)
        {
            if (_item != null && item.GetComponent<itemController>().id == _item.GetComponent<itemController>().id)
            {
                items.Add(item);

                // The list entry is copied, not the touched object, which is destroyed below;
                // disabling the collider keeps the carried copy from triggering pickups.
                GameObject newItem = Instantiate(item);
                newItem.GetComponent<SphereCollider>().enabled = false;
                // Slot index is Count-1, so the first item goes to slots[0].
                newItem.transform.SetParent(slots[items.Count - 1].transform);
                newItem.transform.position = slots[items.Count - 1].transform.position;
                randScript._PrifabsCounter--;
                break;
            }
        }
        Destroy(_item);
        animParam = "peso";
        // Each pickup costs 2 speed and 0.1 animation speed: with three items, 20 becomes 14 and
        // 1.0 becomes 0.7.
        speed -= 2.0f;
        anim.speed -= 0.1f;
    }
    void Drop()
    {
        for (int i = 0; i < items.Count; i++)
        {
            // Each slot up to items.Count must hold its carried copy as child 0.
            Destroy(slots[i].transform.GetChild(0).gameObject);
            Vector3 pos = transform.position;
            // Integer Range gives offsets of -1, 0 or 1 on x and z, with the drop height fixed at
            // 6.
            pos.x += Random.Range(-1, 2);
            pos.y = 6;
            pos.z += Random.Range(-1, 2);
            GameObject _InstObj = Instantiate(items[i], pos, Quaternion.identity);
            _InstObj.GetComponent<Rigidbody>().useGravity = true;

        }
        items = new List<GameObject>();
        animParam = "correr";
        // Speed and animation speed are set outright to 20 and 1.0 rather than undoing each
        // pickup.
        speed = 20.0f;
        anim.speed = 1.0f;
    }

    public float speed = 20.0f;
    public float gravity = 20.0f;
    Vector3 moveDirection = Vector3.zero;

    private bool m_FacingRight = true;
    private string animParam = "correr";
}
