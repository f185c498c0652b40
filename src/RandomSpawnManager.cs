/*
 * Spawns random item prefabs at the positions of objects tagged "spawnPoint": an opening batch on
 * Start, then one spawn attempt every five seconds. The public _PrifabsCounter caps how many items
 * the spawner will add, and other scripts may lower it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomSpawnManager : MonoBehaviour
{

    [SerializeField]
    List<GameObject> _ItemsPrefabs;
    [SerializeField]
    GameObject[] _spawns;
    public int _PrifabsCounter;
    // Start is called before the first frame update
    void Start()
    {
        _spawns = GameObject.FindGameObjectsWithTag("spawnPoint");
        GenerateItems();
        // The string must match the method name GenerateItem exactly; first call after 5 seconds,
        // then every 5.
        InvokeRepeating("GenerateItem", 5, 5);


    }
    void GenerateItem()
    {
        // An 80% chance per tick; with the counter at 10 one more item spawns, so it can reach 11.
        if ((_PrifabsCounter <= 10)  && (Random.Range(0, 100) < 80))
        {
            GameObject _InstObj = Instantiate(_ItemsPrefabs[Random.Range(0, _ItemsPrefabs.Count)], posMap("Global"), Quaternion.identity);
            _InstObj.GetComponent<Rigidbody>().useGravity = true;
            _PrifabsCounter++;
        }
    }
    void GenerateItems()
    {
        // The counter rises even when the 80% roll fails, so this batch makes at most seven items.
        while (_PrifabsCounter< 7)
        {
            if ((Random.Range(0, 100) < 80))
            {
                GameObject _InstObj = Instantiate(_ItemsPrefabs[Random.Range(0, _ItemsPrefabs.Count)], posMap("Global"), Quaternion.identity);
                _InstObj.GetComponent<Rigidbody>().useGravity = true;
            }
            _PrifabsCounter++;
        }
    }
    Vector3 posMap(string jugador)
    {
        if (jugador == "P1")
        {
            // Random.Range with ints excludes the maximum, so "P1" draws indices 0 to 16 and "P2"
            // 18 to 30.
            return _spawns[Random.Range(0, 17)].transform.position;
        }
        else if (jugador == "P2")
        {
            return _spawns[Random.Range(18, 31)].transform.position;
        }
        return _spawns[Random.Range(0, _spawns.Length)].transform.position;

    }

}
