/*
 * Splash screen that connects to Photon, waits 0.35 seconds, fades the logo and version label in,
 * holds, fades them out, then loads Menu. Update drives curalpha, OnGUI applies it through
 * GUI.color, and decalpha sets godown two seconds after full alpha.
 */
using UnityEngine;
using System.Collections;

public class SplashScreenLoadMenu : Photon.MonoBehaviour {
	
	private float curalpha;
	private bool godown;
	public Texture standalone;
	public GUIStyle labelstyle;
	public PreloaderExplosion pex;
	public HeadlesssDedServer headless;
	private bool hold = true;
	
	public string url = "http://images.example/TinyIcon.png";
	
	public void OnFailedToConnectToPhoton() {
        // On a failed connect, the same connect call is retried with the same version number.
        PhotonNetwork.ConnectUsingSettings(PreloaderExplosion.versionNumber);
    }
    
	// Use this for initialization
	public void Start () {
		PhotonNetwork.ConnectUsingSettings(PreloaderExplosion.versionNumber);
		Application.targetFrameRate = -1;
		PhotonNetwork.sendRate = 11;
		Screen.showCursor = true;
		// Quality level 5 is used during the splash, and loader drops it to 3 before loading Menu.
		QualitySettings.SetQualityLevel(5);
		StartCoroutine(yieldhold());
	}
	
	public IEnumerator yieldhold(){
		yield return new WaitForSeconds(0.35f);
		hold = false;
	}
	
	public void OnGUI(){
		float currentalpha = curalpha;
		Color a = GUI.color;
		a.a=currentalpha;
		GUI.color = a;
		
		GUI.DrawTexture(new Rect(Screen.width/2-138,Screen.height/2-138,275,275),standalone);
		GUI.Label(new Rect(Screen.width/2+120,Screen.height/2+100,100,20),"v"+PreloaderExplosion.versionNumber,labelstyle);
	}
	
	// Update is called once per frame
	public void Update () {
		if(!hold){
		if(curalpha<=0.99f && !godown){
			// At 0.4 per second, fading from 0 to 0.99 takes about 2.5 seconds.
			curalpha+=Time.deltaTime*0.4f;
		}
		
		if(curalpha>=0.99f){
			// A new decalpha coroutine starts on every frame that alpha stays at or above 0.99.
			// The first one to finish sets godown, and alpha then falls below the threshold.
			StartCoroutine(decalpha());
		}
		
		if(godown){
			if(curalpha>=0){
				curalpha-=Time.deltaTime*0.4f;
			}
			
			if(curalpha<=0){
				// When alpha reaches zero during the fade-out, the Menu scene is loaded.
				loader();
			}
		}
		}
	}
	
	public void loader(){
		QualitySettings.SetQualityLevel(3);
		Application.LoadLevel("Menu");
	}
	
	public IEnumerator decalpha(){
		yield return new WaitForSeconds(2);
		godown=true;
	}
}
