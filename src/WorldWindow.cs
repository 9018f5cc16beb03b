/*
 * Runs the Create Game window. Awake clears shared load state; Start rolls a random weather,
 * reports it, and parses the built-in world list into names and preview links. fadein marks the
 * toggle for MasterServerScript.curworld, rebuilds the dropdowns through setuplist and raises
 * alpha, and OnGUI draws only while alpha is above zero. startServer hands the picks to the auth
 * object, then either fades out and starts the server or, when a world-file link is set, downloads
 * that file first. fadeOut picks the Whirld for More Maps and sends its URL to the WhirldIn
 * object.
 */
using UnityEngine;
using System;

[Serializable]
public class WorldWindow : MonoBehaviour
{
	public  GUIStyle      windowstyle;
	public  GUIStyle      labelstyle;
	public  GUIStyle      checkboxstyle;
	public  GUIStyle      buttonskin;
	public  GUIStyle      previewstyle;
	public  GameObject    authgameobj;
	public  GameObject    masterserverscript;
	/// <summary>
	/// Skybox index for setskybox: 0 Sunny, 1 Overcast, 2 rainy Overcast, 3 Sunset, 4 Night, 5
	/// rainy Night.
	/// </summary>
	private int           sindex;
	private UnityScript.Lang.Array descarray = new UnityScript.Lang.Array(new object[]{"A large island with a crashed space cruiser, abandoned bases, and a waterfall.", "An abandoned military base with several missile silos and bunkers.", "A tropical paradise filled with lush vegetation and craggy mountains.", "Two bases interconnected by a network of bridges and pathways.", "A remote island outpost serving as a junction for oil pipes."});
	/// <summary>
	/// One world per line as name | Whirld URL | preview image URL; Start splits it on newlines and
	/// on " | ".
	/// </summary>
	private string        worldtext     = "Morgan's Freestyle | http://maps.example/Freestyle/Whirld.utw | http://i.minus.com/ibmPkT3XmolSHh.png\nQuinn's Sky King | http://maps.example/QuinnsSkyKing/Whirld.utw | http://i.minus.com/iDLCvLsgIOjSr.png\nRook's Desert | http://maps.example/RooksDesert/Whirld.utw | http://i.minus.com/irlsEazNNL8Tn.png\nCasey's Sctish Highlands | http://maps.example/CaseysScottishHighlands/Whirld.utw | http://i.minus.com/ibeUJcP6puGEbH.png\nLane's Sunken Wastes | http://maps.example/LanesSunkenWastes/Whirld.utw | http://i.minus.com/ibdbBtHhcOoQBn.png\nCasey's Olympus Mons | http://maps.example/CaseysOlympusMons/Whirld.utw | http://i.minus.com/ibezebG47HixrY.png\nDrew's CTF | http://worlds.example/DrewsCTF/Whirld.utw | http://i.minus.com/iJ1h0KITcoIna.png";
	private string        lastgamename;
	public  MasterServerScript  mserver;
	public  AuthGameObject      authobj;
	public  CWFLoader           cwfloader;
	/// <summary>
	/// Popup state per dropdown: list0 holds game types, list2 player counts and list3 time limits,
	/// each with an open flag and a selected index.
	/// </summary>
	private bool          showList0;
	private int           listEntry0;
	private GUIContent[]  list0;
	private bool          showList2;
	private int           listEntry2;
	private GUIContent[]  list2;
	private bool          showList3;
	private int           listEntry3;
	private GUIContent[]  list3;
	public  GameObject    masterserver;
	public  GUIStyle      listStyle1;
	public  GUIStyle      buttonStyle1;
	public  GUIStyle      boxStyle1;
	public  GUIStyle      labelStyle1;
	public  GUIStyle      buttonStyle2;
	/// <summary>
	/// Set true at the end of Start; Awake resets it.
	/// </summary>
	[System.NonSerialized]
	public static  bool   isdoneloading;
	private bool          showList;
	private int           listEntry;
	private GUIContent[]  list;
	public  GUIStyle      listStyle;
	public  GUIStyle      buttonStyle;
	public  GUIStyle      boxStyle;
	public  GUIStyle      largebuttonskin;
	private Texture       texturetodisplay;
	public  Texture[]     islandpics;
	public  Texture[]     silopics;
	public  Texture[]     unitypics;
	public  Texture[]     chokepics;
	public  Texture[]     sanctumpics;
	public  GameObject    gameoptions;
	public  string[]      worlds;
	/// <summary>
	/// Preview links, one per worldtext line, indexed like list9 and worldarr.
	/// </summary>
	private UnityScript.Lang.Array mmarr = new UnityScript.Lang.Array();
	public  MasterServerScript  mscript;
	/// <summary>
	/// Window opacity from 0 to 1, animated by fadein and fadeOut; at 0 OnGUI draws nothing.
	/// </summary>
	private float         alpha         = 0;
	public  Color         greycolor;
	/// <summary>
	/// Rain flag; it changes the sky only for Overcast and Night.
	/// </summary>
	private bool          toggleImg     = false;
	public  Texture       greybackground;
	/// <summary>
	/// One flag per world toggle; fadein sets exactly one of indices 0 to 5, so the array needs at
	/// least six entries.
	/// </summary>
	public  bool[]        tog;
	[System.NonSerialized]
	public static  float  statalpha         = 0;
	[System.NonSerialized]
	public static  bool   failed2load       = false;
	/// <summary>
	/// When checked, fadeOut uses the typed wurl instead of the selected list9 entry.
	/// </summary>
	private bool          toggleImg1    = false;
	/// <summary>
	/// True when a world-file link is set; startServer then downloads it, and fadeOut leaves the
	/// Whirld fields alone.
	/// </summary>
	private bool          toggleImg2    = false;
	[System.NonSerialized]
	public static String[]  worldarr;
	private string        wurl          = String.Empty;
	private string        wurl2         = string.Empty;
	/// <summary>
	/// World choices built from worldtext; listEntry9 is the selected entry for More Maps.
	/// </summary>
	private bool          showList9;
	private int           listEntry9;
	private GUIContent[]  list9;
	public  GUIStyle      listStyle9;
	private bool          ff            = true;
	private bool          fpsenabled    = true;
	private Boolean       cDam          = true;
	public GUISkin        scrollstyle;
	
	
	
