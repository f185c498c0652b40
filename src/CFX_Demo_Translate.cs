/*
 * Sets a random local rotation at start, then moves the object along its local axis at speed units
 * per second.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour 
{
	public float speed = 30.0f;
	public bool  gravity;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;

	private Vector3 dir;
	
	void Start() 
	{
		//=================================================
		// generate a new direction here
		//=================================================
		dir = new Vector3(Random.Range(0f, 360f),
                          Random.Range(0f, 360f),
                          Random.Range(0f, 360f));
		// Each component scales its random 0 to 360 angle, so the default forward leaves only a
		// random z roll.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}

	void Update() 
	{
		//=================================================
		// this part deal how the effect fly
		//=================================================
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
