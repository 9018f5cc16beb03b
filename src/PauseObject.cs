/*
 * Runs the pause menu: Update starts a fade on p or escape, OnGUI draws the options panel and an
 * optional key-binding window at the current fade alpha, and coroutines move the two alpha values.
 * Settings live in public static fields so other scripts can read them without a reference. They
 * are loaded from PlayerPrefs in Awake and again after each fade-in, and written back only when a
 * fade-out finishes. While the menu is fading, alpha is neither 0 nor 1, so Update ignores pause
 * keys until the fade ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PauseObject : MonoBehaviour
{

	[System.NonSerialized]
	public static float camerafd = 30.0f;
	[System.NonSerialized]
	public static float camerafh = 5.5f;
	[System.NonSerialized]
	public static float fpssens = 5;
	/// <summary>
	/// Fade level of the pause screen, from 0 hidden to 1 shown; OnGUI draws nothing at 0, and
	/// Update acts on a key press only at exactly 0 or exactly 1.
	/// </summary>
	private float alpha = 0.0f;
	[System.NonSerialized]
	public static float pubalpha;
	public GUIStyle backgroundtex;
	public GUIStyle sliderbk;
	public GUIStyle sliderbut;
	public GUIStyle prefbk;
	public GUIStyle boxtx;
	public GUIStyle labelstyle;
	public GUIStyle checkboxstyle;
	public GUIStyle btstyle;
	public GUIStyle largelabel;
	public GameObject spawnpoint;
	public GameObject boverlay;
	public PlayerCar_Script playercar;
	public SpawningScript spwnsrc;
	[System.NonSerialized]
	public static int chairvar;
	public Texture[] chairlist;
	[System.NonSerialized]
	public static Texture[] chairliststat;
	[System.NonSerialized]
	public static bool tog1 = true;
	[System.NonSerialized]
	public static bool tog2;
	[System.NonSerialized]
	public static bool tog3;
	[System.NonSerialized]
	public static float bacc = 1.0f;
	/// <summary>
	/// Fade level of the key-binding window, driven by fadeInBind and fadeOutBind.
	/// </summary>
	private float alpha2 = 0.0f;
	[System.NonSerialized]
	public static string alt_fly = "";
	[System.NonSerialized]
	public static string alt_reload = "";
	[System.NonSerialized]
	public static string alt_switch = "";
	[System.NonSerialized]
	public static string alt_scope = "";
	[System.NonSerialized]
	public static string alt_item = "";
	[System.NonSerialized]
	public static string alt_brake = "";
	public GUIStyle bindBox;
	public GUIStyle bindLabel;
	public GUIStyle bindLabel2;
	
	void Awake()
	{		
		// The defaults here apply when nothing has been saved yet.
		camerafd = PlayerPrefs.GetFloat("camerafd", 30.0f);
		camerafh = PlayerPrefs.GetFloat("camerafh", 5.5f);
		fpssens = PlayerPrefs.GetFloat("fpssens", 5.0f);
		bacc = PlayerPrefs.GetFloat("bacc", 1.0f);
		chairvar = PlayerPrefs.GetInt("crnum", 1);
		alt_fly = PlayerPrefs.GetString("alt_fly", "");
		alt_reload = PlayerPrefs.GetString("alt_reload", "");
		alt_switch = PlayerPrefs.GetString("alt_switch", "");
		alt_scope = PlayerPrefs.GetString("alt_scope", "");
		alt_item = PlayerPrefs.GetString("alt_item", "");
		alt_brake = PlayerPrefs.GetString("alt_brake", "");
		
		// Sets the checkboxes from the saved index; an index outside 0 to 2 leaves them as they
		// were.
		if (chairvar == 0) 	{ tog1 = true;  tog2 = false; tog3 = false; }
		if (chairvar == 1) 	{ tog1 = false; tog2 = true;  tog3 = false; }
		if (chairvar == 2) 	{ tog1 = false; tog2 = false; tog3 = true;  }
		
		pubalpha = 0;
		chairliststat = chairlist;
	}
	
	void OnGUI () {
		// A negative depth draws this GUI over GUI scripts that have a higher depth.
		GUI.depth = -8;

		// Every control below is tinted by the fade alpha, so the whole menu fades together.
		Color tempColor1 = GUI.color;
		tempColor1.a = alpha;
		GUI.color = tempColor1;

		if (alpha != 0) {
        	
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),"", backgroundtex);
			
			//Disable controls under pause text
			if (alpha2 > 0) GUI.enabled = false;
			GUI.Label (new Rect(Screen.width/2 - (370/2), Screen.height/2 - 103 - 43, 370, 35), "Game paused. Press [esc] or [p] to resume game", largelabel);
			
			Color tempColor4 = GUI.color;
			tempColor4.a = alpha;
			GUI.color = tempColor4;
			
        	GUI.BeginGroup (new Rect (Screen.width/2 - (393/2), Screen.height/2 - 73 - 43, 393 , 260));

        	Color tempColor2 = GUI.color;
			tempColor2.a = alpha;
			GUI.color = tempColor2;

        	GUI.Box (new Rect (0,0,393,260),"In-Game Options", boxtx);


			//Game slider
			camerafd = GUI.HorizontalSlider(new Rect (120, 35, 250, 32), camerafd, 16.5f, 36.5f, sliderbk, sliderbut);
			GUI.Label (new Rect(15, 32, 105, 35), "Cam Follow Dist.\n(" + Mathf.Round(camerafd) + " meters)", labelstyle);
			
			camerafh = GUI.HorizontalSlider(new Rect (120, 70, 250, 32), camerafh, 2.5f, 10.5f, sliderbk, sliderbut);
			GUI.Label (new Rect(15, 67, 105, 35), "Cam Height\n(" + Mathf.Round(camerafh) + " meters)", labelstyle);

			
			fpssens = GUI.HorizontalSlider(new Rect (120, 105, 250, 32), fpssens, 1.0f, 15.0f, sliderbk, sliderbut);
			GUI.Label (new Rect(15, 102, 105, 35), "Mouse Sensitivity", labelstyle);
			
			// The label turns bacc into a multiplier. Below 1 it shows 2 minus bacc as more
			// accuracy, so 0.4 reads 1.6x more acc.; from 1 up it shows bacc itself as less, so 2
			// reads 2x less acc. The label uses the value from before this frame's slider move.
			string biasdisp = "less";
			float biasshow;
			if (bacc < 1) 	{ biasshow = 1 + (1 - bacc); biasdisp = "more"; }
			else 			{ biasshow = bacc; }
			
			bacc = GUI.HorizontalSlider(new Rect (120, 140, 250, 32), bacc, 0.0f, 3.0f, sliderbk, sliderbut );
			GUI.Label (new Rect(15, 137, 105, 35), "Bot Accuracy\n(" + (Mathf.Round(biasshow * 10) / 10) + "x " + biasdisp + " acc.)", labelstyle);
			
			//Crosshair styles
			GUI.Label(new Rect(15,170, 105, 35), "Crosshair Style", labelstyle);
			
			// Disabling a checkbox while it is on stops the player from unchecking it, so the
			// three act like radio buttons; checking another one clears the rest and sets
			// chairvar.
			if (tog1) { GUI.enabled = false; } else { GUI.enabled = true; }
			tog1 = GUI.Toggle(new Rect(130,180,20,20), tog1, "", checkboxstyle);
			GUI.enabled = true;
			// chairlist needs at least three textures; each is drawn at its own pixel size.
			GUI.DrawTexture(new Rect (155,173,chairlist[0].width,chairlist[0].height), chairlist[0]);		
			if (tog1) { tog2 = false; tog3 = false; chairvar = 0; }
			
			if (tog2) { GUI.enabled = false; } else { GUI.enabled = true; }
			tog2 = GUI.Toggle(new Rect(230,180,20,20), tog2, "", checkboxstyle);
			GUI.enabled = true;
			GUI.DrawTexture(new Rect (255,175,chairlist[1].width,chairlist[1].height), chairlist[1]);
			if (tog2) { tog1 = false; tog3 = false; chairvar = 1; }	
			
			if (tog3) { GUI.enabled = false; } else { GUI.enabled = true; }
			tog3 = GUI.Toggle(new Rect(310,180,20,20), tog3, "", checkboxstyle);
			GUI.enabled = true;
			GUI.DrawTexture(new Rect (335,173,chairlist[2].width,chairlist[2].height), chairlist[2]);
			if (tog3) { tog1 = false; tog2 = false; chairvar = 2; }
			
			//Restore defaults
			if(GUI.Button(new Rect(20+230,185+30, 120, 25), "Restore Defaults", btstyle)) {
				camerafd = 26.5f;
				camerafh = 4.5f;
				fpssens = 5;
				chairvar = 0;
				bacc = 1.0f;
				
				tog1 = false;
				tog2 = true;
				tog3 = false;
			}
			
			//Binding Customization
			if (GUI.Button(new Rect(20+105,185+30,120,25), "Controls Help", btstyle)) {
				// The help overlay is activated before the fadein message is sent to it.
				boverlay.active = true;
				boverlay.SendMessage("fadein");
			}
			
			// Starts fading in the binding window; while alpha2 is above 0, the options panel
			// above is drawn disabled.
			if (GUI.Button(new Rect(20,185+30,100, 25), "Edit Controls", btstyle)) StartCoroutine(fadeInBind());
			
        	GUI.EndGroup ();
        	
	      	// Re-enables controls so the binding window stays usable after the panel was drawn
	      	// disabled.
	      	GUI.enabled = true;
	      	
	      	Color tempColor3 = GUI.color;
			tempColor3.a = alpha2;
			GUI.color = tempColor3;
	      	
	      	if (alpha2 > 0) {
	      		GUI.BeginGroup(new Rect(Screen.width/2 - 160, Screen.height/2 - 370/2, 320, 370));
	      		GUI.Box(new Rect(0,0,320,370), "Custom Game Controls", bindBox);
	      		GUI.Label(new Rect(0,0,320,370), "You can set (bind) custom controls here. Original controls will still work.", bindLabel);

	      		// Each row's field gets a control name equal to its index, which the key handling
	      		// below uses to tell which binding has focus.
	      		string[] stringyarray = { "Fly: Space", "Reload: r", "Switch Weapons: e", "Scope: Shift", "Use Item: m", "Brake: cmd/ctrl" };
	      		
	      		for (int i=0; i<stringyarray.Length; i++) {
				    GUI.Label(new Rect(25,95 + i*35,150,15), stringyarray[i], bindLabel2);
				    GUI.SetNextControlName(i.ToString());
				    // The text fields only display the current binding; their return values are
				    // discarded, so typing does not edit the strings.
				    if (i == 0) GUI.TextField(new Rect(155,95-5 + i*35,140,20), alt_fly);
				    if (i == 1) GUI.TextField(new Rect(155,95-5 + i*35,140,20), alt_reload);
				    if (i == 2) GUI.TextField(new Rect(155,95-5 + i*35,140,20), alt_switch);
				    if (i == 3) GUI.TextField(new Rect(155,95-5 + i*35,140,20), alt_scope);
				    if (i == 4) GUI.TextField(new Rect(155,95-5 + i*35,140,20), alt_item);
				    if (i == 5) GUI.TextField(new Rect(155,95-5 + i*35,140,20), alt_brake);			    	
				}
				
				// Any key event while a field has focus stores that key's KeyCode name; pressing r
				// in the Reload row, for example, stores R.
				Event e = Event.current;
				if(e.isKey) {
					if (GUI.GetNameOfFocusedControl() == "0") alt_fly = e.keyCode.ToString();
					if (GUI.GetNameOfFocusedControl() == "1") alt_reload = e.keyCode.ToString();
					if (GUI.GetNameOfFocusedControl() == "2") alt_switch = e.keyCode.ToString();
					if (GUI.GetNameOfFocusedControl() == "3") alt_scope = e.keyCode.ToString();
					if (GUI.GetNameOfFocusedControl() == "4") alt_item = e.keyCode.ToString();
					if (GUI.GetNameOfFocusedControl() == "5") alt_brake = e.keyCode.ToString();
				}
				
				// While Shift is held, the focused binding is set to LeftShift, overriding any key
				// stored just above.
				if (e.shift) {
					if (GUI.GetNameOfFocusedControl() == "0") alt_fly = KeyCode.LeftShift.ToString();
					if (GUI.GetNameOfFocusedControl() == "1") alt_reload = KeyCode.LeftShift.ToString();
					if (GUI.GetNameOfFocusedControl() == "2") alt_switch = KeyCode.LeftShift.ToString();
					if (GUI.GetNameOfFocusedControl() == "3") alt_scope = KeyCode.LeftShift.ToString();
					if (GUI.GetNameOfFocusedControl() == "4") alt_item = KeyCode.LeftShift.ToString();
					if (GUI.GetNameOfFocusedControl() == "5") alt_brake = KeyCode.LeftShift.ToString();
				}
				
				// Closing fades the window out, and fadeOutBind saves the bindings once the fade
				// ends.
				if (GUI.Button(new Rect(20+180,295+30,100, 25), "Close Window", btstyle)) StartCoroutine(fadeOutBind());
				// Clearing only changes the fields; they are saved when the window next fades out.
				if (GUI.Button(new Rect(20+60,295+30,115, 25), "Clear All Controls", btstyle)) {
					alt_fly = "";
					alt_reload = "";
					alt_switch = "";
					alt_scope = "";
					alt_item = "";
					alt_brake = "";
				}
				
				GUI.EndGroup();
	      	}
      	}
	}
	
	void Update () {
			
		bool status = true;

		// A key press acts only when player control is enabled or the menu is fully shown, so the
		// menu cannot open while control is off.
		if (Input.GetKeyDown("p") || Input.GetKeyDown("escape")) {
			if (PlayerCar_Script.controlenabled == status || alpha == 1) {
				if (alpha == 0) {
					// The spawn point object is told to turn chat control off while paused and
					// back on when resuming.
					spawnpoint.gameObject.SendMessage("chatsetcontrol", false);
					StartCoroutine(fadein());
				}
			
				if (alpha == 1) {
					spawnpoint.gameObject.SendMessage("chatsetcontrol", true);
					StartCoroutine(fadeOut());
					// Resuming also fades out the binding window, which saves the bindings.
					StartCoroutine(fadeOutBind());
				}
			}
		}
		pubalpha = alpha;
	}
	
	IEnumerator fadeInBind () {
		while (alpha2 < 1) {
			// At 4 per second the window fades in about a quarter second; the assignment after the
			// loop pins the overshoot to exactly 1.
			alpha2 += 4.0f * Time.deltaTime;
			yield return null;
		}
		alpha2 = 1;
	}
	IEnumerator fadeOutBind () {
		while (alpha2 > 0) {
			alpha2 -= 4.0f * Time.deltaTime;
			yield return null;
		}
		alpha2 = 0;
		
		// Bindings are written only after the fade-out completes.
		PlayerPrefs.SetString("alt_fly", alt_fly);
		PlayerPrefs.SetString("alt_reload", alt_reload);
		PlayerPrefs.SetString("alt_switch", alt_switch);
		PlayerPrefs.SetString("alt_scope", alt_scope);
		PlayerPrefs.SetString("alt_item", alt_item);
		PlayerPrefs.SetString("alt_brake", alt_brake);
	}
	
	IEnumerator fadeOut () {
		while (alpha > 0) {
			alpha -= 4.0f * Time.deltaTime;
			yield return null;
		}

		// Settings are persisted at the end of a fade-out, so changes are saved each time the menu
		// closes.
		PlayerPrefs.SetFloat("camerafd", camerafd);
		PlayerPrefs.SetFloat("camerafh", camerafh);
		PlayerPrefs.SetFloat("fpssens", fpssens);
		PlayerPrefs.SetFloat("bacc", bacc);
		PlayerPrefs.SetInt("crnum" , chairvar);
		
		// Setting exactly 0 is what lets Update accept the next pause key.
		alpha = 0;
	}
	
	IEnumerator fadein() {
		while (alpha < 1) {
			// At 2 per second the fade-in takes about half a second, twice as long as the
			// fade-out.
			alpha += 2 * Time.deltaTime;
			yield return null;
		}
		// Reloads every setting and the checkboxes from PlayerPrefs before alpha reaches 1 and the
		// menu responds to keys.
		Awake();
		alpha = 1;

	}
}
