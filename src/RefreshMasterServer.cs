/*
 * Keeps lobby state for a Photon room. Every client broadcasts its XP on Start, and each client
 * averages the values it receives per sender. The master client republishes a pipe-separated room
 * comment every two seconds. The class also refreshes team lists when players leave, handles the
 * underdog flag, and moves players between red and blue when the teams are uneven.
 */
using UnityEngine;
using System.Collections;


public class RefreshMasterServer : Photon.MonoBehaviour {
	
	public MasterServerScript gname;
	private float timer = 2;
	public string playerlistred = "";
	public string playerlistblue = "";
	public int redcount;
	public int bluecount;
	public int myteam;
	
	public GameObject teamGUI;
	/// <summary>
	/// These statics outlive the scene, which is why Awake and Start reset them.
	/// </summary>
	public static bool personjoined = false;
	
	public AuthGameObject authgameobject;
	public static bool isunderdog = false;
	public static bool forceAIrefresh = false;
	
	public CWFLoader cwf;
	public SpawningScript spwnsrc;
	public HeadlesssDedServer headless;
	public PreloaderExplosion pex;
	
	public DisplayTopPlayers dplayer;
	
	public static string bannedList = "";
	
	[RPC]
	public void dedPersonJoinedFunc(){
		dedPersonJoined = true;
	}
	
	private bool dedPersonJoined = false;
	//calculate the average XP in the current lobby
	public void calcAvgXP(){
		int playercount = 0;
		int total = 0;
		foreach(PhotonPlayer player in PhotonNetwork.playerList){
			// Only players who have reported XP are counted. Integer division truncates before
			// Mathf.Round, so 1000 and 1501 give 2501 / 2 = 1250.
			if(ht.ContainsKey(player)){
				total += (int)ht[player]; 
				playercount++;
			}
		}
		calculatedXP = (int)Mathf.Round(total / playercount);
	}
	
	//ran once when the game starts
	public void Start(){
		// bannedList is sent as the last field of the room comment.
		bannedList = "";
		
		//send our XP to all clients
		gameObject.GetComponent<PhotonView>().RPC("myXP", PhotonTargets.AllBuffered, DisplayTopPlayers.mypointsStat);
	}
	
	//calculate xp for everyone
	private int calculatedXP = 500;
	/// <summary>
	/// Maps each PhotonPlayer sender to the XP it reported.
	/// </summary>
	private Hashtable ht = new Hashtable();
	[RPC]
	public void myXP(int xp, PhotonMessageInfo info){
		// Repeated reports from the same sender are ignored, so the first value stays.
		if(!ht.ContainsKey(info.sender)){
			ht.Add(info.sender,xp);
			calcAvgXP();
		}
	}
	
	private bool sendOnce = false;

	private bool dedUpdate = false;
	
	public void Update () {
		if(PhotonNetwork.isMasterClient){
			if(forceAIrefresh){
				forceAIrefresh = false;
				teamGUI.SendMessage("refreshListAll");
			}
			// Only the master client publishes. The timer resets to 2 after each attempt, so the
			// comment is refreshed about every two seconds.
			if(timer>0){
				timer-=Time.deltaTime;
			}
			else{
				string u = AuthGameObject.username;
				// Publishing needs either a non-empty team2 or a dedicated host, plus a current
				// room.
				if(SpawningScript.team2!="" || HeadlesssDedServer.isServerHost)
				if(PhotonNetwork.room!=null){
					Hashtable hash = new Hashtable();
					// The fields, in order, are: username plus " (D)" on a dedicated host; game
					// type; active players; spectators; world URL, plus [CustomMap] when world
					// data is loaded; a joinable marker from showTutorial; an AI suffix such as
					// _AI, _AI2 or _AI23; the average XP; and the banned list.
					hash.Add("comment",u+((HeadlesssDedServer.isServerHost)?" (D)":"")+"|"+AuthGameObject.gametype+"|"+SpawningScript.activeplayers+"|"+SpawningScript.spectators+"|"+AuthGameObject.whirldurl+((CWFLoader.worldData!="")?"[CustomMap]":"")+"|"+((!AuthGameObject.showTutorial)?"THIS*SERVER*IS*JOINABLE":"DO*NOT*JOIN*THIS")+"|"+((!AuthGameObject.isAIserver)?"":"_AI"+((MasterServerScript.ainame2!="")?"2":"")+((MasterServerScript.ainame3!="")?"3":""))+"|"+calculatedXP+"|"+bannedList);
					PhotonNetwork.room.SetCustomProperties(hash);
				}
				
				timer = 2;
			}
		}
		else{
			// On non-master clients personjoined is set on every frame.
			personjoined = true;
		}
		
		//create variables
		int playerCount = 0;
		foreach(NetPlayer np in SpawningScript.netPlayers){
			if(np.team!=""){
				playerCount++;
			}
		}
	}
	
	/// <summary>
	/// Clears the statics left from an earlier scene. AI servers start with personjoined set.
	/// </summary>
	public void Awake(){
		personjoined = false;
		isunderdog = false;
		forceAIrefresh = false;
		if(AuthGameObject.isAIserver){
			personjoined = true;
		}
	}
	
