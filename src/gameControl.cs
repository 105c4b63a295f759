/*
 * Draws a random spawn zone from zones, then a goal zone from a fixed set for that spawn. It
 * places the end object at the first child tagged with the goal zone and the player at the first
 * child tagged with the spawn zone. Finally it destroys all children. Zones form a 3x3 compass
 * grid from 1 (north-west) to 9 (south-east), and 5 has no case.
 */
using UnityEngine;
using System.Collections.Generic;

public class gameControl : MonoBehaviour {

	public int spawnZone;
	public int goalZone;
	public Transform point;
	public GameObject player;
	public GameObject end;

	public List<Transform> points = new List<Transform>();
	public List<int> zones = new List<int>();
	public List<int> goalZones = new List<int>();

	// Use this for initialization
	void Start () {

		spawnZone = zones [Random.Range (0, zones.Count)];
		// Each case offers three goals on the far side of the grid from the spawn, for example
		// west (4) maps to 3, 6 and 9 on the east side.
		switch (spawnZone)
		{
		case 1: //north-west
			goalZones.Add (6); 
			goalZones.Add (8); 
			goalZones.Add (9); 
			// Integer Random.Range excludes its upper bound, so each of the three goals is equally
			// likely.
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		case 2: //north
			goalZones.Add (7); 
			goalZones.Add (8); 
			goalZones.Add (9); 
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		case 3: //north-east
			goalZones.Add (4); 
			goalZones.Add (7); 
			goalZones.Add (8); 
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		case 4: //west
			goalZones.Add (3); 
			goalZones.Add (6); 
			goalZones.Add (9); 
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		case 6: //east
			goalZones.Add (1); 
			goalZones.Add (4); 
			goalZones.Add (7); 
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		case 7: //south-west
			goalZones.Add (2); 
			goalZones.Add (3); 
			goalZones.Add (6); 
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		case 8: //south
			goalZones.Add (1); 
			goalZones.Add (2); 
			goalZones.Add (3); 
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		case 9: //south-east
			goalZones.Add (1); 
			goalZones.Add (2); 
			goalZones.Add (4); 
			goalZone = goalZones [Random.Range (0, goalZones.Count)];
			break;
		}


		foreach(Transform child in transform)
		{
			// The tag is built from the number, so goal 8 matches children tagged "zone8".
			if (child.CompareTag ("zone" + goalZone))
			{
				points.Add (child);
			}

		}
		// Only the first matching child is used, and at least one child must carry the tag or this
		// index throws.
		point = points [0]; 


		// The end marker is placed at y 0, while the player keeps the point's full position.
		Instantiate (end, new Vector3 (point.position.x, 0, point.position.z), point.rotation);
		// Clearing the list lets it collect the spawn candidates next.
		points.Clear (); 


		foreach(Transform child in transform)
		{
			if (child.CompareTag ("zone" + spawnZone))
			{
				points.Add (child);
			}

		}
		point = points [0]; 


		Instantiate (player, point.position, point.rotation);
		points.Clear (); 

		// Destroy takes effect after the current frame, so the children can still be enumerated
		// during this loop.
		foreach (Transform child in transform) {
			GameObject.Destroy(child.gameObject);}

	
	}
	
}
