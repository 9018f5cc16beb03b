/*
 * Draws small bottom-left OnGUI buttons for volume, settings, snapshot mode and fullscreen, plus a
 * tooltip that follows the mouse. Update turns the volume step into AudioListener.volume and fades
 * each button's alpha up while hovered and back to a resting level otherwise. The static curvol
 * and hideGUI are shared by every instance and outlive scene loads. The Menu scene shows only the
 * volume and fullscreen buttons, and a server host gets no buttons and no volume changes.
 */
using UnityEngine;

[System.Serializable]
public class AudioController : MonoBehaviour {
	public GUIStyle soundGUI;
	public Texture[] soundlist;
	/// <summary>
	/// Direction of the volume cycle: false steps down, true steps up.
	/// </summary>
	private bool incrVol;
	[System.NonSerialized]
	public static int curvol = 3;
	private float alpha;
	
	public Texture pauseicon; private float pausealpha;
	public GUIStyle pauseGUI;
	
	public Texture camicon; private float camalpha;
	[System.NonSerialized]
	public static bool hideGUI;
	
	public Texture fullscreenicon; private float fullscreenalpha;
	public Resolution[] resolutions;
	public PreloaderExplosion pex;
	public HeadlesssDedServer headless;
	public GUIStyle tooltipstyle;
	private float toolalpha;
	private bool fadetool;
	public GUIStyle backgroundTex;
	
	/// <summary>
	/// Buttons start at a resting alpha of 0.2, or 0 when snapshot mode is already on.
	/// </summary>
	public AudioController () {
		alpha = hideGUI? 0 : 0.2f;
		pausealpha = hideGUI? 0 : 0.2f;
		camalpha = hideGUI? 0 : 0.2f;
		fullscreenalpha = hideGUI? 0 : 0.2f;
	}
	
	public void Start () {
		resolutions = Screen.resolutions;
	}
	