	/// <summary>
	/// Clears the statics and CWFLoader's world data so each new window starts with nothing loaded.
	/// </summary>
	public virtual void Awake ()
	{
		WorldWindow.statalpha = 0;
		WorldWindow.isdoneloading = false;
		WorldWindow.failed2load = false;
		CWFLoader.worldData = String.Empty;
		CWFLoader.worldURL = String.Empty;
	}
	
	public virtual void Start ()
	{
		// weather selector
		list = new GUIContent[4];
		list[0] = new GUIContent("Sunny");
		list[1] = new GUIContent("Overcast");
		list[2] = new GUIContent("Sunset");
		list[3] = new GUIContent("Night");
		listStyle.padding.left = listStyle.padding.right = listStyle.padding.top = listStyle.padding.bottom = 4;
		// The integer Range excludes its upper bound, so this is 0 to 3.
		listEntry = UnityEngine.Random.Range(0,4);
		
		// Overcast (1) and Night (3) get a coin flip for rain. For example, Night with ts 1 sends
		// " (Night)[rainy]", sets toggleImg and ends with sindex 5.
		if(listEntry==1 || listEntry==3)
		{
			int ts = UnityEngine.Random.Range(0,2);
			
			if(ts==0)
				masterserverscript.SendMessage("setworldname", " (" + list[listEntry].text + ")");
			else {
				masterserverscript.SendMessage("setworldname", " (" + list[listEntry].text + ")" + "[rainy]");
				toggleImg = true;
			}
		}
		else
			masterserverscript.SendMessage("setworldname", " (" + list[listEntry].text + ")");
		
		string weather;
		weather = list[listEntry].text;
		if(weather=="Sunny") sindex = 0;
		if(weather=="Sunset") sindex = 3;
		if(weather=="Overcast"){
			if(!toggleImg)
				sindex = 1;
			else
				sindex =2;
		}
		if(weather=="Night"){
			if(!toggleImg)
				sindex = 4;
			else
				sindex =5;
		}
		authgameobj.SendMessage("setskybox", sindex);
		
		AuthGameObject.whirldurl = String.Empty;
		AuthGameObject.whirldname = String.Empty;
		AuthGameObject.whirldmmurl = String.Empty;
		
		// Split on the newline character, one entry per built-in world.
		worldarr = worldtext.Split("\n"[0]);
		list9 = new GUIContent[worldarr.Length];
		
		int f=0;
		
		foreach(String str in worldarr)
		{
			// The display name is the text before the first " | "; each line must contain one, or
			// IndexOf returns -1 and Substring throws.
			list9[f] = new GUIContent(str.Substring(0,str.IndexOf(" | ")));
			// Collapsing " | " to "|" lets a single-character split give name, Whirld URL and
			// preview, so index 2 is the preview link.
			string[] tempstr = str.Replace(" | ","|").Split("|"[0]);
			mmarr.Add(tempstr[2]);
			f++;
		}
		
		isdoneloading = true;
	}
	
