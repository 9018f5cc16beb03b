/*
 * Survives scene loads and controls fullscreen. Pressing f while the Brake axis is nonzero toggles
 * fullscreen, and goFullScreen forces it on. Before entering fullscreen, the last entry of
 * Screen.resolutions is applied.
 */
using UnityEngine;

public class ScreenRes : MonoBehaviour
{
	public Resolution[] resolutions;
	// Use this for initialization
	public void Start () {
		DontDestroyOnLoad(transform.gameObject);
		resolutions = Screen.resolutions;
	}
	
	// Update is called once per frame
	public void Update () {
		if(Input.GetKeyDown("f")){
			if(Input.GetAxis("Brake")!=0){
				int lastres = resolutions.Length-1;
				if(!Screen.fullScreen){
					Screen.SetResolution(resolutions[lastres].width,resolutions[lastres].height,true);
				}
				Screen.fullScreen = !Screen.fullScreen;
			}
		}
	}
	
	public void goFullScreen(){
		int lastres = resolutions.Length-1;
		if(!Screen.fullScreen){
			Screen.SetResolution(resolutions[lastres].width,resolutions[lastres].height,true);
		}
		Screen.fullScreen = true;
	}
}