    public void OnGUI () {
    	if (!HeadlesssDedServer.isServerHost) {
			if (!hideGUI) GUI.Box(new Rect(0, Screen.height-30, Application.loadedLevelName == "Menu" ? 65 : 130, 30), "", backgroundTex);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha); GUI.depth = -7; 
			// Each click moves one step and bounces at the ends, giving 3, 2, 1, 0, 1, 2, 3, 2 and
			// so on. For example, at 0 while stepping down, incrVol flips to true and the step
			// becomes 1.
			if (GUI.Button(new Rect(5, Screen.height-5-20, curvol == 3 ? 25 : 23, 20), new GUIContent("", "Adjust overall game volume"), soundGUI)) {
				if (!incrVol) {
					if (curvol != 0) curvol -= 1;
					else {
						incrVol = true;
						curvol += 1;
					}
				}
				else {
					if (curvol != 3) curvol += 1;
					else {
						incrVol = false;
						curvol -= 1;
					}
				}
			}
			// soundlist needs an icon for each step from 0 to 3, and each one must be a Texture2D
			// for the cast.
			soundGUI.normal.background = (Texture2D)soundlist[curvol];
			
			if (Application.loadedLevelName != "Menu") {
				pauseGUI.normal.background = (Texture2D)pauseicon;
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, pausealpha); 
				if (GUI.Button(new Rect(39, Screen.height-5-20, 20, 20), new GUIContent("", "Open game settings window"), pauseGUI)) GameObject.Find("PauseObject").SendMessage("fadein");
				
				pauseGUI.normal.background = (Texture2D)camicon;
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, camalpha);
				if (GUI.Button(new Rect(67, Screen.height-5-20, 30, 20), new GUIContent("", "Enable snapshot mode (clears screen of GUI)"), pauseGUI)) {
					hideGUI = !hideGUI;
					if (hideGUI) GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "Snapshot mode enabled\n(Click button in bottom-left corner again to disable)");
					if (hideGUI) GameObject.FindWithTag("minimap").camera.enabled = false;
					else if (!hideGUI && QualitySettings.GetQualityLevel() != 0) GameObject.FindWithTag("minimap").camera.enabled = true;
				}
				
				pauseGUI.normal.background = (Texture2D)fullscreenicon;
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fullscreenalpha);
				if (GUI.Button(new Rect(105, Screen.height-5-20, 20, 20), new GUIContent("", "Toggle between fullscreen and windowed"), pauseGUI)) {
					if (!Screen.fullScreen) {
						// Before leaving windowed mode, it switches to the last of the resolutions
						// cached in Start. Screen.resolutions lists the lowest first, so this is
						// the largest.
						int mintresl = (resolutions.Length)-1;
						Screen.SetResolution(resolutions[mintresl].width, resolutions[mintresl].height, true);
					}
					Screen.fullScreen = !Screen.fullScreen;
				}
			} else {
				pauseGUI.normal.background = (Texture2D)fullscreenicon;
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, fullscreenalpha);
				if (GUI.Button(new Rect(40, Screen.height-5-20, 20, 20), new GUIContent("", "Toggle between fullscreen and windowed"), pauseGUI)) {
					if (!Screen.fullScreen) {
						int mintresl = (resolutions.Length)-1;
						Screen.SetResolution(resolutions[mintresl].width, resolutions[mintresl].height, true);
					}
					Screen.fullScreen = !Screen.fullScreen;
				}
			}
		}
		
		// show tooltip in GUI
		if (GUI.tooltip != "") fadetool = true;
		else fadetool = false;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, toolalpha);
		// Keeps the 324 by 70 label on screen: on a 1024-wide screen with the mouse at x 900, x
		// becomes 700. GUI y runs downward while mousePosition y runs upward, hence the flip and
		// the 15-pixel drop below the cursor.
		GUI.Label(new Rect(Mathf.Min(Input.mousePosition.x, Screen.width-324), Mathf.Min((Screen.height - Input.mousePosition.y)+15, Screen.height-70), 324, 70), GUI.tooltip, tooltipstyle);
    }
	
	public void Update () {
		// The tooltip fades in or out at 4 per second, taking about a quarter second from end to
		// end.
		if (fadetool) {
			if (toolalpha < 1) toolalpha += 4*Time.deltaTime;
			else toolalpha = 1;
		}
		else {
			if (toolalpha > 0) toolalpha -= 4*Time.deltaTime;
			else toolalpha = 0;
		}
	
		if (!HeadlesssDedServer.isServerHost) {
	    	// Maps each step to a volume: 3 to 1, 2 to 0.66, 1 to 0.33 and 0 to 0.
	    	if (curvol == 3 && AudioListener.volume != 1) AudioListener.volume = 1;
	    	if (curvol == 2 && AudioListener.volume != 0.66f) AudioListener.volume = 0.66f;
	    	if (curvol == 1 && AudioListener.volume != 0.33f) AudioListener.volume = 0.33f;
	    	if (curvol == 0 && AudioListener.volume != 0) AudioListener.volume = 0;
		}
		
		// Hover rects use mousePosition space, whose origin is at the bottom left. Hovering raises
		// alpha at 0.7 per second up to 0.4; otherwise it falls at 0.45 per second to 0.2, or to 0
		// in snapshot mode.
		if (new Rect(5, 0, 25, 20).Contains(Input.mousePosition)) {
			if (alpha < 0.4f) alpha += 0.7f*Time.deltaTime;
			else alpha = 0.4f;
		} else {
			if (alpha > (hideGUI ? 0 : 0.2f)) alpha -= 0.45f*Time.deltaTime;
			else alpha = hideGUI ? 0 : 0.2f;
		}
		
		if (new Rect(39, 0, 20, 20).Contains(Input.mousePosition)) {
			if (pausealpha < 0.4f) pausealpha += 0.7f*Time.deltaTime;
			else pausealpha = 0.4f;
		} else {
			if (pausealpha > (hideGUI ? 0 : 0.2f)) pausealpha -= 0.45f*Time.deltaTime;
			else pausealpha = hideGUI ? 0 : 0.2f;
		}
		
		if (new Rect(67, 0, 30, 20).Contains(Input.mousePosition)) {
			if (camalpha < 0.4f) camalpha += 0.7f*Time.deltaTime;
			else camalpha = 0.4f;
		} else {
			if (camalpha > (hideGUI ? 0 : 0.2f)) camalpha -= 0.45f*Time.deltaTime;
			else camalpha = hideGUI ? 0 : 0.2f;
		}
		
		if (Application.loadedLevelName != "Menu") {
			// When both isKong and the web player hold, the outer test fails and fullscreenalpha
			// stays as it is, because the else belongs to the hover test.
			if (!PreloaderExplosion.isKong || !Application.isWebPlayer) if (new Rect(105, 0, 20, 20).Contains(Input.mousePosition)) {
				if (fullscreenalpha < 0.4f) fullscreenalpha += 0.7f*Time.deltaTime;
				else fullscreenalpha = 0.4f;
			} else {
				if (fullscreenalpha > (hideGUI ? 0 : 0.2f)) fullscreenalpha -= 0.45f*Time.deltaTime;
				else fullscreenalpha = hideGUI ? 0 : 0.2f;
			}
		} else {
			if (!PreloaderExplosion.isKong || !Application.isWebPlayer) if (new Rect(40, 0, 20, 20).Contains(Input.mousePosition)) {
				if (fullscreenalpha < 0.4f) fullscreenalpha += 0.7f*Time.deltaTime;
				else fullscreenalpha = 0.4f;
			} else {
				if (fullscreenalpha > (hideGUI ? 0 : 0.2f)) fullscreenalpha -= 0.45f*Time.deltaTime;
				else fullscreenalpha = hideGUI ? 0 : 0.2f;
			}
		}
		
		// show tooltip in GUI
		if (GUI.tooltip != "") fadetool = true;
		else fadetool = false;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, toolalpha);
	}
	public virtual void Main () {}
}
