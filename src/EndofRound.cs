using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

public class EndofRound : Photon.MonoBehaviour {
	public GUIStyle mainskin;
	public GUIStyle txtstyle;
	public GUIStyle titletxt;
	public GUIStyle playertxt;
	public GUIStyle buttonstyle;
	public GUIStyle goldlabel;
	public Color redcolor;
	public Color bluecolor;
	public Color nocolor;
	public Texture redback;
	public Texture blueback;
	public Texture noback;
	bool readytog =  false;
	/// <summary>
	/// Seconds until the next round. Only the master counts it down; other clients get it through
	/// updatetime. fadeOut puts it back to 15, and updatetime treats a received 15 as a signal to
	/// close the window.
	/// </summary>
	float nxtround =  15;
	public SpawningScript src;
	public AuthGameObject authgameobj;
	public InGameScores igs;
	public LoginWindow lwindow;
	public HealthBar hbar;
	public AmmoDisplay ammocounter;
	public RefreshMasterServer refresh;
	public FadeSceneTransition fadestrans;
	public MasterServerScript mserver;
	public PreloaderExplosion pex;
	public AudioController acon;
	public GameObject spawnobj;
	public GameObject igsobj;
	public KongregateAPI kongapi;
	public GUITexture effect;
	bool resetonce =  false;
	/// <summary>
	/// Red (or free-for-all) usernames ranked by kills, written by the ranking coroutines. "--"
	/// marks an empty slot. There are ten slots so the free-for-all board fits.
	/// </summary>
	Array redusr1 =  new Array("--","--","--","--","--","--","--","--","--","--");
	/// <summary>
	/// Blue usernames ranked by kills; five slots, "--" when empty.
	/// </summary>
	Array blueusr1 =  new Array("--","--","--","--","--");
	/// <summary>
	/// Each r/b array is one displayed row holding username, kills and deaths as strings. "--" in
	/// all three fields means no player.
	/// </summary>
	Array r1 =  new Array("--","--","--");
	Array r2 =  new Array("--","--","--");
	Array r3 =  new Array("--","--","--");
	Array r4 =  new Array("--","--","--");
	Array r5 =  new Array("--","--","--");
	Array r6 =  new Array("--","--","--");
	Array r7 =  new Array("--","--","--");
	Array r8 =  new Array("--","--","--");
	Array r9 =  new Array("--","--","--");
	Array r10 =  new Array("--","--","--");
	Array b1 =  new Array("--","--","--");
	Array b2 =  new Array("--","--","--");
	Array b3 =  new Array("--","--","--");
	Array b4 =  new Array("--","--","--");
	Array b5 =  new Array("--","--","--");
	/// <summary>
	/// Opacity of the end-of-round overlay and board, 0 to 1, driven by fadein and fadeOut.
	/// everyoneCloseWin only resets a round while it is nonzero.
	/// </summary>
	float alpha =  0;
	[NonSerialized]
	public static float alphastat;
	/// <summary>
	/// Opacity of the Tab board. Update only starts a fade-in at exactly 0 and a fade-out at
	/// exactly 1, so Tab presses during a fade are ignored.
	/// </summary>
	float alphatab =  0;
	/// <summary>
	/// True while the end-of-round board is up. It switches Update between countdown and Tab
	/// handling, and OnGUI between the two boards.
	/// </summary>
	bool GUIActive;
	int numbofrounds =  0;
	[NonSerialized]
	public static bool resetflags =  false;
	/// <summary>
	/// Lets fadein send its chat hint once per end-of-round; fadeOut clears it.
	/// </summary>
	bool sayonce =  false;
	int goldEarned =  0;
	public CalculateHealth chealth;
	public GUIStyle smallboxstyle;
	public Texture goldicon;
	/// <summary>
	/// Numeric form of CalculateHealth.goldearned, refreshed each Update.
	/// </summary>
	int goldearned;
	/// <summary>
	/// Limits the achievement and win-bonus block in fadein to once per round; fadeOut clears it.
	/// </summary>
	bool goldsetter;
	/// <summary>
	/// Base of the key request URL. Query pairs are appended directly after its trailing "?".
	/// </summary>
	string keyGen =  "http://203.0.113.10/serverKeyGen.php?";
	string storeInterface =  "http://203.0.113.10/storeInterface.php?";
	public DontDestroyOnLoad ddol;
	/// <summary>
	/// Stops the master from sending everyoneCloseWin again on every frame while nxtround stays at
	/// or below zero; fadein clears it.
	/// </summary>
	bool sendonce;
	/// <summary>
	/// True while the Tab board is open or opening. upr1 and upb1 skip the "gotTop" notice while it
	/// is set, so only the end-of-round ranking triggers it.
	/// </summary>
	bool istabbing;
	/// <summary>
	/// Last whole second the master sent through updatetime, so each second goes out once.
	/// </summary>
	int lastround;
	/// <summary>
	/// Credits already handed to sendCredits this round. Update only sends the amount above this;
	/// sendCredits lowers it again after a failed send.
	/// </summary>
	int lastGoldEarned;
	/// <summary>
	/// Copy taken in fadein before goldearned is reset to "a", so the gold box keeps showing this
	/// round's total.
	/// </summary>
	string goldEarnedThisRound =  String.Empty;
	/// <summary>
	/// Static fields outlive any single instance, so both shared flags are cleared when this
	/// component wakes.
	/// </summary>
	virtual public void  Awake (){
		resetflags = false;
		alphastat = 0.0f;
	}
	/// <summary>
	/// Turns the letter-coded CalculateHealth.goldearned into digits: a through j become 0 through
	/// 9, and any other character is dropped. For example "cfa" gives "250", the reset value "a"
	/// gives "0", and an empty string gives an empty string.
	/// </summary>
	virtual public string  returnGoldEarned (){
		string bits;
		bits = CalculateHealth.goldearned;
		string newBits;
		newBits = String.Empty;
		int i;
		for( i = 0; i < bits.Length; i++) {
			if (bits.Substring(i, 1) == "a") newBits += "0";
			if (bits.Substring(i, 1) == "b") newBits += "1";
			if (bits.Substring(i, 1) == "c") newBits += "2";
			if (bits.Substring(i, 1) == "d") newBits += "3";
			if (bits.Substring(i, 1) == "e") newBits += "4";
			if (bits.Substring(i, 1) == "f") newBits += "5";
			if (bits.Substring(i, 1) == "g") newBits += "6";
			if (bits.Substring(i, 1) == "h") newBits += "7";
			if (bits.Substring(i, 1) == "i") newBits += "8";
			if (bits.Substring(i, 1) == "j") newBits += "9";
		}
		return newBits;
	}
	/// <summary>
	/// Applies the same letter-to-digit mapping to the first '#'-separated field of
	/// AuthGameObject.inventory[2], which holds the stored credit balance. For example "dfa#..."
	/// gives "350".
	/// </summary>
	virtual public string  returnGold (){
		string bits = AuthGameObject.inventory[2].Split("#"[0])[0];
		string newBits = String.Empty;
		int i;
		for( i = 0; i < bits.Length; i++) {
			if (bits.Substring(i, 1) == "a") newBits += "0";
			if (bits.Substring(i, 1) == "b") newBits += "1";
			if (bits.Substring(i, 1) == "c") newBits += "2";
			if (bits.Substring(i, 1) == "d") newBits += "3";
			if (bits.Substring(i, 1) == "e") newBits += "4";
			if (bits.Substring(i, 1) == "f") newBits += "5";
			if (bits.Substring(i, 1) == "g") newBits += "6";
			if (bits.Substring(i, 1) == "h") newBits += "7";
			if (bits.Substring(i, 1) == "i") newBits += "8";
			if (bits.Substring(i, 1) == "j") newBits += "9";
		}
		return newBits;
	}
	/// <summary>
	/// Reverse mapping of returnGold: each digit of the first '#' field becomes a through j, so
	/// "350" gives "dfa". newBits starts as null and C# concatenation treats null as empty, so the
	/// result is null only when the field has no digits.
	/// </summary>
	virtual public String  returnGoldEncrypted (){
		String[] bits = AuthGameObject.inventory[2].Split("#"[0]);
		String newBits = null;
		int i;
		for( i = 0; i < bits[0].Length; i++) {
			if (bits[0].Substring(i, 1) == "0") newBits += "a";
			if (bits[0].Substring(i, 1) == "1") newBits += "b";
			if (bits[0].Substring(i, 1) == "2") newBits += "c";
			if (bits[0].Substring(i, 1) == "3") newBits += "d";
			if (bits[0].Substring(i, 1) == "4") newBits += "e";
			if (bits[0].Substring(i, 1) == "5") newBits += "f";
			if (bits[0].Substring(i, 1) == "6") newBits += "g";
			if (bits[0].Substring(i, 1) == "7") newBits += "h";
			if (bits[0].Substring(i, 1) == "8") newBits += "i";
			if (bits[0].Substring(i, 1) == "9") newBits += "j";
		}
		return newBits;
	}
	/// <summary>
	/// Replies only to the calling client, passing this client's nxtround to its updatetime so that
	/// client can match the countdown.
	/// </summary>
	[RPC]
	virtual public void  fadeOutNetwork (PhotonMessageInfo info){
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("updatetime", info.sender, nxtround);
	}
	/// <summary>
	/// Shows the HealthBar result banner for three seconds. victory is true only when the local
	/// team2 matches the team with more points; equal points set tie instead.
	/// </summary>
	virtual public IEnumerator  hbarshow (){
		HealthBar.showendofround = true;
		HealthBar.victory = false;
		HealthBar.tie = false;
		if (InGameScores.redpoints > InGameScores.bluepoints) HealthBar.victory = SpawningScript.team2 == "red" ? true : false;
		if (InGameScores.redpoints < InGameScores.bluepoints) HealthBar.victory = SpawningScript.team2 == "blue" ? true : false;
		if (InGameScores.redpoints == InGameScores.bluepoints) {
			HealthBar.victory = false;
			HealthBar.tie = true;
		}
		yield return new WaitForSeconds(3.0f);
		HealthBar.showendofround = false;
	}
	/// <summary>
	/// Linear search of SpawningScript.netPlayers by the logged-in username. Returns null when the
	/// local player is not in the list.
	/// </summary>
	virtual public NetPlayer  returnLocalNetPlayer (){
		foreach (NetPlayer netP in SpawningScript.netPlayers) if (netP.username == AuthGameObject.username) return netP;
		return null;
	}
	/// <summary>
	/// Records one stat per load of this component: "totalhosted" on the master client,
	/// "totaljoined" on the others.
	/// </summary>
	virtual public void  Start (){
		AuthGameObject authObjScript = GameObject.Find("/AuthGameObject").GetComponent(typeof(AuthGameObject)) as AuthGameObject;
		if (PhotonNetwork.isMasterClient) authObjScript.StartCoroutine(authObjScript.sendStat("totalhosted", 1, 0)); else authObjScript.StartCoroutine(authObjScript.sendStat("totaljoined", 1, 0));
	}
	/// <summary>
	/// Entry point of the end-of-round view. It reports the local player's stats, sets the win
	/// flags, fades in the overlay, then resets the per-round credit counters.
	/// </summary>
	virtual public IEnumerator  fadein (){
		NetPlayer myNetPlayer = returnLocalNetPlayer();
		AuthGameObject authObjScript = GameObject.Find("/AuthGameObject").GetComponent(typeof(AuthGameObject)) as AuthGameObject;
		if (myNetPlayer != null) {
			// Kills per death, with deaths floored at 1 to avoid dividing by zero. For example, 6
			// kills and 0 deaths sends 6; 6 kills and 4 deaths sends 1.5.
			authObjScript.StartCoroutine(authObjScript.sendStat("avgkdr", myNetPlayer.kills / Mathf.Max(1.0f, myNetPlayer.deaths), 1));
			authObjScript.StartCoroutine(authObjScript.sendStat("avgxp", CalculateHealth.totalXPEarned, 1));
			authObjScript.StartCoroutine(authObjScript.sendStat("avgcredits", UnityBuiltins.parseInt(returnGoldEarned()), 1));
			authObjScript.StartCoroutine(authObjScript.sendStat("totalkills", myNetPlayer.kills, 0));
			authObjScript.StartCoroutine(authObjScript.sendStat("totaldeaths", myNetPlayer.deaths, 0));
			authObjScript.StartCoroutine(authObjScript.sendStat("totalrounds", 1, 0));
			authObjScript.StartCoroutine(authObjScript.sendStat("mostkills", myNetPlayer.kills, 2));
			authObjScript.StartCoroutine(authObjScript.sendStat("mostdeaths", myNetPlayer.deaths, 2));
			authObjScript.StartCoroutine(authObjScript.sendStat("mostcredits", UnityBuiltins.parseInt(returnGoldEarned()), 2));
			authObjScript.StartCoroutine(authObjScript.sendStat("mostxp", CalculateHealth.totalXPEarned, 2));
			// Cleared here so the next round's XP total starts at zero; this only runs when the
			// local player was found.
			CalculateHealth.totalXPEarned = 0;
		}
		// Unlike hbarshow, this check counts a tie as a win, because it uses >= and <=.
		if (PreloaderExplosion.psAPI) {
			if (InGameScores.redpoints >= InGameScores.bluepoints && SpawningScript.team2 == "red") PreloaderExplosion.wonGame = true;
			if (InGameScores.redpoints <= InGameScores.bluepoints && SpawningScript.team2 == "blue") PreloaderExplosion.wonGame = true;
		}
		StartCoroutine(hbarshow());
		effect.enabled = true;
		sendonce = false;
		setguiactive(true);
		// Only the master broadcasts this, so each client's chat gets the call once rather than
		// once per player.
		if (PhotonNetwork.isMasterClient) ((PhotonView)GameObject.Find("/GUI/Chat").GetComponent(typeof(PhotonView))).RPC("gotKill", PhotonTargets.All, false, String.Empty);
		istabbing = false;
		alphatab = 0;
		// Taken before goldearned is reset at the end of this method; afterwards returnGoldEarned
		// would give "0".
		goldEarnedThisRound = returnGoldEarned();
		Color fadeColor;
		// alpha rises by 4 per second, so the fade takes about a quarter second. The overlay tint
		// is capped at 0.55 of alpha, so at alpha 0.5 the tint is 0.275.
		while (alpha < 1.0f) {
			alpha += 4 * Time.deltaTime;
			fadeColor = effect.color;
			fadeColor.a = alpha * 0.55f;
			effect.color = fadeColor;
			yield return null;
		}
		// The last loop step can overshoot 1, so both alpha and the tint are set to their exact
		// end values.
		alpha = 1.0f;
		fadeColor = effect.color;
		fadeColor.a = 0.55f;
		effect.color = fadeColor;
		numbofrounds++;
		// On web player builds with PreloaderExplosion.isKong set, the rating request goes out;
		// otherwise the forum notice does. Either way it is sent once until fadeOut clears
		// sayonce.
		if (!sayonce) {
			sayonce = true;
			if (Application.isWebPlayer && PreloaderExplosion.isKong) spawnobj.SendMessage("sendmessagedel", "If you're enjoying Carbon Combat please consider rating it; a higher rating equals more players!");
			else 
			spawnobj.SendMessage("sendmessagedel", "Access exclusive content on the official forum! http://forum.example");
		}
		// Only for non-guest accounts with the shop enabled, and once per round because of
		// goldsetter.
		if (!AuthGameObject.username.Contains("guest_") && AuthGameObject.shop && !goldsetter) {
			goldsetter = true;
			goldearned = UnityBuiltins.parseInt(returnGoldEarned());
			if (goldearned >= 350) GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Getting Rich Quick");
			// A 30-credit bonus for a strict win by the local team; a tie or a loss sends nothing.
			if (InGameScores.redpoints > InGameScores.bluepoints && SpawningScript.team2 == "red") StartCoroutine(sendCredits(30));
			if (InGameScores.redpoints < InGameScores.bluepoints && SpawningScript.team2 == "blue") StartCoroutine(sendCredits(30));
		}
		// "a" decodes to "0". Zeroing lastGoldEarned as well means Update's next difference starts
		// from an empty round.
		CalculateHealth.goldearned = "a";
		lastGoldEarned = 0;
		CalculateHealth.bonus = 1;
	}
	/// <summary>
	/// Adds this round's decoded credits to the balance stored in inventory[2] and submits the new
	/// total. Credits are capped at a random value from 700 to 799, since the int Random.Range
	/// excludes its maximum. Field 5 of inventory[2] is replaced with LoginWindow.curday, and the
	/// entry needs at least seven '#' fields (indexes 0 to 6).
	/// </summary>
	virtual public IEnumerator  sendInCredits (){
		if (!AuthGameObject.username.Contains("guest_") && AuthGameObject.shop) {
			int goldearned = UnityBuiltins.parseInt(returnGoldEarned());
			int credcap = Random.Range(700, 800);
			if (goldearned > credcap) goldearned = credcap;
			if (goldearned > 0) {
				// Two writes are needed. The first stores the decimal sum so that
				// returnGoldEncrypted, which reads field 0, can convert it; the second replaces it
				// with the letter form. For example, a stored "cfa" (250) plus 100 becomes "350",
				// then "dfa".
				AuthGameObject.inventory[2] = (UnityBuiltins.parseInt(returnGold()) + goldearned).ToString() + "#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split("#"[0])[6];
				AuthGameObject.inventory[2] = returnGoldEncrypted() + "#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split("#"[0])[6];
				WWW getKey = new WWW(keyGen + "username=" + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
				yield return getKey;
				String escaped = WWW.EscapeURL("#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday);
				// changeto carries the new decimal total from returnGold, followed by the
				// URL-escaped remaining fields. The server key is a hash of the key fetched just
				// before it.
				WWW bitem = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=changevalue" + "&serverkey=" + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider) + "&field=tokens&changeto=" + (UnityBuiltins.parseInt(returnGold()) + 0).ToString() + escaped);
				yield return bitem;
				// Success needs no transport error and a response containing "updated". Otherwise
				// one retry follows with a fresh key, and nothing is shown if the retry also
				// fails.
				if (String.IsNullOrEmpty(bitem.error) && bitem.text.Contains("updated")) GameObject.Find("/GUI/Chat").SendMessage("OutsideSystemNoRPC", goldearned.ToString() + " credits were automatically added to your account.");
				else {
					getKey = new WWW(keyGen + "username=" + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
					yield return getKey;
					escaped = WWW.EscapeURL("#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday);
					bitem = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=changevalue" + "&serverkey=" + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider) + "&field=tokens&changeto=" + (UnityBuiltins.parseInt(returnGold()) + 0).ToString() + escaped);
					yield return bitem;
					if (String.IsNullOrEmpty(bitem.error) && bitem.text.Contains("updated")) GameObject.Find("/GUI/Chat").SendMessage("OutsideSystemNoRPC", goldearned.ToString() + " credits were automatically added to your account.");
				}
			}
		}
		CalculateHealth.goldearned = "a";
		CalculateHealth.bonus = 1;
	}
	virtual public void  setguiactive (bool t){
		GUIActive = t;
	}
	/// <summary>
	/// Ends the end-of-round view. alpha falls by 5 per second, about a fifth of a second.
	/// Afterwards it clears credits, the scoreboard and per-round flags, destroys spawned flags,
	/// and on an AI server the master respawns the AI players.
	/// </summary>
	virtual public IEnumerator  fadeOut (){
		Color fadeColor;
		while (alpha > 0) {
			alpha -= 5 * Time.deltaTime;
			fadeColor = effect.color;
			fadeColor.a = alpha * 0.55f;
			effect.color = fadeColor;
			yield return null;
		}
		alpha = 0.0f;
		CalculateHealth.goldearned = "a";
		lastGoldEarned = 0;
		CalculateHealth.bonus = 1;
		// Lets the chat leave its end-of-round mode before the board data is cleared.
		GameObject.Find("/GUI/Chat").SendMessage("endOfRoundExit");
		redusr1 = new Array("--","--","--","--","--","--","--","--","--","--");
		blueusr1 = new Array("--","--","--","--","--");
		r1 = new Array("--","--","--");
		r2 = new Array("--","--","--");
		r3 = new Array("--","--","--");
		r4 = new Array("--","--","--");
		r5 = new Array("--","--","--");
		r6 = new Array("--","--","--");
		r7 = new Array("--","--","--");
		r8 = new Array("--","--","--");
		r9 = new Array("--","--","--");
		r10 = new Array("--","--","--");
		b1 = new Array("--","--","--");
		b2 = new Array("--","--","--");
		b3 = new Array("--","--","--");
		b4 = new Array("--","--","--");
		b5 = new Array("--","--","--");
		HealthBar.isdead = false;
		AmmoDisplay.minecount = 10;
		goldsetter = false;
		fadeColor = effect.color;
		fadeColor.a = 0.0f;
		effect.color = fadeColor;
		effect.enabled = false;
		resetonce = false;
		// Back to the full 15 seconds; updatetime on a client receiving this value through
		// fadeOutNetwork closes that client's window.
		nxtround = 15f;
		GUIActive = false;
		sayonce = false;
		resetflags = true;
		// The yield keeps resetflags true for one whole frame, so every script that polls it in
		// Update sees it once.
		yield return null;
		resetflags = false;
		GameObject[] allObjects = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		// Matches the runtime names of spawned flag prefab instances. PhotonNetwork.Destroy
		// removes each one over the network, not just locally.
		for(int i = 0, c = allObjects.Length; i < c; i++) if (allObjects[i].name == "FlagPrefabBlue(Clone)" || allObjects[i].name == "FlagPrefabRed(Clone)") PhotonNetwork.Destroy(allObjects[i]);
		if (PhotonNetwork.isMasterClient && AuthGameObject.isAIserver) GameObject.Find("/Spawn Point").SendMessage("respawnAIs");
	}
	/// <summary>
	/// Position of the username in SpawningScript.netPlayers. An unknown name returns 0, the first
	/// player's index.
	/// </summary>
	virtual public int  usernameToIndex (String u){
		int i = 0;
		foreach (NetPlayer netP in SpawningScript.netPlayers) {
			if (netP.username == u) return i;
			i++;
		}
		return 0;
	}
	[RPC]
	virtual public IEnumerator  formatplayersRPC (PhotonMessageInfo info){
		if (PhotonNetwork.isMasterClient) {
			Array redarray = new Array();
			Array bluearray = new Array();
			int i;
			// Splits usernames by team; players whose team is neither "red" nor "blue" are left
			// out of both lists.
			for(i = 0; i < SpawningScript.netPlayers.length; i++) {
				NetPlayer usr = (NetPlayer)SpawningScript.netPlayers[i];
				if (usr.team == "red") redarray.Add(usr.username);
				if (usr.team == "blue") bluearray.Add(usr.username);
			}
			int highkill;
			String user = null;
			// Free-for-all modes (Freeplay, Deathmatch, Survival) fill ten red slots; other modes
			// fill five. Each pass picks the remaining player with the most kills, takes the first
			// one seen on a tie because of the strict >, and removes them. For example, kills A=3,
			// B=7, C=7 rank as B, C, A.
			for(i = 0; i < ((AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") ? 10 : 5); i++) {
				highkill = -1;
				foreach (String s in redarray) {
					if (((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills > highkill) {
						highkill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills;
						redusr1[i] = s;
						user = s;
					}
				}
				for(int j = 0; j < redarray.length; j++) if ((String)redarray[j] == user) redarray.RemoveAt(j);
			}
			user = String.Empty;
			for(i = 0; i < 5; i++) {
				highkill = -1;
				foreach (String s in bluearray) {
					if (((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills > highkill) {
						highkill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills;
						blueusr1[i] = s;
						user = s;
					}
				}
				for(int j = 0; j < bluearray.length; j++) if ((String)bluearray[j] == user) bluearray.RemoveAt(j);
			}
			int kill;
			float death;
			String nameex = null;
			String curuser = null;
			for(i = 0; i < ((AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") ? 10 : 5); i++) {
				curuser = (String)redusr1[i];
				if (curuser != "--") {
					kill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).kills;
					death = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).deaths + 0.0f;
				} else {
					// -100 is only placed here for empty slots; upr/upb ignore kills and deaths
					// when the name is "--".
					kill = -100;
					death = -100.0f;
				}
				nameex = (i + 1).ToString();
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("upr" + nameex, info.sender, curuser, kill, death);
				// One RPC per frame, so the rows arrive spread over several frames.
				yield return null;
			}
			yield return null;
			for(i = 0; i < 5; i++) {
				curuser = (String)blueusr1[i];
				if (curuser != "--") {
					kill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).kills;
					death = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).deaths + 0.0f;
				} else {
					kill = -100;
					death = -100;
				}
				nameex = (i + 1).ToString();
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("upb" + nameex, info.sender, curuser, kill, death);
				yield return null;
			}
		}
	}
	/// <summary>
	/// Same ranking as formatplayersRPC, used when the master opens its own Tab board. Since the
	/// master is the requester, it calls upr/upb directly instead of by RPC.
	/// </summary>
	virtual public IEnumerator  formatplayers4Server (){
		if (PhotonNetwork.isMasterClient) {
			Array redarray = new Array();
			Array bluearray = new Array();
			int i;
			for(i = 0; i < SpawningScript.netPlayers.length; i++) {
				NetPlayer usr = (NetPlayer)SpawningScript.netPlayers[i];
				if (usr.team == "red") redarray.Add(usr.username);
				if (usr.team == "blue") bluearray.Add(usr.username);
			}
			int highkill;
			String user = null;
			for(i = 0; i < ((AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") ? 10 : 5); i++) {
				highkill = -1;
				foreach (String s in redarray) {
					if (((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills > highkill) {
						highkill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills;
						redusr1[i] = s;
						user = s;
					}
				}
				for(int j = 0; j < redarray.length; j++) if ((String)redarray[j] == user) redarray.RemoveAt(j);
			}
			user = String.Empty;
			for(i = 0; i < 5; i++) {
				highkill = -1;
				foreach (String s in bluearray) {
					if (((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills > highkill) {
						highkill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills;
						blueusr1[i] = s;
						user = s;
					}
				}
				for(int j = 0; j < bluearray.length; j++) if ((String)bluearray[j] == user) bluearray.RemoveAt(j);
			}
			int kill;
			float death;
			String nameex = null;
			String curuser = null;
			for(i = 0; i < ((AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") ? 10 : 5); i++) {
				curuser = (String)redusr1[i];
				if (curuser != "--") {
					kill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).kills;
					death = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).deaths + 0.0f;
				} else {
					kill = -100;
					death = -100.0f;
				}
				nameex = (i + 1).ToString();
				if (nameex == "1") upr1(curuser, kill, death);
				if (nameex == "2") upr2(curuser, kill, death);
				if (nameex == "3") upr3(curuser, kill, death);
				if (nameex == "4") upr4(curuser, kill, death);
				if (nameex == "5") upr5(curuser, kill, death);
				// Slots 6 to 10 are only written in free-for-all modes, matching the ten-row board
				// OnGUI draws for them.
				if (AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") {
					if (nameex == "6") upr6(curuser, kill, death);
					if (nameex == "7") upr7(curuser, kill, death);
					if (nameex == "8") upr8(curuser, kill, death);
					if (nameex == "9") upr9(curuser, kill, death);
					if (nameex == "10") upr10(curuser, kill, death);
				}
				yield return null;
			}
			yield return null;
			for(i = 0; i < 5; i++) {
				curuser = (String)blueusr1[i];
				if (curuser != "--") {
					kill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).kills;
					death = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).deaths;
				} else {
					kill = -100;
					death = -100.0f;
				}
				nameex = (i + 1).ToString();
				if (nameex == "1") upb1(curuser, kill, death);
				if (nameex == "2") upb2(curuser, kill, death);
				if (nameex == "3") upb3(curuser, kill, death);
				if (nameex == "4") upb4(curuser, kill, death);
				if (nameex == "5") upb5(curuser, kill, death);
				yield return null;
			}
		}
	}
	/// <summary>
	/// Same ranking as formatplayersRPC, but the rows are sent to every client through
	/// PhotonTargets.All.
	/// </summary>
	virtual public IEnumerator  formatplayers (){
		if (PhotonNetwork.isMasterClient) {
			Array redarray = new Array();
			Array bluearray = new Array();
			int i;
			for(i = 0; i < SpawningScript.netPlayers.length; i++) {
				NetPlayer usr = (NetPlayer)SpawningScript.netPlayers[i];
				if (usr.team == "red") redarray.Add(usr.username);
				if (usr.team == "blue") bluearray.Add(usr.username);
			}
			int highkill;
			String user = null;
			for(i = 0; i < ((AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") ? 10 : 5); i++) {
				highkill = -1;
				foreach (String s in redarray) {
					if (((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills > highkill) {
						highkill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills;
						redusr1[i] = s;
						user = s;
					}
				}
				for(int j = 0; j < redarray.length; j++) if ((String)redarray[j] == user) redarray.RemoveAt(j);
			}
			user = String.Empty;
			for(i = 0; i < 5; i++) {
				highkill = -1;
				foreach (String s in bluearray) {
					if (((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills > highkill) {
						highkill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(s)]).kills;
						blueusr1[i] = s;
						user = s;
					}
				}
				for(int j = 0; j < bluearray.length; j++) if ((String)bluearray[j] == user) bluearray.RemoveAt(j);
			}
			int kill;
			float death;
			String nameex = null;
			String curuser = null;
			for(i = 0; i < ((AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") ? 10 : 5); i++) {
				curuser = (String)redusr1[i];
				if (curuser != "--") {
					kill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).kills;
					death = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).deaths + 0.0f;
				} else {
					kill = -100;
					death = -100.0f;
				}
				nameex = (i + 1).ToString();
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("upr" + nameex, PhotonTargets.All, curuser, kill, death);
				yield return null;
			}
			yield return null;
			for(i = 0; i < 5; i++) {
				curuser = (String)blueusr1[i];
				if (curuser != "--") {
					kill = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).kills;
					death = ((NetPlayer)SpawningScript.netPlayers[usernameToIndex(curuser)]).deaths + 0.0f;
				} else {
					kill = -100;
					death = -100;
				}
				nameex = (i + 1).ToString();
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("upb" + nameex, PhotonTargets.All, curuser, kill, death);
				yield return null;
			}
		}
	}
	[RPC]
	virtual public void  upr1 (String p,int k,float d){
		r1[0] = p;
		if (p != "--") {
			r1[1] = k.ToString();
			r1[2] = d.ToString();
		} else {
			r1[1] = "--";
			r1[2] = "--";
		}
		if (p == AuthGameObject.username && AuthGameObject.shop && !istabbing) GameObject.Find("/GUI/Chat").SendMessage("gotTop");
	}
	[RPC]
	virtual public void  upr2 (String p,int k,float d){
		r2[0] = p;
		if (p != "--") {
			r2[1] = k.ToString();
			r2[2] = d.ToString();
		} else {
			r2[1] = "--";
			r2[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr3 (String p,int k,float d){
		r3[0] = p;
		if (p != "--") {
			r3[1] = k.ToString();
			r3[2] = d.ToString();
		} else {
			r3[1] = "--";
			r3[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr4 (String p,int k,float d){
		r4[0] = p;
		if (p != "--") {
			r4[1] = k.ToString();
			r4[2] = d.ToString();
		} else {
			r4[1] = "--";
			r4[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr5 (String p,int k,float d){
		r5[0] = p;
		if (p != "--") {
			r5[1] = k.ToString();
			r5[2] = d.ToString();
		} else {
			r5[1] = "--";
			r5[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr6 (String p,int k,float d){
		r6[0] = p;
		if (p != "--") {
			r6[1] = k.ToString();
			r6[2] = d.ToString();
		} else {
			r6[1] = "--";
			r6[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr7 (String p,int k,float d){
		r7[0] = p;
		if (p != "--") {
			r7[1] = k.ToString();
			r7[2] = d.ToString();
		} else {
			r7[1] = "--";
			r7[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr8 (String p,int k,float d){
		r8[0] = p;
		if (p != "--") {
			r8[1] = k.ToString();
			r8[2] = d.ToString();
		} else {
			r8[1] = "--";
			r8[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr9 (String p,int k,float d){
		r9[0] = p;
		if (p != "--") {
			r9[1] = k.ToString();
			r9[2] = d.ToString();
		} else {
			r9[1] = "--";
			r9[2] = "--";
		}
	}
	[RPC]
	virtual public void  upr10 (String p,int k,float d){
		r10[0] = p;
		if (p != "--") {
			r10[1] = k.ToString();
			r10[2] = d.ToString();
		} else {
			r10[1] = "--";
			r10[2] = "--";
		}
	}
	[RPC]
	virtual public void  upb1 (String p,int k,float d){
		b1[0] = p;
		if (p != "--") {
			b1[1] = k.ToString();
			b1[2] = d.ToString();
		} else {
			b1[1] = "--";
			b1[2] = "--";
		}
		if (p == AuthGameObject.username && AuthGameObject.shop && !istabbing) GameObject.Find("/GUI/Chat").SendMessage("gotTop");
	}
	[RPC]
	virtual public void  upb2 (String p,int k,float d){
		b2[0] = p;
		if (p != "--") {
			b2[1] = k.ToString();
			b2[2] = d.ToString();
		} else {
			b2[1] = "--";
			b2[2] = "--";
		}
	}
	[RPC]
	virtual public void  upb3 (String p,int k,float d){
		b3[0] = p;
		if (p != "--") {
			b3[1] = k.ToString();
			b3[2] = d.ToString();
		} else {
			b3[1] = "--";
			b3[2] = "--";
		}
	}
	[RPC]
	virtual public void  upb4 (String p,int k,float d){
		b4[0] = p;
		if (p != "--") {
			b4[1] = k.ToString();
			b4[2] = d.ToString();
		} else {
			b4[1] = "--";
			b4[2] = "--";
		}
	}
	[RPC]
	virtual public void  upb5 (String p,int k,float d){
		b5[0] = p;
		if (p != "--") {
			b5[1] = k.ToString();
			b5[2] = d.ToString();
		} else {
			b5[1] = "--";
			b5[2] = "--";
		}
	}
	[RPC]
	virtual public void  updatetime (float f){
		nxtround = f;
		if (nxtround == 15) everyoneCloseWin();
	}
	/// <summary>
	/// Asks for a server key, then posts an "addcreds" request for amnt. After a failure it waits
	/// five seconds and tries once more. If both attempts fail, amnt is taken off lastGoldEarned so
	/// Update sees the gap and sends it again. On success the local balance in inventory[2] is
	/// raised through the same two-step write as sendInCredits.
	/// </summary>
	virtual public IEnumerator  sendCredits (int amnt){
		Debug.Log("Attempting to send " + amnt.ToString() + " credits to secure server...");
		WWW getKey = new WWW(keyGen + "username=" + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		yield return getKey;
		WWW bitem = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=addcreds" + "&serverkey=" + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider) + "&changeto=" + amnt.ToString());
		yield return bitem;
		if (!String.IsNullOrEmpty(bitem.error) || !bitem.text.Contains("updated")) {
			Debug.Log("Failed sending " + amnt.ToString() + " credits!");
			yield return new WaitForSeconds(5);
			getKey = new WWW(keyGen + "username=" + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
			yield return getKey;
			bitem = new WWW(storeInterface + "username=" + AuthGameObject.username + "&request=addcreds" + "&serverkey=" + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider) + "&changeto=" + amnt.ToString());
			yield return bitem;
			if (!String.IsNullOrEmpty(bitem.error) || !bitem.text.Contains("updated")) {
				Debug.Log("Complete and utter failure in sending " + amnt.ToString() + " credits.. will try again");
				// For example, Update raises lastGoldEarned from 120 to 150 and sends 30. If both
				// tries fail, lastGoldEarned drops back to 120, and the next frame that still has
				// 150 earned sends 30 again.
				lastGoldEarned -= amnt;
			} else {
				Debug.Log("Successfully sent " + amnt.ToString() + " credits!");
				AuthGameObject.inventory[2] = (UnityBuiltins.parseInt(returnGold()) + amnt).ToString() + "#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split("#"[0])[6];
				AuthGameObject.inventory[2] = returnGoldEncrypted() + "#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split("#"[0])[6];
			}
		} else {
			Debug.Log("Successfully sent " + amnt.ToString() + " credits!");
			AuthGameObject.inventory[2] = (UnityBuiltins.parseInt(returnGold()) + amnt).ToString() + "#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split("#"[0])[6];
			AuthGameObject.inventory[2] = returnGoldEncrypted() + "#" + AuthGameObject.inventory[2].Split("#"[0])[1] + "#" + AuthGameObject.inventory[2].Split("#"[0])[2] + "#" + AuthGameObject.inventory[2].Split("#"[0])[3] + "#" + AuthGameObject.inventory[2].Split("#"[0])[4] + "#" + LoginWindow.curday + "#" + AuthGameObject.inventory[2].Split("#"[0])[6];
		}
	}
	virtual public void  Update (){
		bool wantstoquit = true;
		goldearned = UnityBuiltins.parseInt(returnGoldEarned());
		// Per-round credit cap scaled by the time limit: a limit of 10 gives 700, 15 gives 1050,
		// and 5 gives 350.
		int goldcap = (int)Mathf.Round(700 * (AuthGameObject.timelimit / 10f));
		// Only the capped amount above what was already sent goes out. For example, 80 earned with
		// 50 sent starts a send of 30. lastGoldEarned then takes the uncapped total.
		if (Mathf.Min(goldearned, goldcap) > lastGoldEarned) {
			StartCoroutine(sendCredits(Mathf.Max(Mathf.Min(goldearned, goldcap) - lastGoldEarned, 0)));
			lastGoldEarned = goldearned;
		}
		alphastat = alpha;
		// wantstoquit is always true, so this only tests whether the end-of-round board is up.
		if (GUIActive == wantstoquit) {
			if (nxtround <= 0) {
				if (PhotonNetwork.isMasterClient && sendonce == false) {
					sendonce = true;
					((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("everyoneCloseWin", PhotonTargets.All);
				}
			} else {
				if (PhotonNetwork.isMasterClient) {
					nxtround -= Time.deltaTime;
					// Sends the countdown only when its rounded whole second changes, and never
					// the first rounded 15. So 14.6 sends nothing and 14.4 sends 14. Non-master
					// clients do not count down on their own.
					if (Mathf.Round(nxtround) != lastround && Mathf.Round(nxtround) != 15) {
						lastround = (int)Mathf.Round(nxtround);
						((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("updatetime", PhotonTargets.Others, Mathf.Round(nxtround));
					}
				}
			}
		} else {
			// The Tab board only opens for players with a team.
			if (Input.GetKeyDown(KeyCode.Tab) && SpawningScript.team2 != String.Empty) {
				if (alphatab == 0) StartCoroutine(fadeInNotEnd()); else if (alphatab == 1.0f) StartCoroutine(fadeOutNotEnd());
			}
		}
	}
	/// <summary>
	/// A client asks the master to rank players and send it the rows; the master ranks locally
	/// instead. The board then fades in by 4 per second.
	/// </summary>
	virtual public IEnumerator  fadeInNotEnd (){
		istabbing = true;
		if (!PhotonNetwork.isMasterClient) ((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("formatplayersRPC", PhotonTargets.MasterClient); else StartCoroutine(formatplayers4Server());
		while (alphatab < 1.0f) {
			alphatab += 4.0f * Time.deltaTime;
			yield return null;
		}
		alphatab = 1.0f;
	}
	/// <summary>
	/// Fades the Tab board out, then clears the ranked names and displayed rows so the next opening
	/// starts from "--".
	/// </summary>
	virtual public IEnumerator  fadeOutNotEnd (){
		while (alphatab > 0) {
			alphatab -= 4.0f * Time.deltaTime;
			yield return null;
		}
		alphatab = 0.0f;
		istabbing = false;
		redusr1 = new Array("--","--","--","--","--","--","--","--","--","--");
		blueusr1 = new Array("--","--","--","--","--");
		r1 = new Array("--","--","--");
		r2 = new Array("--","--","--");
		r3 = new Array("--","--","--");
		r4 = new Array("--","--","--");
		r5 = new Array("--","--","--");
		b1 = new Array("--","--","--");
		b2 = new Array("--","--","--");
		b3 = new Array("--","--","--");
		b4 = new Array("--","--","--");
		b5 = new Array("--","--","--");
	}
	[RPC]
	virtual public void  everyoneCloseWin (){
		nxtround = 0;
		if (!resetonce && alpha != 0) {
			resetonce = true;
			if (SpawningScript.playertransCar != null) SpawningScript.playertransCar.gameObject.SendMessage("roundsetter", true);
			igsobj.SendMessage("resetdelegate");
			if (SpawningScript.team2 != String.Empty) spawnobj.SendMessage("Respawn", 0.101f);
			if (PhotonNetwork.isMasterClient) ((PhotonView)spawnobj.GetComponent(typeof(PhotonView))).RPC("resetstats", PhotonTargets.All);
			StartCoroutine(fadeOut());
		}
	}
	/// <summary>
	/// Draws one of two boards. With GUIActive set, the end-of-round board is tinted by alpha;
	/// otherwise the Tab board is tinted by alphatab. Both use a 350x375 group centered on screen.
	/// </summary>
	virtual public void  OnGUI (){
		bool wantstoquit = true;
		int bypassostart = 0;
		Color tint;
		if (!AudioController.hideGUI) {
			if (GUIActive == wantstoquit) {
				//TOP SCORE BOX
				GUI.depth = -5;
				tint = GUI.color;
				tint.a = alpha;
				GUI.color = tint;
				if (alpha > 0
				) {
					int xPos = bypassostart;
					int bypos;
					bool bypass;
					String curuser;
					String kill;
					String death;
					//GOLD BOX
					if (!AuthGameObject.username.Contains("guest_") && AuthGameObject.shop) {
						xPos = 50;
						GUI.BeginGroup(new Rect(Screen.width / 2 - 175, Screen.height / 2 - 187 - 35, 350, 80));
						GUI.Box(new Rect(0, 0, 350, 80), "You earned " + goldEarnedThisRound + " credits this round!", smallboxstyle);
						GUI.Label(new Rect(0, 0, 350, 80), "You now have " + returnGold() + " credits.", goldlabel);
						GUI.DrawTexture(new Rect(20, 20, 53, 40), goldicon);
						GUI.EndGroup();
					}
					//SCORE BOX
					GUI.BeginGroup(new Rect(Screen.width / 2 - 175, Screen.height / 2 - 187 + xPos, 350, 375));
					GUI.Box(new Rect(0, 0, 350, 375), "Battle Summary", mainskin);
					GUI.Label(new Rect(12, 55, 350, 15), "Username\t\t\t\t\tKills\t\tDeaths\t\t\t", txtstyle);
					//FFA BOARD
					if (AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") {
						GUI.color = nocolor;
						tint = GUI.color;
						tint.a = alpha;
						GUI.color = tint;
						GUI.Label(new Rect(75, 35, 20, 20), "All Players", titletxt);
						GUI.color = Color.white;
						tint = GUI.color;
						tint.a = alpha;
						GUI.color = tint;
						bypos = 70;
						bypass = true;
						// The bypass toggle shades rows 1, 3, 5 and so on. Free-for-all rows are
						// 25 pixels apart starting at y 70 and read r1 through r10.
						for(int j = 0; j < 10; j++) {
							if (bypass == wantstoquit) {
								bypass = false;
								tint = GUI.color;
								tint.a = 0.7f * alpha;
								GUI.color = tint;
								GUI.DrawTexture(new Rect(6, bypos + 2, 338, 25), noback);
							} else bypass = true;
							tint = GUI.color;
							tint.a = alpha;
							GUI.color = tint;
							GUI.Label(new Rect(30, bypos, 325, 30), "#" + (j + 1).ToString(), playertxt);
							curuser = "--";
							kill = "--";
							death = "--";
							if (j == 0) {
								curuser = (String)r1[0];
								kill = (String)r1[1];
								death = (String)r1[2];
							}
							if (j == 1) {
								curuser = (String)r2[0];
								kill = (String)r2[1];
								death = (String)r2[2];
							}
							if (j == 2) {
								curuser = (String)r3[0];
								kill = (String)r3[1];
								death = (String)r3[2];
							}
							if (j == 3) {
								curuser = (String)r4[0];
								kill = (String)r4[1];
								death = (String)r4[2];
							}
							if (j == 4) {
								curuser = (String)r5[0];
								kill = (String)r5[1];
								death = (String)r5[2];
							}
							if (j == 5) {
								curuser = (String)r6[0];
								kill = (String)r6[1];
								death = (String)r6[2];
							}
							if (j == 6) {
								curuser = (String)r7[0];
								kill = (String)r7[1];
								death = (String)r7[2];
							}
							if (j == 7) {
								curuser = (String)r8[0];
								kill = (String)r8[1];
								death = (String)r8[2];
							}
							if (j == 8) {
								curuser = (String)r9[0];
								kill = (String)r9[1];
								death = (String)r9[2];
							}
							if (j == 9) {
								curuser = (String)r10[0];
								kill = (String)r10[1];
								death = (String)r10[2];
							}
							kill = kill.ToString();
							death = death.ToString();
							GUI.Label(new Rect(60, bypos, 325, 25), curuser, playertxt);
							GUI.Label(new Rect(188, bypos, 325, 25), kill, playertxt);
							GUI.Label(new Rect(240, bypos, 325, 25), death, playertxt);
							// The label is "Friend" or "Unfriend" depending on checkIfFriend, but
							// a click starts addFriend either way.
							if (curuser != "--") if (GUI.Button(new Rect(270, bypos + 2, 70, 21), !checkIfFriend(curuser) ? "Friend" : "Unfriend", buttonstyle)) StartCoroutine(addFriend(curuser));
							bypos += 25;
						}
					}
					//TDM BOARD
					if (AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival") {
						GUI.Label(new Rect(12, 205, 350, 15), "Username\t\t\t\t\tKills\t\tDeaths\t\t\t", txtstyle);
						GUI.color = redcolor;
						tint = GUI.color;
						tint.a = alpha;
						GUI.color = tint;
						GUI.Label(new Rect(75, 35, 20, 20), "Top Red Players", titletxt);
						GUI.color = bluecolor;
						tint = GUI.color;
						tint.a = alpha;
						GUI.color = tint;
						GUI.Label(new Rect(75, 185, 20, 20), "Top Blue Players", titletxt);
						GUI.color = Color.white;
						tint = GUI.color;
						tint.a = alpha;
						GUI.color = tint;
						bypos = 70;
						bypass = true;
						// The team board draws red rows r1 to r5 from y 70 and blue rows b1 to b5
						// from y 220, each 20 pixels apart.
						for(int k = 0; k < 5; k++) {
							if (bypass == wantstoquit) {
								bypass = false;
								tint = GUI.color;
								tint.a = 0.3f * alpha;
								GUI.color = tint;
								GUI.DrawTexture(new Rect(6, bypos + 2, 338, 20), redback);
							} else bypass = true;
							tint = GUI.color;
							tint.a = alpha;
							GUI.color = tint;
							GUI.Label(new Rect(30, bypos, 325, 25), "#" + (k + 1).ToString(), playertxt);
							curuser = "--";
							kill = "--";
							death = "--";
							if (k == 0) {
								curuser = (String)r1[0];
								kill = (String)r1[1];
								death = (String)r1[2];
							}
							if (k == 1) {
								curuser = (String)r2[0];
								kill = (String)r2[1];
								death = (String)r2[2];
							}
							if (k == 2) {
								curuser = (String)r3[0];
								kill = (String)r3[1];
								death = (String)r3[2];
							}
							if (k == 3) {
								curuser = (String)r4[0];
								kill = (String)r4[1];
								death = (String)r4[2];
							}
							if (k == 4) {
								curuser = (String)r5[0];
								kill = (String)r5[1];
								death = (String)r5[2];
							}
							kill = kill.ToString();
							death = death.ToString();
							GUI.Label(new Rect(60, bypos, 325, 25), curuser, playertxt);
							GUI.Label(new Rect(188, bypos, 325, 25), kill, playertxt);
							GUI.Label(new Rect(240, bypos, 325, 25), death, playertxt);
							if (curuser != "--") if (GUI.Button(new Rect(270, bypos + 2, 70, 21), !checkIfFriend(curuser) ? "Friend" : "Unfriend", buttonstyle)) StartCoroutine(addFriend(curuser));
							bypos += 20;
						}
						bypos = 220;
						bypass = true;
						for(int k = 0; k < 5; k++) {
							if (bypass == wantstoquit) {
								bypass = false;
								tint = GUI.color;
								tint.a = 0.3f * alpha;
								GUI.color = tint;
								GUI.DrawTexture(new Rect(6, bypos + 2, 338, 20), blueback);
							} else bypass = true;
							tint = GUI.color;
							tint.a = alpha;
							GUI.color = tint;
							GUI.Label(new Rect(30, bypos, 325, 25), "#" + (k + 1).ToString(), playertxt);
							curuser = "--";
							kill = "--";
							death = "--";
							if (k == 0) {
								curuser = (String)b1[0];
								kill = (String)b1[1];
								death = (String)b1[2];
							}
							if (k == 1) {
								curuser = (String)b2[0];
								kill = (String)b2[1];
								death = (String)b2[2];
							}
							if (k == 2) {
								curuser = (String)b3[0];
								kill = (String)b3[1];
								death = (String)b3[2];
							}
							if (k == 3) {
								curuser = (String)b4[0];
								kill = (String)b4[1];
								death = (String)b4[2];
							}
							if (k == 4) {
								curuser = (String)b5[0];
								kill = (String)b5[1];
								death = (String)b5[2];
							}
							kill = kill.ToString();
							death = death.ToString();
							GUI.Label(new Rect(60, bypos, 325, 25), curuser, playertxt);
							GUI.Label(new Rect(188, bypos, 325, 25), kill, playertxt);
							GUI.Label(new Rect(240, bypos, 325, 25), death, playertxt);
							if (curuser != "--") if (GUI.Button(new Rect(270, bypos + 2, 70, 21), !checkIfFriend(curuser) ? "Friend" : "Unfriend", buttonstyle)) StartCoroutine(addFriend(curuser));
							bypos += 20;
						}
					}
					//TIME AND INSTRUCTIONS
					if (GUIActive == wantstoquit) GUI.Label(new Rect(25, 340, 195, 15), "Starting next round in " + Mathf.Round(nxtround) + " second(s)", txtstyle);
					GUI.EndGroup();
				}
			} else {
				tint = GUI.color;
				tint.a = alphatab;
				GUI.color = tint;
				// The Tab board uses the same layout as the end-of-round board, but has no gold
				// box and is tinted by alphatab.
				if (alphatab > 0
				) {
					int _bypassostart = 0;
					int _bypos;
					bool _bypass;
					String _curuser;
					String _kill;
					String _death;
					GUI.BeginGroup(new Rect(Screen.width / 2 - 175, Screen.height / 2 - 187 + _bypassostart, 350, 375));
					GUI.Box(new Rect(0, 0, 350, 375), "Battle Summary", mainskin);
					GUI.Label(new Rect(12, 55, 350, 15), "Username\t\t\t\t\tKills\t\tDeaths\t\t\t", txtstyle);
					//FFA BOARD
					if (AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") {
						GUI.color = nocolor;
						tint = GUI.color;
						tint.a = alphatab;
						GUI.color = tint;
						GUI.Label(new Rect(75, 35, 20, 20), "All Players", titletxt);
						GUI.color = Color.white;
						tint = GUI.color;
						tint.a = alphatab;
						GUI.color = tint;
						_bypos = 70;
						_bypass = true;
						for(int _j = 0; _j < 10; _j++) {
							if (_bypass == wantstoquit) {
								_bypass = false;
								tint = GUI.color;
								tint.a = 0.7f * alphatab;
								GUI.color = tint;
								GUI.DrawTexture(new Rect(6, _bypos + 2, 338, 25), noback);
							} else _bypass = true;
							tint = GUI.color;
							tint.a = alphatab;
							GUI.color = tint;
							GUI.Label(new Rect(30, _bypos, 325, 30), "#" + (_j + 1).ToString(), playertxt);
							_curuser = "--";
							_kill = "--";
							_death = "--";
							if (_j == 0) {
								_curuser = (String)r1[0];
								_kill = (String)r1[1];
								_death = (String)r1[2];
							}
							if (_j == 1) {
								_curuser = (String)r2[0];
								_kill = (String)r2[1];
								_death = (String)r2[2];
							}
							if (_j == 2) {
								_curuser = (String)r3[0];
								_kill = (String)r3[1];
								_death = (String)r3[2];
							}
							if (_j == 3) {
								_curuser = (String)r4[0];
								_kill = (String)r4[1];
								_death = (String)r4[2];
							}
							if (_j == 4) {
								_curuser = (String)r5[0];
								_kill = (String)r5[1];
								_death = (String)r5[2];
							}
							if (_j == 5) {
								_curuser = (String)r6[0];
								_kill = (String)r6[1];
								_death = (String)r6[2];
							}
							if (_j == 6) {
								_curuser = (String)r7[0];
								_kill = (String)r7[1];
								_death = (String)r7[2];
							}
							if (_j == 7) {
								_curuser = (String)r8[0];
								_kill = (String)r8[1];
								_death = (String)r8[2];
							}
							if (_j == 8) {
								_curuser = (String)r9[0];
								_kill = (String)r9[1];
								_death = (String)r9[2];
							}
							if (_j == 9) {
								_curuser = (String)r10[0];
								_kill = (String)r10[1];
								_death = (String)r10[2];
							}
							_kill = _kill.ToString();
							_death = _death.ToString();
							GUI.Label(new Rect(60, _bypos, 325, 25), _curuser, playertxt);
							GUI.Label(new Rect(188, _bypos, 325, 25), _kill, playertxt);
							GUI.Label(new Rect(240, _bypos, 325, 25), _death, playertxt);
							if (_curuser != "--") if (GUI.Button(new Rect(270, _bypos + 2, 70, 21), !checkIfFriend(_curuser) ? "Friend" : "Unfriend", buttonstyle)) StartCoroutine(addFriend(_curuser));
							_bypos += 25;
						}
					}
					//TDM BOARD
					if (AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival") {
						GUI.Label(new Rect(12, 205, 350, 15), "Username\t\t\t\t\tKills\t\tDeaths\t\t\t", txtstyle);
						GUI.color = redcolor;
						tint = GUI.color;
						tint.a = alphatab;
						GUI.color = tint;
						GUI.Label(new Rect(75, 35, 20, 20), "Top Red Players", titletxt);
						GUI.color = bluecolor;
						tint = GUI.color;
						tint.a = alphatab;
						GUI.color = tint;
						GUI.Label(new Rect(75, 185, 20, 20), "Top Blue Players", titletxt);
						GUI.color = Color.white;
						tint = GUI.color;
						tint.a = alphatab;
						GUI.color = tint;
						_bypos = 70;
						_bypass = true;
						for(int _k = 0; _k < 5; _k++) {
							if (_bypass == wantstoquit) {
								_bypass = false;
								tint = GUI.color;
								tint.a = 0.3f * alphatab;
								GUI.color = tint;
								GUI.DrawTexture(new Rect(6, _bypos + 2, 338, 20), redback);
							} else _bypass = true;
							tint = GUI.color;
							tint.a = alphatab;
							GUI.color = tint;
							GUI.Label(new Rect(30, _bypos, 325, 25), "#" + (_k + 1).ToString(), playertxt);
							_curuser = "--";
							_kill = "--";
							_death = "--";
							if (_k == 0) {
								_curuser = (String)r1[0];
								_kill = (String)r1[1];
								_death = (String)r1[2];
							}
							if (_k == 1) {
								_curuser = (String)r2[0];
								_kill = (String)r2[1];
								_death = (String)r2[2];
							}
							if (_k == 2) {
								_curuser = (String)r3[0];
								_kill = (String)r3[1];
								_death = (String)r3[2];
							}
							if (_k == 3) {
								_curuser = (String)r4[0];
								_kill = (String)r4[1];
								_death = (String)r4[2];
							}
							if (_k == 4) {
								_curuser = (String)r5[0];
								_kill = (String)r5[1];
								_death = (String)r5[2];
							}
							_kill = _kill.ToString();
							_death = _death.ToString();
							GUI.Label(new Rect(60, _bypos, 325, 25), _curuser, playertxt);
							GUI.Label(new Rect(188, _bypos, 325, 25), _kill, playertxt);
							GUI.Label(new Rect(240, _bypos, 325, 25), _death, playertxt);
							if (_curuser != "--") if (GUI.Button(new Rect(270, _bypos + 2, 70, 21), !checkIfFriend(_curuser) ? "Friend" : "Unfriend", buttonstyle)) StartCoroutine(addFriend(_curuser));
							_bypos += 20;
						}
						_bypos = 220;
						_bypass = true;
						for(int _k = 0; _k < 5; _k++) {
							if (_bypass == wantstoquit) {
								_bypass = false;
								tint = GUI.color;
								tint.a = 0.3f * alphatab;
								GUI.color = tint;
								GUI.DrawTexture(new Rect(6, _bypos + 2, 338, 20), blueback);
							} else _bypass = true;
							tint = GUI.color;
							tint.a = alphatab;
							GUI.color = tint;
							GUI.Label(new Rect(30, _bypos, 325, 25), "#" + (_k + 1).ToString(), playertxt);
							_curuser = "--";
							_kill = "--";
							_death = "--";
							if (_k == 0) {
								_curuser = (String)b1[0];
								_kill = (String)b1[1];
								_death = (String)b1[2];
							}
							if (_k == 1) {
								_curuser = (String)b2[0];
								_kill = (String)b2[1];
								_death = (String)b2[2];
							}
							if (_k == 2) {
								_curuser = (String)b3[0];
								_kill = (String)b3[1];
								_death = (String)b3[2];
							}
							if (_k == 3) {
								_curuser = (String)b4[0];
								_kill = (String)b4[1];
								_death = (String)b4[2];
							}
							if (_k == 4) {
								_curuser = (String)b5[0];
								_kill = (String)b5[1];
								_death = (String)b5[2];
							}
							_kill = _kill.ToString();
							_death = _death.ToString();
							GUI.Label(new Rect(60, _bypos, 325, 25), _curuser, playertxt);
							GUI.Label(new Rect(188, _bypos, 325, 25), _kill, playertxt);
							GUI.Label(new Rect(240, _bypos, 325, 25), _death, playertxt);
							if (_curuser != "--") if (GUI.Button(new Rect(270, _bypos + 2, 70, 21), !checkIfFriend(_curuser) ? "Friend" : "Unfriend", buttonstyle)) StartCoroutine(addFriend(_curuser));
							_bypos += 20;
						}
					}
					//TIME AND INSTRUCTIONS
					if (GUIActive == wantstoquit) GUI.Label(new Rect(25, 340, 195, 15), "Starting next round in " + Mathf.Round(nxtround) + " second(s)", txtstyle); else GUI.Label(new Rect(25, 340, 195, 15), "\t  Press [tab] again to close this window.", txtstyle);
					GUI.EndGroup();
				}
			}
		}
	}
	/// <summary>
	/// Scans AuthGameObject.friendsArr and returns true if any entry has the given username.
	/// </summary>
	virtual public bool  checkIfFriend (String u){
		bool ago = false;
		foreach (Friend fh in AuthGameObject.friendsArr) if (fh.username == u) ago = true;
		return ago;
	}
	/// <summary>
	/// Sends an addFriend request with a random number from 0 to 99998 and a hash built from that
	/// number. On no transport error, adds the name to the local friends list without checking the
	/// response text.
	/// </summary>
	virtual public IEnumerator  addFriend (String u){
		gameObject.SendMessage("showStatus", "Friending...");
		int randomnumber = Random.Range(0, 99999);
		WWW friends = new WWW("http://203.0.113.10/rankingsManager.php?request=addFriend&key=" + Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber.ToString()) + "&random=" + randomnumber.ToString() + "&user=" + AuthGameObject.username + "&friend=" + u);
		yield return friends;
		if (String.IsNullOrEmpty(friends.error)) {
			Friend newF = new Friend(u, false);
			AuthGameObject.friendsArr.Add(newF);
		}
	}
}
