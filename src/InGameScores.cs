/*
 * Runs the round clock and team scores for games other than Freeplay. The master client sets the
 * clock from AuthGameObject.timelimit. Every 3 seconds it broadcasts red score, blue score,
 * seconds and minutes through updateAll, and it also sends them to each joining player. Every
 * client ticks its own copy once a second between syncs. reddeath and bluedeath credit the
 * opposing team on all clients by RPC. At 0:00 the end-of-round object is shown and the local car
 * is told the round stopped; reseteverything restarts it.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class InGameScores : Photon.MonoBehaviour {
public GUIStyle mainskin;
public GUIStyle mainskin2;
public GUIStyle counttxt;
public GUIStyle teamtxt;
public Color redcolor;
public Color bluecolor;
public Color timercolor;
public static int redpoints;
public static int bluepoints;
/// <summary>
/// Non-master clients keep these placeholder values until the master's first updateAll overwrites
/// them.
/// </summary>
private int timeleftsec = 99;
private int timeleftmin = 99;
private bool endtimer;
private int rednumber;
private int bluenumber;
public AuthGameObject authobj;
public RefreshMasterServer refresh;
public InitWorld iw;
public AudioController acon;
public GameObject endofround;
public SpawningScript src;
public HeadlesssDedServer headless;
public float timercounter = 1;
private float updatecounter = 3;
private bool sendonce;
/// <summary>
/// Set to true by reseteverything and cleared one frame later, so code that reads it during that
/// frame sees the reset.
/// </summary>
public static bool resethealthscript;

public void Awake() {
	if(AuthGameObject.gametype=="Freeplay") 
		this.enabled = false;
}

public void Start() {
	if(PhotonNetwork.isMasterClient) {
		timeleftmin = AuthGameObject.timelimit;
		timeleftsec = 0;
	}
	starttimer();
}

public void resetdelegate() {
	if(PhotonNetwork.isMasterClient)
		gameObject.GetComponent<PhotonView>().RPC("reseteverything", PhotonTargets.All, new object[] { AuthGameObject.timelimit });
}

[RPC]
public IEnumerator reseteverything(int t) {
	timeleftmin = t;
	timeleftsec = 0;
	rednumber = 0;
	bluenumber = 0;
	endtimer = false;
	timercounter = 1;
	if(SpawningScript.playertransCar)
		SpawningScript.playertransCar.gameObject.SendMessage("roundsetter", true);
	resethealthscript = true;
	yield return null;
	resethealthscript = false;
}

public void OnPhotonPlayerConnected(PhotonPlayer player) {
	gameObject.GetComponent<PhotonView>().RPC("updateAll", player, new object[] { rednumber, bluenumber, timeleftsec, timeleftmin });
}

/// <summary>
/// Advances the clock by one second. Example: 2:00 becomes 1:59 by borrowing a minute. At 0:00 the
/// round ends instead; sendonce stops the end-of-round messages from repeating until a later
/// decrement clears it.
/// </summary>
public void starttimer() {
	if(timeleftsec-1 < 0) {
		if(timeleftmin != 0) {
			timeleftsec = 59;
			timeleftmin -= 1;
		}
		else {
			if(!sendonce){
				sendonce = true;
				timeleftsec = 0;
				endtimer = true;
				endofround.SendMessage("setguiactive", true);
				endofround.SendMessage("formatplayers");
				endofround.SendMessage("fadein");
				if(SpawningScript.playertrans != null && SpawningScript.playertransCar != null)  
					SpawningScript.playertransCar.gameObject.SendMessage("roundsetter", false);
			}
		}
	}
	else {
		timeleftsec -= 1;
		sendonce = false;
	}
}

public void Update() {
	if(PhotonNetwork.isMasterClient) {
		if(updatecounter <= 0) {
			updatecounter = 3;
			if(AuthGameObject.whirldurl == "" || InitWorld.finaldone)
				gameObject.GetComponent<PhotonView>().RPC("updateAll", PhotonTargets.All, new object[] { rednumber, bluenumber, timeleftsec, timeleftmin });
		}
		else
			updatecounter -= Time.deltaTime;
	}
	if(timercounter <= 0){
		timercounter = 1;
		// The tick is skipped once the round has ended, and until RefreshMasterServer reports a
		// joined player.
		if((timeleftmin >= 0 && timeleftsec >= 0) && !endtimer && RefreshMasterServer.personjoined)
			starttimer();
	}
	else
		timercounter -= Time.deltaTime;

	// Mirrors the scores into statics each frame, so they can be read without this instance.
	redpoints = rednumber;
	bluepoints = bluenumber;
}

public void reddeath() {
	gameObject.GetComponent<PhotonView>().RPC("addblue", PhotonTargets.All, new object[0]);
}

public void bluedeath() {
	gameObject.GetComponent<PhotonView>().RPC("addred", PhotonTargets.All, new object[0]);
}

public void OnGUI() {
	if(!AudioController.hideGUI) {
		GUI.depth = -1;
		GUI.BeginGroup(new Rect(Screen.width/2-110,-5,220,60));
			// Deathmatch and Survival use the second box style and hide the team scores below.
			GUI.Box(new Rect(0,0,220,60),"",(AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") ? mainskin2 : mainskin);
			if(timeleftmin == 0)
				GUI.color = timercolor;
			string tempmin = timeleftmin.ToString();
			string tempsec = timeleftsec.ToString();
			// Pads single digits, so 5 minutes 7 seconds shows as 05:07.
			if(timeleftmin < 10)
				tempmin = "0"+timeleftmin;
			if(timeleftsec < 10)
				tempsec = "0"+timeleftsec;
			GUI.Label(new Rect(55,13,110,20),tempmin+":"+tempsec,counttxt);
			if(AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival") {
				GUI.color = redcolor;
				GUI.Label(new Rect(32,9,30,20), rednumber.ToString(), teamtxt);
				GUI.color = bluecolor;
				GUI.Label(new Rect(159,9,30,20), bluenumber.ToString(), teamtxt);
			}
		GUI.EndGroup();
	}
}

[RPC]
public void addred() {
	rednumber += 1;
}

[RPC]
public void addblue() {
	bluenumber += 1;
}

public void showEndOfRound() {
	endtimer = true;
	endofround.SendMessage("setguiactive", true);
	endofround.SendMessage("formatplayers");
	endofround.SendMessage("fadein");
	if(SpawningScript.playertransCar != null)  
		SpawningScript.playertransCar.gameObject.SendMessage("roundsetter", false);
}

[RPC]
public void updateAll(int rednum, int bluenum, int sec, int minvar) {
	rednumber = rednum;
	bluenumber = bluenum;
	timeleftsec = sec;
	// Clearing endtimer here means a sync from the master can restart a stopped clock.
	endtimer = false;
	timeleftmin = minvar;
}

}