	/// <summary>
	/// Waits one frame, then builds the dropdowns for the current world.
	/// </summary>
	public virtual System.Collections.IEnumerator setuplist ()
	{
		yield return null;
		
		// Only the worlds behind tog[0], tog[1] and tog[3] offer Capture the Flag and Survival.
		if(tog[0]||tog[1]||tog[3])
		{
			list0 = new GUIContent[5];
			list0[0] = new GUIContent("Team Death-Match");
			list0[1] = new GUIContent("Deathmatch");
			list0[2] = new GUIContent("Capture the Flag");
			list0[3] = new GUIContent("Freeplay");
			list0[4] = new GUIContent("Survival");
		} else {
			list0 = new GUIContent[3];
			list0[0] = new GUIContent("Team Death-Match");
			list0[1] = new GUIContent("Deathmatch");
			list0[2] = new GUIContent("Freeplay");
		}
		list2 = new GUIContent[5];
		list2[0] = new GUIContent("1 player");
		list2[1] = new GUIContent("2 players");
		list2[2] = new GUIContent("8 players");
		list2[3] = new GUIContent("16 players");
		list2[4] = new GUIContent("20 players");
		
		// Player counts follow the world name: Battle Island adds 24 and Abandoned Silos stops at
		// 4. A later match overwrites an earlier one.
		if(MasterServerScript.gamenamestring.Contains("Battle Island")){
			list2 = new GUIContent[6];
			list2[0] = new GUIContent("1 player");
			list2[1] = new GUIContent("2 players");
			list2[2] = new GUIContent("8 players");
			list2[3] = new GUIContent("16 players");
			list2[4] = new GUIContent("20 players");
			list2[5] = new GUIContent("24 players");
		}
		
		if(MasterServerScript.gamenamestring.Contains("Abandoned Silos")){
			list2 = new GUIContent[3];
			list2[0] = new GUIContent("1 player");
			list2[1] = new GUIContent("2 players");
			list2[2] = new GUIContent("4 players");
		}
		
		if(MasterServerScript.gamenamestring.Contains("Unity Island")){
			list2 = new GUIContent[5];
			list2[0] = new GUIContent("1 player");
			list2[1] = new GUIContent("2 players");
			list2[2] = new GUIContent("8 players");
			list2[3] = new GUIContent("16 players");
			list2[4] = new GUIContent("20 players");
		}
		
		if(MasterServerScript.gamenamestring.Contains("Chokepoint") || MasterServerScript.gamenamestring.Contains("Sanctum")){
			list2 = new GUIContent[5];
			list2[0] = new GUIContent("1 player");
			list2[1] = new GUIContent("2 players");
			list2[2] = new GUIContent("8 players");
			list2[3] = new GUIContent("16 players");
			list2[4] = new GUIContent("20 players");
		}
		
		list3 = new GUIContent[4];
		list3[0] = new GUIContent("5 minutes");
		list3[1] = new GUIContent("10 minutes");
		list3[2] = new GUIContent("15 minutes");
		list3[3] = new GUIContent("20 minutes");
		
		listStyle1.padding.left = listStyle1.padding.right = listStyle1.padding.top = listStyle1.padding.bottom = 4;
		// The game type is random, the player count defaults to the last and largest entry, and
		// the time limit to index 1, "10 minutes".
		listEntry0 = UnityEngine.Random.Range(0,list0.Length);
		listEntry2 = list2.Length - 1; string curselect2 = list2[list2.Length - 1].text; string nondefault = list2[list2.Length - 1].text;
		listEntry3 = 1; string curselect3 = list2[1].text; nondefault = list2[1].text;
	}
	
