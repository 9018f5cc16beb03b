/*
 * Runs team selection when a match starts. Start shows the game mode description, then does one of
 * three things: it auto-joins red for modes without teams, seeds AI team lists on an AI server, or
 * leaves OnGUI's chooser open. Non-master clients rebuild the red and blue name lists from
 * SpawningScript.netPlayers every frame and pass them through parseTeamsCallback, which sets the
 * counts and unlocks the buttons. Picking a team tells spawnpoint and refresh, sends
 * OnNetworkLoadedLevel to every GameObject, destroys /Rain and disables this component.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TeamGUI : Photon.MonoBehaviour
{
	public GUIStyle backgroundstyle;

	public GUIStyle redbutton;

	public GUIStyle bluebutton;

	public string redteam;

	public string blueteam;

	public int redcount;

	public int bluecount;

	public GameObject spawnpoint;

	public GUIStyle textstyle;

	public GameObject refresh;

	public SpectatorController speccon;

	public float timer = 5f;

	public string choosemessage = "Loading Teamlists...";

	public AuthGameObject authgameobject;

	public InitWorld iw;

	public MasterServerScript mserver;

	public AudioController acon;

	public SpawningScript spawnsrc;

	public CWFLoader cwf;

	private bool connectionSetup;

	private bool nogui;

	/// <summary>
	/// Both forwarders pass the name on to spawnpoint unchanged.
	/// </summary>
	public virtual void addkiller(string p)
	{
		spawnpoint.SendMessage("addkiller", p);
	}

	public virtual void addvictim(string p)
	{
		spawnpoint.SendMessage("addvictim", p);
	}

	public virtual void Update()
	{
		// The countdown runs only when there is no world URL or once InitWorld is done, restarting
		// at 5 seconds.
		if (AuthGameObject.whirldurl == string.Empty || InitWorld.finaldone)
		{
			if (!(timer <= 0f))
			{
				timer -= Time.deltaTime;
			}
			else if (timer <= 0f)
			{
				timer = 5f;
			}
		}
		// Each frame a non-master rebuilds both lists locally; a player whose team is neither red
		// nor blue appears in neither list.
		if (!PhotonNetwork.isMasterClient)
		{
			string text = string.Empty;
			string text2 = string.Empty;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(SpawningScript.netPlayers);
			while (enumerator.MoveNext())
			{
				object netPlayer = enumerator.Current;
				if (!(netPlayer is NetPlayer))
				{
					netPlayer = RuntimeServices.Coerce(netPlayer, typeof(NetPlayer));
				}
				NetPlayer netPlayer2 = (NetPlayer)netPlayer;
				if (netPlayer2.team == "red")
				{
					text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(netPlayer2.username, "\n"));
					UnityRuntimeServices.Update(enumerator, netPlayer2);
				}
				if (netPlayer2.team == "blue")
				{
					text2 = RuntimeServices.op_Addition(text2, RuntimeServices.op_Addition(netPlayer2.username, "\n"));
					UnityRuntimeServices.Update(enumerator, netPlayer2);
				}
			}
			parseTeamsCallback(text, text2);
		}
	}

	public virtual void refreshListAll()
	{
	}

	/// <summary>
	/// Builds the lists the same way as Update and sends them back only to the client that called
	/// this RPC.
	/// </summary>
	[RPC]
	public virtual void parseTeams(PhotonMessageInfo info)
	{
		string text = string.Empty;
		string text2 = string.Empty;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(SpawningScript.netPlayers);
		while (enumerator.MoveNext())
		{
			object netPlayer = enumerator.Current;
			if (!(netPlayer is NetPlayer))
			{
				netPlayer = RuntimeServices.Coerce(netPlayer, typeof(NetPlayer));
			}
			NetPlayer netPlayer2 = (NetPlayer)netPlayer;
			if (netPlayer2.team == "red")
			{
				text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(netPlayer2.username, "\n"));
				UnityRuntimeServices.Update(enumerator, netPlayer2);
			}
			if (netPlayer2.team == "blue")
			{
				text2 = RuntimeServices.op_Addition(text2, RuntimeServices.op_Addition(netPlayer2.username, "\n"));
				UnityRuntimeServices.Update(enumerator, netPlayer2);
			}
		}
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("parseTeamsCallback", info.sender, text, text2);
	}

	[RPC]
	public virtual void parseTeamsCallback(string r, string b)
	{
		redteam = r;
		blueteam = b;
		// Each name ends with a newline, so two names split into 3 parts and count 2, while an
		// empty list splits into 1 part and counts 0.
		redcount = r.Split('\n').Length - 1;
		bluecount = b.Split('\n').Length - 1;
		// Once this is set, OnGUI lets non-master clients use the team buttons.
		connectionSetup = true;
	}

	public virtual IEnumerator Start()
	{
		if (!AuthGameObject.showTutorial)
		{
			string descString = string.Empty;
			// An unknown game type leaves the description empty, but it is still sent.
			if (AuthGameObject.gametype == "Freeplay")
			{
				descString = "Freeplay: Have fun with friends without worrying about rounds, XP or credits.";
			}
			if (AuthGameObject.gametype == "Deathmatch")
			{
				descString = "Deathmatch: Classic free-for-all; there are no teams and everyone is your enemy.";
			}
			if (AuthGameObject.gametype == "Survival")
			{
				descString = "Survival: Everyone starts off with basic weapons and no armor. Scavenge for gear in crates around the map.";
			}
			if (AuthGameObject.gametype == "Team Death-Match")
			{
				descString = "Team Death-Match: Work with your teammates and shoot anyone not on your team.";
			}
			if (AuthGameObject.gametype == "Capture the Flag")
			{
				descString = "Capture the Flag: Steal and capture the other team's flag while defending your own.";
			}
			GameObject.Find("/AuthGameObject").SendMessage("fadeInGameMode", descString);
		}
		// Modes without teams skip the chooser: after four frames, and on Forge_Scene after
		// CWFLoader stops loading, the player joins red.
		if (AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival")
		{
			nogui = true;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			if (Application.loadedLevelName == "Forge_Scene")
			{
				while (CWFLoader.isLoading)
				{
					yield return null;
				}
			}
			spawnpoint.SendMessage("setteam", "red");
			string username = AuthGameObject.username;
			refresh.SendMessage("teamset", 1);
			// Only the master of an AI server spawns AI here, passing 0, where the team branches
			// below pass 1 or 2.
			if (AuthGameObject.isAIserver && PhotonNetwork.isMasterClient)
			{
				spawnpoint.SendMessage("spawnAI", (object)0);
			}
			int i = 0;
			GameObject[] array = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			// Every GameObject in the scene gets OnNetworkLoadedLevel; objects without that method
			// are skipped without error.
			for (int num = array.Length; i < num; i++)
			{
				array[i].SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
			}
			GameObject gameObject = GameObject.Find("/Rain");
			UnityEngine.Object.Destroy(gameObject);
			// Disabling the component stops Update and OnGUI, so the chooser never shows.
			enabled = false;
		}
		else if (AuthGameObject.isAIserver)
		{
			if (PhotonNetwork.isMasterClient)
			{
				// Range with int bounds excludes the maximum, so num2 is 1 or 2, which decides
				// which team gets the first AI name.
				int num2 = UnityEngine.Random.Range(1, 3);
				if (num2 == 1 || AuthGameObject.showTutorial)
				{
					// The first AI name goes to red with spawnAI 1, and a second and third name,
					// when not empty, fill blue. The else branch mirrors this.
					redteam = RuntimeServices.op_Addition(MasterServerScript.ainame, "\n");
					redcount = 1;
					spawnpoint.SendMessage("spawnAI", 1);
					if (MasterServerScript.ainame2 != string.Empty)
					{
						blueteam = RuntimeServices.op_Addition(MasterServerScript.ainame2, "\n");
						bluecount = 1;
						if (MasterServerScript.ainame3 != string.Empty)
						{
							blueteam = RuntimeServices.op_Addition(blueteam, RuntimeServices.op_Addition(MasterServerScript.ainame3, "\n"));
							bluecount++;
						}
					}
				}
				else
				{
					blueteam = RuntimeServices.op_Addition(MasterServerScript.ainame, "\n");
					bluecount = 1;
					spawnpoint.SendMessage("spawnAI", 2);
					if (MasterServerScript.ainame2 != string.Empty)
					{
						redteam = RuntimeServices.op_Addition(MasterServerScript.ainame2, "\n");
						redcount = 1;
						if (MasterServerScript.ainame3 != string.Empty)
						{
							redteam = RuntimeServices.op_Addition(redteam, RuntimeServices.op_Addition(MasterServerScript.ainame3, "\n"));
							redcount++;
						}
					}
				}
				// In the tutorial the player joins the smaller team, with ties going to red. For
				// example, with red 1 and blue 2 the player is red and teamset gets 1.
				if (AuthGameObject.showTutorial)
				{
					spawnpoint.SendMessage("setteam", (redcount <= bluecount) ? "red" : "blue");
					string username2 = AuthGameObject.username;
					GameObject gameObject2 = refresh;
					string methodName = "teamset";
					gameObject2.SendMessage(methodName, (redcount > bluecount) ? 2 : 1);
					int j = 0;
					GameObject[] array2 = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
					for (int num3 = array2.Length; j < num3; j++)
					{
						array2[j].SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
					}
					GameObject gameObject3 = GameObject.Find("/Rain");
					UnityEngine.Object.Destroy(gameObject3);
					enabled = false;
				}
			}
		}
		else if (PhotonNetwork.isMasterClient)
		{
			// The master skips the loading message and shows the chooser prompt at once.
			choosemessage = "Choose a Team";
		}
	}

	public virtual void OnGUI()
	{
		if (!AudioController.hideGUI && !nogui && !SpectatorController.iscont)
		{
			GUI.depth = -4;
			int num = 0;
			// The box grows 18 pixels per name on the larger team plus 105, so red 3 and blue 1
			// give 159.
			if (bluecount > redcount)
			{
				num = 18 * bluecount + 105;
			}
			if (redcount > bluecount)
			{
				num = 18 * redcount + 105;
			}
			if (redcount == bluecount)
			{
				num = 18 * redcount + 105;
			}
			if (num == 0)
			{
				num = 110;
			}
			// Centres the 350-wide box on the screen; integer division rounds the offsets down.
			GUI.BeginGroup(new Rect((float)(Screen.width / 2 - 175), (float)(Screen.height / 2 - num / 2), 350f, (float)num));
			// The loading prompt changes once either list has a name.
			if ((redteam != string.Empty || blueteam != string.Empty) && choosemessage == "Loading Teamlists...")
			{
				choosemessage = "Choose a Team";
			}
			GUI.Box(new Rect(0f, 0f, 350f, (float)num), choosemessage, backgroundstyle);
			GUI.Label(new Rect(20f, 90f, 152f, 80f), redteam, textstyle);
			GUI.Label(new Rect(180f, 90f, 152f, 80f), blueteam, textstyle);
			// A team button is usable only after the lists have arrived or on the master, and only
			// when that team has no more players than the other.
			if (connectionSetup || PhotonNetwork.isMasterClient)
			{
				if (redcount < bluecount)
				{
					GUI.enabled = true;
				}
				else
				{
					if (redcount == bluecount)
					{
						GUI.enabled = true;
					}
					if (redcount > bluecount)
					{
						GUI.enabled = false;
					}
				}
			}
			else
			{
				// Before the lists arrive, a non-master client cannot join either team.
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect(20f, 45f, 152f, 32f), RuntimeServices.op_Addition(RuntimeServices.op_Addition("Red Team (", redcount), ")"), redbutton))
			{
				// Joining red sends the team name to spawnpoint and 1 to refresh, then sends the
				// same level-loaded broadcast as in Start.
				spawnpoint.SendMessage("setteam", "red");
				string username = AuthGameObject.username;
				refresh.SendMessage("teamset", 1);
				int i = 0;
				GameObject[] array = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
				for (int num2 = array.Length; i < num2; i++)
				{
					array[i].SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
				}
				GameObject gameObject = GameObject.Find("/Rain");
				UnityEngine.Object.Destroy(gameObject);
				// Disabling here removes the chooser for good.
				enabled = false;
			}
			// GUI.enabled is global, so it must be set again before the blue button; these rules
			// mirror the red ones.
			if (connectionSetup || PhotonNetwork.isMasterClient)
			{
				if (bluecount < redcount)
				{
					GUI.enabled = true;
				}
				else
				{
					if (bluecount == redcount)
					{
						GUI.enabled = true;
					}
					if (bluecount > redcount)
					{
						GUI.enabled = false;
					}
				}
			}
			else
			{
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect(180f, 45f, 152f, 32f), RuntimeServices.op_Addition(RuntimeServices.op_Addition("Blue Team (", bluecount), ")"), bluebutton))
			{
				spawnpoint.SendMessage("setteam", "blue");
				string username2 = AuthGameObject.username;
				refresh.SendMessage("teamset", 2);
				int j = 0;
				GameObject[] array2 = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
				for (int num3 = array2.Length; j < num3; j++)
				{
					array2[j].SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
				}
				GameObject gameObject2 = GameObject.Find("/Rain");
				UnityEngine.Object.Destroy(gameObject2);
				enabled = false;
			}
			GUI.EndGroup();
		}
	}
}
