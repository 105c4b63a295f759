/*
 * Gives the wall mesh one material picked at random from matList when the wall starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class wallRandomization : MonoBehaviour {
	
	public MeshRenderer mesh;
	public List<Material> matList = new List<Material>();

	// Use this for initialization
	void Start () {
		mesh.material = matList[Random.Range(0, matList.Count)];
	}
}
