using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Start scatters size obstacles at random. CrearMatriz lays out a grid of size by size tiles.
/// </summary>
public class mapController : MonoBehaviour
{
    public int size = 20;
    public List<GameObject> obstaculos;
    /*
     0=1
     1=2
     2=plataforma
     3=suelo */
    // Lista de items
    public List<GameObject> itemsList;
    //Lista que guardara los gameObjects para hacer el laberinto
    public List<List<GameObject>> matrizJuego;
    
    // Start is called before the first frame update
    void Start()
    {
        CrearMatriz();
        for (int i = 0; i < size; i++)
        {
            
            // Int Random.Range excludes the max, so x spans -30..21 and z -30..19, spawned at
            // height 5.
            Vector3 pos = new Vector3(Random.Range(-30,22),5,Random.Range(-30,20));
            // obstaculos must be non-empty. The int overload never returns Count.
            GameObject obst = Instantiate(obstaculos[Random.Range(0,obstaculos.Count)],pos,Quaternion.identity);
            obst.transform.Rotate(new Vector3(-90, 0, 0));
        }
    }

    //Metodo que funciona como matriz, asignandole los gameobjects
    void CrearMatriz()
    {
        // Rows run along x and columns along z, spaced 2 units apart: cell (3,5) sits at (6,0,10).
        matrizJuego = new List<List<GameObject>>(); //El objeto seria la matriz "List de List de GameObjct
        //Bucle que crea la matriz en si
        for (int i = 0; i < size; ++i)
        {
            float x = i *(2); // le indica la i de la fila
            // Se crea una nueva lista
            var ObjFilaI = new List<GameObject>();
            for (int j = 0; j < size; ++j)
            {
                float z = j * (2); // le indica la j de la columna
                //Esquinas
                // Check si el obstaculo es esquina
                if (i == 0 && j == 0)
                {
                    // Corners are tested first, since a corner also meets the edge tests. All four
                    // use obstaculos[0], turned in 90-degree steps.
                    GameObject esqInfIzq = Instantiate(obstaculos[0], new Vector3(x, 0, z), Quaternion.identity);
                    esqInfIzq.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    ObjFilaI.Add(esqInfIzq);
                }
                else if (i == 0 && j == size-1)
                {
                    GameObject esqInfDer = Instantiate(obstaculos[0], new Vector3(x, 0, z), Quaternion.identity);
                    esqInfDer.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                    ObjFilaI.Add(esqInfDer);
                }
                else if (i == size-1 && j == 0)
                {
                    GameObject esqSupIsq = Instantiate(obstaculos[0], new Vector3(x, 0, z), Quaternion.identity);
                    esqSupIsq.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    ObjFilaI.Add(esqSupIsq);
                }
                else if (i == size-1 && j == size-1)
                {
                    GameObject esqSupDer = Instantiate(obstaculos[0], new Vector3(x, 0, z), Quaternion.identity);
                    esqSupDer.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
                    ObjFilaI.Add(esqSupDer);
                }
                else if (i==0 || i == size - 1)
                {
                    // Edge tiles in the first or last row use obstaculos[1] unrotated; in the
                    // first or last column they turn 90 on Y.
                    GameObject unoFil = Instantiate(obstaculos[1], new Vector3(x, 0, z), Quaternion.identity);
                    unoFil.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                    ObjFilaI.Add(unoFil);
                }
                else if (j == 0 || j == size - 1)
                {
                    GameObject unoCol = Instantiate(obstaculos[1], new Vector3(x, 0, z), Quaternion.identity);
                    unoCol.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
                    ObjFilaI.Add(unoCol);
                }
                //Cubo Central
                else if ((size - 2 ) / 2 == i && (size -2) / 2 == j)
                {
                    // (size-2)/2 uses integer division: size 20 gives cell (9,9), placed at
                    // (18,0,18).
                    GameObject cuboCentral = Instantiate(obstaculos[2], new Vector3(x,0,z), Quaternion.identity);
                    cuboCentral.transform.rotation = Quaternion.Euler(new Vector3(0,-90,0));
                    ObjFilaI.Add(cuboCentral);
                }
                else
                {
                    // Every other interior cell gets obstaculos[3], so the list needs at least
                    // four entries.
                    GameObject dos = Instantiate(obstaculos[3], new Vector3(x,0,z), Quaternion.identity);
                    ObjFilaI.Add(dos);
                }
            }
            // Rows are added in i order, so matrizJuego[i][j] is the tile at (2i,0,2j).
            matrizJuego.Add(ObjFilaI);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
