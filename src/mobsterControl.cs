/*
 * Moves an enemy with a NavMeshAgent through three states. In Patrolling it loops through nodes.
 * If it sees the unhidden player, inside the view cone and view distance or within a proximity
 * radius, and a raycast hits the player first, it switches to Pursuing at chase speed and yells.
 * Pursuing follows the player until they hide or leave range. Lost then waits ten seconds, during
 * which the chase can resume, before going back to patrol. Difficulty sets the speeds and view
 * distance, and an animator controller is chosen at random.
 */
using UnityEngine;
using System.Collections.Generic;

public class mobsterControl : MonoBehaviour {

	public enum BehaviorState { Patrolling, Pursuing, Lost };
	public BehaviorState currentState;
	private GameObject player;



	/// <summary>
	/// Easy, normal and hard values for patrol speed, chase speed and view distance, chosen once in
	/// Start.
	/// </summary>
	private float pSpeed_E = 3.0f;
	private float pSpeed_N = 4.0f;
	private float pSpeed_H = 5.0f;
	
	private float cSpeed_E = 6.0f;
	private float cSpeed_N = 7.0f;
	private float cSpeed_H = 8.0f;
	
	private float vD_E = 7.0f;
	private float vD_N = 8.0f;
	private float vD_H = 9.0f;

	public NavMeshAgent NMA;
	
	public AudioSource footsteps;
	public AudioSource yell;



	public float proxyDistance;
	public float fieldOfView;

	private Vector3 targetVector;
	private float waitTimer;
	private RaycastHit hit;

	private float patrolSpeed;
	private float chaseSpeed;
	private float viewDistance;

	public List<Transform> nodes;
	/// <summary>
	/// Index of the current patrol node, starting at 0.
	/// </summary>
	int i;
	private int diff;

	public RuntimeAnimatorController mob1;
	public RuntimeAnimatorController mob2;

	// Use this for initialization
	void Start () {

		// start patrolling
		NMA.SetDestination(nodes[i].position);
		
		player = GameObject.FindGameObjectWithTag("Player");
		currentState = BehaviorState.Patrolling;


		diff = PlayerPrefs.GetInt ("gameDifficulty");
		
		// Any stored value other than 0 or 2 falls back to the normal settings.
		if (diff == 0) {
			patrolSpeed = pSpeed_E;
			chaseSpeed = cSpeed_E;
			viewDistance = vD_E;
		}
		else if (diff == 2) {
			patrolSpeed = pSpeed_H;
			chaseSpeed = cSpeed_H;
			viewDistance = vD_H;
		}
		else {
			patrolSpeed = pSpeed_N;
			chaseSpeed = cSpeed_N;
			viewDistance = vD_N;
		}

		NMA.speed = patrolSpeed;


		// Integer Random.Range(0, 2) returns 0 or 1, giving an even choice between mob1 and mob2.
		if (Random.Range(0, 2) == 0) {
			gameObject.GetComponentInChildren<Animator>().runtimeAnimatorController = mob1;
		}
		else {
			gameObject.GetComponentInChildren<Animator>().runtimeAnimatorController = mob2;
		}

		
	}

	
	// in order to patrol the scene, go to points in the list in sequence.
	// once you reach the last one in the sequenece, start over at the beginning
	void SetNextPatrolPoint(){
		// With 3 nodes, the index runs 0, 1, 2, 0 and wraps after the last node.
		i++;
		if(i>=nodes.Count){
			i=0;
		}
		NMA.SetDestination(nodes[i].position);
	}
	
