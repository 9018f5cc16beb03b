/*
 * Drives the title menu, server-list lobby and store screens: the camera moves between three spots
 * and each GUI panel slides in and out. camstate picks the screen (1 menu, 2 lobby, 3 store).
 * Update lerps the camera and the shared static offsets of other scripts toward that screen's
 * targets for three seconds, then snaps them. The lobby menu bar opens slide-in panels for worlds,
 * profiles and chat; each panel is drawn only while its cull flag is set and is moved by its own
 * fade coroutines. Coroutines also load world lists, profiles, friends and achievements over HTTP,
 * relay lobby chat by Photon RPC, and redeem purchased credits into the letter-coded credits field
 * of AuthGameObject.inventory[2].
 */
using UnityEngine;
using System.Collections;
using System;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AdjustCamDistance : Photon.MonoBehaviour		//the code that controls the screen and lots of that good stuff... I should really seperate this some.
{
	
	public Transform spot1;		//the main spot
	public Transform spot2;		//the spot behind main spot (the perspective of the server list)
	public Transform spot3;		//right
	public GameObject maincar;	//main car to spin
	public GameObject maincarfake;
	public GameObject displaytopplayers;
	/// <summary>
	/// True once the current move between screens is over; while false, Update lerps toward the
	/// targets and counts lerpcounter down.
	/// </summary>
	private bool lerptimeout = true;		//timeout for when lerping
	/// <summary>
	/// Seconds left in the current move; at 0 Update resets it to 3 and sets lerptimeout, so each
	/// move lasts about three seconds.
	/// </summary>
	private float lerpcounter = 3;		//and the countdown
	public GUIStyle startbuttonstyle;		//GUI stuff
	public GUIStyle startbuttonstylegold;
	public GUIStyle highlightedbutton;
	public GUIStyle loading;
	public GUIStyle displaymessage;
	public GUIStyle labelstyle;
	public GUIStyle credwindow;
	public GUIStyle buttonstyle;
	public GUIStyle goldbuttonstyle;
	public GUIStyle goldlabelstyle;
	public GUIStyle alertStyle;
	
	public MasterServerScript mscript;		//other GUI and misc scripts
	public LoginWindow lwindow;
	public AuthGameObject authobj;
	public ShopGUI shopgui;
	public KongregateAPI kongapi;
	public DontDestroyOnLoad ddol;
	public PreloaderExplosion pex;
	public DisplayTopPlayers dplayer;
	
	public HeadlesssDedServer headless;		//and some headless junk.
	/// <summary>
	/// Horizontal GUI offset owned by this script: 0 on the menu, -610 in the lobby and store.
	/// </summary>
	private float offset;		//the offset for the GUI
	/// <summary>
	/// Slides from -21 toward 0 once a user is logged in; Update stops moving it at -1 or above.
	/// </summary>
	private float armoroffset = -21;		//some other offsets for armor and loading (I should have put these in the camera maintain script)
	/// <summary>
	/// Y position of the status toast: about -71 is hidden above the screen, about -9 is shown.
	/// </summary>
	private float loadingoffset = -70;
	/// <summary>
	/// Y position of the username and credits bar; starts off screen and slides to 0 after login.
	/// </summary>
	private float creditsoffset = -201;
	private bool lerpdown;		//computation junk
	private bool disponce;
	private float goldalpha;
	private float buygoldalpha;
	
	public Texture CCoval;		//GUI junk
	public Texture goldicon;
	public Color logocolorcorrect;

	/// <summary>
	/// Current screen: 1 title menu, 2 server list, 3 store. It is static, so Awake sets it back to
	/// 1 on every load.
	/// </summary>
	[NonSerialized]
	public static int camstate = 1;
	
	private int lastscreenheight;
	private bool isdragging;
	private string statustext = "Loading Game Store...";
	private bool noautolerp = false;
	
	/// <summary>
	/// The title menu renderers; backToMenu turns them all back on.
	/// </summary>
	public Renderer[] mainmeshes;		//menu meshes to show again
	
	/// <summary>
	/// Opens the lobby chat. When connected to the Photon lobby it joins the room "chatRoom2", or
	/// creates it with a limit of 100 players when it is not in the room list. The panel opens even
	/// if not yet in the lobby; sending then fails through errorChatMessage until
	/// DisplayTopPlayers.canChat is set.
	/// </summary>
	public virtual void doChatSwitch()
	{
		if(AuthGameObject.username != "")		//check for login
		{
			if(PhotonNetwork.connectionStateDetailed == PeerState.JoinedLobby)
			{
				
				bool chatFound = false;
				
				var gameList = PhotonNetwork.GetRoomList();
				for(int i = 0; i < gameList.Length; i++)
				{
					if(gameList[i].name == "chatRoom2")
					{
						chatFound = true;
					}
				}
				
				if(!chatFound)
					PhotonNetwork.CreateRoom("chatRoom2",true,true,100);
				else
					PhotonNetwork.JoinRoom("chatRoom2");
			}
			showChat = true;
			StartCoroutine(fadeChatOffset());
		} else {
			// Without a username the tab choice is undone, so the chat tab never stays selected.
			menuSel = 0;		//no login, no go...
			lastSel = 0;
		}
		
	}
	
	/// <summary>
	/// Puts " |name" in the chat box so that the next message typed in front of the bar goes
	/// privately to that user. It waits one frame before writing the text.
	/// </summary>
	public virtual IEnumerator setPM(string n)
	{
		yield return null;
		chatText = " |"+n; //private message format is message|username
	}
	
	/// <summary>
	/// Adds a local-only line when Return is pressed before chat is ready, then waits a frame and
	/// scrolls down.
	/// </summary>
	public virtual IEnumerator errorChatMessage()
	{
		messageArray.Add("Error: Still connecting to the lobby chat! Please wait a few seconds...");
		yield return null;
		// A y value past the end of the content puts the scroll view at the bottom.
		scrollPos.y = 1000000; //scroll to bottom
	}
	
	/// <summary>
	/// Runs on every client when a chat line is sent to PhotonTargets.All. A text with '|' is
	/// private, as "message|recipient"; for example "hi|bob" shows "(private) sender: hi" only to
	/// bob and to the sender, and only if bob is in PhotonNetwork.playerList. When bob is not there
	/// only the sender gets "[User is not online]".
	/// </summary>
	[RPC]
	public virtual IEnumerator sendChat(string message, string user, PhotonMessageInfo info)
	{
		user = info.sender.name; //name comes from the sending player, not the message
		// Names in this fixed list get a "[mod] " prefix.
		if(user == "ModAlpha" || user == "modbravo" || user == "modcharlie" || user == "ModDelta" || user == "ModEcho" || user == "Modbravo")
			user = "[mod] "+user;
		bool isPM = false;
		bool userOnline = false;
		if(message.Contains("|")) //private message?
		{
			isPM = true;
			foreach(PhotonPlayer pl in PhotonNetwork.playerList)
				if(pl.name == message.Split("|"[0])[1].Replace("|",""))
					userOnline = true;
		}
		if(!isPM)
		{
			messageArray.Add(user+": "+message);
			// Waits a frame so the new line is in the list before the view is scrolled down.
			yield return null;
			scrollPos.y = 1000000;
		} else if(userOnline) {
			if(AuthGameObject.username == message.Split("|"[0])[1].Replace("|","") || object.Equals(info.sender, PhotonNetwork.player)) //only the receiver and the sender see it
			{
				messageArray.Add("(private) "+user+": "+message.Split("|"[0])[0].Replace("|",""));
				yield return null;
				scrollPos.y = 1000000;
			}
		} else if(object.Equals(info.sender, PhotonNetwork.player)) {
			messageArray.Add("[User is not online]");
			yield return null;
			scrollPos.y = 1000000;
		}
	}
	
	public GUIStyle menuStyle;		//GUIStyles for nav buttons and other stuff
	public GUIStyle subtoolbarStyle;
	public GUIStyle subtoolbarStyleProfile;
	public GUIStyle subtoolbarStyleButton;
	
	public GUIStyle classBarUnder;
	public GUIStyle classBarOver;
	
	public Texture goldTex; //gold icons
	public Texture goldTexPremium; //gold icons
	
	public string[] menuStrings; //menu nav strings
	
	public string[] levelTypes;
	
	private int menuSel; //menu selecions and such
	private int lastSel;
	
	private float chatOffset; //offsets for GUI slide-in
	private bool showChat; //shows everything in the chat window
	
	public GUIStyle chatBackgroundStyle;
	/// <summary>
	/// Scroll position of the chat message list.
	/// </summary>
	private Vector2 scrollPos; //scrolls
	private Vector2 scrollPos2;
	public GUISkin scrollBarSkin; //skins
	private string chatText = "Type your message here; press enter to send"; //chat text
	private string searchText = "Search..."; //chat text
	/// <summary>
	/// The chat lines; even and odd rows are drawn in the two chat text styles.
	/// </summary>
	private Array messageArray = new Array("Welcome to the lobby chat! All messages are copy 'n pasteable (I hate games with non-selectable text as much as you do.)"); //message array
	
	public GUIStyle chatTextStyle; //styles...
	public GUIStyle chatTextStyleAlt;
	public GUIStyle buttonStyle;
	
	public Texture greytex; //grey texture... :)
	
	/// <summary>
	/// Y offset of the worlds panel: 0 is open, -Screen.height is hidden above the screen. Static,
	/// so Awake resets it.
	/// </summary>
	[NonSerialized]
	public static float sideOffset = 0; //offset for map wheel
	private bool showSide;
	
	/// <summary>
	/// End index, exclusive, of the page of newest worlds shown; a page is the five entries curin-5
	/// to curin-1, so 5 shows 0 to 4.
	/// </summary>
	private int curin = 5; //just basic var..
	/// <summary>
	/// Same paging end for the top-rated list.
	/// </summary>
	private int curin2 = 5;
	private int curin3 = 12;
	
	//load the top worlds...

	public virtual IEnumerator loadTopMaps(int start, int stop)
	{
		WWW worlds = new WWW("http://203.0.113.10/worldRating.php?query=returnTopConstrained&start="+start+"&stop="+stop); //query then get.
		yield return worlds;
		int counter = 0;
		if(string.IsNullOrEmpty(worlds.error) && worlds.text.Contains("="))
		{
			string[] worldsArr = worlds.text.Split("|"[0]);
			
			foreach(string ln in worldsArr)
			{
				if(ln.Contains("="))
				{			
					DisplayTopPlayers.topWorldsArr[start+counter] = WWW.UnEscapeURL(ln.Split("="[0])[0].Split(","[0])[0]); //place in list of name to url and rating, on server side the query does all the organizing for me.
					DisplayTopPlayers.topWorldsURL[start+counter] = ln.Split("="[0])[0].Split(","[0])[1];
					// Rating rounded to one decimal and parsed with the invariant culture; for
					// example 4.27 becomes 4.3.
					DisplayTopPlayers.topWorldsR[start+counter] =  (Mathf.Round(float.Parse(ln.Split("="[0])[1], System.Globalization.CultureInfo.InvariantCulture)*10)/10).ToString();
				}
				counter += 1;
			}
		}
	}
	
	/// <summary>
	/// Same paging load for the newest worlds, whose entries are "name,url" with no rating.
	/// </summary>
	public virtual IEnumerator loadNewMaps(int start, int stop)
	{
		WWW worlds = new WWW("http://203.0.113.10/listWorlds.php?start="+start+"&stop="+stop); //see above
		yield return worlds;
		int counter = 0;
		if(string.IsNullOrEmpty(worlds.error) && worlds.text.Contains("|"))
		{
			string[] worldsArr = worlds.text.Split("|"[0]);
			
			foreach(string ln in worldsArr)
			{
				if(ln.Contains(","))
				{
					// Names come URL-escaped and are unescaped for display; the URL part is kept
					// as it is.
					DisplayTopPlayers.newWorldsArr[start+counter] = WWW.UnEscapeURL(ln.Split(","[0])[0]);
					DisplayTopPlayers.newWorldsURL[start+counter] = ln.Split(","[0])[1];
				}
				counter += 1;
			}
		}
	}
	
	public GUIStyle titleText;
	public GUIStyle rankingstyleButton;
	
	[NonSerialized]
	public static float sideOffset2 = 0; //these are offsets
	private bool showSide2; //GUI define
	
	public int profileSel;
	public string[] profileStrings; //GUI strings
	public GUIStyle largeTextStyle;//GUI textstyles
	public GUIStyle titleTextLeft;
	private Vector2 scrollPos3;

	public Color greenColor;
	public GUIStyle labelStyle;
	public GUIStyle labelStyleAlt;
	
	/// <summary>
	/// Selects the profile tab and starts its slide-in; when it is already selected nothing is
	/// restarted.
	/// </summary>
	public virtual void openProfileTab()
	{
		if(menuSel != 4)
		{
			menuSel = 4; //if the GUI is not actually fading, fade in
			showSide2 = true;
			StartCoroutine(fadeSideOffset2());
		}
	}
	private string profileData = ""; //data you get from the server
	private string profileUsername = "";
	private string profileRanking = "";
	private int profileCredits;
	private string profileEquipped = "";
	private string profileLogin = "";
	private int profileXP;
	private int profileItems;
	
	/// <summary>
	/// Loads and parses a profile; names that are empty or only spaces are ignored. The reply is
	/// comma-separated "key:value" pairs in a fixed order: 0 username, 1 ranking, 2 credits, 3
	/// loadout, 4 days since login, 5 XP, 6 items, and 7 onward extra stats shown in two columns. A
	/// reply of "0" or an error only sets profileData and leaves the shown fields as they were.
	/// </summary>
	public virtual IEnumerator fetchProfileData(string u)
	{
		if(u.Replace(" ","") != "")
		{
			fetchUsername = u;
			WWW dataFetch = new WWW("http://203.0.113.10/profiles.php?username="+u); //fetch, with username specified in query
			yield return dataFetch;
			if(dataFetch.text == "0" || !string.IsNullOrEmpty(dataFetch.error))
			{
				profileData = "Username:"+u+",Ranking:null,Credits:0,Loadout:null,Last_Login:null"; //default was Not Available, :D, but signup is broken, so I set it explicitly.
			} else {
				profileData = dataFetch.text; //stuff you got
				var tempArray = profileData.Split(","[0]);
				Array statsDescArray = new Array();
				Array statsValueArray = new Array();
				
				
				// Every pair after the seventh becomes one description and value row in the
				// profile panel.
				for(int i = 7; i < tempArray.Length; i++)
				{
					statsDescArray.Add(tempArray[i].Split(":"[0])[0]+":");
					statsValueArray.Add(tempArray[i].Split(":"[0])[1]);
				}
				
				statsDesc = (string[])statsDescArray.ToBuiltin(typeof(string));
				statsValue = (string[])statsValueArray.ToBuiltin(typeof(string));
				
				profileUsername = tempArray[0].Split(":"[0])[1]; //format is variable:data so split at : and get data at [1]
				// The text "null" in any field is replaced by a default; for the number fields
				// that default is "0", so int.Parse always gets a number or fails on bad data.
				profileRanking = tempArray[1].Split(":"[0])[1] != "null" ? tempArray[1].Split(":"[0])[1] : "No Ranking";
				profileCredits = int.Parse(tempArray[2].Split(":"[0])[1] != "null" ? tempArray[2].Split(":"[0])[1] : "0");
				string armorTemp = String.Empty; //array here is the list of descriptions
				
				if(tempArray[3].Split(":"[0])[1] != "null") //if there is gear..
				{
					// Loadout slots are '#'-separated. A plain entry is one item index; an "a-b"
					// entry holds two; "false" is an empty slot. For example "3#false#5-7" lists
					// items 3, 5 and 7 through shopScript.autharraytoformat.
					var tempArray2 = tempArray[3].Split(":"[0])[1].Split("#"[0]); //list of gear in slots
					foreach(string ell in tempArray2)
					{
						if(!ell.Contains("-"))
						{ //if gear is in the first 4 slots...
							if(ell != "false")
								armorTemp += (armorTemp != string.Empty ? ", " : "")+shopScript.autharraytoformat[int.Parse(ell)];  //translate
						}else{
							if(ell.Split("-"[0])[0] != "false") //gear is in the second 4 slots
								armorTemp += ", "+shopScript.autharraytoformat[int.Parse(ell.Split("-"[0])[0])]; //translate
							if(ell.Split("-"[0])[1] != "false") //continued...
								armorTemp += ", "+shopScript.autharraytoformat[int.Parse(ell.Split("-"[0])[1])];
						}
					}
				} else
				{
					armorTemp = "Rocket Launcher, Plasma Blaster"; //default is always the basic items.
				}
				profileEquipped = armorTemp;
				profileLogin = tempArray[4].Split(":"[0])[1] != "null" ? tempArray[4].Split(":"[0])[1] : "Not Available"; //time since last login...
				// Day count turned to text: "0" is Today, "1" Yesterday, "4" becomes "4 days ago".
				if(profileLogin == "0")
					profileLogin = "Today";
				else if(profileLogin == "1")
					profileLogin = "Yesterday";
				else if(profileLogin != "Not Available")
					profileLogin = profileLogin+" days ago";
				profileXP = int.Parse(tempArray[5].Split(":"[0])[1] != "null" ? tempArray[5].Split(":"[0])[1] : "0");
				profileItems = int.Parse(tempArray[6].Split(":"[0])[1] != "null" ? tempArray[6].Split(":"[0])[1] : "0");
				UnityEngine.Debug.Log(profileData);
				// Loads this user's worlds and achievements only after a good profile reply, so
				// the counts in the panel follow the user last looked up.
				StartCoroutine(loadMyWorlds(u)); //world upload count		
				StartCoroutine(loadUserAch(u));
			}
		}
	}
	
	/// <summary>
	/// Lists the worlds uploaded by user u into the shared myWorlds lists, which the worlds panel
	/// and the profile's world count both read.
	/// </summary>
	public virtual IEnumerator loadMyWorlds(string u)
	{
		WWW worlds = new WWW("http://203.0.113.10/listWorlds.php?search="+u); //worlds uploaded by this user
		yield return worlds;
		DisplayTopPlayers.myWorldsArr.Clear(); //a user with no worlds gets an empty answer
		DisplayTopPlayers.myWorldsURL.Clear();
		if(string.IsNullOrEmpty(worlds.error) && worlds.text.Contains("|"))
		{
			string[] worldsArr = worlds.text.Split("|"[0]);
			
			foreach(string ln in worldsArr)
				if(ln.Contains(","))
				{
					DisplayTopPlayers.myWorldsArr.Add(WWW.UnEscapeURL(ln.Split(","[0])[0]));
					DisplayTopPlayers.myWorldsURL.Add(ln.Split(","[0])[1]);
				}
		}
	}
	
	public GUIStyle subtoolbarStyle2;
	
	public ShopGUI shopScript;
	
	/// <summary>
	/// Profile username set when a lookup starts.
	/// </summary>
	private string fetchUsername = ""; //the username to look at for profile (it fills in your own on login)
	
	[NonSerialized]
	public static bool showRankWindow = false; //rankings window out?
	
	public GUIStyle blankStyle;
	
	private string changeLogText = "Loading version changelog..."; //changelog
	
	/// <summary>
	/// Compares the server's version text with PreloaderExplosion.versionNumber; when they differ,
	/// AuthGameObject is sent "fadeV". A failed request does nothing.
	/// </summary>
	public virtual IEnumerator fetchChangelog()
	{
		WWW dataFetch = new WWW("http://203.0.113.10/changelog.php"); //fetch changelog
		yield return dataFetch;
		if(string.IsNullOrEmpty(dataFetch.error) && dataFetch.text != PreloaderExplosion.versionNumber) //get and check against local
			GameObject.Find("/AuthGameObject").SendMessage("fadeV");
	}
	
	private string[] changeLogList;
	private int changeLogIndex;
	
	public GUIStyle labelstyleShadow;
	
	private bool wasWarned = false; //banned?
	
	/// <summary>
	/// Asks the server for this client's IP and ban state, up to five times two seconds apart. The
	/// reply is "ip|pass" or "ip|fail"; any other second field leaves isBanned as it was but still
	/// ends the retries.
	/// </summary>
	public virtual IEnumerator fetchBanList()
	{
		int iii = 0;
		while(iii < 5) //5 tries
		{
			WWW www = new WWW("http://203.0.113.10/safetyFirst.php"); //fetch
			yield return www;
			if(string.IsNullOrEmpty(www.error) && www.text != string.Empty)
			{
				string[] split = www.text.Split("|"[0]); //ip|pass or fail
				AuthGameObject.myIP = split[0];
				if(split[1] == "pass")
					AuthGameObject.isBanned = false;
				else if(split[1] == "fail")
					AuthGameObject.isBanned = true;
				break;
			}
			yield return new WaitForSeconds(2);
			iii += 1;
		}
	}
	
	/// <summary>
	/// Setting lerptimeout false with a fresh counter starts a three-second move that Update
	/// carries out toward the lobby targets.
	/// </summary>
	public virtual void goToServerList()
	{	
		lerptimeout = false;		//enter lobby
		lerpcounter = 3;
		camstate = 2;
	}
	
	/// <summary>
	/// Returns to the title screen: resets the tabs, starts the move to camstate 1, restarts the
	/// car's rotation, and turns the menu meshes back on three frames later.
	/// </summary>
	public virtual IEnumerator backToMenu() //back to title menu (camstate 1)
	{
		menuSel = 0;
		lastSel = 0;
		lerpcounter = 3;
		lerptimeout = false;
		camstate = 1;
		
		maincar.SendMessage("startStopRotate",true);
		
		yield return null; //wait some
		yield return null;
		yield return null;
		
		foreach(Renderer mesh in mainmeshes) //show menu
		{
			mesh.enabled = true;
		}
	}
	
	/// <summary>
	/// Returns to the title screen, then after one second re-enables the login window and sends it
	/// "fadeOut".
	/// </summary>
	public virtual IEnumerator backToMenuReload()
	{
		StartCoroutine(backToMenu());
		yield return new WaitForSeconds(1);
		GameObject.Find("/LoginWindow").GetComponent<LoginWindow>().enabled = true;
		GameObject.Find("/LoginWindow").SendMessage("fadeOut");
	}

	/// <summary>
	/// The statics here outlive a scene load, so they are reset before any OnGUI or Update runs.
	/// </summary>
	public virtual void Awake()
	{
		camstate = 1;
		sideOffset = 0;
		sideOffset2 = 0;
		showRankWindow = false;
		// Stored so that Update sees no resize on its first frame.
		lastScreenSize = (Screen.width*Screen.height); //really just for the initialization of fade in the right sizes.
	}
	
	/// <summary>
	/// Fades the daily bonus box in at 4 per second, about a quarter second, holds it for 4.5
	/// seconds, fades it out, then clears LoginWindow.dailygold. Update starts it at most once,
	/// through disponce.
	/// </summary>
	public virtual IEnumerator goldwindow()
	{
		while(goldalpha < 1f) //gold buy window (its worthless now)
		{
			goldalpha += 4*Time.deltaTime;
			yield return null;
		}
		goldalpha = 1f;
		yield return new WaitForSeconds(4.5f);
		while(goldalpha > 0)
		{
			goldalpha -= 4*Time.deltaTime;
			yield return null;
		}
		goldalpha = 0;
		LoginWindow.dailygold = false;
	}
	
	/// <summary>
	/// Screen area (width times height) at the last check; a change means the window was resized.
	/// </summary>
	private int lastScreenSize;
	
	/// <summary>
	/// Draws every GUI part each GUI event. Panels are drawn only while their cull flag is set, so
	/// a panel sliding out stays visible until its fade-out coroutine clears the flag.
	/// </summary>
	public virtual void OnGUI() //the account's credits slide in once logged in; the daily gold window
	{
		if(AuthGameObject.username != "")
			GUI.Label(new Rect(Screen.width-260,creditsoffset+5,250,25),AuthGameObject.username+(AuthGameObject.shop ? " - "+returnGold()+" credits" : ""),credwindow);
		if(AuthGameObject.shop && camstate == 2 && GUI.Button(new Rect(Screen.width-260,creditsoffset+32,120,25),"Game Store",buttonstyle)) //to the store on the right (camstate 3); its "Reload Store" comes back
		{
			lerptimeout = false;
			lerpcounter = 3;
			camstate = 3;
		}
		if(goldalpha > 0)
		{
			GUI.color = new Color(1,1,1,goldalpha);
			GUI.Box(new Rect(Screen.width/2-150,Screen.height/2-40,300,80),"Daily Login Bonus!\nCredits have been added for your first login today.",credwindow);
			GUI.color = Color.white;
		}
		GUI.Box(new Rect(Screen.width/2-150,loadingoffset,300,60),statustext,loading); //the status toast slides down from above
		
		if(AuthGameObject.username != "" && camstate == 2) //the menu bar over the server list
		{
			// Menu bar tabs by index: 1 rankings window, 2 account settings, 3 worlds, 4 profile,
			// 5 chat.
			int sel = GUI.SelectionGrid(new Rect(10,5,600,25),menuSel,menuStrings,menuStrings.Length,menuStyle);
			if(sel != menuSel)
			{
				menuSel = sel;
				if(sel == 1 && !AuthGameObject.username.Contains("guest_"))
				{
					showRankWindow = true;
					dplayer.SendMessage("fadein");
				}
				if(sel == 2)
				{
					mscript.accountsettings.active = true;
					mscript.accountsettings.SendMessage("fadein");
				}
				// Rankings and settings open their own windows, so the tab choice goes back to the
				// previous tab.
				if(sel == 1 || sel == 2) //windows, not tabs
					menuSel = lastSel;
				if(sel == 3)
				{
					showSide = true;
					StartCoroutine(fadeSideOffset());
					StartCoroutine(loadMyWorlds(AuthGameObject.username));
				}
				if(sel == 4)
				{
					menuSel = lastSel;
					openProfileTab();
					// Reloads the profile last shown (your own at first) so that its world count
					// is current.
					StartCoroutine(fetchProfileData(profileUsername)); //its world count may hold my worlds by now
				}
				if(sel == 5)
					doChatSwitch();
				lastSel = menuSel;
			}
		}
		
		if(side1Cull) //the world browser: top rated and newest, five a page, and my worlds
		{
			GUI.BeginGroup(new Rect(Screen.width/2-300,40+sideOffset,600,420));
			GUI.Box(new Rect(0,0,600,420),"Worlds",chatBackgroundStyle);
			GUI.Label(new Rect(10,30,190,20),"Top Rated",titleText);
			// Draws the current page, stopping early at the end of the list; row y is 55 + (i -
			// curin2 + 5) * 25, so the five rows sit at 55 to 155.
			for(int i = curin2-5; i < Mathf.Min(curin2,DisplayTopPlayers.topWorldsArr.length); i++)
				GUI.Label(new Rect(10,55+(i-curin2+5)*25,190,20),DisplayTopPlayers.topWorldsArr[i]+" - "+DisplayTopPlayers.topWorldsR[i],labelStyle);
			if(GUI.Button(new Rect(10,190,90,25),"Previous Top",buttonStyle) && curin2 > 5)
				curin2 -= 5;
			if(GUI.Button(new Rect(110,190,90,25),"Next Top",buttonStyle) && curin2 < DisplayTopPlayers.topWorldsArr.length)
			{
				curin2 += 5;
				// Each page change reruns fadeSideOffset, which loads the page if it still holds
				// placeholders.
				StartCoroutine(fadeSideOffset());
			}
			GUI.Label(new Rect(205,30,190,20),"Newest",titleText);
			for(int i = curin-5; i < Mathf.Min(curin,DisplayTopPlayers.newWorldsArr.length); i++)
				GUI.Label(new Rect(205,55+(i-curin+5)*25,190,20),(string)DisplayTopPlayers.newWorldsArr[i],labelStyle);
			if(GUI.Button(new Rect(205,190,90,25),"Previous New",buttonStyle) && curin > 5)
				curin -= 5;
			if(GUI.Button(new Rect(305,190,90,25),"Next New",buttonStyle) && curin < DisplayTopPlayers.newWorldsArr.length)
			{
				curin += 5;
				StartCoroutine(fadeSideOffset());
			}
			GUI.Label(new Rect(400,30,190,20),"My Worlds",titleText);
			for(int i = 0; i < DisplayTopPlayers.myWorldsArr.length; i++)
				GUI.Label(new Rect(400,55+i*25,190,20),(string)DisplayTopPlayers.myWorldsArr[i],labelStyle);
			GUI.EndGroup();
		}
		
		if(side2Cull) //the profile of any user, with the friend button
		{
			GUI.BeginGroup(new Rect(Screen.width/2-300,40+sideOffset2,600,420));
			GUI.Box(new Rect(0,0,600,420),"Profile",chatBackgroundStyle);
			searchText = GUI.TextField(new Rect(10,30,200,22),searchText);
			if(GUI.Button(new Rect(215,30,100,22),"View Profile",buttonStyle))
				StartCoroutine(fetchProfileData(searchText));
			GUI.Label(new Rect(10,60,580,30),profileUsername,titleTextLeft);
			GUI.Label(new Rect(10,95,300,200),"Ranking: "+profileRanking+"\nCredits: "+profileCredits+"\nXP: "+profileXP+"\nItems: "+profileItems+"\nLast Login: "+profileLogin+
				"\nLoadout: "+profileEquipped+"\nWorlds: "+DisplayTopPlayers.myWorldsArr.length+"\nAchievements: "+userAchGotCount+"/"+AuthGameObject.achStat.Length,labelStyle);
			// statsDesc is null until the first good profile reply.
			for(int i = 0; statsDesc != null && i < statsDesc.Length; i++)
				GUI.Label(new Rect(320,95+i*22,270,20),statsDesc[i]+" "+statsValue[i],labelStyleAlt);
			// Your own profile and guest accounts get no friend button.
			if(profileUsername != AuthGameObject.username && !AuthGameObject.username.Contains("guest_"))
			{
				bool isFriend = false;
				foreach(Friend f in AuthGameObject.friendsArr)
					if(f.username == profileUsername)
						isFriend = true;
				if(GUI.Button(new Rect(10,380,150,25),isFriend ? "Unfriend" : "Add Friend",buttonStyle))
					StartCoroutine(isFriend ? unfriend(profileUsername) : addfriend(profileUsername));
			}
			GUI.EndGroup();
		}
		
		if(chatCull) //the lobby chat and the friends list
		{
			GUI.BeginGroup(new Rect(Screen.width/2-300,40+chatOffset,600,420));
			GUI.Box(new Rect(0,0,600,420),"Lobby Chat",chatBackgroundStyle);
			GUI.skin = scrollBarSkin;
			// Each message takes a 22-pixel row, so the scroll content height grows with the
			// message count.
			scrollPos = GUI.BeginScrollView(new Rect(10,30,420,340),scrollPos,new Rect(0,0,400,messageArray.length*22));
			for(int i = 0; i < messageArray.length; i++)
				GUI.Label(new Rect(0,i*22,400,22),(string)messageArray[i],i%2 == 0 ? chatTextStyle : chatTextStyleAlt);
			GUI.EndScrollView();
			chatText = GUI.TextField(new Rect(10,380,420,25),chatText);
			// Return sends the typed line; an empty line or one of only spaces is kept and not
			// sent.
			if(Event.current.isKey && Event.current.keyCode == KeyCode.Return)
			{
				if(!DisplayTopPlayers.canChat)
					StartCoroutine(errorChatMessage());
				else if(chatText.Replace(" ","") != "") //an empty line is not sent
				{
					// The RPC reaches this client too, so sendChat adds your own line as well.
					photonView.RPC("sendChat",PhotonTargets.All,chatText,AuthGameObject.username);
					chatText = "";
				}
			}
			GUI.Label(new Rect(440,30,150,20),"Friends",titleText);
			// Each friend takes 50 pixels: a profile button, and under it a button that starts a
			// private message.
			for(int i = 0; i < AuthGameObject.friendsArr.length; i++)
			{
				Friend f = (Friend)AuthGameObject.friendsArr[i];
				if(GUI.Button(new Rect(440,55+i*50,150,22),f.username+(f.online ? " (online)" : " (offline)"),f.online ? friendButton : friendButtonOffline))
				{
					StartCoroutine(fetchProfileData(f.username));
					openProfileTab();
				}
				if(GUI.Button(new Rect(440,77+i*50,150,20),"Message "+f.username,friendButtonSub))
					StartCoroutine(setPM(f.username));
			}
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Rotates the car around y while Fire1 is held, 0.75 degrees per pixel of horizontal mouse
	/// movement, eased toward that target each frame. Dragging 40 pixels left gives +30 degrees.
	/// isdragging keeps Update from starting a second drag.
	/// </summary>
	public virtual IEnumerator startDragEvent()  //drag to rotate the main car
	{
		isdragging = true;
		int origposition = (int)Input.mousePosition.x;
		int origrotation = (int)maincar.transform.rotation.eulerAngles.y;
		float lastpos = origrotation+(origposition-Input.mousePosition.x)*0.75f;
		while(Input.GetButton("Fire1"))
		{
			float wantedrotation = origrotation+(origposition-Input.mousePosition.x)*0.75f;
			if(wantedrotation != lastpos) {
				wantedrotation = Mathf.Lerp(lastpos,wantedrotation,5*Time.deltaTime);
				lastpos = wantedrotation;
			}
			// Keeps the angle in 0 to 360: 370 becomes 10 and -20 becomes 340.
			if(!(wantedrotation <= 360))
				wantedrotation -= 360; //normalize.
			if(!(wantedrotation >= 0))
				wantedrotation = 360+wantedrotation;
			Quaternion carrot = maincar.transform.rotation;
			Vector3 careuler = carrot.eulerAngles;
			careuler.y = wantedrotation;
			carrot.eulerAngles = careuler;
			maincar.transform.rotation = carrot;
			
			yield return null;
		}
		isdragging = false;
	}
	
	/// <summary>
	/// True when u appears in any listed room's "comment" property. That text is '|'-separated;
	/// fields 2 and 3 are comma lists of the red and blue players, whose spaces are stripped before
	/// comparing. Rooms without the property are skipped.
	/// </summary>
	public virtual bool checkIfOnline(string u)
	{
		var gameList = PhotonNetwork.GetRoomList(); //checking if friend is in a game (only works for people playing advanced/classic mode)
		for(int ii = 0; ii < gameList.Length; ii++)
		{
			string roomCustomString = (string)gameList[ii].customProperties["comment"];
			if(!string.IsNullOrEmpty(roomCustomString))
			{
				string[] roomSplit = roomCustomString.Split("|"[0]);
				var redList = roomSplit[2].Split(","[0]);
				var blueList = roomSplit[3].Split(","[0]);
				string thisuser = null;
				foreach(string usr in redList)
				{
					thisuser = (string)usr;
					if(thisuser.Replace(" ","") == u)
					{
						return true;
					}
				}
				foreach(string usr in blueList)
				{
					thisuser = (string)usr;
					if(thisuser.Replace(" ","") == u)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Runs each frame: re-sorts friends, starts the profile load after login, moves panels and the
	/// camera between screens, and slides the status toast and credit bar.
	/// </summary>
	public virtual void Update() //main update...
	{
		Array tempArray = new Array();
		Array tempOfflineArray = new Array();
		// Every frame each friend is checked against the room list and the list is rebuilt as
		// online then offline, each group in its earlier order.
		foreach(Friend gr in AuthGameObject.friendsArr) //dynamically split list between online friends and offline ones (in game and lobby)
		{
			if(checkIfOnline(gr.username))
			{
				gr.online = true;
				tempArray.Add(gr);
			} else {
				gr.online = false;
				tempOfflineArray.Add(gr);
			}
		}
		
		AuthGameObject.friendsArr = tempArray.Concat(tempOfflineArray);
		
		
		// The first frame with a username loads your profile, rank and achievements; it runs only
		// once because profileUsername is then set.
		if(profileUsername == "" && AuthGameObject.username != "")
		{
			profileUsername = AuthGameObject.username;
			StartCoroutine(fetchProfileData(AuthGameObject.username));
			dplayer.SendMessage("enableFunction"); //my rank, points and friends
			authobj.SendMessage("grabAch");
		}
		
		if(AuthGameObject.isBanned && !wasWarned)
		{
			wasWarned = true;
			showStatus("You were banned from online play.");
		}
		
		if(fadetool)
			toolalpha = Mathf.Min(1,toolalpha + 4*Time.deltaTime);
		else
			toolalpha = Mathf.Max(0,toolalpha - 4*Time.deltaTime);
		
		// A fully open panel (offset 0) that is not on its tab starts sliding out. The offsets
		// start at 0, so on the first frames all three panels close themselves; a panel still in
		// motion is left alone until it reaches 0.
		if(showChat && menuSel == 5)//no chat menu.
		{
			
		} else {
			if(chatOffset == 0)
			{
				showChat = false;
				StartCoroutine(fadeOutChatOffset());
			}
		}
		
		if(showSide2 && menuSel == 4)//advanced profile window
		{
			
		} else {
			if(sideOffset2 == 0)
			{
				showSide2 = false;
				StartCoroutine(fadeOutSideOffset2());
			}
		}
		
		if(showSide && menuSel == 3)//middle map wheel...
		{
			
		} else {
			if(sideOffset == 0)
			{
				showSide = false;
				StartCoroutine(fadeOutSideOffset());
			}
		}
		
		// After a resize each panel's fade is rerun, so open panels reach 0 and hidden ones reach
		// the new -Screen.height.
		if(lastScreenSize != (Screen.width*Screen.height)) //on fullscreen change (or resizes by the player)
		{
			if(!showChat)
				StartCoroutine(fadeOutChatOffset());
			else
				StartCoroutine(fadeChatOffset());
			if(!showSide)
				StartCoroutine(fadeOutSideOffset());
			else
				StartCoroutine(fadeSideOffset());
			if(!showSide2)
				StartCoroutine(fadeOutSideOffset2());
			else
				StartCoroutine(fadeSideOffset2());
			lastScreenSize = (Screen.width*Screen.height);
		}
		
		if(LoginWindow.dailygold && !disponce)
		{
			disponce = true;
			StartCoroutine(goldwindow());
		}
		
		// Moves the camera, spot1 and spot2 in z by (1 - height/500) * 7; a height of 500 gives 0
		// and 600 gives -1.4. It reruns only when the height changes and is skipped on the store
		// screen.
		if(camstate != 3 && Screen.height != lastscreenheight) //old thing..
		{
			lastscreenheight = Screen.height;
			var somecompute = (1-(Screen.height/500f))*7;
			Vector3 campos = this.transform.localPosition;
			campos.z = somecompute;
			this.transform.localPosition = campos;
			var somecompute2 = (1-(Screen.height/500f))*7;
			Vector3 spot2pos = spot2.localPosition;
			spot2pos.z = somecompute2;
			spot2.localPosition = spot2pos;
			somecompute = (1-(Screen.height/500f))*7;
			Vector3 spot1pos = spot1.localPosition;
			spot1pos.z = somecompute;
			spot1.localPosition = spot1pos;
		}
		
		// Each screen has targets for the camera and for the static offsets of this,
		// MasterServerScript, LoginWindow and ShopGUI. While a move runs they are eased at 2.2
		// times deltaTime per frame, about 3.7 percent at 60 fps; once it ends they are set to the
		// final values, which in the lobby differ from the eased target (MasterServerScript goes
		// to -2, then snaps to 0).
		if(camstate == 1) //menu state..
		{
			if(!lerptimeout) //lerp to next position, etc
			{
				transform.position = Vector3.Lerp(transform.position,spot1.position,2.2f*Time.deltaTime);
				if(transform.localRotation.eulerAngles.y != 0)
					transform.rotation = Quaternion.Slerp(transform.rotation,spot1.rotation,Time.deltaTime*2.2f);
				offset = Mathf.Lerp(offset,0,2.2f*Time.deltaTime);
				MasterServerScript.offset = Mathf.Lerp(MasterServerScript.offset,1640,2.2f*Time.deltaTime);
				LoginWindow.offset = Mathf.Lerp(LoginWindow.offset,150,2.2f*Time.deltaTime);
				ShopGUI.offset = Mathf.Lerp(ShopGUI.offset,-(Screen.height+5),2.2f*Time.deltaTime);

			} else {
				offset = 0; //no lerp...
				MasterServerScript.offset = 1640;
				LoginWindow.offset = 150;
				ShopGUI.offset = -(Screen.height+5);
				Vector3 eulerangle = new Vector3(0,0,-1.525879e-05f);
				var objectrot = this.transform.localRotation;
				objectrot.eulerAngles = eulerangle;
				this.transform.localRotation = objectrot;
			}
		}
		
		//other camstates.
		
		if(camstate == 2)
		{
			if(!lerptimeout)
			{
				transform.position = Vector3.Lerp(transform.position,spot2.position,2.2f*Time.deltaTime);
				if(transform.localRotation.eulerAngles.y != 0)
					transform.rotation = Quaternion.Slerp(transform.rotation,spot1.rotation,Time.deltaTime*2.2f);
				offset = Mathf.Lerp(offset,-610,2.2f*Time.deltaTime);
				MasterServerScript.offset = Mathf.Lerp(MasterServerScript.offset,-2,2.2f*Time.deltaTime);
				LoginWindow.offset = Mathf.Lerp(LoginWindow.offset,0,2.2f*Time.deltaTime);
				ShopGUI.offset = Mathf.Lerp(ShopGUI.offset,-(Screen.height+5),2.2f*Time.deltaTime);
			} else {
				offset = -610;
				MasterServerScript.offset = 0;
				LoginWindow.offset = 0;
				ShopGUI.offset = -(Screen.height+5);
				Vector3 eulerangle = new Vector3(0,0,-1.525879e-05f);
				var objectrot = this.transform.localRotation;
				objectrot.eulerAngles = eulerangle;
				this.transform.localRotation = objectrot;
			}
		}
		
		if(camstate == 3)
		{
			if(!lerptimeout)
			{
				transform.position = Vector3.Lerp(transform.position,spot3.position,2.2f*Time.deltaTime);
				transform.rotation = Quaternion.Slerp(transform.rotation,spot3.rotation,Time.deltaTime*2.2f);
				offset = Mathf.Lerp(offset,-610,2.2f*Time.deltaTime);
				MasterServerScript.offset = Mathf.Lerp(MasterServerScript.offset,1640,2.2f*Time.deltaTime);
				LoginWindow.offset = Mathf.Lerp(LoginWindow.offset,0,2.2f*Time.deltaTime);
				ShopGUI.offset = Mathf.Lerp(ShopGUI.offset,0,4.5f*Time.deltaTime);
			} else {
				offset = -610;
				MasterServerScript.offset = 1640;
				LoginWindow.offset = 0;
				ShopGUI.offset = 0;
				// Car dragging starts only when the move to the store is done and the click is
				// neither in the top 340 pixels nor in the bottom 45.
				if(Input.GetButtonDown("Fire1") && !isdragging)
					if(!(Input.mousePosition.y >= (Screen.height-340)) && !(Input.mousePosition.y <= 45))
						StartCoroutine(startDragEvent());
					
			}
		}
		
		// showStatus sets lerpdown and hideStatus clears it; the toast then eases to -9 or -71.
		if(lerpdown)
		{
			loadingoffset = Mathf.Lerp(loadingoffset,-9,3.5f*Time.deltaTime);
		} else {
			loadingoffset = Mathf.Lerp(loadingoffset,-71,3.5f*Time.deltaTime);
		}
		
		// Counts the move time down; when no move is running the counter is held at 3 for the next
		// one.
		if(!lerptimeout)
			if(lerpcounter > 0)
				lerpcounter -= Time.deltaTime;
			else {
				lerpcounter = 3;
				lerptimeout = true;
			}
		else
			lerpcounter = 3;
		
		if(AuthGameObject.username != "" && !(armoroffset >= -1))
			armoroffset = Mathf.Lerp(armoroffset,0,Time.deltaTime*2.2f);
		
		if(AuthGameObject.username != "" && !(creditsoffset >= -1))
			creditsoffset = Mathf.Lerp(creditsoffset,0,Time.deltaTime*2.2f);
			
	}
	
	public GUIStyle friendTexture;
	public GUIStyle friendButton;
	public GUIStyle friendButtonOffline;
	public GUIStyle friendButtonSub;
	
	/// <summary>
	/// Asks for the number of top and of newest worlds and adds that many placeholder entries to
	/// each list. The placeholder URL marks an entry not yet loaded; fadeSideOffset counts entries
	/// up to the first one to find where loading must go on.
	/// </summary>
	public virtual IEnumerator setUpWorldArrays() //will fill the world arrays max space with dummies ("Loading...") and later fill them with actual data.
	{
		WWW worlds = new WWW("http://203.0.113.10/worldRating.php?query=l"); //query count
		yield return worlds; //wait..
		if(string.IsNullOrEmpty(worlds.error) && worlds.text != "")
		{
			for(int tw = 0; tw < int.Parse(worlds.text); tw++)
			{
				DisplayTopPlayers.topWorldsArr.Add("Loading..."); //loop through world amount and add them to world array
				DisplayTopPlayers.topWorldsURL.Add("http://notloaded.notloaded");
				DisplayTopPlayers.topWorldsR.Add("--");
			}
		}
		
		worlds = new WWW("http://203.0.113.10/listWorlds.php?l=1");
		yield return worlds;
		if(string.IsNullOrEmpty(worlds.error) && worlds.text != "")
		{
			for(int tw = 0; tw < int.Parse(worlds.text); tw++)
			{
				DisplayTopPlayers.newWorldsArr.Add("Loading...");
				DisplayTopPlayers.newWorldsURL.Add("http://notloaded.notloaded");
			}
		}
	}
	
	/// <summary>
	/// Clears the shared world lists before filling them again, since they are static and would
	/// keep entries from an earlier load.
	/// </summary>
	public virtual void Start()
	{
		DisplayTopPlayers.topWorldsArr.Clear(); //clear the arrays
		DisplayTopPlayers.topWorldsR.Clear();
		DisplayTopPlayers.topWorldsURL.Clear();
		DisplayTopPlayers.newWorldsArr.Clear();
		DisplayTopPlayers.newWorldsURL.Clear();
		
		StartCoroutine(setUpWorldArrays()); //fill them
		
		// A logged-in non-guest with the shop flag off goes straight back to the menu.
		if(!AuthGameObject.shop && !AuthGameObject.username.Contains("guest_") && AuthGameObject.username != "") //if coming from game and not a guest, appear in the menu.
			StartCoroutine(backToMenuReload());
		StartCoroutine(fetchChangelog());
		StartCoroutine(fetchBanList());
		
		// On Kongregate, with the shop flag on, asks the page for the user's items; the page calls
		// useItem with "id|identifier" for each one, so bought credits are redeemed.
		if(AuthGameObject.username != "" && !(creditsoffset >= -1))
			if(!AuthGameObject.username.Contains("guest_"))
				if(AuthGameObject.shop) //buying kreds
					if(Application.isWebPlayer && PreloaderExplosion.isKong) //consume items and move on...
						Application.ExternalEval(
							"kongregate.mtx.requestUserItemList(null, function(b){" +
							"   for (var i = 0; i < b.data.length; i++) {"+
							"   \tkongregateUnitySupport.getUnityObject().SendMessage('Main Camera', 'useItem', b.data[i].id.toString() + '|' + b.data[i].identifier);"+
							"\t}"+
							"\t});");
	}
	
	/// <summary>
	/// Sends an add-friend request with a key made by Md5Sum.chq from DontDestroyOnLoad.hitcollider
	/// plus a random number, which is also sent. On success the friend is added as offline;
	/// Update's next online check puts them in place. The status toast shows the outcome for 1.5
	/// seconds.
	/// </summary>
	public virtual IEnumerator addfriend(string u)
	{
		gameObject.SendMessage("showStatus","Friending...");
		var randomnumber = UnityEngine.Random.Range(0,99999);
		WWW friends = new WWW("http://203.0.113.10/rankingsManager.php?request=addFriend&key="+(Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString()))+"&random="+randomnumber.ToString()+"&user="+AuthGameObject.username+"&friend="+u);
		yield return friends;
		if(string.IsNullOrEmpty(friends.error))
		{
			var newF = new Friend(u,false);
			AuthGameObject.friendsArr.Add(newF);
			gameObject.SendMessage("showStatus","Friended Player");
			yield return new WaitForSeconds(1.5f);
			gameObject.SendMessage("hideStatus");
		} else {
			gameObject.SendMessage("showStatus","Request Failed!");
			yield return new WaitForSeconds(1.5f);
			gameObject.SendMessage("hideStatus");
		}
	}
	
	/// <summary>
	/// Same request form for removing a friend; only the first local entry with that name is
	/// removed.
	/// </summary>
	public virtual IEnumerator unfriend(string u)
	{
		gameObject.SendMessage("showStatus","Unfriending...");
		var randomnumber = UnityEngine.Random.Range(0,99999);
		WWW friends = new WWW("http://203.0.113.10/rankingsManager.php?request=removeFriend&key="+(Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString()))+"&random="+randomnumber.ToString()+"&user="+AuthGameObject.username+"&friend="+u);
		yield return friends;
		if(string.IsNullOrEmpty(friends.error))
		{
			for(int ii = 0; ii < AuthGameObject.friendsArr.length; ii++)
				if(((Friend)AuthGameObject.friendsArr[ii]).username == u)
				{
					AuthGameObject.friendsArr.RemoveAt(ii);
					break;
				}
			gameObject.SendMessage("showStatus","Unfriended Player");
			yield return new WaitForSeconds(1.5f);
			gameObject.SendMessage("hideStatus");
		} else {
			gameObject.SendMessage("showStatus","Request Failed!");
			yield return new WaitForSeconds(1.5f);
			gameObject.SendMessage("hideStatus");
		}
	}
	
	private int friendStartIndex;

	/// <summary>
	/// Slides the profile panel down at 2000 pixels per second until it reaches 0, and stops early
	/// if the panel is deselected. The cull flag is set first so the panel is drawn from the first
	/// frame.
	/// </summary>
	public virtual IEnumerator fadeSideOffset2()
	{
		side2Cull = true;
		while(!(sideOffset2 >= 0) && showSide2)
		{
			sideOffset2 = Mathf.Min(0,sideOffset2 + 2000*Time.deltaTime);
			yield return null;
		}
	}
	
	/// <summary>
	/// Slides the profile panel up to -Screen.height, then clears its cull flag; it stops early if
	/// the panel is shown again and leaves the flag set.
	/// </summary>
	public virtual IEnumerator fadeOutSideOffset2()
	{
		while(!(sideOffset2 <= -Screen.height) && !showSide2)
		{
			sideOffset2 = Mathf.Max(-Screen.height,sideOffset2 - 2000*Time.deltaTime);
			yield return null;
		}
		side2Cull = false;
	}
	
	/// <summary>
	/// Before sliding in, counts the loaded entries at the head of each world list, up to the first
	/// placeholder. If the current page ends past them, that page is loaded: with 10 entries loaded
	/// and curin 15, loadNewMaps(10, 15) runs.
	/// </summary>
	public virtual IEnumerator fadeSideOffset()
	{
		side1Cull = true;
		int calcLength = 0;
		foreach(string st in DisplayTopPlayers.newWorldsURL)
		{
			if(st == "http://notloaded.notloaded")
			{
				break;
			}
			calcLength++;
		}
		if(calcLength < curin)
			StartCoroutine(loadNewMaps(curin-5,curin));
		
		calcLength = 0;
		foreach(string st in DisplayTopPlayers.topWorldsURL)
		{
			if(st == "http://notloaded.notloaded")
			{
				break;
			}
			calcLength++;
		}
		if(calcLength < curin2)
			StartCoroutine(loadTopMaps(curin2-5,curin2));
		while(!(sideOffset >= 0) && showSide)
		{
			sideOffset = Mathf.Min(0,sideOffset + 2000*Time.deltaTime);
			yield return null;
		}
	}
	
	public virtual IEnumerator fadeOutSideOffset()
	{

		while(!(sideOffset <= -Screen.height) && !showSide)
		{
			sideOffset = Mathf.Max(-Screen.height,sideOffset - 2000*Time.deltaTime);
			yield return null;
		}
		side1Cull = false;
	}
	
	private bool chatCull;
	
	/// <summary>
	/// Same slide-in as the other panels, for the chat.
	/// </summary>
	public virtual IEnumerator fadeChatOffset()
	{
		chatCull = true;
		while(!(chatOffset >= 0) && showChat)//open chat
		{
			chatOffset = Mathf.Min(0,chatOffset + 2000*Time.deltaTime);
			yield return null;
		}
	}
	
	/// <summary>
	/// Leaves the Photon room unless only in the lobby, then slides the chat panel out and clears
	/// its cull flag.
	/// </summary>
	public virtual IEnumerator fadeOutChatOffset() //close chat
	{
		if(PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
			PhotonNetwork.LeaveRoom();
		while(!(chatOffset <= -Screen.height) && !showChat)
		{
			chatOffset = Mathf.Max(-Screen.height,chatOffset - 2000*Time.deltaTime);
			yield return null;
		}
		
		chatCull = false;
	}
	
	private bool side1Cull;
	private bool side2Cull;
	
	/// <summary>
	/// Called with "true" after a purchase; asks the page for the user's items so that each one is
	/// passed to useItem.
	/// </summary>
	public virtual void BoughtKreds(string s)
	{
		if(s == "true")
		{
			gameObject.SendMessage("showStatus","Sending Request...");
			
			Application.ExternalEval(
				"kongregate.mtx.requestUserItemList(null, function(b){" +
				"   for (var i = 0; i < b.data.length; i++) {"+
				"   \tkongregateUnitySupport.getUnityObject().SendMessage('Main Camera', 'useItem', b.data[i].id.toString() + '|' + b.data[i].identifier);"+
				"\t}"+
				"\t});");
		}
	}
	
	/// <summary>
	/// Redeems one item: s is "itemid|identifier", and the number after '-' in the identifier is
	/// the credit amount, so "x-250" adds 250. Up to three tries are made until the reply shows
	/// success with no remaining uses. Then credits are updated locally and the new total is sent
	/// to the store interface with a server key. If all three tries fail, a failure toast shows for
	/// one second.
	/// </summary>
	public virtual IEnumerator useItem(string s)
	{
		string itemid = s.Split("|"[0])[0];
		string amount = s.Split("|"[0])[1];
		
		for(int iii = 0; iii < 3; iii++)
		{
			WWW www = new WWW("http://203.0.113.10/kredsPost.php?gauth="+KongregateAPI.gameAuthToken+"&uid="+KongregateAPI.userId+"&iid="+itemid);
	
			yield return www;
			
			if(www.text.Contains("\"success\":true,\"remaining_uses\":0"))
			{
				gameObject.SendMessage("showStatus","Credits Added!");
				// inventory[2] is '#'-separated with at least seven fields. Field 0 is the credit
				// count written as letters; field 5 is replaced with LoginWindow.curday. Here
				// field 0 is first set to the new total in digits.
				AuthGameObject.inventory[2] = ((int.Parse(returnGold())+int.Parse(amount.Split("-"[0])[1]))).ToString()+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[1]+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[2]+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[3]+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[4]+
											  "#"+LoginWindow.curday+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[6];
					
											  
				// returnGoldEncrypted turns the digits just written into letters, so field 0 is
				// back in letter form.
				AuthGameObject.inventory[2] = returnGoldEncrypted()+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[1]+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[2]+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[3]+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[4]+
											  "#"+LoginWindow.curday+
											  "#"+AuthGameObject.inventory[2].Split("#"[0])[6];
				
				
				WWW getKey = new WWW("http://203.0.113.10/serverKeyGen.php?"+
		   				 "username="+Md5Sum.chq(AuthGameObject.username+global::DontDestroyOnLoad.hitcollider));
				yield return getKey;
				
				// The other inventory fields are URL-escaped and follow the new credit value
				// directly in the request.
				string escaped = WWW.EscapeURL("#"+
					AuthGameObject.inventory[2].Split("#"[0])[1]+
					"#"+AuthGameObject.inventory[2].Split("#"[0])[2]+
					"#"+AuthGameObject.inventory[2].Split("#"[0])[3]+
					"#"+AuthGameObject.inventory[2].Split("#"[0])[4]+
					"#"+LoginWindow.curday+
					"#"+AuthGameObject.inventory[2].Split("#"[0])[6]);
				
				WWW bitem = new WWW("http://203.0.113.10/storeInterface.php?"+
					  		  "username="+AuthGameObject.username+
					  		  "&request=changevalue"+
					  		  "&serverkey="+(Md5Sum.chq(getKey.text+global::DontDestroyOnLoad.hitcollider))+
							  "&field=tokens"+
							  "&changeto="+int.Parse(returnGold()).ToString()+
					  		  escaped);
				yield return bitem;
				gameObject.SendMessage("hideStatus");
				yield break;
			}
		}
		
		gameObject.SendMessage("showStatus","Request Failed!\nTry Again Later");
		yield return new WaitForSeconds(1.0f);
		gameObject.SendMessage("hideStatus");
	}
	
	/// <summary>
	/// Turns the digit characters of field 0 of inventory[2] into the letters a to j (0 becomes a,
	/// 9 becomes j); other characters are dropped. "250" gives "cfa".
	/// </summary>
	public virtual string returnGoldEncrypted()
	{
		string[] tempArray = AuthGameObject.inventory[2].Split("#"[0]);
		string temp = null;
		for(int i = 0; i < tempArray[0].Length; i++)
		{
			if(tempArray[0].Substring(i, 1) == "0")
			{
				temp += "a";
			}
			if(tempArray[0].Substring(i, 1) == "1")
			{
				temp += "b";
			}
			if(tempArray[0].Substring(i, 1) == "2")
			{
				temp += "c";
			}
			if(tempArray[0].Substring(i, 1) == "3")
			{
				temp += "d";
			}
			if(tempArray[0].Substring(i, 1) == "4")
			{
				temp += "e";
			}
			if(tempArray[0].Substring(i, 1) == "5")
			{
				temp += "f";
			}
			if(tempArray[0].Substring(i, 1) == "6")
			{
				temp += "g";
			}
			if(tempArray[0].Substring(i, 1) == "7")
			{
				temp += "h";
			}
			if(tempArray[0].Substring(i, 1) == "8")
			{
				temp += "i";
			}
			if(tempArray[0].Substring(i, 1) == "9")
			{
				temp += "j";
			}
		}
		return temp;
	}
	
	/// <summary>
	/// Inverse of returnGoldEncrypted: letters a to j in field 0 become the digits 0 to 9, so "cfa"
	/// gives "250". Other characters are dropped; an empty field gives an empty string.
	/// </summary>
	public virtual string returnGold()
	{
		string temp = AuthGameObject.inventory[2].Split("#"[0])[0];
		string temp2 = String.Empty;
		for(int i = 0; i < temp.Length; i++)
		{
			if(temp.Substring(i, 1) == "a")
			{
				temp2 += "0";
			}
			if(temp.Substring(i, 1) == "b")
			{
				temp2 += "1";
			}
			if(temp.Substring(i, 1) == "c")
			{
				temp2 += "2";
			}
			if(temp.Substring(i, 1) == "d")
			{
				temp2 += "3";
			}
			if(temp.Substring(i, 1) == "e")
			{
				temp2 += "4";
			}
			if(temp.Substring(i, 1) == "f")
			{
				temp2 += "5";
			}
			if(temp.Substring(i, 1) == "g")
			{
				temp2 += "6";
			}
			if(temp.Substring(i, 1) == "h")
			{
				temp2 += "7";
			}
			if(temp.Substring(i, 1) == "i")
			{
				temp2 += "8";
			}
			if(temp.Substring(i, 1) == "j")
			{
				temp2 += "9";
			}
		}
		return temp2;
	}
	
	/// <summary>
	/// Sets the toast text and lowers it; when it is already down (-10 or lower on screen) only the
	/// text changes.
	/// </summary>
	public virtual void showStatus(string s)
	{
		UnityEngine.Debug.Log("Got status message: "+s);
		statustext = s;
		if(!(loadingoffset >= -10))
			lerpdown = true;
	}
	public virtual void hideStatus()
	{
		UnityEngine.Debug.Log("Closing status message");
		lerpdown = false;
	}
	
	/// <summary>
	/// Raises buygoldalpha to 1 at 4 per second; buygoldFadeOut lowers it to 0 the same way.
	/// </summary>
	public virtual IEnumerator buygoldFadeIn()
	{
		while(buygoldalpha < 1f)
		{
			buygoldalpha += 4*Time.deltaTime;
			yield return null;
		}
		buygoldalpha = 1f;
	}
	
	public virtual IEnumerator buygoldFadeOut()
	{
		while(buygoldalpha > 0)
		{
			buygoldalpha -= 4*Time.deltaTime;
			yield return null;
		}
		buygoldalpha = 0;
	}
	
	private string[] statsDesc;
	private string[] statsValue;
	private Vector2 psPos = Vector2.zero;
	
	public GUIStyle tooltipstyle;
	
	private float toolalpha;
	private bool fadetool;
	
	/// <summary>
	/// One entry per achievement in AuthGameObject.achStat, "1" meaning earned.
	/// </summary>
	private Array userAchGot = new Array();
	private int userAchGotCount = 0;
	
	/// <summary>
	/// Sets every achievement of username to "0", then, for a non-guest, takes the server's
	/// '|'-separated values in order. Entries equal to "Done" are not added. Each "1" counts toward
	/// userAchGotCount, which the profile panel shows out of achStat.Length.
	/// </summary>
	public virtual IEnumerator loadUserAch(string username)
	{
		userAchGot.Clear();
		userAchGotCount = 0;
		for(int i = 0; i < AuthGameObject.achStat.Length; i++)
			userAchGot.Add("0");
		
		if(!username.Contains("guest_"))
		{
			WWWForm form = new WWWForm();
			form.AddField("username",username);
			form.AddField("key",(Md5Sum.chq(username+global::DontDestroyOnLoad.hitcollider)));
			WWW www = new WWW("http://203.0.113.10/achInterface.php",form);
			yield return www;
			
			if(www.error == null && www.text != string.Empty && www.text.Contains("|"))
			{
				userAchGot.Clear();
				for(int i = 0; i < AuthGameObject.achStat.Length; i++)
				{
					if(i < (www.text.Split("|"[0])).Length)
					{
						if(www.text.Split("|"[0])[i] != "Done")
						{
							userAchGot.Add(www.text.Split("|"[0])[i]);
							
							if(www.text.Split("|"[0])[i] == "1")
								userAchGotCount += 1;
						}
					} else
						userAchGot.Add("0");
				}
			}
		}
	}

	public virtual void Main() {}
}
