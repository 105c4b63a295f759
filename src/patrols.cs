/*
 * Collects the direct children plus this object itself as patrol nodes. It then spawns the mobster
 * prefab here and gives it that list, so it visits the children in order before returning to this
 * point.
 */
using UnityEngine;
using System.Collections.Generic;

public class patrols : MonoBehaviour {

	public GameObject mobster;
	GameObject gangster;



	public List<Transform> bits = new List<Transform>();


		// Use this for initialization
		void Start () {
			foreach(Transform child in transform)
			{
				bits.Add(child);
			}
			bits.Add (transform);

			gangster = Instantiate (mobster, transform.position, transform.rotation) as GameObject;
			gangster.GetComponent<mobsterControl>().nodes = bits;

		}
	
	
	
}
