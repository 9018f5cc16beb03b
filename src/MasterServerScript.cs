/*
 * Runs a lobby server browser on Photon. It lists joinable Photon rooms next to locally invented
 * AI servers, sorts and filters them, and joins or hosts a game when the player picks one. Awake
 * fills aiArray with AI entries. Each OnGUI pass rebuilds the list from PhotonNetwork.GetRoomList,
 * merges the AI entries, sorts the result into data and qjData, and draws one row per entry. A
 * Connect click runs connectdelegate, which either joins a room and hands off to goloadworld, or
 * hosts a room through remotestartserver for an AI entry. Quick Play feeds qjData to quickJoin,
 * which tries entries one at a time through connectTest, while Update drives reconnects, fades and
 * the hosting timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using Photon;
using UnityScript.Lang;

[System.Serializable]
public class MasterServerScript : Photon.MonoBehaviour
{
	public GUIStyle newskin;
	public GUIStyle buttonskin;
	public GUIStyle largebuttonskin;
	public GUIStyle smallbuttonskin;
	public GUIStyle textskin;
	public GUIStyle textskinButton;
	public GUIStyle labelskin;
	public GUIStyle numberlabel;
	public GUIStyle connectbutton;
	public GUIStyle worldleft;
	public GUIStyle worldright;
	public GUIStyle middlebutton;
	public GUIStyle tooltipstyle;
	public GUIStyle linetex;
	public GUIStyle serverLabel;
	public GUIStyle qjoinstyle;
	public GUIStyle qtextstyle;
	public GUIStyle underTabStyle;
	HostData[] backdata;
	int clearbackdata;
	public Behaviour loginwindow;
	public LoginWindow logscript;
	public AuthGameObject authsrc;
	public WorldWindow wwin;
	public WorldWindow worldwindowsrc;
	public CWFLoader cwf;
	public PreloaderExplosion pex;
	public AdjustCamDistance adjustCam;
	public DisplayTopPlayers dplayer;
	float timer = 5;
	string mastererror = string.Empty;
	string connecterror = "No servers detected - please check your internet connection.";
	public Behaviour worldloading;
	bool continuehost;
	bool failedconnect;
	public GameObject worldwindow;
	public GameObject authobj;
	public string[] worlds;
	/// <summary>
	/// Selected map index as set by connectdelegate and connectTest: 0 Battle Island, 1 Abandoned
	/// Silos, 2 Unity Island, 3 Chokepoint, 4 Sanctum, and 5 for a map found in
	/// WorldWindow.worldarr or a custom world. The arrow buttons wrap it within the worlds array.
	/// </summary>
	public static int curworld;
	public static bool useAlternateHost;
	public GameObject gameoptions;
	public KongregateAPI kongapi;
	/// <summary>
	/// goloadworld keeps waiting while this is true. connectdelegate sets it before joining, and
	/// setconobj is the only method here that can clear it.
	/// </summary>
	public static bool conobj;
	public ConnectionObject consrc;
	float toolalpha;
	bool fadetool;
	/// <summary>
	/// Hosting timeout in seconds. Update counts it down only while starthosttimer is set, and
	/// resets it to 5 once it runs out or hosting stops.
	/// </summary>
	float hosttimer = 5;
	bool starthosttimer;
	string dedmessage = "Finding an available dedicated server to host on...";
	public GameObject whirlds;
	HostData connectattemptdata;
	public Texture flippedtooltip;
	public Texture origtooltip;
	public GameObject whirldpre;
	/// <summary>
	/// Rebuilt and sorted on every OnGUI pass, then set to null after drawing. qjData keeps the
	/// last sorted copy for Quick Play.
	/// </summary>
	private HostData[] data;
	private HostData[] qjData;
	public static string gamenamestring = "Battle Island (Sunny)";
	public static string playername = "Username";
	bool isconnecting;
	public CalculateHealth chealth;
	public GameObject accountsettings;
	public static NetworkConnectionError connect;
	public static bool joinedAIServer = false;
	public static string hostName = string.Empty;
	public static string ainame;
	public static string ainame2;
	public static string ainame3;
	string aisetting = "Sunny";
	/// <summary>
	/// Horizontal position of the browser panel. OnGUI skips the whole browser while it equals
	/// 1640.
	/// </summary>
	public static float offset = 1640f;
	float alphaded;
	private HostData[] lastDataOrder;
	/// <summary>
	/// One letter picks the sort key (p players, x average XP, w world, g game type). A lowercase
	/// letter keeps the order the sort loop produces, and an uppercase letter reverses it.
	/// </summary>
	private string sortBy = "p";
	/// <summary>
	/// AIPlayer entries created in Awake. Entry i is shown with gameType "AI" + (i + 1), and the
	/// join code turns that label back into the index.
	/// </summary>
	public UnityScript.Lang.Array aiArray = new UnityScript.Lang.Array();
	bool grabbingDedicatedServers;
	public static bool connectedToDed = false;
	/// <summary>
	/// Every bot name drawn in Awake, across all AI entries.
	/// </summary>
	public static UnityScript.Lang.Array ailist = new UnityScript.Lang.Array();
	string searchstring = string.Empty;
	/// <summary>
	/// Pool of bot names. Awake removes each name it draws, so within one instance a name is used
	/// at most once.
	/// </summary>
	UnityScript.Lang.Array ainamelist = new UnityScript.Lang.Array(new object[] { "evilborn", "shangsaltb", "shangsam", "shangsare", "shangsel", "shangsele", "stomalex", "stepclex", "sterlex", "sublex", "bearincu", "didicthug", "dismissing", "dopemissing", "dysmnmissing", "emilimissing", "enceborn", "estmborn", "estrborn", "euchborn", "fetugame", "fewgame", "fjeldgame", "flergame", "galvogame", "gonvolleyball", "goosebear", "gorybear", "grabbbear", "grambear", "henryrely", "lexsubd", "motyintincr", "merkintincr", "malintincr", "marsintincr", "obloqintincr", "offalpenguin", "omophpenguin", "ormopenguin", "ovulepenguin", "phrapenguin", "pixchunky", "popchunky", "portchunky", "promchunky", "protchunky", "publichunky", "quilhenry", "quiphenry", "rodeouni", "rodeovana", "rodeoving", "rodeoviv", "regihenry", "ragghenry", "slayrarpe", "slayrband", "slayrbarbi", "slayrbehe", "slayrboobi", "slayrboyco", "spuffyinsu", "spuffyint", "spuffyloni", "spuffylect", "spuffylium", "sushysher", "sushysho", "sushysine", "sushysna", "sushysteal", "thugcaril", "thugcomo", "thugcrocu", "thugdec", "trickedacrop", "trickedactua", "volleyballgen", "volleyballgile", "volleyballgist", "volleyballglebe", "volleyballgogo", "worldreta", "worldrety", "worldrob", "worldroman", "worldsaid", "wamrodeo", "whodude", "wicdude", "withdude", "zemedude", "zineader", "zinealie", "zineappro", "zinearcha", "zinearchi", "beskiddo", "berkiddo", "blowgkiddo", "bretkiddo", "cafakiddo", "combdeep", "comdeep", "condeep", "crandeep", "crideep", "deepcrun", "gentimama", "gluttmama", "harrimama", "heamama", "herymama", "houmama", "hvacbing", "inetbing", "kamabing", "kistbing", "lagebing", "lamstfootball", "licenfootball", "lurafootball", "marcfootball", "melfootball", "ocolaquatic", "oseraquatic", "othelaquatic", "pathoaquatic", "payoaquatic", "rotthorray", "readhorray", "retihorray", "radiocar", "radiocele", "radiocent", "radiochole", "radiocol", "ratsound", "runache", "runali", "runanalo", "runani", "sidihorray", "siftnot", "sisterdogi", "sisterensi", "sisterepist", "sisterermin", "sisteresha", "sornot", "sortnot", "soundpeta", "soundprem", "soundpro", "soundprof", "soundrad", "steamnot", "stonot", "studaper", "studappla", "studarfi", "studazine", "studbas", "studchapter", "sulchapter", "toweguanto", "takichapter", "thanfati", "thanfayd", "thanfier", "thanfly", "thanfumi", "thalchapter", "thiechapter", "tinnyscycla", "tinnysdar", "tinnysday", "tinnysdefe", "tinnysdema", "tuatguanto", "upkeguanto", "urmel", "urmig", "urnatr", "urnium", "urnocti", "volsguanto", "vedguanto", "willwenc", "willwife", "willyear", "yogadian", "yogadidic", "yogadine", "yogadis", "yogadmo", "onygenius", "shardacad", "shardanni", "shardapomi", "speaiss", "squiss", "steriss", "stampiss", "bonlike", "belrest", "cerilike", "cadilike", "champlike", "clalike", "corsromantic", "cubbyeat", "cusheat", "custoeat", "dacteat", "duumeat", "hirowise", "inspitimid", "kathmohawk", "leinmohawk", "lerymohawk", "likecom", "loidmohawk", "ludomohawk", "luzipbrace", "majbrace", "maribrace", "matbrace", "michabrace", "migngenius", "mucogenius", "myogrgenius", "newsngenius", "phreekstro", "phreekteum", "phreekthoma", "phreekthruw", "phreektire", "prawnbel", "probabel", "puscbel", "romanticcomm", "romanticconi", "romanticconte", "romanticcoo", "rambel", "raribel", "slipfou", "slipfus", "slipgewe", "slipgiva", "slipgoodb", "srasnowb", "srarodo", "srarogr", "srasatya", "srasion", "stifiss", "sweetaspir", "sweetaya", "sweetbaw", "sweetbed", "sweetbkbn", "timidgrist", "timidguide", "timidhali", "timidhea", "timidhere", "tiviclown", "tomaclown", "trippinella", "trippineme", "trippinemph", "trippinesfa", "trippinfai", "tualclown", "unrclown", "venihiro", "veneclown", "vibrhiro", "vulhiro", "wakeboardpar", "wakeboardpip", "wakeboardpor", "wakeboardpoty", "wallhiro", "whahiro", "wubbawom", "wubbawryn", "wubbaxylop", "zunefer", "zunefill", "zuneflatt", "zunefogy", "zuneforma", "estiforever", "embroforever", "exchaforever", "sharkcroon", "sharkcrowd", "sharkcuse", "sharkdec", "sharkditi", "sparkher", "sparkhyd", "sparkinorg", "sparkinou", "sparkirer", "bannclever", "becuclever", "bewhclever", "bibclever", "bileclever", "cinemarcs", "coadjmarcs", "codemarcs", "colemarcs", "convimarcs", "doleforever", "duceforever", "felilin", "fernlin", "fastforever", "fireslin", "frielin", "frislin", "froash", "gambaash", "giuash", "gooash", "greatash", "knesnsmile", "krisnsmile", "latinsmile", "litensmile", "litnsmile", "moniegurly", "mopergurly", "minislipk", "myeligurly", "myrgurly", "nsmilemago", "noggigurly", "plebbreeze", "plubreeze", "prostbreeze", "quobreeze", "rawste", "rawsto", "rawsuma", "rawtach", "rawtige", "resebreeze", "slipkmelo", "slipkmemo", "slipkment", "slipkmill", "suaveroo", "suaveruma", "suaverush", "suavesain", "suavesatur", "suaveseafo", "thebestbonn", "thebestbox", "thebestcae", "thebestcahow", "thebestchat", "transdigy", "tritejack", "tritejess", "tritejolt", "tritekikum", "triteking", "vapdigy", "velddigy", "vineddigy", "walkershole", "walkersig", "walkersour", "walkersprin", "walkersprit", "willowsnon", "willowsnot", "willowsorge", "willowsorni", "willowsper", "wiredigy", "wizaiwant", "wristiwant", "youhaveambi", "youhaveand", "youhavearee", "youhaveaus", "youhavebagio", "encisis", "euphegirl", "evagirl", "astrkentros", "adobekentros", "algikentros", "annakentros", "axiomkentros", "bricame", "britame", "cadeame", "calame", "capucame", "caradav", "chandav", "cidedav", "clampdav", "coidav", "feasgirl", "fanongirl", "fishpgirl", "gasomajere", "girdemajere", "glomajere", "grounmajere", "hamzamajere", "hostabillion", "huntbillion", "inerbillion", "intebillion", "jambillion", "juniflirty", "koldflirty", "kottaflirty", "kailflirty", "lanflirty", "porthoop", "phonhoop", "phedhoop", "pleasantmetic", "pleasantmil", "pleasantmouth", "pleasantmure", "pleasantnat", "pleasantnene", "predihoop", "pretehoop", "quinnicer", "ravnicer", "refinicer", "remasnicer", "reynanicer", "rulercetic", "ryothtolo", "ryothtrap", "ryothtri", "ryothvarni", "ryothwrel", "santcetic", "scocetic", "sisdunna", "siseco", "sisedi", "siseerin", "sisemee", "somedcetic", "sonnewo", "sonobso", "sonorse", "sonpau", "sonparap", "sorcetic", "stunnayevet", "stunnayork", "tagzspre", "tagzstb", "tagzsta", "tagzsub", "tagzsubt", "tagztali", "tinnycon", "tinnyconta", "tinnycopy", "tinnydai", "tinnydant", "upperlati", "upperleah", "upperling", "uppermamil", "uppermet", "wickedtam", "wickedtamar", "wickedtaunt", "wickedthroe", "wickedtip", "yaudavi", "yaudeem", "yaudrus", "yaudugo", "yaudula" });
	public GUISkin scrollstyle;
	public Vector2 scrollPosition;
	public GUIStyle dedWindow;
	Hashtable hostHashtable;
	bool currentlyTesting;
	/// <summary>
	/// Opacity of the Quick Play overlay. OnGUI disables the browser controls whenever it is above
	/// zero.
	/// </summary>
	float joinAlpha;
	int joinCount;
	bool quickJoining;
	/// <summary>
	/// Countdown shown in the Quick Play overlay. connectTest sets and decrements it, and
	/// cancelling is offered only while it is above 5.
	/// </summary>
	float yieldTime = 7.44f;
	string quickJoinServerHost = string.Empty;
	bool leftRoom;
	bool attemptToReconnect;
	/// <summary>
	/// Seconds left until Update writes the next periodic connection-state log line.
	/// </summary>
	float peerstateDebug = 5;
	/// <summary>
	/// Player name to look for in the room lists. OnGUI connects to the first room whose active or
	/// spectator field holds it, then clears it.
	/// </summary>
	string findServerWithUser = string.Empty;

	public virtual void Awake()
	{
		// Clears static state left from an earlier session, because statics outlive the scene that
		// set them.
		connectedToDed = false;
		joinedAIServer = false;
		hostName = string.Empty;
		AuthGameObject.isAIserver = false;
		AuthGameObject.showTutorial = false;
		ainame = string.Empty;
		ainame2 = string.Empty;
		ainame3 = string.Empty;
		CalculateHealth.goldearned = "a";
		CalculateHealth.bonus = 1f;
		CalculateHealth.killstreak = 0;
		conobj = false;
		// Moves the panel just past the right edge of the screen. OnGUI draws the browser at this
		// x offset.
		offset = Screen.width + 5;

		// Leaves any room still held from a previous game before the lobby list is used.
		if (PhotonNetwork.room != null)
			PhotonNetwork.LeaveRoom();
		Screen.showCursor = true;
		ailist.Clear();
		//At least 3
		int aicount = UnityEngine.Random.Range(3, 6);
		for (int i = 0; i < aicount; i++)
		{
			string ainames = string.Empty;
			string ainames2 = string.Empty;
			string ainames3 = string.Empty;
			int randomainame;
			int randomainame2;
			int ainamerand;
			//First name
			//Keeping guest at 1/7
			if (UnityEngine.Random.Range(0, 7) == 0)
				ainames = "guest_" + UnityEngine.Random.Range(10000, 99999).ToString();
			else
			{
				// The number 2 to 998 is appended only when ainamerand is 1, one chance in four.
				// For example, a drawn name "urmig" with 57 becomes "urmig57".
				randomainame2 = UnityEngine.Random.Range(2, 999);
				ainamerand = UnityEngine.Random.Range(0, 4);
				randomainame = UnityEngine.Random.Range(0, ainamelist.length);
				ainames = ainamelist[randomainame] + ((ainamerand == 1) ? randomainame2.ToString() : string.Empty);
				// Removes the drawn name from the pool, so no later draw can repeat it.
				ainamelist.RemoveAt(randomainame);
				if (UnityEngine.Random.Range(0, 7) == 0)
					ainames = ainames.ToUpper();
			}
			ailist.Add(ainames);
			//Second player, 3/4 chance
			ainamerand = UnityEngine.Random.Range(0, 4);
			randomainame2 = UnityEngine.Random.Range(2, 999);
			// A second bot name is added with a three-in-four chance.
			if (UnityEngine.Random.Range(0, 4) != 0)
			{
				if (UnityEngine.Random.Range(0, 7) == 0)
					ainames2 = "guest_" + UnityEngine.Random.Range(10000, 99999).ToString();
				else
				{
					randomainame = UnityEngine.Random.Range(0, ainamelist.length);
					ainames2 = ainamelist[randomainame] + ((ainamerand == 1) ? randomainame2.ToString() : string.Empty);
					ainamelist.RemoveAt(randomainame);
					if (UnityEngine.Random.Range(0, 7) == 0)
						ainames2 = ainames2.ToUpper();
				}
				ailist.Add(ainames2);
			}
			// A third name is considered only when a second exists, so each entry lists one, two
			// or three bots.
			if (ainames2 != string.Empty)
			{
				//Third player, 2/3 chance
				ainamerand = UnityEngine.Random.Range(0, 4);
				randomainame2 = UnityEngine.Random.Range(2, 999);
				if (UnityEngine.Random.Range(0, 3) != 0)
				{
					//keeping guest at 1/7
					if (UnityEngine.Random.Range(0, 7) == 0)
						ainames3 = "guest_" + UnityEngine.Random.Range(10000, 99999).ToString();
					else
					{
						randomainame = UnityEngine.Random.Range(0, ainamelist.length);
						ainames3 = ainamelist[randomainame] + ((ainamerand == 1) ? randomainame2.ToString() : string.Empty);
						ainamelist.RemoveAt(randomainame);
						if (UnityEngine.Random.Range(0, 7) == 0)
							ainames3 = ainames3.ToUpper();
					}
					ailist.Add(ainames3);
				}
			}
			// Range(1, 5) gives 1 to 4, one of the four weather labels.
			int skyboxrangeing = UnityEngine.Random.Range(1, 5);
			string skyboxings = string.Empty;
			if (skyboxrangeing == 1)
				skyboxings = "Sunny";
			if (skyboxrangeing == 2)
				skyboxings = "Sunset";
			if (skyboxrangeing == 3)
				skyboxings = "Overcast";
			if (skyboxrangeing == 4)
				skyboxings = "Night";

			// With a two-in-three chance the draw is limited to 0–3, the built-in maps with
			// weather in parentheses. Otherwise it is 0–10, and 4–10 pick custom maps that carry a
			// download address and drop the weather label. That gives a custom map 7 times in 33
			// overall.
			int worldgenname = UnityEngine.Random.Range(0, (UnityEngine.Random.Range(0, 3) != 0) ? 4 : 11);
			string worldgenname2 = string.Empty;
			if (worldgenname == 0)
				skyboxings = "Battle Island (" + skyboxings + ")";
			else if (worldgenname == 1)
				skyboxings = "Unity Island (" + skyboxings + ")";
			else if (worldgenname == 2)
				skyboxings = "Chokepoint (" + skyboxings + ")";
			else if (worldgenname == 3)
				skyboxings = "Sanctum (" + skyboxings + ")";
			else if (worldgenname == 4)
			{
				skyboxings = "Jordan's Freestyle";
				worldgenname2 = "http://maps.example/Freestyle/Whirld.utw";
			}
			else if (worldgenname == 5)
			{
				skyboxings = "Jordan's Freestyle";
				worldgenname2 = "http://maps.example/Freestyle/Whirld.utw";
			}
			else if (worldgenname == 6)
			{
				skyboxings = "Casey's Sctish Highlands";
				worldgenname2 = "http://maps.example/CaseysScottishHighlands/Whirld.utw";
			}
			else if (worldgenname == 7)
			{
				skyboxings = "Casey's Sctish Highlands";
				worldgenname2 = "http://maps.example/CaseysScottishHighlands/Whirld.utw";
			}
			else if (worldgenname == 8)
			{
				skyboxings = "Casey's Sctish Highlands";
				worldgenname2 = "http://maps.example/CaseysScottishHighlands/Whirld.utw";
			}
			else if (worldgenname == 9)
			{
				skyboxings = "Morgan's Sunken Wastes";
				worldgenname2 = "http://maps.example/MorgansSunkenWastes/Whirld.utw";
			}
			else if (worldgenname == 10)
			{
				skyboxings = "Morgan's Sunken Wastes";
				worldgenname2 = "http://maps.example/MorgansSunkenWastes/Whirld.utw";
			}
			// Capture the Flag is possible only on maps 0 and 2, and only when this draw is 0.
			// Every other map gets Team Death-Match or Deathmatch with even odds.
			int gametyperand = UnityEngine.Random.Range(0, 2); //CTF vs. DM
			string gametypings =
				((gametyperand != 1 && (worldgenname == 2 || worldgenname == 0))
					? "Capture the Flag"
					: (UnityEngine.Random.Range(0, 2) != 0 ? "Team Death-Match" : "Deathmatch"));

			// The value is 1 to 3, so the player limit comes out as 16, 16 or 20.
			int aimaxplayernum = UnityEngine.Random.Range(1, 4);
			if (aimaxplayernum == 0)
				aimaxplayernum = 8;
			else if (aimaxplayernum == 1)
				aimaxplayernum = 16;
			else if (aimaxplayernum == 2)
				aimaxplayernum = 16;
			else if (aimaxplayernum == 3)
				aimaxplayernum = 20;

			// The average XP shown for the entry, from 400 to 999.
			int aiAvgxp = UnityEngine.Random.Range(400, 1000);
			AIPlayer aip = new AIPlayer(ainames, skyboxings, aimaxplayernum, ainames2, ainames3, gametypings, worldgenname2, aiAvgxp);
			aiArray.Add(aip);
		}
	}

	public virtual void OnGUI()
	{
		// This stays true, so each "== disableGUIFirst" comparison simply tests whether the value
		// is true.
		bool disableGUIFirst = true;
		//GUI Server Section.
		GUI.BeginGroup(new Rect(0, 27, Screen.width, Screen.height));
		GUI.skin = scrollstyle;
		Color startColor = GUI.color;
		GUI.color = new Color(startColor.r, startColor.g, startColor.b, 1f);
		if (MasterServerScript.offset != 1640)
		{
			GUI.depth = 10;
			GUI.BeginGroup(new Rect(MasterServerScript.offset, 0, Screen.width, Screen.height));
			// While the login window is hidden, the displayed player name follows
			// LoginWindow.username on every frame.
			if (loginwindow.enabled != disableGUIFirst)
				MasterServerScript.playername = LoginWindow.username;
			// Disables the browser whenever any overlay, fade or game-server connection step is
			// active. The same test is repeated before each group of controls.
			if (worldloading.enabled == disableGUIFirst ||
			    isconnecting ||
			    LoginWindow.pubalpha > 0 ||
			    WorldWindow.statalpha != 0 ||
			    gameoptions.active == disableGUIFirst ||
			    ConnectionObject.pubalpha > 0 ||
			    conobj == disableGUIFirst ||
			    whirlds.active ||
			    accountsettings.active ||
			    alphaded > 0 ||
			    joinAlpha > 0 ||
			    PhotonNetwork.connectionStateDetailed == PeerState.DisconnectingFromGameserver ||
			    PhotonNetwork.connectionStateDetailed == PeerState.ConnectingToGameserver)
				GUI.enabled = false;
			else
				GUI.enabled = true;

			if (GUI.GetNameOfFocusedControl() == "username")
			{
				GUI.FocusControl("logusername");
				loginwindow.enabled = true;
				loginwindow.SendMessage("fadein");
			}

			// The room list is rebuilt from Photon's lobby cache on every GUI pass, so no room
			// state is kept between frames.
			RoomInfo[] rooms = PhotonNetwork.GetRoomList();
			UnityScript.Lang.Array tmpArr = new UnityScript.Lang.Array();
			for (int i = 0; i < rooms.Length; i++)
			{
				// Rooms whose comment property converts to false are skipped.
				if (Boo.Lang.Runtime.RuntimeServices.ToBool(rooms[i].customProperties["comment"]))
				{
					bool inServerAlready = false;
					// Field 8 of the comment is a comma list of active players. A room is hidden
					// when it already contains this user.
					if (((string)rooms[i].customProperties["comment"]).Split('|').Length >= 9)
					{
						string[] actPlayers = ((string)rooms[i].customProperties["comment"]).Split('|')[8].Split(',');
						for (int j = 0; j < actPlayers.Length; j++)
							if (actPlayers[j] == AuthGameObject.username)
							{
								inServerAlready = true;
								break;
							}
					}

					// Only rooms other than the chat room whose comment carries the joinable
					// marker are listed.
					if (rooms[i].name != "chatRoom2" &&
					    ((string)rooms[i].customProperties["comment"]).Contains("|THIS*SERVER*IS*JOINABLE") &&
					    !inServerAlready)
						tmpArr.Add(new HostData
						{
							gameType = "CarbonCombat",
							gameName = rooms[i].name,
							connectedPlayers = rooms[i].playerCount,
							playerLimit = rooms[i].maxPlayers,
							comment = (string)rooms[i].customProperties["comment"]
						});
				}
			}

			data = (HostData[])tmpArr.ToBuiltin(typeof(HostData));
			GUI.BeginGroup(new Rect(Screen.width / 2 - 400, Screen.height / 2 - 250, 800, 650));
			GUI.SetNextControlName("mainbox");
			GUI.Box(new Rect(0, 50, 800, 370), string.Empty, newskin);
			// Beyond the overlay test, hosting and sorting also need the lobby joined and the
			// selected built-in map's streamed level fully loaded.
			if (worldloading.enabled == disableGUIFirst ||
			    isconnecting ||
			    LoginWindow.pubalpha > 0 ||
			    WorldWindow.statalpha != 0 ||
			    gameoptions.active == disableGUIFirst ||
			    ConnectionObject.pubalpha > 0 ||
			    conobj == disableGUIFirst ||
			    whirlds.active ||
			    accountsettings.active ||
			    alphaded > 0 ||
			    joinAlpha > 0 ||
			    PhotonNetwork.connectionStateDetailed == PeerState.DisconnectingFromGameserver ||
			    PhotonNetwork.connectionStateDetailed == PeerState.ConnectingToGameserver)
				GUI.enabled = false;
			else if (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
				GUI.enabled = false;
			else if (Application.GetStreamProgressForLevel("NuclearSilo") < 1 &&
			         curworld == 1)
				GUI.enabled = false;
			else if (Application.GetStreamProgressForLevel("NewIsland") < 1 &&
			         curworld == 2)
				GUI.enabled = false;
			else if (Application.GetStreamProgressForLevel("Sanctum") < 1 &&
			         curworld == 4)
				GUI.enabled = false;
			else
				GUI.enabled = true;

			//Sorting
			if (GUI.Button(new Rect(8, 60, 70, 15), "Players", textskinButton))
				sortBy = sortBy != "p" ? "p" : "P";
			// Pressing the key that is already active flips its case, which reverses the order.
			// Pressing a different key starts it in lowercase.
			if (GUI.Button(new Rect(90, 60, 70, 15), "Avg. XP", textskinButton))
				sortBy = sortBy != "x" ? "x" : "X";
			if (GUI.Button(new Rect(200, 60, 100, 15), "World", textskinButton))
				sortBy = sortBy != "w" ? "w" : "W";
			if (GUI.Button(new Rect(370, 60, 100, 15), "Game Type", textskinButton))
				sortBy = sortBy != "g" ? "g" : "G";
			GUI.Label(new Rect(548, 60, 50, 15), "Host", textskin);

			GUI.Box(new Rect(235, 415, 560, 62), string.Empty, underTabStyle);
			if (GUI.Button(new Rect(577, 425, 200, 35), new GUIContent("Create Game", "Create a new server for others to join."), largebuttonskin))
				worldwindow.SendMessage("fadein");
			// Quick Play joins the first fitting room for the player (fadeInJoinMode runs quickJoin).
			if (GUI.Button(new Rect(18, 425, 200, 35), "Quick Play", largebuttonskin))
				StartCoroutine(fadeInJoinMode());

			if (worldloading.enabled == disableGUIFirst ||
			    isconnecting ||
			    LoginWindow.pubalpha > 0 ||
			    WorldWindow.statalpha != 0 ||
			    gameoptions.active == disableGUIFirst ||
			    ConnectionObject.pubalpha > 0 ||
			    conobj == disableGUIFirst ||
			    whirlds.active ||
			    accountsettings.active ||
			    alphaded > 0 ||
			    joinAlpha > 0 ||
			    PhotonNetwork.connectionStateDetailed == PeerState.DisconnectingFromGameserver ||
			    PhotonNetwork.connectionStateDetailed == PeerState.ConnectingToGameserver)
				GUI.enabled = false;
			else if (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
				GUI.enabled = false;
			else
				GUI.enabled = true;

			GUI.SetNextControlName("gamename");
			string worldnameish = gamenamestring.Replace("[rainy]", string.Empty);
			// Index 5 shows "More Maps" and takes the game name from the chosen custom map. Any
			// other index clears the custom-map fields so they do not carry into a hosted room.
			if (curworld == 5)
			{
				worldnameish = "More Maps";
				gamenamestring = AuthGameObject.whirldname;
			}
			else if (curworld != 5)
			{
				AuthGameObject.whirldurl = string.Empty;
				AuthGameObject.whirldname = string.Empty;
				AuthGameObject.whirldmmurl = string.Empty;
			}

			if (GUI.Button(new Rect(290, 425, 235, 35), worldnameish, middlebutton))
			{
			}

			if (GUI.GetNameOfFocusedControl() == "gamename")
			{
			}
			//world switcher
			if (GUI.Button(new Rect(252, 425, 41, 35), new GUIContent(string.Empty, "Quickly switch between available maps."), worldleft))
			{
				// Steps left, wrapping from index 0 to the last world.
				if (curworld != 0)
					curworld--;
				else
					curworld = (worlds.Length - 1);
				gamenamestring = worlds[curworld];
			}

			if (GUI.Button(new Rect(525, 425, 41, 35), new GUIContent(string.Empty, "Quickly switch between available maps."), worldright))
			{
				if (curworld != worlds.Length - 1)
					curworld++;
				else
					curworld = 0;
				gamenamestring = worlds[curworld];
			}

			// Real rooms fill the front of tempdata and AI entries fill the back.
			HostData[] tempdata =
				new HostData[(data != null
					? data.Length + aiArray.Count
					: aiArray.Count)];
			//add AI HERE
			if (data.Length > 0)
			{
				int count2ing = 0;
				foreach (HostData tindt in data)
				{
					// A room name containing "|AI" has that marker removed and counts one more
					// player.
					if (tindt.gameName.Contains("|AI"))
					{
						tempdata[count2ing] = tindt;
						tempdata[count2ing].gameName = tempdata[count2ing].gameName.Replace("|AI", string.Empty);
						tempdata[count2ing].connectedPlayers += 1;
					}
					else
						tempdata[count2ing] = tindt;
					count2ing++;
				}
			}

			int aicount2 = 0;
			foreach (object rivt in aiArray)
			{
				AIPlayer curAI = (AIPlayer)rivt;
				HostData hdText = new HostData();
				// Builds a comment in the same pipe layout as real rooms: host, game type,
				// players, spectators ("None"), map address, joinable marker, empty field 6 and
				// average XP in field 7. Code that indexes fields by number then works on both
				// kinds.
				hdText.comment = curAI.ainame + "|" + curAI.gametype + "|" + curAI.ainame + ((curAI.ainame2 != string.Empty)
				                                      ? ", " + curAI.ainame2
				                                      : string.Empty) +
				                 ((curAI.ainame3 != string.Empty)
					                 ? ", " + curAI.ainame3
					                 : string.Empty) + "|None|" + curAI.whirldurl +
				                 "|" + "THIS*SERVER*IS*JOINABLE" + "||" + curAI.avgXP;
				// The "*" split used elsewhere turns this into just the map label.
				hdText.gameName = curAI.location + "*" + "AI";
				hdText.connectedPlayers = (curAI.ainame2 != string.Empty
					                          ? 2
					                          : 1) + (curAI.ainame3 != string.Empty
					                                      ? 1
					                                      : 0);
				hdText.playerLimit = curAI.maxplayers;
				// "AI1", "AI2" and so on. connectdelegate and connectTest parse the number back to
				// pick the aiArray entry.
				hdText.gameType = "AI" + (aicount2 + 1);
				// Fills from the end backwards. With 2 rooms and 3 AI entries the array length is
				// 5: AI1 lands at index 4, AI2 at 3 and AI3 at 2.
				tempdata[tempdata.Length - 1 - aicount2] = hdText;
				aicount2++;
			}

			if (tempdata != null)
			{
				// Selection sort. Each pass takes the largest remaining count, and with a strict
				// ">" ties keep their earlier order, so counts 3, 5, 5 become 5, 5, 3.
				if (sortBy.ToLower() == "p")
				{
					UnityScript.Lang.Array tempret = new UnityScript.Lang.Array(tempdata);
					for (int i = 0; i < tempdata.Length; i++)
					{
						int highestnow = -1;
						HostData curret = null;
						int highind = 0;
						int count2 = 0;
						foreach (HostData htd in tempret)
						{
							// The shown player count adds one for each marker in field 6 ("_AI",
							// "_AI2", "_AI23"). For example, 2 connected players with "_AI23"
							// count as 5.
							int cursize = (htd.connectedPlayers + (!htd.comment.Split('|')[6].Contains("_AI") ? 0 : 1) +
							               (!htd.comment.Split('|')[6].Contains("_AI2")
								               ? 0
								               : 1) + (!htd.comment.Split('|')[6].Contains("_AI23") ? 0 : 1));
							if (cursize > highestnow)
							{
								curret = htd;
								highind = count2;
								highestnow = cursize;
							}

							count2++;
						}

						tempdata[i] = curret;
						tempret.RemoveAt(highind);
					}
				}

				if (sortBy.ToLower() == "w")
				{
					UnityScript.Lang.Array tempret = new UnityScript.Lang.Array(tempdata);
					for (int i = 0; i < tempdata.Length; i++)
					{
						int highestnow = -1;
						HostData curret = null;
						int highind = 0;
						int count2 = 0;

						foreach (HostData htd in tempret)
						{
							// Sorts by the length of the map label before "(" or "*". For example,
							// "Battle Island (Sunny)*42" measures "Battle Island " at 14
							// characters, and longer labels come first.
							int avgAlphaNum = (htd.gameName.Split('(')[0]).Split('*')[0].Length;
							if (avgAlphaNum > highestnow)
							{
								curret = htd;
								highind = count2;
								highestnow = avgAlphaNum;
							}

							count2++;
						}

						tempdata[i] = curret;
						tempret.RemoveAt(highind);
					}
				}

				if (sortBy.ToLower() == "g")
				{
					UnityScript.Lang.Array tempret = new UnityScript.Lang.Array(tempdata);
					for (int i = 0; i < tempdata.Length; i++)
					{
						int highestnow = 9999;
						HostData curret = null;
						int highind = 0;
						int count2 = 0;
						foreach (HostData htd in tempret)
						{
							// Ascending by the length of the game type's first word: "Team" (4),
							// "Capture" (7), "Deathmatch" (10).
							int avgAlphaNum = (htd.comment.Split('|')[1]).Split(' ')[0].Length;
							if (avgAlphaNum < highestnow)
							{
								curret = htd;
								highind = count2;
								highestnow = avgAlphaNum;
							}

							count2++;
						}

						tempdata[i] = curret;
						tempret.RemoveAt(highind);
					}
				}

				if (sortBy.ToLower() == "x")
				{
					UnityScript.Lang.Array tempret = new UnityScript.Lang.Array(tempdata);
					for (int i = 0; i < tempdata.Length; i++)
					{
						int highestnow = -1;
						HostData curret = null;
						int highind = 0;
						int count2 = 0;
						foreach (HostData htd in tempret)
						{
							// Field 7 is read as the average XP, and higher values come first.
							int avgXP = UnityBuiltins.parseInt(htd.comment.Split('|')[7]);
							if (avgXP > highestnow)
							{
								curret = htd;
								highind = count2;
								highestnow = avgXP;
							}

							count2++;
						}

						tempdata[i] = curret;
						tempret.RemoveAt(highind);
					}
				}

				//reverse based on sortmode
				if (sortBy == sortBy.ToUpper())
				{
					// An uppercase sort key reverses whichever order was just produced.
					UnityScript.Lang.Array arrtemp = new UnityScript.Lang.Array(tempdata);
					arrtemp.Reverse();
					tempdata = (HostData[])arrtemp.ToBuiltin(typeof(HostData));
				}
			}

			// qjData keeps this sorted list for Quick Play. data is the one drawn below and then
			// discarded.
			qjData = tempdata;
			data = tempdata;

			GUI.SetNextControlName("searchfield");
			searchstring = GUI.TextField(new Rect(670, 60, 120, 20), searchstring);
			// Shows the "Search..." placeholder when the field is empty and unfocused, and clears
			// it when the field gains focus.
			if (GUI.GetNameOfFocusedControl() == "searchfield" && searchstring == "Search...")
				searchstring = string.Empty;
			else if (GUI.GetNameOfFocusedControl() != "searchfield" && searchstring.Replace(" ", string.Empty) == string.Empty)
				searchstring = "Search...";
			GUI.BeginGroup(new Rect(0, 85, 800, 495));

			int counter = 0;
			if (data != null)
			{
				// Each row is 25 pixels tall, and 55 extra pixels leave room for the footer label.
				scrollPosition = GUI.BeginScrollView(new Rect(0, 0, 795, 320), scrollPosition,
				                                     new Rect(0, 0, 770, 25 * data.Length + 55));
				string startServerString =
					"There are currently (" + (data == null ? 3 : data.Length) +
					") servers hosted on Carbon Combat. Click \"Connect\" to join one!";
				GUI.Label(new Rect(0, 25 * data.Length - 25, 800, 75), startServerString, serverLabel);
				foreach (HostData element in data)
				{
					// A pending friend search connects to the first row whose red or blue field
					// (fields 2 and 3), spaces removed, matches the name.
					if (findServerWithUser != string.Empty)
					{
						string[] redPlayers = element.comment.Split('|')[2].Split(',');
						string[] bluePlayers = element.comment.Split('|')[3].Split(',');
						string curRedPlayer = null;
						foreach (object t in redPlayers)
						{
							curRedPlayer = (string)t;
							if (curRedPlayer.Replace(" ", string.Empty) == findServerWithUser)
							{
								StartCoroutine(connectdelegate(element));
								findServerWithUser = string.Empty;
							}
						}

						foreach (object t in bluePlayers)
						{
							curRedPlayer = (string)t;
							if (curRedPlayer.Replace(" ", string.Empty) == findServerWithUser)
							{
								StartCoroutine(connectdelegate(element));
								findServerWithUser = string.Empty;
							}
						}
					} //Find server with condition

					bool drawServerInSearch = true;
					// A row is hidden when the search text is not found, case-insensitively, in
					// either its comment or its room name.
					if (searchstring != string.Empty && searchstring != "Search..." &&
					    !element.comment.ToLower().Contains(searchstring.ToLower()) &&
					    !element.gameName.ToLower().Contains(searchstring.ToLower()))
						drawServerInSearch = false;
					if (drawServerInSearch)
					{
						string[] allowedComment = element.comment.Split('|');
						// Odd rows give strings like "1.5" and get a 0.7-alpha stripe. Even rows
						// draw a fully transparent box so they still carry the tooltip.
						if ((counter / 2f).ToString().Contains("."))
						{
							float alphalab = 0.7f;
							Color hostTextColor = GUI.color;
							GUI.color = new Color(hostTextColor.r, hostTextColor.g, hostTextColor.b, alphalab);
							GUI.Box(
								new Rect(6, 25 * counter, 788, 24),
								new GUIContent(string.Empty,
								               "Active Players: " + allowedComment[2] + "\nSpectators: " + allowedComment[3]),
								linetex);
							float hostAlpha = 1f;
							Color hostTextColorOrigRe = GUI.color;
							GUI.color = new Color(hostTextColorOrigRe.r, hostTextColorOrigRe.g, hostTextColorOrigRe.b, hostAlpha);
						}

						if (!(counter / 2f).ToString().Contains("."))
						{
							float alphalab = 0f;
							Color hostTextColor = GUI.color;
							GUI.color = new Color(hostTextColor.r, hostTextColor.g, hostTextColor.b, alphalab);
							GUI.Box(
								new Rect(6, 25 * counter, 788, 24),
								new GUIContent(string.Empty,
								               "Active Players: " + allowedComment[2] + "\nSpectators: " + allowedComment[3]),
								linetex);
							float hostAlpha = 1f;
							Color hostTextColorOrigRe = GUI.color;
							GUI.color = new Color(hostTextColorOrigRe.r, hostTextColorOrigRe.g, hostTextColorOrigRe.b, hostAlpha);
						}

						GUILayout.BeginHorizontal();
						GUILayout.Space(30);
						// Shows the boosted count, for example "5 / 16". A space is added in front
						// when the limit is under 10 so the column lines up.
						string fixme = (element.connectedPlayers + (!allowedComment[6].Contains("_AI") ? 0 : 1) + (!allowedComment[6].Contains("_AI2")
							                ? 0
							                : 1) + (!allowedComment[6].Contains("_AI23") ? 0 : 1)) + " / " + element.playerLimit;
						if (element.playerLimit < 10)
							fixme = " " + fixme;
						GUILayout.Label(fixme, numberlabel, GUILayout.Width(30));
						GUILayout.Space(15);
						GUILayout.Label(allowedComment[7], labelskin, GUILayout.Width(20));
						GUILayout.Space(107);
						// Removes the "*" suffix and the "[rainy]" marker before showing the map
						// name.
						string worldstringnames = element.gameName.Split('*')[0];
						if (worldstringnames.Contains("[rainy]"))
							worldstringnames = worldstringnames.Replace("[rainy]", string.Empty);
						GUILayout.Label(worldstringnames, labelskin, GUILayout.Width(160));
						GUILayout.Space(9);
						GUILayout.Label(allowedComment[1], labelskin, GUILayout.Width(130));
						GUILayout.Space(24);
						GUILayout.Label(allowedComment[0], labelskin, GUILayout.Width(130));
						GUILayout.Space(22);
						GUILayout.FlexibleSpace();
						int connectingPlayerSize = element.connectedPlayers + (!allowedComment[6].Contains("_AI")
							                           ? 0
							                           : 1) + (!allowedComment[6].Contains("_AI2")
							                                                              ? 0
							                                                              : 1) +
						                           (!allowedComment[6].Contains("_AI23") ? 0 : 1);
						string joinname = "Connect";
						// Each row's button is disabled while overlays are up, outside the lobby,
						// when the room is full by the boosted count, or while its level is
						// streaming. For example, progress 0.437 shows "Loading 44%".
						if (worldloading.enabled == disableGUIFirst ||
						    isconnecting ||
						    LoginWindow.pubalpha > 0 ||
						    WorldWindow.statalpha != 0 ||
						    gameoptions.active == disableGUIFirst ||
						    ConnectionObject.pubalpha > 0 ||
						    conobj == disableGUIFirst ||
						    whirlds.active ||
						    accountsettings.active ||
						    alphaded > 0 ||
						    joinAlpha > 0 ||
						    PhotonNetwork.connectionStateDetailed == PeerState.DisconnectingFromGameserver ||
						    PhotonNetwork.connectionStateDetailed == PeerState.ConnectingToGameserver)
							GUI.enabled = false;
						else if (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
							GUI.enabled = false;
						else if (connectingPlayerSize >= element.playerLimit)
						{
							GUI.enabled = false;
							joinname = "Full";
						}
						else if (Application.GetStreamProgressForLevel("NuclearSilo") < 1 &&
						         element.gameName.Contains("Abandoned Silos"))
						{
							GUI.enabled = false;
							joinname = "Loading " + (Mathf.Round(Application.GetStreamProgressForLevel("NuclearSilo") * 100)) + "%";
						}
						else if (Application.GetStreamProgressForLevel("NewIsland") < 1 &&
						         element.gameName.Contains("Unity Island"))
						{
							GUI.enabled = false;
							joinname = "Loading " + (Mathf.Round(Application.GetStreamProgressForLevel("NewIsland") * 100)) + "%";
						}
						else if (Application.GetStreamProgressForLevel("MainScene") < 1 &&
						         element.gameName.Contains("MainScene"))
						{
							GUI.enabled = false;
							joinname = "Loading " + (Mathf.Round(Application.GetStreamProgressForLevel("MainScene") * 100)) + "%";
						}
						else if (Application.GetStreamProgressForLevel("Sanctum") < 1 &&
						         element.gameName.Contains("Sanctum"))
						{
							GUI.enabled = false;
							joinname = "Loading " + (Mathf.Round(Application.GetStreamProgressForLevel("Sanctum") * 100)) + "%";
						}
						else
							GUI.enabled = true;

						//Disallow join while psAPI is showing
						if (PreloaderExplosion.psAPI)
							GUI.enabled = false;

						if (GUILayout.Button(joinname, connectbutton))
						{
							// A player without the tutorial key is routed into the tutorial
							// instead of the chosen room.
							if (PlayerPrefs.HasKey("tutorialKey"))
								StartCoroutine(connectdelegate(element));
							else
								StartCoroutine(connectToTutorial());
						}

						// Resets GUI.enabled after the row's button so the next row starts from
						// the overlay and lobby test.
						if (worldloading.enabled == disableGUIFirst ||
						    isconnecting ||
						    LoginWindow.pubalpha > 0 ||
						    WorldWindow.statalpha != 0 ||
						    gameoptions.active == disableGUIFirst ||
						    ConnectionObject.pubalpha > 0 ||
						    conobj == disableGUIFirst ||
						    whirlds.active ||
						    accountsettings.active ||
						    alphaded > 0 ||
						    joinAlpha > 0 ||
						    PhotonNetwork.connectionStateDetailed == PeerState.DisconnectingFromGameserver ||
						    PhotonNetwork.connectionStateDetailed == PeerState.ConnectingToGameserver ||
						    PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
							GUI.enabled = false;
						else
							GUI.enabled = true;
						GUILayout.EndHorizontal();
						counter++;
					}
				}

				GUI.EndScrollView();
			}

			// Clearing data means the next frame builds the list from scratch.
			data = null;
			GUI.EndGroup();
			GUI.EndGroup();
			GUI.EndGroup();

			if (GUI.tooltip != string.Empty)
				fadetool = true;
			else
				fadetool = false;
			Color tempColor4 = GUI.color;
			GUI.color = new Color(tempColor4.r, tempColor4.g, tempColor4.b, toolalpha);
			tooltipstyle.normal.background = (Texture2D)origtooltip;
			// Keeps the 324×70 tooltip on screen. Mouse y is flipped from bottom-up screen space,
			// and both axes are clamped to the right and bottom edges.
			GUI.Label(new Rect(Mathf.Min(Input.mousePosition.x, Screen.width - 324),
			                   Mathf.Min(Screen.height - Input.mousePosition.y + 15 - 27, Screen.height - 70 - 27), 324, 70),
			          GUI.tooltip, tooltipstyle);
		}
		// Shows the dedicated-server message at whatever opacity fadeInDed or fadeOutDed has
		// reached.
		if (alphaded > 0)
		{
			GUI.enabled = true;
			Color tempColor = GUI.color;
			GUI.color = new Color(tempColor.r, tempColor.g, tempColor.b, alphaded);
			GUI.BeginGroup(new Rect(Screen.width / 2 - 144, Screen.height / 2 - 38, 288, 76));
			GUI.Box(new Rect(0, 0, 288, 76), dedmessage, dedWindow);
			GUI.EndGroup();
		}

		//Joinmode is here
		Color tempColor2 = GUI.color;
		GUI.color = new Color(tempColor2.r, tempColor2.g, tempColor2.b, joinAlpha);
		GUI.enabled = true;
		if (joinAlpha > 0)
		{
			GUI.BeginGroup(new Rect(0, 13, Screen.width, Screen.height));
			GUI.BeginGroup(new Rect(Screen.width / 2 - 175, Screen.height / 2 - 92, 350, 185));
			GUI.Box(new Rect(0, 0, 350, 220), "Finding Server", qjoinstyle);
			GUI.Label(new Rect(25, 30, 300, 60),
			          "Quick Play automates the process of joining a server; click \"Play\" in the menubar to manually find a server.",
			          qtextstyle);
			GUI.enabled = false;
			if (GUI.Button(new Rect(25, 100, 300, 25),
			               "Attempting to join server " + quickJoinServerHost + " - (" + Mathf.Round(yieldTime) + ")", buttonskin))
			{
			}

			// The countdown passes 5 seconds partway through connectTest, and from then on only a
			// disabled "cannot abort" button is drawn.
			if (yieldTime <= 5)
			{
				GUI.enabled = false;
				if (GUI.Button(new Rect(25, 135, 300, 25), "Cannot abort server join", buttonskin))
				{
					quickJoining = false;
					StartCoroutine(fadeOutJoinMode());
				}
			}
			else
			{
				GUI.enabled = true;
				if (GUI.Button(new Rect(25, 135, 300, 25), "Cancel Quick Join (manual server joining)", buttonskin))
				{
					quickJoining = false;
					StartCoroutine(fadeOutJoinMode());
				}
			}

			GUI.EndGroup();
			GUI.EndGroup();
		}

		GUI.EndGroup();
	}

	/// <summary>
	/// Stores the name. The next OnGUI pass does the search and the connect.
	/// </summary>
	public virtual void joinFriendServer(string u)
	{
		findServerWithUser = u;
	}

	/// <summary>
	/// Fades the overlay in at 4 per second, about a quarter second, then starts quickJoin with the
	/// last sorted list.
	/// </summary>
	public virtual IEnumerator fadeInJoinMode()
	{
		while (joinAlpha < 1)
		{
			joinAlpha = Mathf.Min(joinAlpha + 4f * Time.deltaTime, 1);
			yield return null;
		}

		//start QuickJoin here
		StartCoroutine(quickJoin(qjData));
	}

	/// <summary>
	/// Fades out at 2 per second, so about half a second from full opacity.
	/// </summary>
	public virtual IEnumerator fadeOutJoinMode()
	{
		while (joinAlpha > 0)
		{
			joinAlpha = Mathf.Max(joinAlpha - 2f * Time.deltaTime, 0);
			yield return null;
		}
	}

	/// <summary>
	/// Runs as a coroutine so it can wait frames between steps.
	/// </summary>
	public virtual IEnumerator Start()
	{
		if (PhotonNetwork.room != null)
			PhotonNetwork.LeaveRoom();

		// Replaces any existing WhirldIn object with a fresh instance of the prefab.
		Destroy(GameObject.Find("WhirldIn"));
		Instantiate(whirldpre, transform.position, transform.rotation);
		conobj = false;
		// Destroy takes effect at the end of the frame, so Find is delayed until the old object is
		// gone and only the new instance matches.
		yield return null;
		yield return null;
		GameObject.Find("WhirldIn").GetComponent<WhirldIn>().enabled = true;
		if (PhotonNetwork.playerName.Contains("*"))
			PhotonNetwork.playerName = PhotonNetwork.playerName.Replace("*", string.Empty);
	}

	public virtual void setworldname(string n)
	{
		int counterer = 0;
		foreach (string worldr in worlds)
		{
			if (counterer < 5)
			{
				// Drops the text from the space before "(" and appends n. For example, "Chokepoint
				// (Sunny)" with n " (Night)" becomes "Chokepoint (Night)". Each of the first five
				// entries must contain "(".
				worlds[counterer] = worldr.Substring(0, worldr.IndexOf("(") - 1) + n;
				counterer++;
			}
		}

		gamenamestring = worlds[curworld];
	}

	/// <summary>
	/// Raises the message opacity at 4 per second and pins it to exactly 1 at the end. fadeOutDed
	/// lowers it at 10 per second and pins it to 0.
	/// </summary>
	public virtual IEnumerator fadeInDed()
	{
		while (alphaded < 1)
		{
			alphaded += 4f * Time.deltaTime;
			yield return null;
		}

		alphaded = 1;
	}

	public virtual IEnumerator fadeOutDed()
	{
		while (alphaded > 0)
		{
			alphaded -= 10f * Time.deltaTime;
			yield return null;
		}

		alphaded = 0;
	}

	/// <summary>
	/// Records that Photon reported leaving the room. OnJoinedRoom clears the flag.
	/// </summary>
	public virtual void OnLeftRoom()
	{
		leftRoom = true;
	}

	/// <summary>
	/// Hosts a room with the player's settings, once the tutorial has been done and no
	/// master-server error is recorded.
	/// </summary>
	public virtual IEnumerator remotestartserver()
	{
		if (PlayerPrefs.HasKey("tutorialKey"))
		{
			if (mastererror == string.Empty)
			{
				isconnecting = true;
				PhotonNetwork.LeaveRoom();
				// The room can be created only after leaving any current room and returning to the
				// lobby.
				while (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
					yield return null;

				Hashtable h = new Hashtable();
				// Comment layout: 0 host, 1 game type, 2 active players (the host), 3 spectators,
				// 4 map address plus "[CustomMap]", 5–6 empty, 7 points stat, 8 empty.
				h.Add("comment",
				      AuthGameObject.username + "|" + AuthGameObject.gametype + "|" + AuthGameObject.username + "||" +
				      AuthGameObject.whirldurl +
				      (CWFLoader.worldData != string.Empty ? "[CustomMap]" : string.Empty) + "|||" +
				      DisplayTopPlayers.mypointsStat + "|");
				// Listing "comment" as a lobby property makes it visible in GetRoomList, which the
				// browser reads.
				string[] ss = new string[1];
				ss[0] = "comment";
				Debug.Log("Starting room with base name: " + ((gamenamestring != "More Maps") ? gamenamestring : "Custom World"));
				// The room name is the map label, plus "[rainy]" for sky indices 2 and 5, plus "*"
				// and a random number so names from different hosts do not collide.
				PhotonNetwork.CreateRoom(
					((gamenamestring != "More Maps") ? gamenamestring : "Custom World") +
					((AuthGameObject.skyboxindex == 2 || AuthGameObject.skyboxindex == 5) ? "[rainy]" : string.Empty) + "*" +
					UnityEngine.Random.Range(0, 999999999), true, true, AuthGameObject.maxplayers, h, ss);
				if (!AuthGameObject.isAIserver)
					GameObject.Find("/AuthGameObject").SendMessage("gotAch", "I am a Server");
				// Waits until OnCreatedRoom sets continuehost, or until Update's 5-second timer
				// clears starthosttimer. The world loads only in the first case.
				starthosttimer = true;
				while (!continuehost && starthosttimer)
					yield return null;

				if (continuehost)
					worldloading.enabled = true;
			}
		}
		else
		{
			StartCoroutine(connectToTutorial());
		}
	}

	/// <summary>
	/// Starts the tutorial as a private bot game on Chokepoint with a sunny sky, and stores the
	/// tutorial key so later joins skip this step.
	/// </summary>
	public virtual IEnumerator connectToTutorial()
	{
		PlayerPrefs.SetInt("tutorialKey", 0);
		gamenamestring = "Chokepoint (Sunny)";
		authobj.SendMessage("setskybox", (object)0);
		curworld = 3;
		authobj.SendMessage("Gametype", "Team Death-Match");
		authobj.SendMessage("Timelimit", "99");
		authobj.SendMessage("FF", true);
		authobj.SendMessage("FPSen", true);
		AuthGameObject.isAIserver = true;

		AuthGameObject.showTutorial = true;
		AuthGameObject.nextGameJoinBot = true;
		ainame = "TutorialBot0";
		ainame2 = "TutorialBot1";
		ainame3 = "TutorialBot2";
		// ConnectionObject shows a fake connection for 1.5 to 3 seconds, and the room is created
		// 2.25 seconds after that ends.
		float conTime = UnityEngine.Random.Range(1.5f, 3f);

		GameObject.Find("/ConnectionObject").SendMessage("fakeConnect", conTime);
		yield return new WaitForSeconds(conTime + 2.25f);
		isconnecting = true;
		Hashtable h = new Hashtable();
		h.Add("comment",
		      AuthGameObject.username + "|" + AuthGameObject.gametype + "|" + AuthGameObject.username + "||" +
		      AuthGameObject.whirldurl +
		      (CWFLoader.worldData != string.Empty ? "[CustomMap]" : string.Empty) + "|||" + DisplayTopPlayers.mypointsStat +
		      "|");
		string[] ss = new string[1];
		ss[0] = "comment";
		Debug.Log("Starting room with base name: " + ((gamenamestring != "More Maps") ? gamenamestring : "Custom World"));
		// The second argument, isVisible, is false, so the tutorial room does not appear in other
		// players' lists.
		PhotonNetwork.CreateRoom(
			((gamenamestring != "More Maps") ? gamenamestring : "Custom World") +
			((AuthGameObject.skyboxindex == 2 || AuthGameObject.skyboxindex == 5) ? "[rainy]" : string.Empty) + "*" +
			UnityEngine.Random.Range(0, 999999999), false, true, AuthGameObject.maxplayers, h, ss);
		if (!AuthGameObject.isAIserver)
			GameObject.Find("/AuthGameObject").SendMessage("gotAch", "I am a Server");
		starthosttimer = true;
		while (!continuehost && starthosttimer)
			yield return null;

		if (continuehost)
			worldloading.enabled = true;
	}

	/// <summary>
	/// Sets up the local game from a chosen list row, then joins the room or, for an AI entry,
	/// hosts one.
	/// </summary>
	public virtual IEnumerator connectdelegate(HostData element)
	{
		string editname = element.gameName.Split('*')[0];
		string[] commentarr = element.comment.Split('|');
		AuthGameObject.gametype = commentarr[1];
		gamenamestring = editname;

		Debug.Log("Joining game with editname: " + editname);
		// Maps the label to sky indices the same way hosting does: rainy Overcast 2, other rainy
		// 5, Sunny 0, Overcast 1, Sunset 3, Night 4.
		if (editname.Contains("[rainy]"))
		{
			if (editname.Contains("Overcast"))
				authobj.SendMessage("setskybox", 2);
			else
				authobj.SendMessage("setskybox", 5);
		}
		else
		{
			if (editname.Contains("Sunny"))
				authobj.SendMessage("setskybox", (object)0);
			if (editname.Contains("Overcast"))
				authobj.SendMessage("setskybox", 1);
			if (editname.Contains("Sunset"))
				authobj.SendMessage("setskybox", 3);
			if (editname.Contains("Night"))
				authobj.SendMessage("setskybox", 4);
		}

		if (editname.Contains("Battle Island"))
			curworld = 0;
		if (editname.Contains("Abandoned Silos"))
			curworld = 1;
		if (editname.Contains("Unity Island"))
			curworld = 2;
		if (editname.Contains("Chokepoint"))
			curworld = 3;
		if (editname.Contains("Sanctum"))
			curworld = 4;

		bool iswhirld = false;
		string murl = string.Empty;
		// worldarr entries are split on "|" after " | " is normalised. Field 0 is compared with
		// the label and field 2 gives the map address. A match switches curworld to 5.
		foreach (string worlder in WorldWindow.worldarr)
		{
			if (worlder.Replace(" | ", "|").Split('|')[0] == editname.Replace("[rainy]", string.Empty))
			{
				curworld = 5;
				murl = worlder.Replace(" | ", "|").Split('|')[2];
				AuthGameObject.whirldname = worlder.Replace(" | ", "|").Split('|')[0];
				Debug.Log(AuthGameObject.whirldname);
				iswhirld = true;
			}
		}

		if (editname == "Custom World")
		{
			curworld = 5;
			iswhirld = true;
			murl = "none";
		}

		// Marks the custom map data to be fetched, apparently from the host.
		if (element.comment.Contains("[CustomMap]"))
			CWFLoader.worldData = "[Get]";

		if (!element.gameType.Contains("AI"))
		{
			// Field 6 holding "_AI" means the host runs bots, so the host name is recorded for
			// this session.
			if (element.comment.Split('|')[6].Contains("_AI"))
			{
				joinedAIServer = true;
				hostName = element.comment.Split('|')[0];
			}

			failedconnect = false;
			isconnecting = true;
			// Leaves the current room and waits for the lobby, because JoinRoom is called from the
			// lobby.
			PhotonNetwork.LeaveRoom();

			while (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
				yield return null;
			PhotonNetwork.JoinRoom(element.gameName);

			connectattemptdata = element;
			PhotonNetwork.isMessageQueueRunning = true;
			conobj = true;

			// goloadworld takes over once the join succeeds and conobj is cleared.
			StartCoroutine(goloadworld(element, murl, iswhirld));
		}
		else
		{
			//AI Server
			AuthGameObject.isAIserver = true;
			authobj.SendMessage("Gametype", element.comment.Split('|')[1]);
			// "AI2" parses to 2, and subtracting 1 picks aiArray[1].
			AIPlayer curAI = (AIPlayer)aiArray[UnityBuiltins.parseInt(element.gameType.Replace("AI", string.Empty)) - 1];
			ainame = curAI.ainame;
			ainame2 = curAI.ainame2;
			ainame3 = curAI.ainame3;
			aisetting = curAI.location;
			authobj.SendMessage("Maxplayers", curAI.maxplayers.ToString());
			authobj.SendMessage("Timelimit", "10");
			authobj.SendMessage("FF", true);
			authobj.SendMessage("FPSen", true);
			float conTime = UnityEngine.Random.Range(1.5f, 3f);

			GameObject.Find("/ConnectionObject").SendMessage("fakeConnect", conTime);
			yield return new WaitForSeconds(conTime + 2.25f);
			// An AI game is a room this player hosts, with the bot names and settings copied from
			// the entry.
			StartCoroutine(remotestartserver());
			if (iswhirld)
			{
				AuthGameObject.whirldurl = element.comment.Split('|')[4];
				AuthGameObject.whirldmmurl = murl;
				Debug.Log(AuthGameObject.whirldurl);
				GameObject.Find("/WhirldIn").SendMessage("Load", AuthGameObject.whirldurl);
			}
		}
	}

	/// <summary>
	/// Outside the chat room, pauses the incoming message queue and stops sending on groups 0, 8, 9
	/// and 10 until the level is loaded.
	/// </summary>
	public virtual void OnJoinedRoom()
	{
		leftRoom = false;
		if (PhotonNetwork.room.name != "chatRoom2")
		{
			PhotonNetwork.SetSendingEnabled(0, false);
			PhotonNetwork.SetSendingEnabled(8, false);
			PhotonNetwork.SetSendingEnabled(9, false);
			PhotonNetwork.SetSendingEnabled(10, false);
			PhotonNetwork.isMessageQueueRunning = false;
		}
	}

	/// <summary>
	/// Waits for the join to finish, then starts loading the level.
	/// </summary>
	public virtual IEnumerator goloadworld(HostData i, string m, bool iw)
	{
		bool b = true;
		PhotonNetwork.isMessageQueueRunning = true;
		isconnecting = true;
		// Keeps waiting while no room exists and no failure is flagged, and also while conobj is
		// still set.
		while ((PhotonNetwork.room == null && !failedconnect) || conobj == b)
			yield return null;
		if (!conobj && PhotonNetwork.room != null)
		{
			PhotonNetwork.isMessageQueueRunning = false;
			PhotonNetwork.SetSendingEnabled(0, false);
			PhotonNetwork.SetSendingEnabled(8, false);
			PhotonNetwork.SetSendingEnabled(9, false);
			PhotonNetwork.SetSendingEnabled(10, false);
			if (iw)
			{
				AuthGameObject.whirldurl = i.comment.Split('|')[4];
				AuthGameObject.whirldmmurl = m;
				GameObject.Find("/WhirldIn").SendMessage("Load", AuthGameObject.whirldurl);
			}

			// Enables the loader and waits three frames before sending "fadein".
			worldloading.enabled = true;
			yield return null;
			yield return null;
			yield return null;
			worldloading.SendMessage("fadein");
		}
	}

	public virtual void setconobj(bool t)
	{
		conobj = t;
	}

	/// <summary>
	/// One Quick Play attempt. It sets currentlyTesting so quickJoin waits for this attempt to
	/// finish before the next one.
	/// </summary>
	public virtual IEnumerator connectTest(HostData hostdata)
	{
		bool iswhirld = false;
		string murl = null;
		currentlyTesting = true;
		PhotonNetwork.isMessageQueueRunning = true;
		quickJoinServerHost = hostdata.comment.Split('|')[0];
		Debug.Log("Trying to connect to server host: " + hostdata.comment.Split('|')[0]);

		if (PlayerPrefs.HasKey("tutorialKey"))
		{
			string editname = hostdata.gameName.Split('*')[0];
			string[] commentarr = hostdata.comment.Split('|');
			AuthGameObject.gametype = commentarr[1];
			gamenamestring = editname;
			Debug.Log("Quick join game name: " + editname);
			if (editname.Contains("[rainy]"))
			{
				if (editname.Contains("Overcast"))
					authobj.SendMessage("setskybox", 2);
				else
					authobj.SendMessage("setskybox", 5);
			}
			else
			{
				if (editname.Contains("Sunny"))
					authobj.SendMessage("setskybox", (object)0);
				if (editname.Contains("Overcast"))
					authobj.SendMessage("setskybox", 1);
				if (editname.Contains("Sunset"))
					authobj.SendMessage("setskybox", 3);
				if (editname.Contains("Night"))
					authobj.SendMessage("setskybox", 4);
			}

			if (editname.Contains("Battle Island"))
				curworld = 0;
			if (editname.Contains("Abandoned Silos"))
				curworld = 1;
			if (editname.Contains("Unity Island"))
				curworld = 2;
			if (editname.Contains("Chokepoint"))
				curworld = 3;
			if (editname.Contains("Sanctum"))
				curworld = 4;

			iswhirld = false;
			murl = string.Empty;
			foreach (string worlder in WorldWindow.worldarr)
			{
				if (worlder.Replace(" | ", "|").Split('|')[0] == editname.Replace("[rainy]", string.Empty))
				{
					curworld = 5;
					murl = worlder.Replace(" | ", "|").Split('|')[2];
					AuthGameObject.whirldname = worlder.Replace(" | ", "|").Split('|')[0];
					iswhirld = true;
				}
			}

			if (editname == "Custom World")
			{
				curworld = 5;
				iswhirld = true;
				murl = "none";
			}

			if (hostdata.comment.Contains("[CustomMap]"))
				CWFLoader.worldData = "[Get]";
		}

		//so it doesn't disable in case you join a server with no players
		float fakeyieldTime = 2.44f;
		// The countdown starts at 7.44 and drops 2.44 during this first wait, so it reaches 5 and
		// cancelling turns off at that point.
		if (quickJoining)
			yieldTime = 7.44f;
		while (fakeyieldTime > 0 && PhotonNetwork.room == null)
		{
			yieldTime -= Time.deltaTime;
			fakeyieldTime -= Time.deltaTime;
			// A cancelled Quick Play leaves the loop at once.
			if (!quickJoining)
				break;
			yield return null;
		}

		if (quickJoining && PlayerPrefs.HasKey("tutorialKey"))
		{
			if (!hostdata.gameType.Contains("AI"))
			{
				if (hostdata.comment.Split('|')[6].Contains("_AI"))
				{
					joinedAIServer = true;
					hostName = hostdata.comment.Split('|')[0];
				}

				failedconnect = false;
				// Sending on these groups stays off and the queue keeps running, so the join
				// completes without sending game traffic.
				PhotonNetwork.SetSendingEnabled(0, false);
				PhotonNetwork.SetSendingEnabled(8, false);
				PhotonNetwork.SetSendingEnabled(9, false);
				PhotonNetwork.SetSendingEnabled(10, false);
				PhotonNetwork.isMessageQueueRunning = true;
				isconnecting = true;
				PhotonNetwork.LeaveRoom();
				while (PhotonNetwork.connectionStateDetailed != PeerState.JoinedLobby)
					yield return null;
				PhotonNetwork.JoinRoom(hostdata.gameName);
			}
			else
			{
				// AI entries are always hosted as Team Death-Match with a 10-minute limit,
				// whatever type the row shows.
				AuthGameObject.isAIserver = true;
				authobj.SendMessage("Gametype", "Team Death-Match");
				AIPlayer curAI = (AIPlayer)aiArray[UnityBuiltins.parseInt(hostdata.gameType.Replace("AI", string.Empty)) - 1];
				ainame = curAI.ainame;
				ainame2 = curAI.ainame2;
				ainame3 = curAI.ainame3;
				aisetting = curAI.location;
				authobj.SendMessage("Maxplayers", curAI.maxplayers.ToString());
				authobj.SendMessage("Timelimit", "10");
				// Waits a random 2 to 4 seconds, and the overlay countdown keeps falling during
				// the wait.
				float waitTime = UnityEngine.Random.Range(2f, 4f);
				while (waitTime > 0)
				{
					yieldTime -= Time.deltaTime;
					waitTime -= Time.deltaTime;
					yield return null;
				}

				if (quickJoining)
				{
					StartCoroutine(remotestartserver());
					if (iswhirld)
					{
						AuthGameObject.whirldurl = hostdata.comment.Split('|')[4];
						AuthGameObject.whirldmmurl = murl;
						GameObject.Find("/WhirldIn").SendMessage("Load", AuthGameObject.whirldurl);
					}

					StartCoroutine(fadeOutJoinMode());
				}
			}
		}
		else if (!PlayerPrefs.HasKey("tutorialKey"))
		{
			// Without the tutorial key, Quick Play becomes the tutorial and the overlay is
			// dismissed.
			StartCoroutine(connectToTutorial());
			StartCoroutine(fadeOutJoinMode());
			quickJoining = false;
		}

		// Gives the join a fresh 5-second window to produce a room.
		if (quickJoining)
			yieldTime = 5;
		while (yieldTime > 0 && PhotonNetwork.room == null)
		{
			yieldTime -= Time.deltaTime;
			if (!quickJoining)
				break;
			yield return null;
		}

		currentlyTesting = false;

		// Starts loading only for a real room that was joined. AI entries load through
		// remotestartserver instead.
		if (quickJoining)
			if (!AuthGameObject.isAIserver && PhotonNetwork.room != null)
				StartCoroutine(goloadworld(hostdata, murl, iswhirld));
	}

	/// <summary>
	/// Walks from the last slot down, swapping each with a random slot below it (Range excludes i),
	/// and returns the same array, shuffled in place.
	/// </summary>
	public virtual object[] RandomizeBuiltinArray(object[] arr)
	{
		for (int i = arr.Length - 1; i > 0; i--)
		{
			int r = UnityEngine.Random.Range(0, i);
			object tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
		return arr;
	}

	/// <summary>
	/// Tries entries in the browser's current sort order. Real rooms go first, then AI entries, and
	/// the search stops once a room exists or the player cancels.
	/// </summary>
	public virtual IEnumerator quickJoin(HostData[] hd)
	{
		joinCount = 0;
		quickJoining = true;

		// This local list shadows the static ailist and holds AI host entries, not names.
		UnityScript.Lang.Array ailist = new UnityScript.Lang.Array();
		foreach (HostData host in hd)
		{
			while (currentlyTesting)
				yield return null;
			if (PhotonNetwork.room != null || !quickJoining)
			{
				StartCoroutine(fadeOutJoinMode());
				break;
			}

			if (!host.gameType.Contains("AI"))
			{
				//Join the server if !nextGameJoinBot or player is in a tutorial
				if (!AuthGameObject.nextGameJoinBot || AuthGameObject.showTutorial)
					if (host.connectedPlayers < host.playerLimit)
					{
						// The full check here uses the raw player count, without the bot markers
						// added in the list display.
						joinCount++;
						StartCoroutine(connectTest(host));
					}
			}
			else
				ailist.Add(host);
		}

		// The bots-first flag lasts for a single Quick Play, unless the player is in the tutorial.
		if (AuthGameObject.nextGameJoinBot && !AuthGameObject.showTutorial)
			AuthGameObject.nextGameJoinBot = false;

		foreach (HostData host in ailist)
		{
			while (currentlyTesting)
				yield return null;
			if (PhotonNetwork.room != null || !quickJoining)
			{
				break;
			}

			joinCount++;
			StartCoroutine(connectTest(host));
		}

		quickJoining = false;
	}

	/// <summary>
	/// The attemptToReconnect flag keeps at most one tryToReconnect loop running, however many
	/// callbacks fire.
	/// </summary>
	public virtual void OnDisconnectedFromPhoton()
	{
		if (!attemptToReconnect)
		{
			Debug.Log("We got disconnected from Photon! Trying to reconnect...");
			attemptToReconnect = true;
			StartCoroutine(tryToReconnect());
		}
	}

	/// <summary>
	/// Repeats disconnect, a 3-second pause, connect and an 8-second wait until the state leaves
	/// the disconnected group.
	/// </summary>
	public virtual IEnumerator tryToReconnect()
	{
		while (PhotonNetwork.connectionStateDetailed == PeerState.Disconnected || PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated ||
		       PhotonNetwork.connectionStateDetailed == PeerState.Uninitialized)
		{
			PhotonNetwork.Disconnect();
			yield return new WaitForSeconds(3);
			Debug.Log("Trying to re-connect using settings: " + PreloaderExplosion.versionNumber);
			PhotonNetwork.ConnectUsingSettings(PreloaderExplosion.versionNumber);
			yield return new WaitForSeconds(8);
		}

		Debug.Log("Successfully reconnected!");
		attemptToReconnect = false;
	}

	public virtual void Update()
	{
		if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated ||
		    PhotonNetwork.connectionStateDetailed == PeerState.Uninitialized ||
		    PhotonNetwork.connectionStateDetailed == PeerState.Disconnected)
		{
			if (!attemptToReconnect)
			{
				Debug.Log("We were found to be disconnected, trying to reconnect...");
				attemptToReconnect = true;
				StartCoroutine(tryToReconnect());
			}
		}

		if (peerstateDebug > 0)
			peerstateDebug -= Time.deltaTime;
		else
		{
			peerstateDebug = 5;
			Debug.Log("DebugMessage5Seconds ::: Our PhotonConnectionState is: " + PhotonNetwork.connectionStateDetailed.ToString() +
			          " and our room name is: " + (PhotonNetwork.room == null ? "notInARoom" : PhotonNetwork.room.name));
		}

		// If the camera leaves state 2 while the overlay is fully shown, the overlay fades out.
		if (AdjustCamDistance.camstate != 2 && joinAlpha >= 1)
			StartCoroutine(fadeOutJoinMode());

		if (!Screen.showCursor)
			Screen.showCursor = true;
		// The tooltip fades at 4 per second toward the flag OnGUI sets, so each fade takes a
		// quarter second.
		if (fadetool)
			toolalpha = Mathf.Min(1f, toolalpha + 4f * Time.deltaTime);
		else
			toolalpha = Mathf.Max(0, toolalpha - 4f * Time.deltaTime);
		// Once 5 seconds pass, or when no hosting is pending, this resets the timer and clears
		// continuehost and starthosttimer.
		if (!(hosttimer <= 0) && starthosttimer)
			hosttimer -= Time.deltaTime;
		else
		{
			hosttimer = 5;
			continuehost = false;
			starthosttimer = false;
		}
	}

	public virtual void OnFailedToConnectToPhoton()
	{
		Debug.Log("Failed to connect to Photon! Trying to reconnect...");
		if (!attemptToReconnect)
		{
			attemptToReconnect = true;
			StartCoroutine(tryToReconnect());
		}
	}

	public virtual void OnCreatedRoom()
	{
		// Lets a waiting remotestartserver or connectToTutorial go on to load the world.
		continuehost = true;
	}

	public virtual void Main()
	{
		// Creates an empty table in hostHashtable.
		hostHashtable = new Hashtable();
	}
}