	//a player has disconnected
	public IEnumerator OnPhotonPlayerDisconnected(PhotonPlayer player){
		// Waits one frame, then starts removeplayer, which waits three frames of its own. It then
		// waits four more frames before counting the players that still have a team.
		yield return null;
		StartCoroutine(removeplayer(player));
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		int playerCount = 0;
		foreach(NetPlayer np in SpawningScript.netPlayers){
			if(np.team!=""){
				playerCount++;
			}
		}
		
		// When one teamed player remains, the game type is not Freeplay, and personjoined is set,
		// the end-of-round screen is shown.
		if(playerCount==1){
			if(AuthGameObject.gametype!="Freeplay")
			if(personjoined){
				personjoined = true;
        		GameObject.Find("GUI/GameScores").SendMessage("showEndOfRound");
        	}
        }
		yield return null;
		yield return null;
		// The departed player's XP is dropped two frames later and the average is recomputed.
		ht.Remove(player);
		calcAvgXP();
	}

	//set players teams
	public void teamset(int t){
		myteam = t;
	}

	//refresh the scoreboards for both teams when everyone leaves/joins
	[RPC]
	public void updateclientsredandblue(string t, int count, string t1, int count1){
		playerlistred = t;
		// The count is the number of newline-separated entries, so an empty list still counts as
		// 1. The count parameter is forwarded to the GUI separately.
		redcount = t.Split('\n').Length;
		if(playerlistred==null){
			playerlistred = "";
		}
		teamGUI.SendMessage("setredlist",playerlistred);
		teamGUI.SendMessage("setredcount" , count);
		
		
		playerlistblue = t1;
		if(playerlistblue==null){
			playerlistblue = "";
		}
		bluecount = t1.Split('\n').Length;
		teamGUI.SendMessage("setbluelist",playerlistblue);
		teamGUI.SendMessage("setbluecount" , count1);
	}


	//when a player disconnects from this room
	public IEnumerator removeplayer(PhotonPlayer t){
		yield return null;
		yield return null;
		yield return null;
		teamGUI.SendMessage("refreshListAll");
		
		int redTeam = 0;
		int blueTeam = 0;
		foreach(NetPlayer np in SpawningScript.netPlayers){
			if(np.team=="red"){
				redTeam++;
			}
			if(np.team=="blue"){
				blueTeam++;
			}
		}
		// When live red and blue counts are equal, every client is told to clear its underdog
		// flag.
		if(redTeam==blueTeam){
			gameObject.GetComponent<PhotonView>().RPC("noUnderdog",PhotonTargets.All);
		}
	}
	
	
	//set player to be the underdog if it is their team
	[RPC]
	public void setUnderdog(string t){
		// Only clients whose own team2 equals the named team become underdog.
		if(t==SpawningScript.team2){
			isunderdog=true;
		}
	}
	[RPC]
	public void noUnderdog(){
		isunderdog=false;
	}
	
	public void balanceTeams(){
		// The trigger uses redcount and bluecount from the last list update, but the moves use
		// live team counts from netPlayers.
		if(Mathf.Abs(redcount-bluecount)>1){
			int reds = 0;
			int blues = 0;
			ArrayList redarr = new ArrayList();
			ArrayList bluearr = new ArrayList();
			foreach(NetPlayer np in SpawningScript.netPlayers){
				if(np.team == "red"){
					reds++;
					redarr.Add(np.username);
				}
				if(np.team == "blue"){
					blues++;
					bluearr.Add(np.username);
				}
			}
			
			int i = 0;
			if(reds>blues){
				// Half the difference is moved, rounded down: 5 red and 2 blue moves one player.
				// Each move sends changeTeams to everyone and relabels the player locally.
				for(i=0;i<Mathf.Floor((reds-blues)/2);i++){
					gameObject.GetComponent<PhotonView>().RPC("changeTeams",PhotonTargets.All,redarr[i]);
					foreach(NetPlayer p in SpawningScript.netPlayers){
						if(Equals(p.username,redarr[i])){
							p.team="blue";
						}
					}
					teamGUI.SendMessage("refreshListAll");
				}
			}
			else if(blues>reds){
				// For blue, the names come from the newline-split playerlistblue, taken in list
				// order.
				bluearr = new ArrayList(playerlistblue.Split('\n'));
				for(i=0;i<Mathf.Floor((blues-reds)/2);i++){
					gameObject.GetComponent<PhotonView>().RPC("changeTeams",PhotonTargets.All,bluearr[i]);
					foreach(NetPlayer p in SpawningScript.netPlayers){
						if(Equals(p.username,bluearr[i])){
							p.team="red";
						}
					}
					teamGUI.SendMessage("refreshListAll");
				}
			}
		}
	}
	
	[RPC]
	public void changeTeams(string u){
		if(AuthGameObject.username==u){
			// Only the named client acts: it sets the opposite team on the spawn point, then
			// switches. teamset reads team2 after these messages and maps red to 1 and anything
			// else to 2.
			GameObject.Find("/Spawn Point").SendMessage("setteam",(SpawningScript.team2=="red")?"blue":"red");
			GameObject.Find("/Spawn Point").SendMessage("switchTeams");
			teamset((SpawningScript.team2=="red")?1:2);
		}
	}
}
