/*
 * Escape toggles a pause that sets time scale to 0 and shows the cursor. While paused, OnGUI draws
 * an overlay with Resume, which restores time scale 1, and Quit, which loads "MainMenu".
 */
using UnityEngine;

public class pauseMenu : MonoBehaviour {
	
	public GUISkin gameSkin;
	public Texture pauseOverlay;
	public bool isPaused;
	
	private float screenW;
	private float screenH;
	private Matrix4x4 matrix;
		
	private float virW = 1920;
	private float virH = 1080;
	
	// Use this for initialization
	void Start () {
		isPaused = false;
		Screen.showCursor = false;
		// Fixed cell sizes of 60 by 33 on the 1920x1080 virtual screen, close to the 32x32 grid
		// used by the other screens.
		screenW = 60;
		screenH = 33;
		matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3((float)Screen.width / virW, (float)Screen.height / virH, 1));
	}
	
	
	void OnGUI () {
		GUI.skin = gameSkin;
		GUI.matrix = matrix;

		if (isPaused) {
			GUI.DrawTexture (new Rect(0*screenW, 0*screenH, 32*screenW, 32*screenH), pauseOverlay, ScaleMode.StretchToFill);
			GUI.Label (new Rect(9*screenW, 8*screenH, 14*screenW, 3*screenH), "PAUSED");
			// Both Resume and Escape unpause, and each resets time scale to 1 itself.
			if(GUI.Button(new Rect(12*screenW, 13*screenH, 8*screenW, 5*screenH), "Resume"))
			{
				isPaused = false;
				Time.timeScale = 1;
			}
			if(GUI.Button(new Rect(12*screenW, 20*screenH, 8*screenW, 5*screenH), "Quit"))
			{
				Application.LoadLevel ("MainMenu");
			}
		}
	}

	void Update () {

		// Cursor visibility is set again every frame to match the paused state.
		if (isPaused == false) {
						Screen.showCursor = false;
						if (Input.GetKeyDown (KeyCode.Escape)) {
								isPaused = true;
								Time.timeScale = 0;
						}
				} else {
			Screen.showCursor = true;
						if (Input.GetKeyDown (KeyCode.Escape)) {
								isPaused = false;
								Time.timeScale = 1;
						}
		}

	}

}
