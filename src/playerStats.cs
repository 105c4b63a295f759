/*
 * Drives the player character: FixedUpdate turns WASD into a direction of -1, 0 or 1 per axis,
 * faces the sprite that way, moves the body and eases the camera toward a point ahead of the
 * player. Update handles Space-key actions through the interaction component on actTrig (taking a
 * key, opening a gate, hiding in a dumpster) and shows the bullets left as one of six sprites.
 * Touching a mob spends a bullet to destroy it, or ends the game once none are left; a Finish
 * trigger also ends it. PlayerPrefs gameEnd tells the end screen which outcome happened. OnGUI
 * draws the shot flash and a held-key icon.
 */
using UnityEngine;

public class playerStats : MonoBehaviour {

	private GameObject cam;
	
	private float camPosX;
	private float camPosZ;
	
	public float camX_Offset;
	public float camY_Offset;
	public float camZ_Offset;
	
	private Vector3 camPos;
	
	public float camSpeed;
	private Vector3 velocity = Vector3.zero;
	
	public float moveSpeed;
	
	private Vector3 moveDir;
	private float moveDir_X;
	private float moveDir_Z;
	
	private RaycastHit hit;
	
	public bool isHidden;
	private bool hasKey;
	
	private bool canHide;
	
	public int bulletsLeft = 5;
	
	public SpriteRenderer herSprite;
	public Transform theSprite;
	public Animator herAnim;
	
	public BoxCollider herCol;
	
	public GameObject actTrig;
	private GameObject lockObj;
	
	private SpriteRenderer lives;
	public Sprite rev5;
	public Sprite rev4;
	public Sprite rev3;
	public Sprite rev2;
	public Sprite rev1;
	public Sprite rev0;
	public Texture flash;
	public AudioSource gunShot;
	public AudioSource footsteps;
	
	private bool wasGunShot;
	private float shotClock;
	
	public Texture key;
	
	public Material dumpster;
	public Material dumpster_occ;

	// Use this for initialization
	void Start () {
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		// The bullet display is the first SpriteRenderer found under the camera, so it moves with
		// the view.
		lives = cam.GetComponentInChildren<SpriteRenderer>();
		
		camPosX = transform.position.x;
		camPosZ = transform.position.z;
		
		// Places the camera straight above the player at height camY_Offset before any movement.
		camPos = new Vector3(camPosX, camY_Offset, camPosZ);
		cam.transform.position = camPos;
	}
	
