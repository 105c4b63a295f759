/*
 * Turns this object each frame to face the object tagged "Finish" and blinks its mesh on a timer.
 * The mesh shows for just over 3 seconds, then hides for just over 30, and the cycle repeats.
 */
using UnityEngine;

public class arrow : MonoBehaviour {

	public GameObject end;
	public Vector3 lookTarget;

	public float lostTimer;

	public float foundTimer;

	public bool isArrowOn;

	public MeshRenderer mR;

	// Use this for initialization
	void Start () {
		isArrowOn = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!end)
			end = GameObject.FindGameObjectWithTag("Finish");

		// Using the arrow's own y keeps it level, so it only turns sideways toward the target.
		lookTarget = new Vector3(end.transform.position.x, transform.position.y, end.transform.position.z);
		transform.LookAt (lookTarget);




		if (isArrowOn) {
			foundTimer += Time.deltaTime;
			if(foundTimer > 3)
			{
				mR.enabled = false;
				foundTimer = 0;
				isArrowOn = false;
			}
		}
		else{
		lostTimer += Time.deltaTime;
			if(lostTimer > 30)
			{mR.enabled = true;
				lostTimer = 0;
				isArrowOn = true;
			}

		}

	}

}
