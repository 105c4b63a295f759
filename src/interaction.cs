/*
 * Trigger callbacks track which hiding spot, gate and key the owner is touching. Leaving a hiding
 * spot sets that spot's material to empty and clears the reference.
 */
using UnityEngine;

public class interaction : MonoBehaviour {

	
	public bool actHide;
	public GameObject gate;
	public GameObject key;
	public GameObject dumpster;

	public Material empty;

	/// <summary>
	/// Runs on every physics step while overlapping, so the references keep being refreshed.
	/// </summary>
	void OnTriggerStay (Collider col)
	{
		if (col.CompareTag("hidingSpot"))
		{
			actHide = true;
			dumpster = col.gameObject;
		}

		if (col.CompareTag("gate"))
		{
			gate = col.gameObject;
		}
			
		if (col.CompareTag("key"))
		{
			key = col.gameObject;
		}

	
	}
	
	void OnTriggerExit (Collider col)
	{
	
		if (col.CompareTag("hidingSpot"))
		{
			actHide = false;
			dumpster.GetComponent<MeshRenderer>().material = empty;
			dumpster = null;
		}

		if (col.CompareTag("gate"))
		{
			gate = null;
		}

		if (col.CompareTag("key"))
		{
			key = null;
		}



	}
}
