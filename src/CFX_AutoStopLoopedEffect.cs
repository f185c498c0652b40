using UnityEngine;
 
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f; //default value: auto-stop after 2.5 seconds
	
	private float d;
	
	/// <summary>
	/// Restarting the countdown on each enable lets a reused effect stop again after
	/// effectDuration.
	/// </summary>
	void OnEnable()
	{
		d = effectDuration;
	}
	
	 
	//=================================================
	// this part deal how the effect play
	//=================================================
	void Update () {
		
		if (d > 0)
		{
			d -= Time.deltaTime;
			
			//When the duration is 0 stop the particles
			if (d <= 0)
			{
				// Stop(true) also stops child particle systems.
				GetComponent<ParticleSystem>().Stop(true);
				
				CFX_Demo_Translate trans = gameObject.GetComponent<CFX_Demo_Translate>();
				if (trans != null)
				{
					trans.enabled = false;
				}
			}
		} 
			
	}
}
