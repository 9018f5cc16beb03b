/*
 * Shows two centered 300x150 dialogs one after another. If the player agrees, it downloads five
 * audio clips in sequence into a shared static array. Start waits half a second. If the page URL
 * contains "Conduit.unity3d", it fades in only the music prompt; otherwise it fades in the
 * fullscreen prompt, whose buttons swap it for the music prompt. The music prompt either starts
 * loadMusic and sets gotconfirm, or clears isloading. While both flags are set, Update turns
 * download progress into the static perDone percentage.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class LoadMusicDynamically : MonoBehaviour {
	
	private string menumusic = "http://music.example/files/5/blob?download&f=.ogg";
	private string mainmusic = "http://music.example/files/2/blob?download&f=.ogg";
	private string underwater = "http://music.example/files/3/blob?download&f=.ogg";
	private string rainfx = "http://music.example/files/1/blob?download&f=.ogg";
	private string waterfall = "http://music.example/files/4/blob?download&f=.ogg";
	
	[System.NonSerialized]
	public static bool gotconfirm;
	
	private WWW www;
	private WWW www2;
	private WWW www3;
	private WWW www4;
	private WWW www5;
	
	[System.NonSerialized]
	public static bool isloading = true;
	
	[System.NonSerialized]
	public static int perDone;
	public GUIStyle buttonstyle;
	public GUIStyle buttonstyle2;
	public GUIStyle backgroundstyle;
	public GUIStyle labelstyle;
	
	[System.NonSerialized]
	public static AudioClip[] audioArray;
	
	[System.NonSerialized]
	public static float alpha;
	[System.NonSerialized]
	public static float alpha2;
	
	IEnumerator Start () {
		yield return new WaitForSeconds(0.5f);
		if (Application.absoluteURL.Contains("Conduit.unity3d")) {
			StartCoroutine(fadeOut2());
			StartCoroutine(fadein());
		}
		else StartCoroutine(fadein2());
	}
	
	IEnumerator fadein2 () {
		// The fade adds 4 per second, so it takes about a quarter second; the assignment after the
		// loop removes overshoot, e.g. 0.98 + 0.05 = 1.03 becomes 1. The other three fades work
		// the same way.
		while(alpha2 < 1.0) {
			alpha2 += 4 * Time.deltaTime;
			yield return null;
		}
		alpha2 = 1;
	}
	
	IEnumerator fadeOut2 () {
		while(alpha2 > 0) {
			alpha2 -= 4 * Time.deltaTime;
			yield return null;
		}
		alpha2 = 0;
	}
	
	IEnumerator fadein () {
		while(alpha < 1.0) {
			alpha += 4 * Time.deltaTime;
			yield return null;
		}
		alpha = 1;
	}
	
	IEnumerator fadeOut () {
		while(alpha > 0) {
			alpha -= 4 * Time.deltaTime;
			yield return null;
		}
		alpha = 0;
	}
	
	IEnumerator loadMusic () {
		// A fresh five-slot array is built each time; a slot stays null until its download
		// finishes, and isloading turns false only after slot 4 is filled.
		audioArray = new AudioClip[5];
		isloading = true;
		// Each request starts only after the previous one completes, so the last non-null request
		// tells Update how many have begun.
		www = new WWW(menumusic);
		yield return www;
		audioArray[0] = www.audioClip;
		www2 = new WWW(mainmusic);
		yield return www2;
		audioArray[1] = www2.audioClip;
		www3 = new WWW(underwater);
		yield return www3;
		audioArray[2] = www3.audioClip;
		www4 = new WWW(rainfx);
		yield return www4;
		audioArray[3] = www4.audioClip;
		www5 = new WWW(waterfall);
		yield return www5;
		audioArray[4] = www5.audioClip;
		isloading = false;
	}
	
	void Update () {
		if (isloading & gotconfirm) {
			if (www5 != null) {
				// Progress of every started request is summed and divided by all five, so
				// unstarted ones count as zero: two finished and the third at half gives (1 + 1 +
				// 0.5) / 5 * 100 = 50.
				perDone = (int)Mathf.Round(((www.progress + www2.progress + www3.progress + www4.progress + www5.progress)/5)*100);
			}
			else if (www4 != null) {
				perDone = (int)Mathf.Round(((www.progress + www2.progress + www3.progress + www4.progress)/5)*100);
			}
			else if (www3 != null) {
				perDone = (int)Mathf.Round(((www.progress + www2.progress + www3.progress)/5)*100);
			}
			else if (www2 != null) {
				perDone = (int)Mathf.Round(((www.progress + www2.progress)/5)*100);
			}
			else if (www != null) {
				perDone = (int)Mathf.Round(((www.progress)/5)*100);
			}
		}
	}
	
	void OnGUI () {
		// The alpha of GUI.color comes from alpha, so the music dialog's fade drives the
		// transparency of its whole group.
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		if (alpha > 0) {
			GUI.BeginGroup (new Rect ((Screen.width / 2) - 150, (Screen.height / 2) - 75, 300, 150));
			    // All rectangles are now adjusted to the group. (0,0) is the topleft corner of the group.

		    // We'll make a box so you can see where the group is on-screen.
		    GUI.Box (new Rect (0,0,300,150), "Load Game Music?", backgroundstyle);
		    GUI.Label (new Rect(20,0,260,150), "This allows you to play your own music in the background and load the game faster!", labelstyle); 
		    if (GUI.Button (new Rect (20,75,260,25), "Sure, I can wait a bit!", buttonstyle)) {
		    	// gotconfirm is set in the same click, so Update begins computing perDone from the
		    	// next frame.
		    	StartCoroutine(loadMusic());
		    	StartCoroutine(fadeOut());
		    	gotconfirm = true;
		    }
			if (GUI.Button (new Rect (20,105,260,25), "No thanks; I'll pass", buttonstyle2)) {
				// Declining clears isloading without setting gotconfirm, so perDone is never
				// updated.
				isloading = false;
				StartCoroutine(fadeOut());
			}
			// End the group we started above. This is very important to remember!
		    GUI.EndGroup ();
		}
		//Fullscreen
		Color color2 = GUI.color;
		color2.a = alpha2;
		GUI.color = color2;
		if (alpha2 > 0) {
			GUI.BeginGroup (new Rect ((Screen.width / 2) - 150, (Screen.height / 2) - 75, 300, 150));
			    // All rectangles are now adjusted to the group. (0,0) is the topleft corner of the group.

		    // We'll make a box so you can see where the group is on-screen.
		    GUI.Box (new Rect (0,0,300,150), "Fullscreen?", backgroundstyle);
		    GUI.Label (new Rect(20,0,260,150), "Fullscreen = less lag = awesomeness\n(cmd/ctrl + f)", labelstyle); 
		    if (GUI.Button (new Rect (20,75,260,25), "Yes, put me in fullscreen now!", buttonstyle)) {
		    	// Fullscreen is requested by sending goFullScreen to the root-level object named
		    	// ScreenResSwitch. Either button then fades out this prompt and fades in the music
		    	// prompt.
		    	GameObject.Find("/ScreenResSwitch").SendMessage("goFullScreen");
		    	StartCoroutine(fadeOut2());
		    	StartCoroutine(fadein());
		    }
			if (GUI.Button (new Rect (20,105,260,25), "No thanks; I'll pass", buttonstyle2)) {
				StartCoroutine(fadeOut2());
				StartCoroutine(fadein());
			}
			// End the group we started above. This is very important to remember!
		    GUI.EndGroup ();
		}
	}
	
}
