/*
 * Draws a menu with immediate-mode GUI and switches between the main, credits, how-to and
 * difficulty screens through the menu state. Start sets the "gameDifficulty" and "gameEnd"
 * preferences to 0 if they are missing, restores time scale and shows the cursor. Choosing a
 * difficulty stores 0, 1 or 2 and loads "intro".
 */
using UnityEngine;

public class mainMenu : MonoBehaviour {
	/// <summary>
	/// diffSelect is handled by the final else branch of OnGUI.
	/// </summary>
	public enum MenuStates { main, diffSelect, credits, info };
	public MenuStates menu;
	public GUISkin gameSkin;
	public Texture background;
	public Texture credits;
	public Texture howTo;
	
	private float virW = 1920;
	private float virH = 1080;
	private float sW;
	private float sH;
	private Matrix4x4 matrix;

	void Start () {
		if (!PlayerPrefs.HasKey ("gameDifficulty"))
		{
			PlayerPrefs.SetInt("gameDifficulty", 0);
			PlayerPrefs.Save();
		}
		if (!PlayerPrefs.HasKey("gameEnd"))
		{
			PlayerPrefs.SetInt("gameEnd", 0);
			PlayerPrefs.Save();
		}
		menu = MenuStates.main;
		
		// Uses a 32x32 grid over a 1920x1080 virtual screen, so each cell is 60 by 33.75 virtual
		// pixels.
		sW = virW / 32;
		sH = virH / 32;
		// Scaling by real size over virtual size maps virtual coordinates onto the screen. At
		// 1280x720, both factors are 2/3.
		matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 ((float)Screen.width / virW, (float)Screen.height / virH, 1));

		// The pause menu's Quit loads this scene while time scale may still be 0, so it is set
		// back to 1 here.
		Time.timeScale = 1;
		Screen.showCursor = true;
	}

	void OnGUI () {
		GUI.skin = gameSkin;
		GUI.matrix = matrix;
		
		GUI.DrawTexture (new Rect (0 * sW, 0 * sH, 32 * sW, 32 * sH), background);
		
		if (menu == MenuStates.main)
		{
			// A button returns true only on the frame it is clicked, so the new screen is drawn
			// from the next OnGUI pass.
			if(GUI.Button(new Rect(20*sW, 5*sH, 11*sW, 5*sH), "Play"))
				menu = MenuStates.diffSelect;
			if(GUI.Button(new Rect(20*sW, 11*sH, 11*sW, 5*sH), "Credits"))
				menu = MenuStates.credits;
			if(GUI.Button(new Rect(20*sW, 17*sH, 11*sW, 5*sH), "How To Play"))
				menu = MenuStates.info;
			if(GUI.Button(new Rect(20*sW, 23*sH, 11*sW, 5*sH), "Quit")) {
				Application.Quit(); }
		}
		else if (menu == MenuStates.credits)
		{
			if(GUI.Button(new Rect(20*sW, 26*sH, 11*sW, 5*sH), "Back"))
				menu = MenuStates.main;
			
			GUI.DrawTexture(new Rect(4*sW, 8*sH, 24*sW, 16*sH), credits);
		}
		else if(menu == MenuStates.info)
		{
			if(GUI.Button(new Rect(20*sW, 26*sH, 11*sW, 5*sH), "Back"))
				menu = MenuStates.main;
			
			GUI.DrawTexture(new Rect(4*sW, 8*sH, 24*sW, 16*sH), howTo);
		}
		else
		{
			GUI.Box(new Rect( 9*sW, 12*sH, 14*sW, 3*sH), "Difficulty Selection");
			
			if(GUI.Button(new Rect(3*sW, 16*sH, 8*sW, 5*sH), "Easy"))
			{
				// Easy, Normal and Hard store 0, 1 and 2. mobsterControl reads this value to set
				// its speeds and view distance.
				PlayerPrefs.SetInt("gameDifficulty", 0);
				PlayerPrefs.Save();
				Application.LoadLevel("intro");
			}
			if(GUI.Button(new Rect(12*sW, 16*sH, 8*sW, 5*sH), "Normal"))
			{
				PlayerPrefs.SetInt("gameDifficulty", 1);
				PlayerPrefs.Save();
				Application.LoadLevel("intro");
			}
			if(GUI.Button(new Rect(21*sW, 16*sH, 8*sW, 5*sH), "Hard"))
			{
				PlayerPrefs.SetInt("gameDifficulty", 2);
				PlayerPrefs.Save();
				Application.LoadLevel("intro");
			}
			if(GUI.Button(new Rect(20*sW, 26*sH, 11*sW, 5*sH), "Back"))
				menu = MenuStates.main;
		}
	}
}