	// Update is called once per frame
	void Update () {
		// Footstep audio plays only while the agent is moving.
		if (NMA.velocity != Vector3.zero) {
			footsteps.mute = false;
		}
		else {
			footsteps.mute = true;
		}

		
		// The player is created at runtime and may not exist when Start runs, so the search is
		// repeated until it is found.
		if(!player)
		{
			player = GameObject.FindGameObjectWithTag("Player");
		}
		
		switch(currentState) // behavior for each state you are in.
		{
		case BehaviorState.Patrolling:
		{
			// patrol until you see the player, cycling through patrol points
			if(Vector3.Distance(transform.position, nodes[i].position) < .5f)
			{
				// The next node is chosen once the enemy is within 0.5 units of the current one.
				SetNextPatrolPoint();
			}
			
			// if the player is close to the guard, but still not fully in view, start pursuing
			proxyDistance = 3.0f;
			// proxyDistance is 3 while patrolling and 5 in Pursuing. Lost keeps the 5 left over
			// from Pursuing.
			if(!player.GetComponent<playerStats>().isHidden)
			{
				targetVector = player.transform.position - transform.position;
				// Needs the angle to the player below half of fieldOfView (for example 45 degrees
				// when fieldOfView is 90) and the distance below viewDistance.
				if(Vector3.Angle(targetVector, transform.forward) < fieldOfView*0.5f && 
				   Vector3.Distance(transform.position, player.transform.position) < viewDistance)
				{
					// The ray has no length limit, and the first collider it hits must be the
					// player, so walls block sight.
					Physics.Raycast(transform.position, targetVector, out hit);
					if(hit.collider.CompareTag("Player"))
					{
						NMA.speed = chaseSpeed;
						currentState = BehaviorState.Pursuing;
						yell.Play();
					}
				}
				else if(Vector3.Distance(transform.position, player.transform.position) < proxyDistance)
				{
					// Within proxyDistance the view cone is ignored, but line of sight is still
					// checked.
					Physics.Raycast(transform.position, targetVector, out hit);
					if(hit.collider.CompareTag("Player"))
					{
						NMA.speed = chaseSpeed;
						currentState = BehaviorState.Pursuing;
						yell.Play();
					}
				}
			}
		}
			break;
		case BehaviorState.Pursuing:
		{
			// chase player, as long as they can see them
			NMA.SetDestination(player.transform.position);
			
			// The chase continues only while the player is inside the cone and within 5 units.
			// With viewDistance 8, leaving 5 units already ends it. No raycast is made here.
			proxyDistance = 5.0f;
			if(player.GetComponent<playerStats>().isHidden)
			{
				waitTimer = 10.0f;
				currentState = BehaviorState.Lost;
			}
			else
			{
				targetVector = player.transform.position - transform.position;
				if(Vector3.Angle(targetVector, transform.forward) > fieldOfView*0.5f || 
				   Vector3.Distance(transform.position, player.transform.position) > viewDistance)
				{
					waitTimer = 10.0f;
					currentState = BehaviorState.Lost;
				}
				else if(Vector3.Distance(transform.position, player.transform.position) > proxyDistance)
				{
					waitTimer = 10.0f;
					currentState = BehaviorState.Lost;
				}
			}
		}
			break;
		case BehaviorState.Lost:
		{
			// wait and see if you can find the player again
			waitTimer -= Time.deltaTime;
			// After the wait, patrol speed is restored and the agent heads to the next node after
			// the one it last had.
			if(waitTimer<=0)
			{
				NMA.speed = patrolSpeed;
				currentState = BehaviorState.Patrolling;
				SetNextPatrolPoint();
			}
			// These checks also run on the frame the timer expires, so a sighting then overrides
			// the return to patrol.
			if(!player.GetComponent<playerStats>().isHidden)
			{
				targetVector = player.transform.position - transform.position;
				if(Vector3.Angle(targetVector, transform.forward) < fieldOfView*0.5f && 
				   Vector3.Distance(transform.position, player.transform.position) < viewDistance)
				{
					Physics.Raycast(transform.position, targetVector, out hit);
					if(hit.collider.CompareTag("Player"))
					{
						// Speed is left as it is, so the chase uses whatever speed the agent
						// currently has.
						currentState = BehaviorState.Pursuing;
						yell.Play();
					}
				}
				else if(Vector3.Distance(transform.position, player.transform.position) < proxyDistance)
				{
					Physics.Raycast(transform.position, targetVector, out hit);
					if(hit.collider.CompareTag("Player"))
					{
						currentState = BehaviorState.Pursuing;
						yell.Play();
					}
				}
			}
		}
			break;
		}
	}
}
