/*
 * Runs the lobby's player-rankings window and the lobby chat. For a non-guest, enableFunction
 * fetches the player's own points, rank and the total ranked count, sizes userarr to that count
 * with placeholder rows, and then loads the friends list. Later, fadein starts fetchRel and
 * fetchRankings, which fill rows by rank index. OnGUI draws the list only once userarr exists, and
 * pages in twelve more rows per "Load More". The chat part reacts to Photon room callbacks and
 * retries room creation or joining, while sendChat appends public or private lines to
 * messageArray.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class DisplayTopPlayers : Photon.MonoBehaviour {
	/// <summary>
	/// Each entry is "name|points", and index i holds rank i+1. It stays null for guests or after a
	/// failed fetch, so OnGUI draws nothing.
	/// </summary>
	private string[] userarr;
	public LoginWindow lwindow;
	public AuthGameObject authobj;
	public MasterServerScript mserver;
	private AdjustCamDistance adist;
	public GUIStyle loginstyle;
	public GUIStyle textstyle;
	public GUIStyle rankingstyle;
	public GUIStyle rankingstyle2;
	public GUIStyle buttonstyle;
	
	public GUISkin scrollstyle;
	
	public Vector2 scrollPosition = Vector2.zero;
	
	public GUIStyle tabButton;
	public GUIStyle titleText;
	public GUIStyle rankingstyleButton;
	
	public Texture greytex;
	/// <summary>
	/// Window opacity from 0 to 1, changed by fadein and fadeOut and applied through GUI.color.
	/// </summary>
	private float alpha;
	private int myrank;
	public DontDestroyOnLoad ddol;
	private bool trans;
	private bool startHoverKilling;
	private bool failed;
	
	private bool isexpanded;
	/// <summary>
	/// First rank index not yet requested by "Load More". It starts at 12 because fadein already
	/// requests indices 0 to 11.
	/// </summary>
	private int currentindex = 12;
	private int curin = 5;
	private int curin2 = 5;
	private int curin3 = 12;
	private int mypoints;
	
	public static UnityScript.Lang.Array topWorldsArr = new UnityScript.Lang.Array();
	public static UnityScript.Lang.Array topWorldsR = new UnityScript.Lang.Array();
	public static UnityScript.Lang.Array topWorldsURL = new UnityScript.Lang.Array();
	
	public static UnityScript.Lang.Array newWorldsArr = new UnityScript.Lang.Array();
	public static UnityScript.Lang.Array newWorldsURL = new UnityScript.Lang.Array();
	
	public static UnityScript.Lang.Array myWorldsArr = new UnityScript.Lang.Array();
	public static UnityScript.Lang.Array myWorldsURL = new UnityScript.Lang.Array();
	
	private int currentTab = 0;
	private bool showWorlds = false;
	private bool showMyWorlds = false;
	
	///////CHAT SYSTEM/////
	
	private string chatText = String.Empty;
	/// <summary>
	/// Chat log shown to the player. It starts with one welcome line, and sendChat appends to it.
	/// </summary>
	private UnityScript.Lang.Array messageArray = new UnityScript.Lang.Array("Welcome to the lobby chat! All messages are copy 'n pasteable for your convenience.");
	
	public GUIStyle chatTextStyle;
	public GUIStyle chatTextStyleAlt;
	
	private Vector2 scrollPos;
	private Vector2 scrollPos2;
	
	public static bool canChat = false;
	
	private bool isChatting = false;
	
	public GUIStyle sideBarStyle;
	public GUIStyle buttonStyle;
	
	public static int myrankStat;
	public static int mypointsStat;
	/// <summary>
	/// Set true by enableFunction on success or for guests. It stays false when the rank request
	/// fails.
	/// </summary>
	public static bool fetchedRankings;
	
	public HeadlesssDedServer headless;

	/// <summary>
	/// Static fields outlive this instance across scene loads, so they are reset here before any
	/// new fetch.
	/// </summary>
	public void Awake () {
		fetchedRankings = false;
		myrankStat = 0;
		mypointsStat = 0;
	}
	
	public IEnumerator enableFunction () {
	
	// Declared outside the branch so the friends request reuses the same random number and hash as
	// the rank request.
	int randomnumber = 0;
		if (!AuthGameObject.username.Contains("guest_")) {
			randomnumber = UnityEngine.Random.Range(0,99999);
			// The key parameter is Md5Sum.chq over hitcollider plus the random number, and the
			// same number is also sent as random.
			WWW rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=returnMyRank&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&random="+randomnumber.ToString()+"&user="+AuthGameObject.username);
			yield return rankings;
 			if (String.IsNullOrEmpty(rankings.error)) {
 				// Field 1 is points, field 2 is the zero-based rank and field 3 is the total
 				// ranked count; field 0 is not read. For example, "x|250|4|30" gives 30 rows,
 				// myrank 5 and the player's own name in slot 4.
 				string[] returnArr = rankings.text.Split('|');
 				userarr = new string[int.Parse(returnArr[3])];
 				for (int i = 0; i < userarr.Length; i++) {
 					userarr[i]="Loading...|--";
 				}
 				myrank = int.Parse(returnArr[2])+1;
 				DisplayTopPlayers.myrankStat = myrank;
 				mypoints = int.Parse(returnArr[1]);
 				DisplayTopPlayers.mypointsStat = mypoints;
 				// Fills the player's own row at once, so it shows before any paging request
 				// returns.
 				userarr[myrank-1] = AuthGameObject.username+"|"+mypoints.ToString();
 				// Only in the web player, the points are submitted as a stat through the scene
 				// object found by name.
 				if (Application.isWebPlayer && !AuthGameObject.username.Contains("guest_")) {
					GameObject kongobj = GameObject.Find("KongregateAPI");
					kongobj.GetComponent<KongregateAPI>().SubmitStat("Player Rankings", mypoints);
 				}
 				fetchedRankings = true;
 			} else {
 				// On a request error only failed is set, and fetchedRankings stays false.
 				failed = true;
 			}
 		} else {
 			fetchedRankings = true;
 			failed = false;
 		}
 		if (!AuthGameObject.username.Contains("guest_")) {
 			WWW friends = new WWW("http://203.0.113.10/rankingsManager.php?request=returnFriends&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&random="+randomnumber.ToString()+"&user="+AuthGameObject.username);
 			yield return friends;
 			UnityScript.Lang.Array tempArr = new UnityScript.Lang.Array();
 			Debug.Log(friends.text);
 			// The reply is a comma list of names, each wrapped as a Friend with a false flag. An
 			// error or empty reply still replaces friendsArr, with an empty array.
 			if (String.IsNullOrEmpty(friends.error) && friends.text != String.Empty) {
 				foreach (string x in friends.text.Split(',')) {
 					Friend newFObj = new Friend(x, false);
 					tempArr.Add(newFObj);
 				}
 			}
 			AuthGameObject.friendsArr = tempArr;
 		}
	}
	
	/// <summary>
	/// Expects "name,url|name,url" records and URL-unescapes the names. The lists are cleared only
	/// when the reply contains "|", so a failed or empty reply keeps the previous lists. Records
	/// without a comma are skipped.
	/// </summary>
	public IEnumerator loadMyWorlds (string u) {
 		WWW worlds = new WWW("http://203.0.113.10/listWorlds.php?search="+u);
 		yield return worlds;
 		if (String.IsNullOrEmpty(worlds.error) && worlds.text.Contains("|")) {
 			showMyWorlds = true;
 			myWorldsArr.Clear();
 			myWorldsURL.Clear();
 			foreach (string x in worlds.text.Split('|')) {
 				if (x.Contains(",")) {
 					myWorldsArr.Add(WWW.UnEscapeURL(x.Split(',')[0]));
 					myWorldsURL.Add(x.Split(',')[1]);
 				}
			}
 		}
	}
	
	/// <summary>
	/// Fills the rows around the player's own rank, using the same "name|points|index" records. It
	/// relies on enableFunction having already allocated userarr.
	/// </summary>
	public IEnumerator fetchRel () {
		if (!AuthGameObject.username.Contains("guest_")) {
			int randomnumber = UnityEngine.Random.Range(0,99999);
			WWW rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=returnMyRankRel&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&random="+randomnumber.ToString()+"&user="+AuthGameObject.username);
			yield return rankings;
 			if (String.IsNullOrEmpty(rankings.error)) {
 				string[] splitStr = rankings.text.Split(',');
 				foreach (string i in splitStr) {
 					string[] subsplit = i.Split('|');
 					Debug.Log(i);
 					userarr[int.Parse(subsplit[2])] = subsplit[0]+"|"+subsplit[1];
 				}
 			}
 		}
	}
	
	/// <summary>
	/// Builds the inclusive comma list of rank indices from start to stop. For example, (0,11)
	/// gives "0,1,...,11", which is twelve rows. Each returned "name|points|index" record is
	/// written to userarr[index].
	/// </summary>
	public IEnumerator fetchRankings (int start, int stop) {
		int randomnumber = UnityEngine.Random.Range(0,99999);
		string users = start.ToString();
		for (int i = start+1; i<stop+1; i++) {
			users = users+","+i.ToString();
		}
		WWW rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=returnUsersFromRank&key="+Md5Sum.chq(global::DontDestroyOnLoad.hitcollider+randomnumber.ToString())+"&random="+randomnumber.ToString()+"&user="+users);
			yield return rankings;
 			if (String.IsNullOrEmpty(rankings.error)) {
 				string[] splitStr = rankings.text.Split(',');
 				foreach (string i in splitStr) {
 					string[] subsplit = i.Split('|');
 					userarr[int.Parse(subsplit[2])] = subsplit[0]+"|"+subsplit[1];
 				}
 			}
	}
	
	/// <summary>
	/// Both fetches run alongside the fade. Alpha rises by 4 per second, so a fade from 0 takes
	/// about a quarter second.
	/// </summary>
	public IEnumerator fadein() {
	StartCoroutine(fetchRel());
	StartCoroutine(fetchRankings(0,11));
	while (alpha < 1) {
				alpha = Mathf.Min(1, alpha + 4 * Time.deltaTime);
		yield return null;
	}
	}
	
	public IEnumerator fadeOut() {
		while (alpha > 0) {
				alpha = Mathf.Max(0, alpha - 4 * Time.deltaTime);
			yield return null;
		}
		// The window is hidden only after the fade reaches 0, so OnGUI keeps drawing it while it
		// fades.
		AdjustCamDistance.showRankWindow = false;
	}
	
	public void OnGUI () {
		if (AdjustCamDistance.showRankWindow && userarr != null) {
			GUI.color = new Color(1, 1, 1, alpha);
			GUI.depth = -1;
			GUI.skin = scrollstyle;
			// A 400 by 440 group centred on the screen; all rects below are relative to it.
			GUI.BeginGroup(new Rect(Screen.width/2-200, Screen.height/2-220, 400, 440));
			GUI.Box(new Rect(0, 0, 400, 440), "Player Rankings", loginstyle);
			GUI.Label(new Rect(20, 30, 360, 20), "Your rank: #"+myrank+" with "+mypoints+" points", textstyle);
			// Content height allows 22 pixels per row: a 20-pixel button plus a 2-pixel gap.
			scrollPosition = GUI.BeginScrollView(new Rect(20, 55, 360, 330), scrollPosition, new Rect(0, 0, 340, userarr.Length*22));
			for (int i = 0; i < userarr.Length; i++) {
				// The player's own row uses rankingstyle2; myrank is one-based, hence the -1.
				if (GUI.Button(new Rect(0, i*22, 340, 20), "#"+(i+1)+" "+userarr[i].Replace("|", " - "), i == myrank-1 ? rankingstyle2 : rankingstyleButton)) {
					Camera.main.SendMessage("openProfileTab");		//a row opens that player's profile
					Camera.main.SendMessage("fetchProfileData", userarr[i].Split('|')[0]);
					StartCoroutine(fadeOut());
				}
			}
			GUI.EndScrollView();
			// Requests up to twelve more indices, capped at the last one. With 30 players and
			// currentindex 24, it fetches 24 to 29, then currentindex becomes 36 and the button
			// disappears.
			if (currentindex < userarr.Length && GUI.Button(new Rect(20, 395, 170, 30), "Load More", buttonstyle)) {
				StartCoroutine(fetchRankings(currentindex, Mathf.Min(currentindex+11, userarr.Length-1)));
				currentindex += 12;
			}
			if (GUI.Button(new Rect(210, 395, 170, 30), "Close", buttonstyle))
				StartCoroutine(fadeOut());
			GUI.EndGroup();
		}
	}
	
	//////CHAT SYSTEM//////
	
	public void OnJoinedRoom () {
		// Chat is allowed only once a room has been joined or created.
		canChat = true;
	}
	
	public void OnCreatedRoom () {
		canChat = true;
	}
	
	/// <summary>
	/// After 2 seconds, a failed join falls back to creating the room, while a failed create falls
	/// back to joining it, so the two handlers alternate until one succeeds.
	/// </summary>
	public IEnumerator OnPhotonJoinRoomFailed () {
		Debug.Log("FAILED TO JOIN CHAT!");
		canChat = false;
		yield return new WaitForSeconds(2);
		// Skipped if another join is already in progress or a room is already held.
		if (PhotonNetwork.connectionStateDetailed != PeerState.Joining && PhotonNetwork.room == null) {
			PhotonNetwork.CreateRoom("chatRoom2", true, true, 100);
		}
	}
	
	public IEnumerator OnPhotonCreateRoomFailed () {
		Debug.Log("FAILED TO CREATE CHAT!");
		canChat = false;
		yield return new WaitForSeconds(2);
		if (PhotonNetwork.connectionStateDetailed != PeerState.Joining && PhotonNetwork.room == null) {
			PhotonNetwork.JoinRoom("chatRoom2");
		}
	}

	/// <summary>
	/// The leading space and pipe mark the next message as private. sendChat reads the text before
	/// "|" as the message and the text after it as the recipient.
	/// </summary>
	public void setPM (string n) {
	
		chatText = " |"+n;
	
	}

	[RPC]
	public IEnumerator sendChat (string message, string user, PhotonMessageInfo info) {
		
		// When a sender is known, the Photon player name replaces the name passed in the call.
		if (info.sender != null) {
			user = info.sender.name;
		}
		// A fixed list of names gets a "[mod] " prefix; the comparison is case-sensitive.
		if (user == "ModUserOne" || user == "moduser_two" || user == "moduser_three" || user == "ModUserFour" || user == "ModUserFive" || user == "Moduser_two") {
			user = "[mod] " + user;
		}
		
		bool isPM = false;
		bool userOnline = false;
		
		// Any pipe makes the message private. The recipient counts as online only if a player in
		// playerList has exactly that name.
		if (message.Contains("|")) {
			isPM = true;
			foreach (PhotonPlayer a in PhotonNetwork.playerList) {
				if (a.name == message.Split('|')[1].Replace("|",String.Empty)) {
					userOnline = true;
				}
			}
		}
		
		if (!isPM) {
			messageArray.Add(user + ": " + message);
			yield return null;
			// Set after a one-frame yield so the chat view jumps to the newly added line.
			scrollPos.y = 1000000;
		} else {
			if (userOnline) {
				// A private line is shown only on the recipient's client and on the sender's own
				// client.
				if (AuthGameObject.username == message.Split('|')[1].Replace("|",String.Empty) || object.Equals(info.sender, PhotonNetwork.player)) {
					messageArray.Add("(private) "+user + ": " + message.Split('|')[0].Replace("|",String.Empty));
					yield return null;
					scrollPos.y = 1000000;
				}
			} else {
				// If the recipient is offline, only the sender sees the notice.
				if (object.Equals(info.sender, PhotonNetwork.player)) {
				messageArray.Add("[User is not online]");
				yield return null;
				scrollPos.y = 1000000;
				}
			}
		}
	}
}
