/*
 * Drives the map loading screen. Awake zeroes the static progress fractions. Update shows their
 * average as a percentage until dloading sets doneloading, then eases toward the integer given
 * through perc. A WWW or syntax error from WhirldIn, or pressing b, returns the player to the Menu
 * scene. FadeOut sets finaldone, waits for the status box to be fully shown, then fades both
 * overlays and deactivates this object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class InitWorld : Photon.MonoBehaviour {
	public GUIStyle tex;
	public static bool doneloading;
	public static bool finaldone;
	public GameObject wip;
	/// <summary>
	/// alpha is for the background box and alpha2 for the status box; fadeIn raises only alpha2 at
	/// start.
	/// </summary>
	private float alpha = 1;
	private float alpha2 = 0;
	private string status = "";
	public WhirldIn win;
	public FadeSceneTransition fadescenetrans;
	private int percent;
	private float fakePercent;
	private bool once;
	public static float assetLoad;
	public static float sceneLoad;
	public static float textureLoad;
	public static float meshLoad;
	public static float meshtextureLoad;
	public static float terrainLoad;
	public static float skyboxLoad;
	public static int loadCount;
	
	public IEnumerator ExitScene() {
		GameObject.Find("WhirldIn").active = false;
		FadeSceneTransition.isfadingout = true;
		status = "Map Loading Canceled";
		yield return new WaitForSeconds(0.7f);
		PhotonNetwork.LeaveRoom();
		if(PhotonNetwork.isMasterClient)
			MasterServer.UnregisterHost();
		Screen.showCursor = true;
		// The message queue and sending and receiving for groups 0 and 10 are turned back on
		// before Menu loads.
		PhotonNetwork.isMessageQueueRunning = true;
		PhotonNetwork.SetSendingEnabled(0, true);
		PhotonNetwork.SetSendingEnabled(10, true);
		PhotonNetwork.SetReceivingEnabled(0, true);
		PhotonNetwork.SetReceivingEnabled(10, true);
		Application.LoadLevel("Menu");
	}

	public void WhirldFail() {
		GameObject.Find("WhirldIn").active = false;
		status = "Map Loading Failed!";
		if(PhotonNetwork.room != null)
			PhotonNetwork.LeaveRoom();
		Screen.showCursor = true;
		Application.LoadLevel("Menu");
	}
	
	public IEnumerator fadeIn() {
		while(alpha2 < 1) {
			alpha2 += 1.5f*Time.deltaTime;
			yield return null;
		}
		alpha2 = 1;
	}

	public void perc(int p) {
		percent = p;
	}

	public IEnumerator FadeOut() {
		yield return new WaitForSeconds(1.5f);
		finaldone=true;
		status = "Map Successfully Loaded!";
		// Waits for fadeIn to finish, so the success message is fully visible before the fade-out
		// starts.
		while(alpha2 < 1){ yield return null;}
		Debug.Log("Before yield");
		yield return new WaitForSeconds(1);
		Debug.Log("After yield");
		while(alpha > 0) {
			alpha -= 1.5f*Time.deltaTime;
			// Both boxes fade together, following the background's alpha.
			alpha2 = alpha;
			yield return null;
		}
		alpha = 0;
		alpha2 = 0;
		Debug.Log("afterfade");
		gameObject.active = false;
	}

	public void dloading() {
		status = "Importing Game Structure ("+percent+"%)...\nPress [b] to go back to the main menu.";
		wip.active = true;
		doneloading = true;
	}
	
	public void OnGUI() {
		GUI.depth = -11;
		Color c = GUI.color;
		c.a = alpha;
		GUI.color = c;
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), "", tex);
		c = GUI.color;
		c.a = alpha2;
		GUI.color = c;
		GUI.Box(new Rect(0,0,Screen.width,Screen.height), status, tex);
	}

	public void Awake() {
		doneloading = false;
		finaldone = false;
		assetLoad = 0;
		sceneLoad = 0;
		textureLoad = 0;
		meshLoad = 0;
		meshtextureLoad = 0;
		terrainLoad = 0;
		skyboxLoad = 0;
		loadCount = 0;
	}
	
	public void Start() {
		StartCoroutine(fadeIn());
	}

	public void Update() {
		if(!once) {
			// once makes WhirldFail run a single time, even though the error status stays set on
			// later frames.
			if(WhirldIn.status == WhirldInStatus.WWWError) {
				once = true;
				WhirldFail();
			}
			if(WhirldIn.status == WhirldInStatus.SyntaxError) {
				once = true;
				WhirldFail();
			}
		}
		if(Input.GetKeyDown("b"))
			StartCoroutine(ExitScene());
		// After a failure (once) the status keeps "Map Loading Failed!".
		if(!finaldone && !once) {
			if(!doneloading) {
				// Sums seven fractions, divides by loadCount and scales to a percent. Example:
				// loadCount 4 with fractions summing to 3 gives 75%.
				float progress = ((assetLoad+sceneLoad+textureLoad+meshLoad+meshtextureLoad+terrainLoad+skyboxLoad)/loadCount)*100;
				status = "Loading Map Data Files ("+Mathf.Round(progress)+"%)...\nPress [b] to go back to the main menu.";
			} else {
				// The shown number chases the reported one; at 60 fps, 4 × 1/60 closes about 6.7%
				// of the gap each frame.
				fakePercent = Mathf.Lerp(fakePercent, percent, 4*Time.deltaTime);
				status = "Importing Game Structure ("+Mathf.Round(fakePercent)+"%)...\nPress [b] to go back to the main menu.";
			}
		}
	}
}
