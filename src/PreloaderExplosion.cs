/*
 * Runs a loading screen: coroutines fade in a bottom progress bar and cycle shuffled tips, and a
 * randomly coloured target is spawned for the player to click and damage. OnGUI polls the stream
 * progress of the "SplashScreen" and "Menu" levels. Once both are complete and no music is
 * loading, it triggers loadlevel, then fadeBlack, which waits for Start's doneStart before loading
 * "SplashScreen". Outside the web player, dashboard and editor, Start first fetches a version
 * file; on a mismatch it shows a countdown, opens the listed link and quits. Alpha fields written
 * by coroutines are read each frame by OnGUI.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PreloaderExplosion : Photon.MonoBehaviour
{
	public GameObject explosion;
	public Transform spawnpoint;
	public GameObject redprefab;
	public GameObject blueprefab;
	/// <summary>
	/// Opacity of the bottom bar and its text, raised from 0 to 1 by fadein.
	/// </summary>
	float alpha;
	/// <summary>
	/// Bar width shown on screen, eased toward the target width each GUI call.
	/// </summary>
	float mywidth;
	/// <summary>
	/// Opacity of the full-screen black overlay; reaching 1 also ends the tip cycle in startTips.
	/// </summary>
	float blackalpha;
	string status = "Loading Carbon Combat...";
	public GUIStyle txt;
	public Texture under;
	public Texture over;
	public GUIStyle background;
	public Texture blacktex;
	/// <summary>
	/// Lets loadlevel run its body once, although OnGUI may start it every frame.
	/// </summary>
	bool fading;
	public LoadMusicDynamically loadmusic;
	public MasterServerScript mserver;
 	public ConduitInputReciever cInput;
	bool shootmessage = true;
	float smessagealpha = 1;
	public GUIStyle shootstyle;
	public static bool psAPI;
	public static bool tryConnect;
	public  string[] tips;	
	public GUIStyle tipstyle;
	int currenttip;
	float tipalpha;
	public GUIStyle updateTxt;
	bool needsUpdating;
	private string downloadURL;
	private float updateCounter = 5;
	/// <summary>
	/// Set when Start finishes; fadeBlack waits on it so the level never loads mid version check.
	/// </summary>
	private bool doneStart = false;
	
	public	static	string	versionNumber = "2.9.3 Beta";
	
	public static bool isKong = true;
		
	public static bool wonGame;
	public static string psParams = "{'userid':'00000000001','opponent':'00000000002','hashKey':'YOUR_HASH_KEY','room':'0916vs0917','auditId':'3'}";
	bool fullScreenOnce;
	public Resolution[] resolutions;
	
	public static string auditId = string.Empty;
	public static string hashKey = string.Empty;
	public static string myId = string.Empty;
	public static string otherId = string.Empty;
	
    public virtual	IEnumerator fadein ()
    {
    	// At 4 per second the fade takes about 0.25 s after this 1 s delay.
    	yield return new WaitForSeconds(1);
    	while (alpha < 1)
    	{
    		alpha += 4 * Time.deltaTime;
    		yield return null;
    	}
		alpha = 1;
    }
	
    public virtual	IEnumerator  SpawnObj ( int d  ){
    	yield return new WaitForSeconds(d);
		// The integer Range excludes its maximum, so this yields 1 or 2, an even split between red
		// and blue.
		int ran = UnityEngine.Random.Range(1,3);
		// Only yaw is randomised and written back to the spawnpoint transform itself, keeping its
		// pitch and roll.
		Quaternion spawnRotation = spawnpoint.rotation;
		Vector3 spawnAngles = spawnRotation.eulerAngles;
		spawnAngles.y = UnityEngine.Random.Range(0,360);
		spawnRotation.eulerAngles = spawnAngles;
		spawnpoint.rotation = spawnRotation;
		if (ran == 1)
			Instantiate(redprefab,spawnpoint.position,spawnpoint.rotation);
		else
			Instantiate(blueprefab,spawnpoint.position,spawnpoint.rotation);
    }
	
	/// <summary>
	/// Called by name through SendMessage from the page script in Start; the argument is ignored.
	/// </summary>
	public virtual	void notKong(string s) {
			isKong = false;
	}
	
    public virtual IEnumerator Start ()
    {
			resolutions = Screen.resolutions;
			// -1 leaves the frame rate to the platform default.
			Application.targetFrameRate = Application.isWebPlayer  ? 300 : -1;
			// The script addresses an object named 'Main Camera', so notKong is reached only if
			// this component sits on that object.
			Application.ExternalEval(
				"if (location.href.indexOf('kongregate') == -1) {" +
					"\tunityObject.getObjectById('unityPlayer').SendMessage('Main Camera', 'notKong', 'We are NOT on Kongregate');"+
				"}"
			);
			StartCoroutine(SpawnObj(0));
            UnityScript.Lang.Array tipArray = new UnityScript.Lang.Array();

            // Draws random indices and keeps only unseen strings, one draw per frame, producing a
            // shuffled copy; tips and the bar fade-in start only after it completes.
            while (tipArray.length < tips.Length)
            {
                int ranNum = UnityEngine.Random.Range(0, tips.Length);
                bool duplicate = false;
                foreach (string s in tipArray)
                {
                    if (s == tips[ranNum])
                        duplicate = true;
                }
                if (!duplicate)
                    tipArray.Add(tips[ranNum]);
                yield return null;
            }
            // Replaces the inspector array with the shuffled order that startTips and OnGUI index.
            tips = (string[])tipArray.ToBuiltin(typeof(string));
            StartCoroutine(startTips());
            StartCoroutine(fadein());

			// Web player, dashboard and editor skip the version check entirely.
			if (Application.isWebPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.isEditor)
			{
			}
			else
			{
			
				WWW versionCheck = new WWW("http://updates.example/CarbonCombatVersion.txt");
			
				yield return versionCheck;
			
				// Any difference from versionNumber on the first line triggers the update path,
				// not only an older number.
				if (string.IsNullOrEmpty(versionCheck.error) && versionCheck.text != string.Empty && versionCheck.text.Split("\n"[0])[0] != versionNumber)
				{
					needsUpdating = true;
					// A three-line reply such as "v\nA\nB" gives A on macOS editor or player and B
					// elsewhere.
					downloadURL = versionCheck.text.Split("\n"[0])[(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) ? 1 : 2];
					// Counts 5 seconds down while OnGUI shows the rounded remainder.
					while (updateCounter > 0)
					{
						updateCounter -= Time.deltaTime;
						yield return null;
					}
					// Only a download link on the update server itself is opened.
					if (downloadURL.StartsWith("http://updates.example/")) Application.OpenURL(downloadURL);
					Application.Quit();
				}
			}
			doneStart = true;
			yield break;
    }

    public virtual void OnFailedToConnectToPhoton(NetworkConnectionError info)
    {
    }

    public virtual IEnumerator startTips ()
    {
        // Each tip fades in over 2 s at 0.5 per second, holds 8 s and fades out over 2 s, about 12
        // s per tip, until the blackout completes.
        while (blackalpha < 1)
        {
            while (tipalpha < 1)
            {
                tipalpha += 0.5f * Time.deltaTime;
                yield return null;
            }
            tipalpha = 1;
            yield return new WaitForSeconds(8);
            while (tipalpha > 0)
            {
                tipalpha -= 0.5f * Time.deltaTime;
                yield return null;
            }
            tipalpha = 0;
            // Wraps back to the first tip after the last.
            currenttip = currenttip >= tips.Length - 1 ? 0 : currenttip + 1;
        }
        yield break;
    }
	
    public virtual void OnGUI ()
    {
			if (psAPI)
			{
				psParams = GUILayout.TextField(psParams, GUILayout.Height(20));
				// After single quotes are stripped, the comma-separated fields are read by
				// position; each value is the text after the first colon, so "a:b" yields "b".
				var psData = psParams.Replace("'", string.Empty).Split(","[0]);
				auditId = psData[4].Split(":"[0])[1].TrimEnd("}"[0]);
				hashKey = psData[2].Split(":"[0])[1];		
				myId = psData[0].Split(":"[0])[1];
				otherId = psData[1].Split(":"[0])[1];
			}

		
	       	GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
			GUI.Box(new Rect(0,Screen.height-55,Screen.width,55),string.Empty,background);
			GUI.Label(new Rect(15,Screen.height-52,100,50),status,txt);
			GUI.DrawTexture(new Rect(350,Screen.height-37,Screen.width-350-15,20),under);
			float progress = Application.GetStreamProgressForLevel("SplashScreen") * 1.7f + Application.GetStreamProgressForLevel("Menu") * 2.6f;
			if (Application.GetStreamProgressForLevel("SplashScreen") + Application.GetStreamProgressForLevel("Menu") >= 2 && !LoadMusicDynamically.isloading)
						StartCoroutine(loadlevel() );
			float width = 0;
			width = (Screen.width - 350 -15) * (progress / 4.3f);
			// A factor of 1.2 × deltaTime moves the bar a small share of the gap each call, so it
			// grows smoothly rather than jumping.
			mywidth = Mathf.Lerp(mywidth,width,1.2f * Time.deltaTime);
			GUI.DrawTexture(new Rect(350,Screen.height-37,mywidth,20),over);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, smessagealpha);
			// The hint stays until smessagefadeout clears shootmessage, and is hidden while music
			// loads without confirmation.
			if (shootmessage)
				if (!LoadMusicDynamically.isloading || LoadMusicDynamically.gotconfirm)
						GUI.Box(new Rect(Screen.width / 2 - 130,((Screen.height / 2) - 35) + 70,260,70), "Click to shoot the car!",shootstyle);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, tipalpha);
        	GUI.Label(new Rect(20,15,Screen.width - 40 ,25),tips[currenttip],tipstyle);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, blackalpha);
			// The black texture is drawn every call; at alpha 0 it is invisible, and once fading
			// it moves to depth -21 to cover the rest.
			if (blackalpha > 0)
				GUI.depth = -21;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),blacktex);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
			if (needsUpdating)
			{
					// Depth -40 puts the update notice above the black overlay; a counter of 4.6
					// displays as 5.
					GUI.depth = -40;
			GUI.Box(new Rect(0,0, Screen.width, Screen.height), "You are running an oudated version of Carbon Combat\nAuto-downloading the current version in " + Mathf.Round(updateCounter).ToString(),updateTxt);
			}
    }

    public virtual IEnumerator smessagefadeout ()
    {
        while (smessagealpha > 0)
        {
            // About 0.25 s to fade at 4 per second.
            smessagealpha -= 4 * Time.deltaTime;
            yield return null;
        }
        smessagealpha = 0;
        shootmessage = false;
    }

    public virtual IEnumerator initPlaysmartAPI()
    {
    	// Space must still be held two seconds after this coroutine starts.
    	yield return new WaitForSeconds(2);
		if (Input.GetKey(KeyCode.Space))
		{
	    	Debug.Log("PlaySmart API initialized!");
	    	psAPI = true;
		}
    }

    public virtual void  Update ()
    {


		// For a page URL containing that marker, switches once to the last entry of
		// Screen.resolutions in full screen; fullScreenOnce stops it from forcing full screen
		// again later.
		if (!fullScreenOnce && !Screen.fullScreen && Application.absoluteURL.Contains("Conduit.unity3d"))
		{
			var res = resolutions.Length - 1;
			Screen.SetResolution(resolutions[res].width,resolutions[res].height,true);
			Screen.fullScreen = true;
		}
		if (Screen.fullScreen) fullScreenOnce = true;

	    if (Input.GetButtonDown ( "Fire1" ) || (bool)ConduitInputReciever.ht["tPadState"])
	    {
			// Clicks are ignored while either music overlay alpha is non-zero.
			if (LoadMusicDynamically.alpha == 0 && LoadMusicDynamically.alpha2 == 0)
			{
		    	// Clearing the flag consumes the tap so it counts once.
		    	if ((bool)ConduitInputReciever.ht["tPadState"])
		    		ConduitInputReciever.ht["tPadState"] = false;

				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				var hit = new RaycastHit();
				if (Physics.Raycast(ray,out hit)){
					Debug.DrawLine (ray.origin,hit.point,Color.red);
					// The explosion appears wherever the ray hits, target or not.
					Instantiate(explosion,hit.point,transform.rotation);
					if (hit.transform.gameObject.name == "PreloaderRed(Clone)" || hit.transform.gameObject.name == "PreloaderBlue(Clone)")
					{
						// Only the first hit starts the fade, since alpha drops below 1
						// immediately after.
						if (smessagealpha == 1)
							StartCoroutine(smessagefadeout());
						hit.transform.gameObject.SendMessage("DoDamage");
					}
				}
			}
	    }

		// Status changes only once all three levels have fully streamed, making the sum reach 3.
		if (LoadMusicDynamically.gotconfirm && LoadMusicDynamically.isloading && !(Application.GetStreamProgressForLevel("SplashScreen") + Application.GetStreamProgressForLevel("Menu") + Application.GetStreamProgressForLevel("ChokePoint") < 3))
			status = "Loading Game Music (" + LoadMusicDynamically.perDone + "%)";
		if (LoadMusicDynamically.isloading && !LoadMusicDynamically.gotconfirm && !(Application.GetStreamProgressForLevel("SplashScreen") + Application.GetStreamProgressForLevel("Menu") + Application.GetStreamProgressForLevel("ChokePoint") < 3))
			status = "Waiting for User...";
    }

    public virtual IEnumerator fadeBlack ()
    {
    	while (blackalpha < 1)
    	{
    		blackalpha += 4 * Time.deltaTime;
    		yield return null;
    	}
    	blackalpha = 1;
    	yield return new WaitForSeconds(0.2f);
		while (!doneStart) yield return null;
    	Application.LoadLevel("SplashScreen");
    }

    public virtual IEnumerator loadlevel ()
    {
		if (!fading)
		{
	    	fading = true;
	    	status = "Carbon Combat Loaded!";
	    	yield return new WaitForSeconds(0.5f);
	    	StartCoroutine(fadeBlack());
		}
	}
}
