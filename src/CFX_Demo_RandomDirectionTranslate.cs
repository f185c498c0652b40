/*
 * Picks a random flight direction at start and moves the object along it every frame.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour 
{
	public float speed = 30.0f;
	public bool  gravity;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	
	private Vector3 dir;

	void Start() 
	{
		//=================================================
		// generate a new direction here
		//=================================================
		dir = new Vector3(Random.Range(0f, 360f),
                          Random.Range(0f, 360f),
                          Random.Range(0f, 360f)).normalized;
		// Scale multiplies per component and nothing renormalizes afterwards, so the default
		// forward axis keeps only z, a value between 0 and 1.
		dir.Scale(axis);
		dir += baseDir;
	}
	
	void Update()
	{
		//=================================================
		// this part deal how the effect fly
		//=================================================
		transform.Translate(dir * speed * Time.deltaTime);
		
		if (gravity)
		{
			// Translate defaults to Space.Self, and gravity is added as a fixed step each frame
			// rather than a growing velocity.
			transform.Translate(Physics.gravity * Time.deltaTime);
		}
	}
}