	void OnGUI () {
		if(wasGunShot)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), flash);
		}
		
		if(hasKey)
		{
			// Draws the key icon at a quarter of its texture size, 1/32 of the screen width from
			// the left and 6/32 of the screen height from the top.
			GUI.DrawTexture(new Rect(Screen.width/32, Screen.height/32*6, key.width/4, key.height/4), key);
		}
	}
	
	void OnCollisionEnter (Collision col) {
		if(col.gameObject.CompareTag("mob"))
		{
			// A touching mob is always removed while a bullet remains; with 5 bullets, the sixth
			// mob contact ends the game.
			if(bulletsLeft >= 1)
			{
				Destroy(col.gameObject);
				
				gunShot.Play();
				
				wasGunShot = true;
				
				// Keeps the full-screen flash up for about 0.1 seconds; Update counts this down
				// and then clears wasGunShot.
				shotClock = 0.1f;
				
				bulletsLeft--;
			}
			else
			{
				// gameEnd 1 marks a loss here, while reaching Finish stores 0.
				PlayerPrefs.SetInt("gameEnd", 1);
				PlayerPrefs.Save();
				
				Application.LoadLevel("EndScreen");
			}
		}
	}
	
	void OnTriggerEnter (Collider col) {
		if(col.CompareTag("Finish"))
		{
			PlayerPrefs.SetInt("gameEnd", 0);
			PlayerPrefs.Save();
			
			Application.LoadLevel("EndScreen");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(shotClock > 0)
		{
			shotClock -= Time.deltaTime;
		}
		else
		{
			wasGunShot = false;
		}
		
		// Values outside 0 to 5 match no case, so the sprite stays as it was.
		switch(bulletsLeft)
		{
		case 5:
			lives.sprite = rev5;
			break;
		case 4:
			lives.sprite = rev4;
			break;
		case 3:
			lives.sprite = rev3;
			break;
		case 2:
			lives.sprite = rev2;
			break;
		case 1:
			lives.sprite = rev1;
			break;
		case 0:
			lives.sprite = rev0;
			break;
		}
		
		// Only one key can be held at a time: pickup is blocked while hasKey is set. Clearing the
		// reference makes the interaction component forget the destroyed key.
		if(actTrig.GetComponent<interaction>().key
		   && !hasKey
		   && Input.GetKeyDown(KeyCode.Space))
		{
		 	hasKey = true;
			Destroy(actTrig.GetComponent<interaction>().key);
			actTrig.GetComponent<interaction>().key = null;
		}
		
		// Opening a gate uses up the held key and turns off the gate's collider and renderer, so
		// it can neither block nor be seen.
		if(actTrig.GetComponent<interaction>().gate
		   && hasKey
		   && Input.GetKeyDown(KeyCode.Space))
		{
			actTrig.GetComponent<interaction>().gate.GetComponent<BoxCollider>().enabled = false;
			actTrig.GetComponent<interaction>().gate.GetComponent<MeshRenderer>().enabled = false;
			
			actTrig.GetComponent<interaction>().gate.audio.Play();
			actTrig.GetComponent<interaction>().gate = null;
			
			hasKey = false;
		}
		
		// Hiding lasts only while Space is held and the trigger reports a hiding spot. Turning off
		// the sprite and collider makes the player unseen and stops mob collisions.
		canHide = actTrig.GetComponent<interaction>().actHide;
		
		if(Input.GetKey(KeyCode.Space)) {
			if(canHide) {
				isHidden = true;
				
				herSprite.enabled = false;
				herCol.enabled = false;
				actTrig.GetComponent<interaction>().dumpster.GetComponent<MeshRenderer>().material = dumpster_occ;
			}
			else {
				isHidden = false;
				
				herSprite.enabled = true;
				herCol.enabled = true;
				
				if(actTrig.GetComponent<interaction>().dumpster) {
					actTrig.GetComponent<interaction>().dumpster.GetComponent<MeshRenderer>().material = dumpster;
				}
			}
		}
		
		// Releasing Space always ends hiding, whether or not a hiding spot is still in range.
		if(Input.GetKeyUp(KeyCode.Space)) {
			herSprite.enabled = true;
			herCol.enabled = true;
			
			isHidden = false;
			
			if(actTrig.GetComponent<interaction>().dumpster) {
				actTrig.GetComponent<interaction>().dumpster.GetComponent<MeshRenderer>().material = dumpster;
			}
		}
	}
	
	void FixedUpdate () {
		// The keys are checked in the order W, S, A, D. The first one held sets one axis, and its
		// inner checks set the other. Each branch also sets the camera target ahead of the player
		// by the offsets on the axes that move.
		if(Input.GetKey(KeyCode.W)) {
			
			moveDir_Z = 1;
			camPosZ = transform.position.z + camZ_Offset;
			
			herAnim.SetBool("isMoving", true);
			
			if(Input.GetKey(KeyCode.A)) {
				
				// The sprite yaw follows the direction: 0 is up (W), 90 is right, 180 is down and
				// 270 is left, with the diagonals halfway between; for example W+A gives 315.
				theSprite.localEulerAngles = new Vector3(90, 315, 0);
				
				moveDir_X = -1;
				camPosX = transform.position.x - camX_Offset;
				
			}
			else if(Input.GetKey(KeyCode.D)) {
				theSprite.localEulerAngles = new Vector3(90, 45, 0);
				
				moveDir_X = 1;
				camPosX = transform.position.x + camX_Offset;
			}
			else {
				theSprite.localEulerAngles = new Vector3(90, 0, 0);
				
				moveDir_X = 0;
				camPosX = transform.position.x;
			}
			
		}
		
		else if(Input.GetKey(KeyCode.S)) {
			
			moveDir_Z = -1;
			camPosZ = transform.position.z - camZ_Offset;
			
			herAnim.SetBool("isMoving", true);
			
			if(Input.GetKey(KeyCode.A)) {
				
				theSprite.localEulerAngles = new Vector3(90, 225, 0);
				
				moveDir_X = -1;
				camPosX = transform.position.x - camX_Offset;
				
			}
			else if(Input.GetKey(KeyCode.D)) {
				
				theSprite.localEulerAngles = new Vector3(90, 135, 0);
				
				moveDir_X = 1;
				camPosX = transform.position.x + camX_Offset;
			}
			else {
				theSprite.localEulerAngles = new Vector3(90, 180, 0);
				
				moveDir_X = 0;
				camPosX = transform.position.x;
			}
			
		}
		
		else if(Input.GetKey(KeyCode.A)) {
			moveDir_X = -1;
			camPosX = transform.position.x - camX_Offset;
			
			herAnim.SetBool("isMoving", true);
			
			if(Input.GetKey(KeyCode.W)) {
				
				theSprite.localEulerAngles = new Vector3(90, 315, 0);
				
				moveDir_Z = 1;
				camPosZ = transform.position.z + camZ_Offset;
				
			}
			else if(Input.GetKey(KeyCode.S)) {
				
				theSprite.localEulerAngles = new Vector3(90, 225, 0);
				
				moveDir_Z = -1;
				camPosZ = transform.position.z - camZ_Offset;
				
			}
			else {
				theSprite.localEulerAngles = new Vector3(90, 270, 0);
				
				moveDir_Z = 0;
				camPosZ = transform.position.z;
			}
			
		}
		
		else if(Input.GetKey(KeyCode.D)) {
			moveDir_X = 1;
			camPosX = transform.position.x + camX_Offset;
			
			herAnim.SetBool("isMoving", true);
			
			if(Input.GetKey(KeyCode.W)) {
				
				theSprite.localEulerAngles = new Vector3(90, 45, 0);
				
				moveDir_Z = 1;
				camPosZ = transform.position.z + camZ_Offset;
				
			}
			else if(Input.GetKey(KeyCode.S)) {
				
				theSprite.localEulerAngles = new Vector3(90, 135, 0);
				
				moveDir_Z = -1;
				camPosZ = transform.position.z - camZ_Offset;
				
			}
			else {
				theSprite.localEulerAngles = new Vector3(90, 90, 0);
				
				moveDir_Z = 0;
				camPosZ = transform.position.z;
			}
			
		}
		
		else {
			// With no key held, the camera target is not updated, so the camera settles at the
			// last lead point it was given.
			herAnim.SetBool("isMoving", false);
			
			moveDir_X = 0;
			moveDir_Z = 0;
		}
		
		
		
		// Footstep sound is muted rather than stopped, so it plays on without restarting when
		// motion resumes.
		if(herAnim.GetBool("isMoving")) {
			footsteps.mute = false;
		}
		else {
			footsteps.mute = true;
		}
		
		
		moveDir = new Vector3(moveDir_X, 0, moveDir_Z);
		
		// Translate moves along the object's local axes; only the child sprite is rotated, so the
		// body's axes stay put.
		transform.Translate(moveDir * moveSpeed * Time.deltaTime);
		
		camPos = new Vector3(camPosX, camY_Offset, camPosZ);
		// SmoothDamp keeps its state in velocity between calls and takes about camSpeed seconds to
		// close the gap to the target.
		cam.transform.position = Vector3.SmoothDamp(cam.transform.position, camPos, ref velocity, camSpeed);
		
	}
}
