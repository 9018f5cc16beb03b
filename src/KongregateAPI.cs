/*
 * Connects the game to the Kongregate JavaScript API on the hosting web page. Start asks the page
 * to initialize the API and to look for a sysLogin cookie. The page answers through SendMessage
 * into OnKongregateAPILoaded, OnKongregateUserSignedIn and getReg, which fill static user fields
 * that other code can read. Awake keeps a single persistent instance across scenes, and SubmitStat
 * forwards a stat only after the API has loaded.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class KongregateAPI : MonoBehaviour {

	/// <summary>
	/// These statics are shared by all instances and survive scene changes; only the page callbacks
	/// set them.
	/// </summary>
	[NonSerialized] public static int userId;
	[NonSerialized] public static string username = "Guest";
	[NonSerialized] public static string gameAuthToken = string.Empty;
    private bool debugmode;
    public bool isKongregate;
    public bool primaryScript;
    public string stat = "stat";
    public int statValue;
    [NonSerialized] public static bool loggedin;
    [NonSerialized] public static bool alreadyreg;
    [NonSerialized] public static string regname = string.Empty;

    public void OnKongregateAPILoaded(object userInfoString) {
        isKongregate = true;
        Debug.Log("ON KONG");
        // The payload is "id|name|token", split on the '|' character, and indexes 0 to 2 are read,
        // so fewer than three parts throws.
        var par = ((string)userInfoString).Split("|"[0]);
        userId = UnityBuiltins.parseInt(par[0]);
        username = par[1];
        gameAuthToken = par[2];
        loggedin = true;
        // Registers a page-side login listener, so a guest who signs in later is reported to
        // OnKongregateUserSignedIn in the same payload format.
        Application.ExternalEval("kongregate.services.addEventListener('login', function(){" +
                                 "   var services = kongregate.services;" +
                                 "   var params=[services.getUserId(), services.getUsername(), services.getGameAuthToken()].join('|');" +
                                 "   kongregateUnitySupport.getUnityObject().SendMessage('KongregateAPI', 'OnKongregateUserSignedIn', params);" +
                                 "});"); 
	}
	
	public void OnKongregateUserSignedIn(object userInfoString) {
         isKongregate = true;
         Debug.Log("ON KONG");
         var par = ((string)userInfoString).Split("|"[0]);
         userId = UnityBuiltins.parseInt(par[0]);
         username = par[1];
         gameAuthToken = par[2];
         loggedin = true;
	}

	public void OnGUI(){
        if (debugmode){
        
    		if (isKongregate) {
    			GUILayout.Label("Connected!");
    			GUILayout.Label("UserID: " + userId);
    			GUILayout.Label("UserName: " + username);
    			GUILayout.Label("gameAuthToken: " + gameAuthToken);
    		} else {
    			GUILayout.Label("Not Connected");
    		}
    
    		GUILayout.BeginHorizontal();
    			stat = GUILayout.TextField(stat, GUILayout.Width(100));
    			// The minus button of the debug stat stepper never goes below zero.
    			if (GUILayout.Button("-")) statValue = Mathf.Max(0, statValue-1);
    			GUILayout.Label(statValue.ToString());
    			if (GUILayout.Button("+")) statValue+=1;
    			if (GUILayout.Button("sumbit stat!")) Application.ExternalCall("kongregate.stats.submit", stat, statValue);
    		GUILayout.EndHorizontal();
        }
        
	}
	
	public void SubmitStat(string stat, int val){
	    // Does nothing outside the hosting page, because only the load and sign-in callbacks set
	    // isKongregate.
	    if (isKongregate) { 
    		Application.ExternalCall("kongregate.stats.submit", stat, val);
    		Debug.Log("Stat Sumbitted!  "+stat + "   "+val);
		}
	}

    public void Awake() {
        var should = false;
        // If any instance already claims primaryScript, this object is destroyed; otherwise this
        // one becomes the primary.
        foreach (var asdf in (FindObjectsOfType(typeof(KongregateAPI)) as KongregateAPI[])) {
            if (asdf.primaryScript) {
                should = true;
            }
        }
        if (should) {
            Destroy(gameObject);
        } else {
            primaryScript = true;
        }
        // Runs on the destroy path as well; Destroy only takes effect at the end of the frame.
        DontDestroyOnLoad(this);
    }
    
    public void getReg(string s){
        regname = s;
        alreadyreg = true;
        Debug.Log(s);
    }

	public void Start () {
	    // Passes the callback target by name, so the GameObject must be named KongregateAPI for
	    // SendMessage to reach it.
	    Application.ExternalEval( "if(typeof(kongregateUnitySupport) != 'undefined'){"+
                                      " kongregateUnitySupport.initAPI('KongregateAPI', 'OnKongregateAPILoaded');"+
                                   "}"
                            );
        // Trims each cookie name and, for sysLogin, sends the unescaped value to getReg.
        Application.ExternalEval(
                                   "var i,x,y,ARRcookies=document.cookie.split(';');"+
                                   "for (i=0;i<ARRcookies.length;i++) {"+
                                   "x=ARRcookies[i].substr(0,ARRcookies[i].indexOf('='));"+
                                   "y=ARRcookies[i].substr(ARRcookies[i].indexOf('=')+1);"+
                                   "x=x.replace(/^\\s+|\\s+$/g,'');"+
                                   "if (x=='sysLogin') {"+
                                   "unityObject.getObjectById('unityPlayer').SendMessage('KongregateAPI', 'getReg', unescape(y));" +
                                   "}"+
                                   "}"
                                 );
	}
}
