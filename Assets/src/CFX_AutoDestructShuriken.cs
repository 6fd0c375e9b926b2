/*
 * Checks every half second whether the particle system and its child systems have finished. When
 * they have, it deactivates or destroys the object, depending on OnlyDeactivate, and ends the
 * loop.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
	public bool OnlyDeactivate;
	
	void Start()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	IEnumerator CheckIfAlive ()
	{
		while(true) 
		{
			yield return new WaitForSeconds(0.5f);

			if(!particleSystem.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
						gameObject.SetActiveRecursively(false);
				}
				else
				{
						GameObject.Destroy(gameObject);   
				}
				break;
			}			
		}
	}
}