	public virtual System.Collections.IEnumerator fadein ()
	{
		// curworld 4 sets tog[5] and 5 sets tog[4], the same mapping as worldOfTog in OnGUI, so
		// row i shows world worldOfTog[i].
		if(MasterServerScript.curworld==0){
			tog[0] = true;
			tog[1] = false;
			tog[2] = false;
			tog[3] = false;
			tog[4] = false;
			tog[5] = false;
		}
		if(MasterServerScript.curworld==1){
			tog[0] = false;
			tog[1] = true;
			tog[2] = false;
			tog[3] = false;
			tog[4] = false;
			tog[5] = false;
		}
		if(MasterServerScript.curworld==2){
			tog[0] = false;
			tog[1] = false;
			tog[2] = true;
			tog[3] = false;
			tog[4] = false;
			tog[5] = false;
		}
		if(MasterServerScript.curworld==3){
			tog[0] = false;
			tog[1] = false;
			tog[2] = false;
			tog[3] = true;
			tog[4] = false;
			tog[5] = false;
		}
		if(MasterServerScript.curworld==4){
			tog[0] = false;
			tog[1] = false;
			tog[2] = false;
			tog[3] = false;
			tog[4] = false;
			tog[5] = true;
		}
		if(MasterServerScript.curworld==5){
			tog[0] = false;
			tog[1] = false;
			tog[2] = false;
			tog[3] = false;
			tog[4] = true;
			tog[5] = false;
		}
		// setuplist waits a frame first; until list0 exists, OnGUI returns early.
		StartCoroutine(setuplist());
		// At 2 per second the fade-in takes about half a second; the overshoot is clamped to 1.
		while(alpha < 1) {
			alpha += 2 * Time.deltaTime;
            yield return null;
        }
		alpha = 1;
	}
	
	public virtual System.Collections.IEnumerator fadeOut ()
	{
		// At 4 per second the fade-out takes about a quarter second from full.
		while(alpha > 0) {
			alpha -= 4 * Time.deltaTime;
            yield return null;
        }
		
		// For More Maps without a world file, picks the Whirld: the typed URL with a fixed name
		// and "none" preview, or the selected list9 entry's URL, name and preview link.
		if(MasterServerScript.curworld==5 && !toggleImg2){
			if(toggleImg1){
				AuthGameObject.whirldurl = wurl;
				AuthGameObject.whirldname = "Custom World" ;
				AuthGameObject.whirldmmurl = "none";
			} else {
				string[] tempstr = worldarr[listEntry9].Replace(" | ","|").Split("|"[0]);
				AuthGameObject.whirldurl = tempstr[1];
				AuthGameObject.whirldname = tempstr[0];
				AuthGameObject.whirldmmurl = (String)mmarr[listEntry9];
			}
		}
		
		// Start clears whirldurl, so Load runs only once a Whirld has been chosen.
		if(AuthGameObject.whirldurl != String.Empty)
			GameObject.Find("WhirldIn").SendMessage("Load",AuthGameObject.whirldurl);
		
		alpha = 0;
	}
	
	public virtual void Update ()
	{
		// Publishes the window's opacity through the static statalpha every frame.
		statalpha = alpha;
		
		// When the selected list9 name matches this one, game types shrink to four without
		// Survival; the Length check stops a rebuild every frame.
		if(list9[listEntry9].text == "Drew's CTF" && list0.Length != 4) {
			list0 = new GUIContent[4];
			list0[0] = new GUIContent("Team Death-Match");
			list0[1] = new GUIContent("Deathmatch");
			list0[2] = new GUIContent("Capture the Flag");
			list0[3] = new GUIContent("Freeplay");
		}
	}
	
