/*
 * Picks the level layout at start from the stored difficulty. Each list is thinned by removing and
 * destroying random entries until only the allowed number remain, and then the patrols component
 * on each remaining mob is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class zoneControl : MonoBehaviour {
	
	private int numOfKeys;
	private int numOfGates;
	private int numOfHides;
	private int numOfMobs;
	
	private Transform t;
	
	public List<Transform> keyList = new List<Transform>();
	public List<Transform> gateList = new List<Transform>();
	public List<Transform> hideList = new List<Transform>();
	public List<Transform> mobList = new List<Transform>();
	
	private int difficulty;
	
	// Use this for initialization
	void Start () {
		difficulty = PlayerPrefs.GetInt("gameDifficulty");
		
		// Difficulty 0 allows 3 keys, 3 gates, 7 hides and 3 mobs. Difficulty 2 allows 2, 4, 5 and
		// 5. Any other value allows 3, 4, 6 and 4.
		if(difficulty == 0)
		{
			numOfKeys = 3;
			numOfGates = 3;
			numOfHides = 7;
			numOfMobs = 3;
		}
		else if(difficulty == 2)
		{
			numOfKeys = 2;
			numOfGates = 4;
			numOfHides = 5;
			numOfMobs = 5;
		}
		else
		{
			numOfKeys = 3;
			numOfGates = 4;
			numOfHides = 6;
			numOfMobs = 4;
		}
		
		// For example, 6 keys with 3 allowed gives three passes. Each pass removes the chosen
		// entry, so the next random index uses the smaller count. A list already at or below its
		// limit is left as it is.
		for(int i = keyList.Count ; i > numOfKeys ; i--)
		{
			t = keyList[Random.Range(0, keyList.Count)];
			keyList.Remove(t);
			
			Destroy(t.gameObject);
		}
		
		for(int i = hideList.Count ; i > numOfHides ; i--)
		{
			t = hideList[Random.Range(0, hideList.Count)];
			hideList.Remove(t);
			
			Destroy(t.gameObject);
		}
		
		for(int i = gateList.Count ; i > numOfGates ; i--)
		{
			t = gateList[Random.Range(0, gateList.Count)];
			gateList.Remove(t);
			
			Destroy(t.gameObject);
		}
		
		for(int i = mobList.Count ; i > numOfMobs ; i--)
		{
			t = mobList[Random.Range(0, mobList.Count)];
			mobList.Remove(t);
			
			Destroy(t.gameObject);
		}
		
		foreach(Transform tran in mobList)
		{
			tran.gameObject.GetComponent<patrols>().enabled = true;
		}
	}
}
