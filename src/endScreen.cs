/*
 * Picks what to show from the "gameEnd" preference: a timed slideshow of pages when it is 0,
 * otherwise the single lost texture. Holding any key for more than one second loads "MainMenu".
 * After the last page, the skip prompt becomes a continue prompt. Drawing uses a 1920x1080 virtual
 * space that a matrix scales to the real screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class endScreen : MonoBehaviour {

	int endGame;

	public GUISkin gameSkin;

	public List<Texture> pages = new List<Texture>();

	public Texture lost;

	public float waitTimer;

	public int pageInt;
	public Texture activePanel;
	public float timer;
	public float switchTime;
	public float switchIncr;
	public float skipTimer;
	public bool showSkip;
	public bool showMessage;

	
	private float virW = 1920;
	private float virH = 1080;
	private float sW;
	private float sH;
	private Matrix4x4 matrix;

	// Use this for initialization
	void Start () {
		endGame = PlayerPrefs.GetInt ("gameEnd");
		// pageInt is used as an index without a check, so pages needs an entry at that index.
		activePanel = pages [pageInt];
		Screen.showCursor = false;
		showSkip = false;
		
		// Splits the virtual screen into a 32x32 grid, so each cell is 60 by 33.75 virtual pixels.
		sW = virW / 32;
		sH = virH / 32;
		matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 ((float)Screen.width / virW, (float)Screen.height / virH, 1));
	}

	void OnGUI()
	{
		GUI.skin = gameSkin;
		GUI.matrix = matrix;

		if (endGame == 0) {
			GUI.DrawTexture (new Rect (0 * sW, 0 * sH, 32 * sW, 32 * sH), activePanel, ScaleMode.ScaleToFit);
		} else {
			GUI.DrawTexture(new Rect(0*sW, 0*sH, 32*sW, 32*sH), lost);
		}
		
		
		
		
		
		
		if (showMessage) {
			GUI.Label (new Rect (0 * sW, 0 * sH, 7 * sW, 6 * sH), "Hold any key to continue");
		} else if (showSkip) {
			GUI.Label (new Rect (0 * sW, 0 * sH, 7 * sW, 6 * sH), "Hold any key to skip");
		}
	}

	void Update () {
		if (Input.anyKey) {
			skipTimer += Time.deltaTime;
			showSkip = true;
		} else {
			skipTimer = 0.0f;
		}
		
		if (skipTimer > 1.0f)
		{
			Application.LoadLevel ("MainMenu");
		}

		
		// timer is never reset and switchTime grows by switchIncr for each page. With switchTime 5
		// and switchIncr 5, pages change at 5, 10 and 15 seconds of total time.
		if (pageInt < pages.Count) {
			timer += Time.deltaTime;
			if (timer >= switchTime) {
				pageInt++;
				
				if (pageInt == pages.Count) {
					showMessage = true;
				} else {
					switchTime += switchIncr;
					activePanel = pages [pageInt];
				}
			}
		}
	}
}