	/// <summary>
	/// Opens the window straight into More Maps for a world file named u. It hides the join view,
	/// selects curworld 5 and tog[4], and builds wurl2 from a fixed host plus u, so startServer
	/// downloads it.
	/// </summary>
	public virtual System.Collections.IEnumerator outsideOpenWindow (string u)
	{
			GameObject.Find("/LoginWindow/MasterServer").SendMessage("fadeOutJoinMode");
			MasterServerScript.curworld = 5;
			StartCoroutine(setuplist());
			Camera.main.SendMessage("goToServerList");
			
			tog[0] = false;
			tog[1] = false;
			tog[2] = false;
			tog[3] = false;
			tog[4] = true;
			// Takes the download path in startServer and skips the Whirld pick in fadeOut.
			toggleImg2 = true;
			toggleImg1 = false;
			
			wurl2 = "http://203.0.113.180/Worlds/"+u;
			
			string curselect2 = "16 players";
			string nondefault = "16 players";
			listEntry2 = 1;
			
			// Same half-second fade-in as fadein.
			while(alpha < 1) {
				alpha += 2 * Time.deltaTime;
				yield return null;
			}
			alpha = 1;
	}
	
	public virtual System.Collections.IEnumerator startLoadingCWF (string s)
	{
		// yield return www resumes the coroutine once the download finishes or fails.
		WWW www = new WWW(s);
		yield return www;
		
		// On an error or empty text nothing happens and the window stays open.
		if(string.IsNullOrEmpty(www.error))
		{
			if (www.text != String.Empty)
			{
				// Keeps the text and its link in CWFLoader for the world loader.
				CWFLoader.worldData = www.text;
				CWFLoader.worldURL = s;
				
				string[] chunks = www.text.Split("$"[0]);
				// The game name is the text before the first '$' and then before the first '*',
				// unescaped, with "[Get]" removed. For example, "My%20Map*x$rest" gives "My Map".
				MasterServerScript.gamenamestring = WWW.UnEscapeURL(chunks[0].Split("*"[0])[0]).Replace("[Get]",String.Empty);
				
				masterserver.SendMessage("remotestartserver");
				StartCoroutine(fadeOut());
			}
		}
	}
	
	/// <summary>
	/// Sends the picked weather as Start sends the rolled one: the world name's suffix and the skybox.
	/// Only Overcast and Night can be rainy.
	/// </summary>
	public virtual void setweather ()
	{
		string weather = list[listEntry].text;
		bool rain = toggleImg && (weather == "Overcast" || weather == "Night");
		masterserverscript.SendMessage("setworldname", " (" + weather + ")" + (rain ? "[rainy]" : ""));
		// Rainy Night sends skybox 5; the last branch covers Night, as in Start's table.
		authgameobj.SendMessage("setskybox", weather == "Sunny" ? 0 : weather == "Sunset" ? 3 : weather == "Overcast" ? (rain ? 2 : 1) : (rain ? 5 : 4));
	}
	
	/// <summary>
	/// Start Server: the picks go to the auth object; the window fades out (for More Maps that picks the
	/// Whirld) before the server starts, so the room lists the world. A world opened from outside is a
	/// world file: startLoadingCWF downloads it and starts the server.
	/// </summary>
	public virtual System.Collections.IEnumerator startServer ()
	{
		authgameobj.SendMessage("Gametype", list0[listEntry0].text);
		authgameobj.SendMessage("Maxplayers", list2[listEntry2].text);
		authgameobj.SendMessage("Timelimit", list3[listEntry3].text);
		authgameobj.SendMessage("FF", ff);
		authgameobj.SendMessage("FPSen", fpsenabled);
		AuthGameObject.cDam = cDam;
		// yield return StartCoroutine waits for the nested coroutine, so the server starts only
		// after the fade or download ends.
		if(toggleImg2)
			yield return StartCoroutine(startLoadingCWF(wurl2));
		else {
			yield return StartCoroutine(fadeOut());
			masterserver.SendMessage("remotestartserver");
		}
	}
	
