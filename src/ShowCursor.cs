/*
 * Keeps the cursor visible in the Menu scene. On Awake it sets the frame-rate target to 300 in the
 * web player and -1 elsewhere.
 */
using UnityEngine;

public class ShowCursor : MonoBehaviour
{	
	public void Update () {
		if(Application.loadedLevelName=="Menu")
			if(!Screen.showCursor)
				Screen.showCursor=true;
	}
	
	public void Awake(){
		if(Application.loadedLevelName=="Menu"){
			Application.targetFrameRate = (Application.isWebPlayer)?300:-1;
			Screen.showCursor = true;
		}
		else{
			if(Application.isWebPlayer){
				Application.targetFrameRate = 300;
			}
			else{
				Application.targetFrameRate = -1;	
			}
		}
	}
}
