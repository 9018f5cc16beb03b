/*
 * Keeps a running frames-per-second figure and, in auto mode, uses it to step Unity quality levels
 * up or down. It also draws a sliding panel with the leave-game button, quality controls and a
 * tooltip. Update measures frames, slides the panel through small easing coroutines, applies
 * one-time changes on entering quality levels 0 and 1, and counts down the leave confirmation.
 * OnGUI reads the same fields to draw, and writes back the auto flag, confirmation state and
 * tooltip fade target. setAllObjectsSimp swaps costly shaders and records each original in two
 * parallel lists, which setAllObjectsAd reads to restore them.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

[System.Serializable]
public class FPSCounter : Photon.MonoBehaviour
{
	/// <summary>
	/// Length in seconds of each measuring window; the FPS figure and any automatic quality step
	/// change only once per window.
	/// </summary>
	private int updateInterval = 10;
	private float accum;
	private int frames;
	private float timeleft;
	public int curFPS;
	/// <summary>
	/// Auto mode raises the level above qualup and lowers it below qualdown; FPS in between leaves
	/// the level alone, so it does not flip every window.
	/// </summary>
	private int qualup = 70;
	private int qualdown = 35;
	public GUIStyle qualityskin;
	public GUIStyle textskin;
	public GUIStyle autoskin;
	public GUIStyle manualskin;
	public GUIStyle autbuttonskin;
	public GUIStyle pointerskin;
	public Texture btex;
	private Color pcolor = Color.white;
	public Color pred;
	private string autobutton = "Manually Change Quality";
	private int autowidth = 220;
	private int autoheight = 30;
	private string manualbutton1 = System.String.Empty;
	private int manualwidth;
	private int manualheight;
	private string manualbutton2 = System.String.Empty;
	private int otherwidth;
	private string otherbutton = System.String.Empty;
	private int otherheight;
	private bool autorender = true;
	public GameObject refresh;
	private string leavemessage = "Leave Current Game";
	/// <summary>
	/// Seconds the leave button waits for its second click before returning to its plain label.
	/// </summary>
	private float leavecounter = 5.0f;
	private bool leaveconfirm;
	private bool hideworld;
	public ChatScript src;
	private int lastnum;
	public float xval;
	/// <summary>
	/// Horizontal position of the pointer box drawn in OnGUI; it moves toward -1 while the panel
	/// hides and back to -45 when it shows.
	/// </summary>
	public float hval = -45f;
	public bool hide;
	/// <summary>
	/// True means the level 0 changes are not yet applied; Update clears it when it applies them
	/// and sets it again once the level leaves 0.
	/// </summary>
	private bool hideminimap = true;
	public GameObject minimapgloss;
	private bool isflashing;
	/// <summary>
	/// Each entry records one replaced material as name!slot!shader!RGBA color!shininess; the
	/// literal 1337 in the last field means no shininess was stored.
	/// </summary>
	private ArrayList matarr = new ArrayList();
	/// <summary>
	/// Kept in step with matarr: entry i here is the game object that matarr entry i describes, and
	/// setAllObjectsAd pairs them by that shared index.
	/// </summary>
	private ArrayList matgobj = new ArrayList();
	private int fasthpix = 150;
	public GUIStyle tooltipstyle;
	private float toolalpha;
	private bool fadetool;
	public AuthGameObject authobj;
	public FadeSceneTransition fadestrans;
	public AudioController acon;
	public CalculateHealth chealth;
	public ChatScript cscript;
	public GameObject chokepointsmoke;
	public DontDestroyOnLoad ddol;
	private float origClip;
	private float origFog;
	/// <summary>
	/// True means the level 1 changes are not yet applied; it works like hideminimap, but for level
	/// 1.
	/// </summary>
	private bool fastSettings = true;
	private int fasthpix2 = 150;
	private GUITexture vigObj;

	public virtual void Awake ()
	{
		// The master client lowers quality sooner, below 50 FPS instead of 35.
		if (PhotonNetwork.isMasterClient) {
			qualdown = 50;
			qualup = 70;
		}
	}

	/// <summary>
	/// Forces quality level 3 first, so the level-dependent branches in Update start from there;
	/// the stored preference only chooses auto or manual mode.
	/// </summary>
	public virtual IEnumerator Start ()
	{
		vigObj = GameObject.Find ("VigEff").GetComponent (typeof(GUITexture)) as GUITexture;
		QualitySettings.SetQualityLevel (3);
		timeleft = updateInterval;
		string temp = PlayerPrefs.GetString ("qualadjust", "auto");
		if (temp == "auto")
			autorender = true;
		else
			autorender = false;
		// The far clip plane is captured before any branch shortens it, so leaving level 1 can
		// restore it; fog density is read one frame later.
		origClip = Camera.main.farClipPlane;
		yield return null;
		origFog = RenderSettings.fogDensity;
	}

	/// <summary>
	/// Eases the panel off screen. Each frame xval moves a deltaTime fraction of the remaining
	/// distance toward -300, about 1.7 percent at 60 FPS. It stops within 0.1 of the target, or
	/// when hide turns false.
	/// </summary>
	public virtual IEnumerator slidehide ()
	{
		bool a = true;
		while (!(xval <= -299.9f) && hide == a) {
			xval = Mathf.Lerp (xval, -300f, Time.deltaTime);
			hval = Mathf.Lerp (hval, -1f, Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Eases the panel back to 0 and the pointer to -45, stopping as soon as hide becomes true
	/// again.
	/// </summary>
	public virtual IEnumerator unhide ()
	{
		while (!(xval >= -0.1f) && !hide) {
			xval = Mathf.Lerp (xval, 0, Time.deltaTime);
			hval = Mathf.Lerp (hval, -45f, Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Returns the panel seven times faster than unhide and ignores the hide flag, so the Return
	/// key always brings it fully back.
	/// </summary>
	public virtual IEnumerator unhideForce ()
	{
		while (xval < -0.1f) {
			xval = Mathf.Lerp (xval, 0, Time.deltaTime * 7f);
			hval = Mathf.Lerp (hval, -45f, Time.deltaTime * 7f);
			yield return null;
		}
	}

	public virtual void Update ()
	{
		bool g = true;
		if (ChatScript.minimized == g) {
			// While chat is minimized, moving the mouse right of x 266 or more than 458 pixels
			// below the top hides the panel; mouse y counts from the bottom, hence the
			// Screen.height offsets.
			if (Input.mousePosition.x > 266 || !(Input.mousePosition.y >= Screen.height - 458)) {
				hide = true;
				this.StartCoroutine_Auto (slidehide ());
			}
			// Pointing into the top-left corner, left of x 35 and within 150 pixels of the top,
			// shows the panel again.
			if (!(Input.mousePosition.x >= 35))
				if (!(Input.mousePosition.y <= Screen.height - 150)) {
					hide = false;
					this.StartCoroutine_Auto (unhide ());
				}
		}
		if (Input.GetKeyDown (KeyCode.Return)) {
			hide = false;
			this.StartCoroutine_Auto (unhideForce ());
		}
		// The tooltip fades at four alpha units per second, so a full fade takes a quarter second;
		// OnGUI sets fadetool whenever a tooltip is showing.
		if (fadetool)
			toolalpha = Mathf.Min (1, toolalpha + 4 * Time.deltaTime);
		else
			toolalpha = Mathf.Max (0f, toolalpha - 4 * Time.deltaTime);
		// TOGGLE MINIMAP AMBIENT OCCLUSION FOR EXTREME QUALITY SETTINGS
		if (QualitySettings.GetQualityLevel () == 0 || QualitySettings.GetQualityLevel () == 1) {
			if (minimapgloss.active) minimapgloss.active = false;
		}
		 else {
			if (!minimapgloss.active)
				minimapgloss.active = true;
		}
		// TOGGLE VIGNETTE EFFECT FOR EXTREME QUALITY SETTINGSs
		if (QualitySettings.GetQualityLevel () == 4 || QualitySettings.GetQualityLevel () == 5) {
			if (!vigObj.enabled)
				vigObj.enabled = true;
		}
		 else {
			if (vigObj.enabled)
				vigObj.enabled = false;
		}
		// MINIMAP TOGGLES
		if (QualitySettings.GetQualityLevel () == 0) {
			// Runs once per entry into level 0. It turns off the minimap camera, mask and outline,
			// hides the smoke, coarsens terrain, cuts the view to 850 with a fog-colored
			// background, and simplifies materials.
			if (hideminimap) {
				hideminimap = false;
				GameObject.Find ("/MinimapCam").camera.enabled = false;
				GameObject.Find ("/MinimapCam/MinimapMask").renderer.enabled = false;
				GameObject.Find ("/MinimapCam/Outline").renderer.enabled = false;
				if (chokepointsmoke != null && chokepointsmoke.active)
					chokepointsmoke.active = false;
				if (Terrain.activeTerrain) {
					// Subtracting 22 undoes the step that a decrease adds, so an error raised from
					// 50 to 72 by that step is stored as 50.
					fasthpix = (int)(Terrain.activeTerrain.heightmapPixelError - 22);
					Terrain.activeTerrain.heightmapPixelError = 200f;
				}
				Camera.main.farClipPlane = 850f;
				Camera.main.clearFlags = CameraClearFlags.Color;
				Camera.main.backgroundColor = RenderSettings.fogColor;
				setAllObjectsSimp ();
			}
		} else {
			if (!hideminimap)
				hideminimap = true;
		}
		if (QualitySettings.GetQualityLevel () == 1) {
			// Runs once per entry into level 1. Re-enabling the minimap here covers a step up from
			// level 0, and setAllObjectsAd restores the materials that level 0 replaced.
			if (fastSettings) {
				GameObject.Find ("/MinimapCam").camera.enabled = true;
				GameObject.Find ("/MinimapCam/MinimapMask").renderer.enabled = true;
				GameObject.Find ("/MinimapCam/Outline").renderer.enabled = true;
				fastSettings = false;
				if (chokepointsmoke != null && chokepointsmoke.active)
					chokepointsmoke.active = false;
				if (Terrain.activeTerrain) {
					fasthpix2 = (int)(Terrain.activeTerrain.heightmapPixelError - 22);
					Terrain.activeTerrain.heightmapPixelError = 150f;
				}
				Camera.main.farClipPlane = 1700f;
				Camera.main.clearFlags = CameraClearFlags.Color;
				Camera.main.backgroundColor = RenderSettings.fogColor;
				setAllObjectsAd ();
			}
		}
		 else {
			// On leaving level 1, terrain error, smoke, far clip and skybox are restored, unless
			// the new level is 0, whose own branch sets them.
			if (!fastSettings) {
				fastSettings = true;
				if (QualitySettings.GetQualityLevel () != 0) {
					if (Terrain.activeTerrain)
						Terrain.activeTerrain.heightmapPixelError = fasthpix;

					if (chokepointsmoke != null && !chokepointsmoke.active)
						chokepointsmoke.active = true;
					Camera.main.farClipPlane = origClip;
					Camera.main.clearFlags = CameraClearFlags.Skybox;
				}
			}
		}
		// This is the two-click leave. The first click in OnGUI sets leaveconfirm, and the label
		// here counts down, e.g. "Click to Confirm (5)", until the plain label returns.
		if (leaveconfirm == g) {
			var n = Mathf.Round (leavecounter);
			leavemessage = "Click to Confirm " + "(" + n + ")";
			if (!(leavecounter <= 0))
				leavecounter -= Time.deltaTime;
			else {
				leavecounter = 5.0f;
				leavemessage = "Leave Current Game";
				leaveconfirm = false;
			}
			if (!(leavecounter > 0)) {
				leavecounter = 5.0f;
				leavemessage = "Leave Current Game";
				leaveconfirm = false;
			}
		}

		// Each frame adds timeScale/deltaTime, so at a steady 60 FPS and normal time scale every
		// frame adds 60 and the window average is 60.
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		// Interval ended - update GUI text and start new interval
		if (!(timeleft > 0)) {
			// The integer cast truncates, so an average of 34.9 becomes 34 and counts as below 35.
			curFPS = (int)(accum / frames);
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
			if (autorender == g) {
				// Each automatic step also shifts terrain detail: distances by 100, detail
				// distance by 25, density by 0.1 and pixel error by 22. A step up moves them the
				// opposite way, so a down step followed by an up step cancels out.
				if (curFPS < qualdown && QualitySettings.GetQualityLevel () != 0) {
					QualitySettings.DecreaseLevel ();
					if (Terrain.activeTerrain) {
						Terrain.activeTerrain.basemapDistance = Terrain.activeTerrain.basemapDistance - 100;
						Terrain.activeTerrain.treeDistance = Terrain.activeTerrain.treeDistance - 100;
						Terrain.activeTerrain.treeBillboardDistance = Terrain.activeTerrain.treeBillboardDistance - 100;
						Terrain.activeTerrain.heightmapPixelError = Terrain.activeTerrain.heightmapPixelError + 22;
						Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance - 25;
						Terrain.activeTerrain.detailObjectDensity = Terrain.activeTerrain.detailObjectDensity - 0.1f;
					}
				}
				if (curFPS > qualup && QualitySettings.GetQualityLevel () != 5) {
					QualitySettings.IncreaseLevel ();
					if (Terrain.activeTerrain) {
						Terrain.activeTerrain.basemapDistance = Terrain.activeTerrain.basemapDistance + 100;
						Terrain.activeTerrain.treeDistance = Terrain.activeTerrain.treeDistance + 100;
						Terrain.activeTerrain.treeBillboardDistance = Terrain.activeTerrain.treeBillboardDistance + 100;
						Terrain.activeTerrain.heightmapPixelError = Terrain.activeTerrain.heightmapPixelError - 22;
						Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance + 25;
						Terrain.activeTerrain.detailObjectDensity = Terrain.activeTerrain.detailObjectDensity + 0.1f;
					}
				}
			}
		}
		// The pointer flashes only when the unread chat count has grown; resetting lastnum at zero
		// lets the next message flash again.
		if (ChatScript.unreadstat > lastnum) {
			lastnum = ChatScript.unreadstat;
			if (!isflashing)
				this.StartCoroutine_Auto (flashPointer ());
		}
		if (ChatScript.unreadstat == 0)
			lastnum = 0;
	}

	/// <summary>
	/// Fades the pointer color to pred, then back to white; isflashing keeps Update from starting a
	/// second flash while one runs.
	/// </summary>
	public virtual IEnumerator flashPointer ()
	{
		isflashing = true;
		while (pcolor != pred) {
			pcolor = Color.Lerp (pcolor, pred, Time.deltaTime * 10);
			yield return null;
		}
		while (pcolor != Color.white) {
			pcolor = Color.Lerp (pcolor, Color.white, Time.deltaTime * 10);
			yield return null;
		}
		isflashing = false;
	}
	
	public virtual void OnGUI ()
	{
		bool x = true;
		if (AudioController.hideGUI == false) {
			GUI.depth = -4;
			if (QualitySettings.GetQualityLevel () == 0)
				GUI.Label (new Rect (Screen.width - 180, Screen.height - 90, 180, 90), "(Minimap disabled on the\nfastest quality setting)", textskin);
			GUI.color = pcolor;
			GUI.Box (new Rect (hval, 25, 40, 100), System.String.Empty, pointerskin);
			GUI.color = Color.white;
			
			// Everything inside this group is offset by xval, while the pointer box above moves by
			// hval alone.
			GUI.BeginGroup (new Rect (xval, 0, Screen.width, Screen.height));
			// Both branches draw the same leave button. The first, for non-Freeplay games with the
			// shop flag set, also sets the fade flag and may send a score request before fading
			// out.
			if (AuthGameObject.gametype != "Freeplay" && AuthGameObject.shop) {
				if (GUI.Button (new Rect (20, 20, 246, 30), leavemessage, autoskin))
					if (leavemessage != "Leave Current Game") {
						ChatScript.isDisconnecting = true;
						hideworld = true;
						FadeSceneTransition.isfadingout = true;
						Camera.main.transform.parent = null;
						PhotonNetwork.LeaveRoom ();
						PhotonNetwork.isMessageQueueRunning = true;
						PhotonNetwork.SetSendingEnabled (0, false);
						PhotonNetwork.SetSendingEnabled (8, false);
						PhotonNetwork.SetSendingEnabled (9, false);
						PhotonNetwork.SetSendingEnabled (10, false);
						if (Application.loadedLevelName == "CCWhirldScene")
							Application.LoadLevel ("Menu");
						else {
							// A score derived from health is sent only when health is below 40.
							if (!(CalculateHealth.healthstat >= 40)) {
								int ranpick = Random.Range (0, 99999);
								int trunchp = (int)Mathf.Round ((1 - CalculateHealth.healthstat / 40) * 100);
								WWW hdlsub = new WWW ("http://203.0.113.10/rankingsManager.php?request=submit&key=" + Md5Sum.chq (global::DontDestroyOnLoad.hitcollider + ranpick.ToString ()) + "&user=" + AuthGameObject.username + "&score=" + trunchp + "&random=" + ranpick.ToString ());
							}
							GameObject.Find ("FadeSceneTrans").SendMessage ("startfadeout", 1);
						}
					} else
						leaveconfirm = true;
			} else if (GUI.Button (new Rect (20, 20, 246, 30), leavemessage, autoskin))
				if (leavemessage != "Leave Current Game") {
					ChatScript.isDisconnecting = true;
					hideworld = true;
					Camera.main.transform.parent = null;
					PhotonNetwork.LeaveRoom ();
					PhotonNetwork.isMessageQueueRunning = true;
					PhotonNetwork.SetSendingEnabled (0, false);
					PhotonNetwork.SetSendingEnabled (8, false);
					PhotonNetwork.SetSendingEnabled (9, false);
					PhotonNetwork.SetSendingEnabled (10, false);
					if (Application.loadedLevelName == "CCWhirldScene")
						Application.LoadLevel ("Menu");
					else
						GameObject.Find ("FadeSceneTrans").SendMessage ("startfadeout", 1);
				} else
					leaveconfirm = true;
			
			string pmessage = null;
			if (autorender == x)
				pmessage = "Quality Setting (Auto)";
			else
				pmessage = "Quality Setting (Manual)";
			// Hovering the quality button row swaps its label for the current level name followed
			// by the FPS, such as " (52 FPS)".
			if (!(Input.mousePosition.x <= 20))
				if (!(Input.mousePosition.x >= 266))
					if (!(Input.mousePosition.y >= Screen.height - 60))
						if (!(Input.mousePosition.y <= Screen.height - 90))
							pmessage = QualitySettings.names [QualitySettings.GetQualityLevel ()] + " (" + curFPS + " FPS)";
			// Toggles auto mode and saves the choice, which Start reads on the next run.
			if (GUI.Button (new Rect (60, 60, 166, 30), pmessage, autoskin))
				if (autorender == x) {
					autorender = false;
					PlayerPrefs.SetString ("qualadjust", "manual");
				} else {
					autorender = true;
					PlayerPrefs.SetString ("qualadjust", "auto");
				}
			
			if (autorender == x || QualitySettings.GetQualityLevel () == 0)
				GUI.enabled = false;
			else
				GUI.enabled = true;
			GUI.SetNextControlName ("decrease");
			
			// Manual steps shift terrain by the same amounts as automatic steps, so mixing the two
			// keeps the offsets balanced.
			if (GUI.Button (new Rect (20, 60, 33, 30), "<<", autoskin))
				if (QualitySettings.GetQualityLevel () != 0) {
					QualitySettings.DecreaseLevel ();
					if (Terrain.activeTerrain) {
						Terrain.activeTerrain.basemapDistance = Terrain.activeTerrain.basemapDistance - 100;
						Terrain.activeTerrain.treeDistance = Terrain.activeTerrain.treeDistance - 100;
						Terrain.activeTerrain.treeBillboardDistance = Terrain.activeTerrain.treeBillboardDistance - 100;
						Terrain.activeTerrain.heightmapPixelError = Terrain.activeTerrain.heightmapPixelError + 22;
						Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance - 25;
						Terrain.activeTerrain.detailObjectDensity = Terrain.activeTerrain.detailObjectDensity - 0.1f;
					}
				} else
					setAllObjectsSimp ();
			if (autorender == x || QualitySettings.GetQualityLevel () == 5)
				GUI.enabled = false;
			else
				GUI.enabled = true;
			GUI.SetNextControlName ("increase");
			if (GUI.Button (new Rect (233, 60, 33, 30), ">>", autoskin))
				if (QualitySettings.GetQualityLevel () != 5) {
					QualitySettings.IncreaseLevel ();
					if (Terrain.activeTerrain) {
						Terrain.activeTerrain.basemapDistance = Terrain.activeTerrain.basemapDistance + 100;
						Terrain.activeTerrain.treeDistance = Terrain.activeTerrain.treeDistance + 100;
						Terrain.activeTerrain.treeBillboardDistance = Terrain.activeTerrain.treeBillboardDistance + 100;
						Terrain.activeTerrain.heightmapPixelError = Terrain.activeTerrain.heightmapPixelError - 22;
						Terrain.activeTerrain.detailObjectDistance = Terrain.activeTerrain.detailObjectDistance + 25;
						Terrain.activeTerrain.detailObjectDensity = Terrain.activeTerrain.detailObjectDensity + 0.1f;
					}
				}
			GUI.enabled = true;
						
			// Covers the screen with btex once leaving has begun, but only in the scene that loads
			// the menu directly.
			if (hideworld && Application.loadedLevelName == "CCWhirldScene") {
				GUI.depth = -9;
				GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), btex);
			}
			GUI.enabled = true;
			GUI.EndGroup ();
			if (GUI.tooltip != System.String.Empty)
				fadetool = true;
			else
				fadetool = false;
			GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, toolalpha);
			// The 324 by 70 label sits 15 pixels below the mouse, clamped so it stays inside the
			// right and bottom screen edges.
			GUI.Label (new Rect (Mathf.Min (Input.mousePosition.x, Screen.width - 324), Mathf.Min (Screen.height - Input.mousePosition.y + 15, Screen.height - 70), 324, 70), GUI.tooltip, tooltipstyle);
		}
	}

	/// <summary>
	/// Visits every renderer without a WheelAlignment_Script and replaces glass, carbon paint,
	/// reflective and diamond shaders with cheaper ones. Each original is recorded the first time
	/// its game object is seen.
	/// </summary>
	public virtual void setAllObjectsSimp ()
	{
		var orends = UnityEngine.Object.FindObjectsOfType (typeof(Renderer)) as Renderer[];
		foreach (Renderer orend in orends)
			if ((orend.gameObject.GetComponent (typeof(WheelAlignment_Script)) as WheelAlignment_Script) == null) {
				// exists is decided once per renderer before its materials are visited. So every
				// matching material on a new object is recorded, and a known object is changed
				// without new records.
				var exists = false;
				foreach (GameObject gcheck in matgobj)
					if (gcheck == orend.gameObject)
						exists = true;
				// count is the material's slot on the renderer, stored so the restore finds the
				// same slot.
				var count = 0;
				var mats = orend.materials;
				foreach (Material mat in mats) {
					if (mat.shader.name == "Transparent/GlassShiny") {
						if (!exists) {
							matarr.Add (orend.gameObject.name + "!" + count + "!" + mat.shader.name + "!" + colorString (mat.color) + "!" + "1337");
							matgobj.Add (orend.gameObject);
						}
						mat.shader = Shader.Find ("Transparent/Diffuse");
						mat.SetFloat ("_Shininess", 0.35f);
					}
					if (mat.shader.name == "CarbonPaint") {
						if (!exists) {
							matarr.Add (orend.gameObject.name + "!" + count + "!" + mat.shader.name + "!" + colorString (mat.color) + "!" + "1337");
							matgobj.Add (orend.gameObject);
						}
						mat.shader = Shader.Find ("VertexLit");
					}
					// Only Specular reflective shaders store their real shininess; the rest store
					// the 1337 marker.
					if (mat.shader.name.Contains ("Reflective/") || mat.shader.name == "FX/Diamond") {
						if (!exists) {
							if (mat.shader.name.Contains ("Specular"))
								matarr.Add (orend.gameObject.name + "!" + count + "!" + mat.shader.name + "!" + colorString (mat.color) + "!" + mat.GetFloat ("_Shininess").ToString (CultureInfo.InvariantCulture));
							else
								matarr.Add (orend.gameObject.name + "!" + count + "!" + mat.shader.name + "!" + colorString (mat.color) + "!" + "1337");
							matgobj.Add (orend.gameObject);
						}
						if (mat.HasProperty ("_ReflectColor")) {
							// The color moves 85 percent toward the reflect tint, so a base of
							// (1,0,0) with a reflect color of (0,0,1) becomes (0.15,0,0.85).
							var newcolor = Color.Lerp (mat.color, mat.GetColor ("_ReflectColor"), 0.85f);
							mat.color = newcolor;
						}
						mat.shader = Shader.Find ("VertexLit");
						mat.SetFloat ("_Shininess", 0.35f);
					}
					count++;
				} 
				// renderer.materials returns a copy of the array, so the edited array is assigned
				// back.
				orend.materials = mats;
				count = 0;
			}
	}

	/// <summary>
	/// Records entries exactly as setAllObjectsSimp does, with the same first-seen rule, but leaves
	/// every shader and color unchanged.
	/// </summary>
	public virtual void preSetAllObj ()
	{
		var orend2s = UnityEngine.Object.FindObjectsOfType (typeof(Renderer)) as Renderer[];
		foreach (Renderer orend2 in orend2s)
			if ((orend2.gameObject.GetComponent (typeof(WheelAlignment_Script)) as WheelAlignment_Script) == null) {
				var exists = false;
				foreach (GameObject gcheck in matgobj)
					if (gcheck == orend2.gameObject)
						exists = true;
				var count = 0;
				var mats2 = orend2.materials;
				foreach (Material mat2 in mats2) {
					if (mat2.shader.name == "Transparent/GlassShiny" && !exists) {
						matarr.Add (orend2.gameObject.name + "!" + count + "!" + mat2.shader.name + "!" + colorString (mat2.color) + "!" + "1337");
						matgobj.Add (orend2.gameObject);
					}
					if (mat2.shader.name == "CarbonPaint" && !exists) {
						matarr.Add (orend2.gameObject.name + "!" + count + "!" + mat2.shader.name + "!" + colorString (mat2.color) + "!" + "1337");
						matgobj.Add (orend2.gameObject);
					}
					if (mat2.shader.name.Contains ("Reflective/") || mat2.shader.name == "FX/Diamond") { 
						if (!exists) {
							if (mat2.shader.name.Contains ("Specular"))
								matarr.Add (orend2.gameObject.name + "!" + count + "!" + mat2.shader.name + "!" + colorString (mat2.color) + "!" + mat2.GetFloat ("_Shininess").ToString (CultureInfo.InvariantCulture));
							else
								matarr.Add (orend2.gameObject.name + "!" + count + "!" + mat2.shader.name + "!" + colorString (mat2.color) + "!" + "1337");
							matgobj.Add (orend2.gameObject);
						}
					}
					count++;
				} 
				orend2.materials = mats2;
				count = 0;
			}
	}

	private static string colorString (Color c)
	{
		// Uses invariant culture with three decimals, so (1, 0.5, 0, 1) becomes "RGBA(1.000,
		// 0.500, 0.000, 1.000)" in any locale, which is the form setAllObjectsAd parses back.
		return string.Format (CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", c.r, c.g, c.b, c.a);
	}

	/// <summary>
	/// Walks matarr in order and uses the matching matgobj entry to find the renderer. It then
	/// restores the recorded shader, color and, when stored, shininess on the recorded slot.
	/// Entries whose slot no longer exists are skipped.
	/// </summary>
	public virtual void setAllObjectsAd ()
	{
		var count = 0;
		var orends = UnityEngine.Object.FindObjectsOfType (typeof(Renderer)) as Renderer[];
		foreach (string thingy in matarr) {
			// Splits on '!' into name, slot index, shader name, color text and shininess.
			string[] inarr = thingy.Split ("!"[0]);
			foreach (Renderer orend in orends)
				if (orend.gameObject == (GameObject)matgobj[count] && orend.materials.Length > int.Parse (inarr[1])) {
					Material mat = orend.materials[int.Parse (inarr[1])];
					mat.shader = Shader.Find (inarr[2]);
					string floater = inarr[3];
					// Stripping the wrapper leaves "1.000, 0.500, 0.000, 1.000"; float.Parse
					// accepts the leading spaces left after the comma split.
					floater = floater.Replace ("RGBA(", "");
					floater = floater.Replace (")", "");
					string[] floatarr = floater.Split (","[0]);
					mat.color = new Color (float.Parse (floatarr[0], CultureInfo.InvariantCulture), float.Parse (floatarr[1], CultureInfo.InvariantCulture), float.Parse (floatarr[2], CultureInfo.InvariantCulture), float.Parse (floatarr[3], CultureInfo.InvariantCulture));
					// The 1337 marker means no shininess was stored, so the current value stays in
					// place.
					if (float.Parse (inarr[4], CultureInfo.InvariantCulture) != 1337)
						mat.SetFloat ("_Shininess", float.Parse (inarr[4], CultureInfo.InvariantCulture));
					orend.materials[int.Parse (inarr[1])] = mat;
				}
			count++;
		}
	}
}
