/*
 * Shows one full-screen message at a time, which fades in, holds and then fades out. The three
 * setMessage coroutines differ only in hold time: 2.6, 4 or 9 seconds. Update moves alpha
 * according to fadeType, and OnGUI draws the text twice at that alpha.
 */
using UnityEngine;
using System.Collections;

public class SubMessage : MonoBehaviour {
	
	public GUIStyle textLabel;
	public GUIStyle textLabel2;
	
	private float alpha = 0;
	/// <summary>
	/// Update resets fadeType to 0 once alpha reaches its end, so a fade runs only once per
	/// request.
	/// </summary>
	private int fadeType = 0; //1: in; -1: out; 0: do nothing
	
	private string message = "";
	
	public AudioController acon;
	
	public IEnumerator setMessage (string m) {
		message = m;
		fadeType = 1;
		
		yield return new WaitForSeconds (2.6f);
		// If a newer message replaced this one during the wait, the newer call owns the fade-out,
		// so an older timer can't fade it early.
		if (message == m) fadeType = -1;
	}
	public IEnumerator setMessage4 (string m) {
		message = m;
		fadeType = 1;
		
		yield return new WaitForSeconds (4);
		if (message == m) fadeType = -1;
	}
	public IEnumerator setMessageTut (string m) {
		message = m;
		fadeType = 1;
		
		yield return new WaitForSeconds (9);
		if (message == m) fadeType = -1;
	}
	
	public void Update () {
		if (fadeType==1) {
			// Alpha moves 4 per second, so a full fade takes about 0.25 s. It can pass 1 or 0 for
			// one frame before the next frame clamps it.
			if (alpha < 1) alpha += 4*Time.deltaTime;
			else {
				alpha = 1;
				fadeType = 0;
			}
		}
		if (fadeType==-1) {
			if (alpha > 0) alpha -= 4*Time.deltaTime;
			else {
				alpha = 0;
				fadeType = 0;
			}
		}
	}
	
	public void OnGUI () {
		Color guiColor = GUI.color;
		guiColor.a = alpha;
		GUI.color = guiColor;
		GUI.depth = -4;
		
		// textLabel2 is drawn first, so textLabel renders on top of it.
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), message, textLabel2);
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), message, textLabel);
	}
}