	/// <summary>
	/// The window (Create Game): one toggle a world (tog, in fadein's order), the community world or a
	/// typed Whirld URL for More Maps, weather, game type, players, time and the options; Game Options
	/// swaps in the older options dialog, as its World Options button swaps back.
	/// </summary>
	public virtual void OnGUI ()
	{
		// Nothing is drawn while faded out or before setuplist has built list0.
		if(alpha <= 0 || list0 == null)
			return;
		GUI.enabled = true;
		GUI.depth = 0;
		// Putting alpha into GUI.color fades every control in the window together.
		Color c = GUI.color;
		c.a = alpha;
		GUI.color = c;
		// A 500 by 400 group centred on screen; every later rect is relative to it.
		GUI.BeginGroup(new Rect(Screen.width/2-250, Screen.height/2-200, 500, 400));
		GUI.Box(new Rect(0,0,500,400), "Create Game", windowstyle);
		int[] worldOfTog = {0,1,2,3,5,4};
		for(int i = 0; i < tog.Length; i++) {
			// Toggle returns the new state while tog[i] still holds the old one, so only switching
			// a row on acts. fadein then sets tog and rebuilds the lists. Labels drop the
			// "[rainy]" tag.
			if(GUI.Toggle(new Rect(20,30+i*25,200,20), tog[i], mscript.worlds[worldOfTog[i]].Replace("[rainy]", ""), checkboxstyle) && !tog[i]) {
				MasterServerScript.curworld = worldOfTog[i];
				MasterServerScript.gamenamestring = mscript.worlds[worldOfTog[i]];
				StartCoroutine(fadein());
			}
		}
		if(MasterServerScript.curworld == 5) {
			Popup.List(new Rect(20,185,200,20), ref showList9, ref listEntry9, list9[listEntry9], list9, buttonStyle2, boxStyle1, listStyle9);
			toggleImg1 = GUI.Toggle(new Rect(20,210,200,20), toggleImg1, "Custom World URL", checkboxstyle);
			if(toggleImg1)
				wurl = GUI.TextField(new Rect(20,235,200,20), wurl);
			// The CWF slot: the link the level editor's export gives; Start Server loads it as a world file.
			GUI.Label(new Rect(20,260,200,20), "CWF", labelstyle);
			wurl2 = GUI.TextField(new Rect(20,280,200,20), wurl2);
			// Any text in the CWF field sends startServer down the download path; clearing it
			// switches back.
			toggleImg2 = wurl2 != String.Empty;
		}
		// The old weather and rain are saved before the controls, so setweather runs only when one
		// of them changes, not on every OnGUI call.
		int weather = listEntry;
		bool rain = toggleImg;
		GUI.Label(new Rect(240,30,80,20), "Weather:", labelstyle);
		Popup.List(new Rect(320,30,150,20), ref showList, ref listEntry, list[listEntry], list, buttonStyle, boxStyle, listStyle);
		toggleImg = GUI.Toggle(new Rect(320,55,150,20), toggleImg, "Rain", checkboxstyle);
		if(weather != listEntry || rain != toggleImg)
			setweather();
		GUI.Label(new Rect(240,85,80,20), "Game Type:", labelstyle);
		Popup.List(new Rect(320,85,150,20), ref showList0, ref listEntry0, list0[listEntry0], list0, buttonStyle1, boxStyle1, listStyle1);
		GUI.Label(new Rect(240,110,80,20), "Max Players:", labelstyle);
		Popup.List(new Rect(320,110,150,20), ref showList2, ref listEntry2, list2[listEntry2], list2, buttonStyle1, boxStyle1, listStyle1);
		GUI.Label(new Rect(240,135,80,20), "Time Limit:", labelstyle);
		Popup.List(new Rect(320,135,150,20), ref showList3, ref listEntry3, list3[listEntry3], list3, buttonStyle1, boxStyle1, listStyle1);
		ff = GUI.Toggle(new Rect(240,185,200,20), ff, "Friendly Fire", checkboxstyle);
		fpsenabled = GUI.Toggle(new Rect(240,210,200,20), fpsenabled, "On Foot", checkboxstyle);
		cDam = GUI.Toggle(new Rect(240,235,200,20), cDam, "Crash Damage", checkboxstyle);
		// Close only fades out; alpha 0 then stops drawing.
		if(GUI.Button(new Rect(20,350,120,30), "Close", buttonskin))
			StartCoroutine(fadeOut());
		// The older dialog builds lists for the first four worlds only (GameOptions.setuplist), so Sanctum and More Maps
		// grey it, as it greys World Options.
		GUI.enabled = MasterServerScript.curworld < 4;
		if(GUI.Button(new Rect(190,350,120,30), "Game Options", buttonskin)) {
			gameoptions.active = true;
			gameoptions.SendMessage("fadein");
			StartCoroutine(fadeOut());
		}
		// Restores input for Start Server after the greyed button.
		GUI.enabled = true;
		if(GUI.Button(new Rect(360,350,120,30), "Start Server", buttonskin))
			StartCoroutine(startServer());
		GUI.EndGroup();
	}
	
	public virtual void Main () {}
}
