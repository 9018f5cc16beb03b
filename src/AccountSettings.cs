/*
 * Draws a centered achievements window that fades in and out, listing names from static lists on
 * AuthGameObject and showing each description only when its matching flag equals "1". Alpha starts
 * at zero, so nothing is drawn until fadein runs. The Close button starts fadeOut, which hides the
 * window and deactivates this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class AccountSettings : MonoBehaviour{

	///GUIStyle - Contains references of GUI styles for the achievements window.
	public GUIStyle loginstyle;
	public GUIStyle textstyle;
	public GUIStyle buttonskin;
	public GUIStyle labelStyle;
	private float alpha;
	
	public AuthGameObject authobj;
	
	public GUISkin scrollskin;
	private Vector2 scrollPos;
	
	public Color greenColor;
	
	public virtual IEnumerator fadein(){
		while(alpha < 1){
			// At 4 per second, a full fade takes about a quarter second; at 60 fps each frame adds
			// about 0.067.
			alpha += (4*Time.deltaTime);
			yield return null;
			}
		// Clamps the last step's overshoot back to exactly 1.
		alpha = 1;
		yield break;
		}
		
	public virtual IEnumerator fadeOut(){
		while(alpha > 0){
			alpha -= (4*Time.deltaTime);
			yield return null;
			}
		alpha = 0;
		// Deactivating the object stops OnGUI until it is re-enabled.
		gameObject.active = false;
		}
		

	
	public virtual void OnGUI(){
		GUI.skin = scrollskin;
		
		if(alpha>0){
			Color guiColor = GUI.color;
			guiColor.a = alpha;
			GUI.color = guiColor;
			GUI.depth = -1;
			// Centers the 600x300 window; on a 1920x1080 screen it starts at (660, 390).
			GUI.BeginGroup(new Rect(Screen.width/2-300,Screen.height/2-150,600,300));
				GUI.Box(new Rect(0,0,600,300),"Achievements and Awards",loginstyle);
				GUI.Label(new Rect(25,30,550,20),"A list of the current achievements that can be aquired by performing tasks in-game.",textstyle);
				
				GUI.BeginGroup(new Rect(25,70,555,170));
					scrollPos = GUILayout.BeginScrollView (scrollPos, false, true, GUILayout.Width (555), GUILayout.Height (170));
					GUILayout.BeginVertical();
					// i reads achGot and achDescStat at the same position as the current achStat
					// entry.
					int i = 0;
					foreach(string str in AuthGameObject.achStat){
						if(object.Equals(AuthGameObject.achGot[i], "1")){
							GUI.color = greenColor;
							// Reapplies the fade alpha, since greenColor and white carry their own
							// alpha.
							guiColor = GUI.color;
							guiColor.a = alpha;
							GUI.color = guiColor;
							}else{
							GUI.color = Color.white;
							guiColor = GUI.color;
							guiColor.a = alpha;
							GUI.color = guiColor;
							}
						GUILayout.BeginHorizontal();
						
						GUILayout.Label(str,labelStyle);
						GUILayout.FlexibleSpace();
					
						if(object.Equals(AuthGameObject.achGot[i], "1")){
							GUILayout.Label(AuthGameObject.achDescStat[i],labelStyle);
							}else{
							GUILayout.Label("(Description Hidden)",labelStyle);
							}	
						i++;
						GUILayout.Space(15);
						GUILayout.EndHorizontal();
						GUILayout.Space(20);
						}
					GUILayout.EndVertical();
					GUILayout.EndScrollView();
					
				GUI.EndGroup();
				
				if(GUI.Button(new Rect(460,250,110,25),"Close Window",buttonskin)){
					StartCoroutine(fadeOut());
					}
				
			GUI.EndGroup();
			}
		}

	
		
}
