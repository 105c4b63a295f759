/*
 * Plays a timed slideshow of full-screen pages in a 1920x1080 virtual space scaled by a matrix.
 * Holding any key for more than one second loads "mainGame". After the last page, a continue
 * prompt replaces the skip prompt.
 */
using UnityEngine;
using System.Collections.Generic;

public class intro : MonoBehaviour {

	public int pageInt;
	public Texture activePanel;
	public float timer;
	public float switchTime;
	public float switchIncr;
	public float skipTimer;
	public GUISkin gameSkin;
	public bool showSkip;
	public bool showMessage;

	public List<Texture> pages = new List<Texture>();

	
	private float virW = 1920;
	private float virH = 1080;
	private float sW;
	private float sH;
	private Matrix4x4 matrix;

	// Use this for initialization
	void Start () {
		// pages must have an entry at pageInt.
		activePanel = pages[pageInt];
		Screen.showCursor = false;
		
		sW = virW / 32;
		sH = virH / 32;
		matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 ((float)Screen.width / virW, (float)Screen.height / virH, 1));
	}
	
	void OnGUI () {
		GUI.skin = gameSkin;
		GUI.matrix = matrix;
		
		
		
		
		GUI.DrawTexture (new Rect (0 * sW, 0 * sH, 32 * sW, 32 * sH), activePanel, ScaleMode.ScaleToFit);
		
		
		
		
		
		
		if (showMessage) {
			GUI.Label (new Rect (0 * sW, 0 * sH, 7 * sW, 6 * sH), "Hold any key to continue");
		} else if (showSkip) {
			GUI.Label (new Rect (0 * sW, 0 * sH, 7 * sW, 6 * sH), "Hold any key to skip");
		}
	}

	void Update () {
		if (Input.anyKey) {
			skipTimer += Time.deltaTime;
			// showSkip is set on the first key press and never cleared, so the skip prompt stays
			// once shown.
			showSkip = true;
		} else {
			skipTimer = 0.0f;
		}

		if (skipTimer > 1.0f)
		{
			Application.LoadLevel ("mainGame");
		}
		
		if (pageInt < pages.Count) {
			timer += Time.deltaTime;
			// timer is cumulative and switchTime grows by switchIncr per page, so pages switch at
			// fixed totals of elapsed time.
			if (timer >= switchTime) {
				pageInt++;
				
				// When pageInt reaches Count, activePanel keeps the last page and the outer check
				// stops further counting.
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
