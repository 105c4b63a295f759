using UnityEngine;

/// <summary>
/// Empty behaviour that leaves only the type to attach.
/// </summary>
public class gate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
