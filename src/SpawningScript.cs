/*
 * Spawns and keeps track of networked cars, AI drivers, pickups and flag bases in a Photon match,
 * and keeps a shared roster of players with their team, kills and deaths. A local spawn calls a
 * customNetInstantiate method, which creates the object, gives each entry of its
 * ReturnOriginalReferences list a freshly allocated view ID, and sends a buffered
 * remoteInstantiate RPC. Receivers rebuild the same IDs through vB/vR and assign them in the same
 * order. Static fields (netPlayers, netSpawnObjs, spawnedCars, aiplayerobjs, team2, playertrans)
 * are shared with other scripts and cleared in Awake and Start. Update spawns the local car once a
 * team is set and rebuilds the player and spectator lists every frame.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Holds the spawn points and prefabs for both teams. Its RPC handlers need a PhotonView on the
/// same GameObject, because every outgoing RPC here goes through
/// gameObject.GetComponent(typeof(PhotonView)), except the few sent through the local car's view.
/// </summary>
[Serializable]
public class SpawningScript : Photon.MonoBehaviour
{
	/// <summary>
	/// Transform of the local player's car. Spawn and refreshobj set it; camera, minimap, health
	/// bar and AI targeting read it.
	/// </summary>
	public static  Transform playertrans;

	/// <summary>
	/// Points to the same car as playertrans after Spawn. In the team-switch branch of Respawn it
	/// is reassigned first and playertrans is then copied from it. Car-level calls such as
	/// SetKinematic, armor resets and bot spawning go through it.
	/// </summary>
	public static  Transform playertransCar;
	
	public  Transform playerPrefab;
	
	public  Transform redplayerPrefab;
	
	public  Transform chatscript;
	
	public  GameObject healthbar;
	
	private bool spawnonce;
	
	/// <summary>
	/// Local display name, copied from AuthGameObject.username in Awake and used in join and
	/// team-change chat lines.
	/// </summary>
	public  string username = (string.Empty);
	
	public  GameObject igs;
	
	private bool evictfalse;
	
	public  GameObject spawn1;
	
	public  GameObject spawn2;
	
	public  GameObject spawn3;
	
	public  GameObject spawn4;
	
	public  GameObject spawn5;
	
	public  GameObject spawn6;
	
	public  GameObject redspawn1;
	
	public  GameObject redspawn2;
	
	public  GameObject redspawn3;
	
	public  GameObject redspawn4;
	
	public  GameObject redspawn5;
	
	public  GameObject redspawn6;
	
	public  GameObject refresh;
	
	/// <summary>
	/// Static copy of the local team. Update refreshes it from team every frame, so other objects
	/// can read it without a reference to this component.
	/// </summary>
	public static  string team2 = (string.Empty);

	/// <summary>
	/// Local team, "red", "blue" or empty. An empty value means the local player is still a
	/// spectator, and Update holds off spawning until setteam fills it.
	/// </summary>
	private string team = (string.Empty);

	private bool messageonce = true;
	
	public  AuthGameObject authgameobject;
	
	public  LoadNetworkLevel loadnl;
	
	public  CalculateHealth chealth;
	
	public  FakeDedicatedServer fakeded;
	
	public  MasterServerScript mserver;
	
	public  FireGun fgun;
	
	public  ToggleGuns toggun;
	
	public  HeadlesssDedServer headless;
	
	public  WhirldIn win;
	
	public  TutorialManager tMan;
	
	public  ChatScript cscript;
	
	public  RefreshMasterServer refreshmserver;
	
	public  GameObject flagbase;
	
	public  GameObject expl;
	
	/// <summary>
	/// Roster of NetPlayer records, one per human username and one per announced AI name. Most
	/// lookups here match on username, and the remaining ones match on PhotonPlayer.
	/// </summary>
	public static  UnityScript.Lang.Array netPlayers = new UnityScript.Lang.Array();

	/// <summary>
	/// Car GameObjects used to pick bot targets. OnPhotonPlayerDisconnected drops any entry that
	/// has become false, that is, destroyed.
	/// </summary>
	public static  UnityScript.Lang.Array spawnedCars = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Comma-separated names of players whose team is set, rebuilt by Update each frame.
	/// </summary>
	public static  string activeplayers;

	/// <summary>
	/// Comma-separated names of players with an empty team, or "None" when there are none. Rebuilt
	/// by Update.
	/// </summary>
	public static  string spectators;

	/// <summary>
	/// Up to three AI car transforms, filled by spawnAI in slots 0 to 2 and moved by respawnAIs.
	/// </summary>
	public static  Transform[] aiplayerobjs = new Transform[3];
	
	public  Transform player1;
	
	public  GameObject bluebot;
	
	public  GameObject redbot;
	
	public  GameObject explosionprefab;
	
	private bool switchteams;
	
	/// <summary>
	/// Three letters giving the team of each AI slot, r or b, written by spawnAI ("rrr", "rbb" or
	/// "brr"). respawnAIs uses it to choose which spawn set each slot returns to.
	/// </summary>
	public static  string aiteamlist = string.Empty;

	private Vector3 spos;
	
	private Quaternion srot;

	/// <summary>
	/// NetArray records for every networked object this client knows of: its view IDs, its
	/// transform, a red flag and an object type. Entries are matched to owners through the owner of
	/// arr[0].
	/// </summary>
	public static  UnityScript.Lang.Array netSpawnObjs = new UnityScript.Lang.Array();
	
	private int aiteam;
	
	/// <summary>
	/// Maps the random instance id sent with a remoteInstantiate RPC to the NetArray that collects
	/// that object's view IDs. It is created only in Main, so vB and vR need Main to have run
	/// first.
	/// </summary>
	private Hashtable netCreatedObjects;
	
	private Hashtable sentPlayerList;
	
	/// <summary>
	/// Red prefabs, indexed by the objType sent over the network: 0 for a car and 1 for a human.
	/// </summary>
	public  GameObject[] pPrefabsR;
	
	/// <summary>
	/// Blue prefabs with the same objType indexing as pPrefabsR. Pickups also arrive through
	/// remoteInstantiateBlue with objType 2 + t, so those slots must line up with pickups.
	/// </summary>
	public  GameObject[] pPrefabsB;
	
	/// <summary>
	/// Pickup prefabs indexed by t in customPickupInstantiate.
	/// </summary>
	public  GameObject[] pickups;
	
	public  GameObject ctfprefabblue;
	
	public  GameObject ctfprefabred;
	
	private Hashtable cleanupNetPlayers;

	private Hashtable cleanupNetObjs;

	/// <summary>
	/// Set to true in Start when this client is master at that moment.
	/// </summary>
	private bool isOriginalHost;
	
	/// <summary>
	/// The two cleanup tables are built here, while netCreatedObjects and sentPlayerList are only
	/// built in Main.
	/// </summary>
	public SpawningScript()
	{
		this.cleanupNetPlayers = new Hashtable();
		this.cleanupNetObjs = new Hashtable();
	}
	
	/// <summary>
	/// Records a blue object's view ID under its instance id. The first ID for an id creates the
	/// NetArray with isRed false, and later IDs are appended in arrival order, so that order
	/// decides which component gets which ID.
	/// </summary>
	[RPC]
	public virtual void vB(PhotonViewID id, int instId)
	{
		// A new id gets a fresh NetArray. An id already present only has the new view ID added to
		// its existing list.
		if (!this.netCreatedObjects.ContainsKey(instId))
		{
			NetArray netArray = new NetArray();
			netArray.isRed = false;
			netArray.arr.Add(id);
			this.netCreatedObjects.Add(instId, netArray);
		}
		else
		{
			// The stored value is typed object, so the append goes through the runtime helper
			// instead of a typed call.
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.netCreatedObjects[instId], "arr"), "Add", new object[]
			{
				id
			}, typeof(MonoBehaviour));
		}
	}
	
	/// <summary>
	/// Same as vB, but a new record is marked red.
	/// </summary>
	[RPC]
	public virtual void vR(PhotonViewID id, int instId)
	{
		if (!this.netCreatedObjects.ContainsKey(instId))
		{
			NetArray netArray = new NetArray();
			netArray.isRed = true;
			netArray.arr.Add(id);
			this.netCreatedObjects.Add(instId, netArray);
		}
		else
		{
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(this.netCreatedObjects[instId], "arr"), "Add", new object[]
			{
				id
			}, typeof(MonoBehaviour));
		}
	}
	
	/// <summary>
	/// Receiver side of customNetInstantiateRed. It rebuilds the sender's view-ID list from ht,
	/// creates pPrefabsR[objType] at the given pose, and hands out the IDs to the prefab's origRefs
	/// in index order, so both sides agree on which view is which.
	/// </summary>
	[RPC]
	public virtual void remoteInstantiateRed(Vector3 pos, Quaternion rot, int id, int objType, Hashtable ht)
	{
		int num = 0;
		// ht is keyed by the ints 0 to Count-1 (see the senders), so reading ht[num] in order
		// restores the sender's order. For example, {0:A, 1:B} gives arr [A, B].
		while (num < ht.Count)
		{
			var pViewId = (PhotonViewID)ht[num];
			vR(pViewId,id);
			num++;
		}
		NetArray netArray = (NetArray)this.netCreatedObjects[id];
		// The prefab must carry a ReturnOriginalReferences component, and arr must hold at least
		// as many IDs as its origRefs has entries, or the cast or the index below fails.
		var gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pPrefabsR[objType], pos, rot);
		Component[] origRefs = ((ReturnOriginalReferences)gameObject.gameObject.GetComponent(typeof(ReturnOriginalReferences))).origRefs;
		for (var i = 0; i < origRefs.Length; i++)
		{
			var pViewId = (PhotonViewID)netArray.arr[i];
			RuntimeServices.SetProperty(origRefs[i], "viewID", pViewId);
		}
		// objType 1 is a human. Its tag is RedTeam only when the local player is red and the mode
		// is a team mode; otherwise it is RedObjects.
		if (objType == 1)
		{
			if ((team2 == "red" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival"))
			{
				gameObject.gameObject.tag = "RedTeam";
			}
			else
			{
				gameObject.gameObject.tag = "RedObjects";
			}
			((GunAndCameraBob)gameObject.GetComponent(typeof(GunAndCameraBob))).team = "red";
		}
		// The record is kept in netSpawnObjs so disconnect and team-switch code can later find it
		// by owner.
		netArray.trans = gameObject.transform;
		netSpawnObjs.Add(netArray);
	}
	
	/// <summary>
	/// Blue counterpart of remoteInstantiateRed. It also receives pickups, whose objType of 2 or
	/// more selects entries of pPrefabsB.
	/// </summary>
	[RPC]
	public virtual void remoteInstantiateBlue(Vector3 pos, Quaternion rot, int id, int objType, Hashtable ht)
	{
		int num = 0;
		while (num < ht.Count)
		{
			var pViewId = (PhotonViewID)ht[num];
			vB(pViewId, id);
			num++;
		}
		NetArray netArray = (NetArray)this.netCreatedObjects[id];
		var gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pPrefabsB[objType], pos, rot);
		Component[] origRefs = ((ReturnOriginalReferences)gameObject.gameObject.GetComponent(typeof(ReturnOriginalReferences))).origRefs;
		for (var i = 0; i < origRefs.Length; i++)
		{
			var pViewId = (PhotonViewID)netArray.arr[i];
			RuntimeServices.SetProperty(origRefs[i], "viewID", pViewId);
		}
		// For a blue human, the tag depends only on whether the local team is blue; the game mode
		// is not checked.
		if (objType == 1)
		{
			if (team2 == "blue")
			{
				gameObject.gameObject.tag = "BlueTeam";
			}
			else
			{
				gameObject.gameObject.tag = "BlueObjects";
			}
			((GunAndCameraBob)gameObject.GetComponent(typeof(GunAndCameraBob))).team = "blue";
		}
		netArray.trans = gameObject.transform;
		netSpawnObjs.Add(netArray);
	}
	
	/// <summary>
	/// Creates a blue networked object locally and tells the other clients to create the same one.
	/// The int argument plays no part in the body.
	/// </summary>
	[Boo.Lang.DuckTyped]
	public virtual object customNetInstantiateBlue(object prefab, Vector3 pos, Quaternion rot, int gr)
	{
		object obj = UnityEngine.Object.Instantiate((UnityEngine.Object)prefab, pos, rot);
		// obj is held as object, so its GameObject and ReturnOriginalReferences are reached
		// through runtime reflection helpers.
		Component[] origRefs = ((ReturnOriginalReferences)RuntimeServices.Invoke(UnityRuntimeServices.GetProperty(obj, "gameObject"), "GetComponent", new object[]
		{
			typeof(ReturnOriginalReferences)
		})).origRefs;
		var netArray = new NetArray();
		netArray.isRed = false;
		netArray.objectType = 0;
		netArray.trans = (Transform)UnityRuntimeServices.GetProperty(obj, "transform");
		// One new view ID per reference. The same list is sent below, so the receivers' vB calls
		// rebuild it in the same order.
		for (var i = 0; i < origRefs.Length; i++)
		{
			var pViewId = PhotonNetwork.AllocateViewID();
			netArray.arr.Add(pViewId);
			RuntimeServices.SetProperty(origRefs[i], "viewID", pViewId);
		}
		netSpawnObjs.Add(netArray);
		// A random integer stands in for the instance id on the receivers. Every view ID of this
		// object is filed under it in netCreatedObjects there.
		var data = UnityEngine.Random.Range(-999999999,999999999);
		// Photon cannot send the UnityScript Array directly, so the IDs are copied into a
		// Hashtable keyed 0 to n-1, the form remoteInstantiate reads back.
		var hashtable = new Hashtable();
		for (var i = 0; i < netArray.arr.length; i++)
		{
			hashtable.Add(i, netArray.arr[i]);
		}
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("remoteInstantiateBlue", PhotonTargets.OthersBuffered, new object[]
		{
			netArray.trans.position,
			netArray.trans.rotation,
			data,
			0,
			hashtable
		});
		return obj;
	}
	
	/// <summary>
	/// Red counterpart of customNetInstantiateBlue. It marks the record red and sends
	/// remoteInstantiateRed.
	/// </summary>
	[Boo.Lang.DuckTyped]
	public virtual object customNetInstantiateRed(object prefab, Vector3 pos, Quaternion rot, int gr)
	{
		object obj = UnityEngine.Object.Instantiate((UnityEngine.Object)prefab, pos, rot);
		Component[] origRefs = ((ReturnOriginalReferences)RuntimeServices.Invoke(UnityRuntimeServices.GetProperty(obj, "gameObject"), "GetComponent", new object[]
		{
			typeof(ReturnOriginalReferences)
		})).origRefs;
		var netArray = new NetArray();
		netArray.isRed = true;
		netArray.objectType = 0;
		netArray.trans = (Transform)UnityRuntimeServices.GetProperty(obj, "transform");
		for (var i = 0; i < origRefs.Length; i++)
		{
			var pViewId = PhotonNetwork.AllocateViewID();
			netArray.arr.Add(pViewId);
			RuntimeServices.SetProperty(origRefs[i], "viewID", pViewId);
		}
		netSpawnObjs.Add(netArray);
		var data = UnityEngine.Random.Range(-999999999,999999999);
		var hashtable = new Hashtable();
		for (var i = 0; i < netArray.arr.length; i++)
		{
			hashtable.Add(i, netArray.arr[i]);
		}
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("remoteInstantiateRed", PhotonTargets.OthersBuffered, new object[]
		{
			netArray.trans.position,
			netArray.trans.rotation,
			data,
			0,
			hashtable
		});
		return obj;
	}
	
	/// <summary>
	/// Creates a human from prefab slot 1 of the chosen team: any team other than "red" uses
	/// pPrefabsB. The record gets objectType 1, which customHumanDestroy matches on.
	/// </summary>
	public virtual GameObject customHumanInstantiate(Vector3 pos, Quaternion rot, string team)
	{
		var gameObject = (GameObject)UnityEngine.Object.Instantiate((team != "red") ? this.pPrefabsB[1] : this.pPrefabsR[1], pos, rot);
		Component[] origRefs = ((ReturnOriginalReferences)gameObject.gameObject.GetComponent(typeof(ReturnOriginalReferences))).origRefs;
		var netArray = new NetArray();
		netArray.isRed = true;
		netArray.objectType = 1;
		netArray.trans = gameObject.transform;
		for (var i = 0; i < origRefs.Length; i++)
		{
			var pViewId = PhotonNetwork.AllocateViewID();
			netArray.arr.Add(pViewId);
			RuntimeServices.SetProperty(origRefs[i], "viewID", pViewId);
		}
		netSpawnObjs.Add(netArray);
		var data = UnityEngine.Random.Range(-999999999,999999999);
		var hashtable = new Hashtable();
		for (var i = 0; i < netArray.arr.length; i++)
		{
			hashtable.Add(i, netArray.arr[i]);
		}
		((PhotonView)playertransCar.GetComponent(typeof(PhotonView))).RPC("remoteInstantiateDel" + ((team != "red") ? "Blue" : "Red"), PhotonTargets.OthersBuffered, new object[]
		{
			netArray.trans.position,
			netArray.trans.rotation,
			data,
			1,
			hashtable
		});
		return gameObject;
	}
	
	/// <summary>
	/// Creates pickups[t] with objectType 2 + t and announces it through remoteInstantiateBlue. For
	/// example, t = 1 is rebuilt from pPrefabsB[3] on the other clients.
	/// </summary>
	public virtual GameObject customPickupInstantiate(Vector3 pos, Quaternion rot, int t)
	{
		var gameObject = (GameObject)UnityEngine.Object.Instantiate(this.pickups[t], pos, rot);
		Component[] origRefs = ((ReturnOriginalReferences)gameObject.gameObject.GetComponent(typeof(ReturnOriginalReferences))).origRefs;
		var netArray = new NetArray();
		netArray.isRed = false;
		netArray.objectType = 2 + t;
		netArray.trans = gameObject.transform;
		for (var i = 0; i < origRefs.Length; i++)
		{
			var pViewId = PhotonNetwork.AllocateViewID();
			netArray.arr.Add(pViewId);
			RuntimeServices.SetProperty(origRefs[i], "viewID", pViewId);
		}
		netSpawnObjs.Add(netArray);
		var data = UnityEngine.Random.Range(-999999999,999999999);
		var hashtable = new Hashtable();
		for (var i = 0; i < netArray.arr.length; i++)
		{
			hashtable.Add(i, netArray.arr[i]);
		}
		((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("remoteInstantiateBlue", PhotonTargets.OthersBuffered, new object[]
		{
			netArray.trans.position,
			netArray.trans.rotation,
			data,
			2 + t,
			hashtable
		});
		return gameObject;
	}
	
	/// <summary>
	/// Drops the first netSpawnObjs record whose first view ID belongs to the RPC sender and whose
	/// objectType is 1, then stops. It does not destroy any GameObject.
	/// </summary>
	[RPC]
	public virtual void customHumanDestroy(PhotonMessageInfo info)
	{
		for (var i = 0; i < netSpawnObjs.length; i++)
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(netSpawnObjs[i], "arr", new object[]
			{
				0
			}), "owner"), info.sender) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(netSpawnObjs[i], "objectType"), 1))
			{
				netSpawnObjs.RemoveAt(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Copies the host's match settings into the static fields of AuthGameObject,
	/// MasterServerScript and RefreshMasterServer. Start and OnMasterClientSwitched send it
	/// AllBuffered, so clients that join later receive it too.
	/// </summary>
	[RPC]
	public virtual void updateAuthValues(int weatherindex, string whirldurl, string whirldmmurl, string whirldname, int maxplayers, int timelimit, string gametype, bool isAIserver, bool ff, string gamenamestring, int curworld, string ainame, string ainame2, string ainame3, bool fpsen, string bList, bool cDam)
	{
		AuthGameObject.weatherindex = weatherindex;
		AuthGameObject.whirldurl = whirldurl;
		AuthGameObject.whirldmmurl = whirldmmurl;
		AuthGameObject.whirldname = whirldname;
		AuthGameObject.maxplayers = maxplayers;
		AuthGameObject.timelimit = timelimit;
		AuthGameObject.gametype = gametype;
		AuthGameObject.isAIserver = isAIserver;
		AuthGameObject.ff = ff;
		MasterServerScript.gamenamestring = gamenamestring;
		MasterServerScript.curworld = curworld;
		MasterServerScript.ainame = ainame;
		MasterServerScript.ainame2 = ainame2;
		MasterServerScript.ainame3 = ainame3;
		AuthGameObject.fpsenabled = fpsen;
		RefreshMasterServer.bannedList = bList;
		AuthGameObject.cDam = cDam;
		UnityEngine.Debug.Log("Auth values updated!");
	}
	
	/// <summary>
	/// Adds or updates one roster entry by username. OnPhotonPlayerConnected sends this to a newly
	/// joined player so their roster matches.
	/// </summary>
	[RPC]
	public virtual void addNetworkPlayer(PhotonPlayer nplayer, string username, int kills, int deaths, string team, bool isAI)
	{
		UnityEngine.Debug.Log("Got non-buffered instant call with vals: " + username + "    " + isAI);
		var flag = false;
		// The scan does not stop at a match. It only records whether the username exists.
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;
			if (np.username == username)
			{
				flag = true;
			}
		}
		if (!flag)
		{
			var myNetPlayer = new NetPlayer(nplayer, username, kills, deaths, team, isAI);
			netPlayers.Add(myNetPlayer);
		}
		else
		{
			// Updates the existing entry. usernameToIndex finds the same first match the scan
			// above saw.
			RuntimeServices.SetProperty(netPlayers[usernameToIndex(username)], "username", username);
			RuntimeServices.SetProperty(netPlayers[usernameToIndex(username)], "kills", kills);
			RuntimeServices.SetProperty(netPlayers[usernameToIndex(username)], "deaths", deaths);
			RuntimeServices.SetProperty(netPlayers[usernameToIndex(username)], "team", team);
			RuntimeServices.SetProperty(netPlayers[usernameToIndex(username)], "isAI", isAI);
		}
	}
	
	/// <summary>
	/// Sends the whole current roster, one addNetworkPlayer RPC per record, directly to the player
	/// who just joined. These calls are not buffered.
	/// </summary>
	public virtual void OnPhotonPlayerConnected(PhotonPlayer p)
	{
		foreach (var obj in netPlayers)
		{
			var netPlayer = (NetPlayer)obj;
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("addNetworkPlayer", p, new object[]
			{
				netPlayer.nplayer,
				netPlayer.username,
				netPlayer.kills,
				netPlayer.deaths,
				netPlayer.team,
				netPlayer.isAI
			});
		}
	}
	
	/// <summary>
	/// Coroutine that announces and creates up to three AI cars for layout i and pairs one AI with
	/// the local player. Each yield return null waits one frame, letting earlier network objects
	/// settle between steps.
	/// </summary>
	public virtual IEnumerator spawnAI(int i)
	{
		yield return null;
		yield return null;
		this.aiteam = i;
		// Only the master of an AI server announces the AI names, buffered to everyone. In team
		// modes the first AI is red when aiteam is 1 and blue otherwise, and the second and third
		// take the other team. In Deathmatch, Freeplay and Survival all of them are red.
		if (AuthGameObject.isAIserver && PhotonNetwork.isMasterClient)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("thisIsMyName", PhotonTargets.AllBuffered, new object[]
			{
				MasterServerScript.ainame,
				((AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival") ? ((this.aiteam != 1) ? "blue" : "red") : "red"),
				true
			});
			// The second and third AI are announced only when their names are set. An empty name
			// means that slot is off.
			if (MasterServerScript.ainame2 != string.Empty)
			{
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("thisIsMyName", PhotonTargets.AllBuffered, new object[]
				{
					MasterServerScript.ainame2,
					((AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival") ? ((this.aiteam != 1) ? "red" : "blue") : "red"),
					true
				});
			}
			if (MasterServerScript.ainame3 != string.Empty)
			{
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("thisIsMyName", PhotonTargets.AllBuffered, new object[]
				{
					MasterServerScript.ainame3,
					((AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival") ? ((this.aiteam != 1) ? "red" : "blue") : "red"),
					true
				});
			}
		}
		// On a headless host, this waits, checking once per frame, until at least two roster
		// entries have a team.
		if (HeadlesssDedServer.isServerHost)
		{
			// Reset at the start of each pass so it counts the current roster, not a running
			// total.
			var playerCounter1 = 0;
			while (playerCounter1 < 2)
			{
				playerCounter1 = 0;
				foreach (var obj in netPlayers)
				{
					var np2 = (NetPlayer)obj;
					if (np2.team != string.Empty)
					{
						playerCounter1++;
					}
				}
				yield return null;
			}
		}
		yield return null;
		yield return null;
		var ai = (AIManager)null;
		var pl1 = (Transform)null;
		var pl2 = (Transform)null;
		// Clients that are not the headless host create the AI cars locally. The headless host
		// instead asks the others, through createAIPlayer, to do it.
		if (!HeadlesssDedServer.isServerHost)
		{
			if (i == 0)
			{
				// Layout 0: all three AI slots are red. Slot 0 starts at redspawn1, and slots 1
				// and 2 start at spawn1 and spawn2.
				aiteamlist = "rrr";
				// The numbers 8, 9 and 10 passed for the three slots match the groups whose
				// sending is enabled at the end.
				player1 = (Transform)customNetInstantiateRed(this.redplayerPrefab, this.redspawn1.transform.position, this.redspawn1.transform.rotation, 8);
				var ainter = (AIManager)this.player1.gameObject.GetComponent("AIManager");
				// Each AI first targets its own car. Only the one paired with the local player is
				// retargeted below.
				ainter.target = this.player1;
				ainter.isAI = true;
				ainter.aiteam = "red";
				ainter.ainame = MasterServerScript.ainame;
				pl1 = this.player1;
				aiplayerobjs[0] = this.player1;
				// ai keeps the AIManager whose team matches the local team. It is retargeted once
				// the second AI exists.
				if (this.team == "red")
				{
					ai = ainter;
				}
				yield return null;
				yield return null;
				if (MasterServerScript.ainame2 != string.Empty)
				{
					player1 = (Transform)customNetInstantiateRed(this.redplayerPrefab, this.spawn1.transform.position, this.spawn1.transform.rotation, 9);
					var ainter1 = (AIManager)player1.gameObject.GetComponent("AIManager");
					ainter1.target = player1;
					ainter1.isAI = true;
					ainter1.aiteam = "red";
					ainter1.ainame = MasterServerScript.ainame2;
					pl2 = player1;
					aiplayerobjs[1] = player1;
					if (team == "red")
					{
						ai = ainter1;
					}
				}
				yield return null;
				yield return null;
				if (MasterServerScript.ainame3 != string.Empty)
				{
					player1 = (Transform)customNetInstantiateRed(this.redplayerPrefab, this.spawn2.transform.position, this.spawn2.transform.rotation, 10);
					aiplayerobjs[2] = this.player1;
					var ainter1 = (AIManager)this.player1.gameObject.GetComponent("AIManager");
					ainter1.target = player1;
					ainter1.isAI = true;
					ainter1.aiteam = "red";
					ainter1.ainame = MasterServerScript.ainame3;
				}
				// With two AIs present, the local team's AI is pointed at the other one: pl2 when
				// the local team is red, pl1 when it is blue.
				if (MasterServerScript.ainame2 != string.Empty)
				{
					if (this.team == "red")
					{
						ai.target = (Transform)pl2;
					}
					if (this.team == "blue")
					{
						ai.target = (Transform)pl1;
					}
				}
			}
			// Layout 1 ("rbb"): slot 0 is red at redspawn1, and slots 1 and 2 are blue at spawn1
			// and spawn2.
			if (i == 1)
			{
				aiteamlist = "rbb";
				player1 = (Transform)customNetInstantiateRed(this.redplayerPrefab, this.redspawn1.transform.position, this.redspawn1.transform.rotation, 8);
				var ainter2 = (AIManager)this.player1.gameObject.GetComponent("AIManager");
				ainter2.target = this.player1;
				ainter2.isAI = true;
				ainter2.aiteam = "red";
				ainter2.ainame = MasterServerScript.ainame;
				pl1 = this.player1;
				aiplayerobjs[0] = this.player1;
				if (team == "red")
				{
					ai = ainter2;
				}
				yield return null;
				yield return null;
				if (MasterServerScript.ainame2 != string.Empty)
				{
					player1 = (Transform)customNetInstantiateBlue(this.playerPrefab, this.spawn1.transform.position, this.spawn1.transform.rotation, 9);
					var ainter5 = (AIManager)this.player1.gameObject.GetComponent("AIManager");
					ainter5.target = this.player1;
					ainter5.isAI = true;
					ainter5.aiteam = "blue";
					ainter5.ainame = MasterServerScript.ainame2;
					pl2 = this.player1;
					aiplayerobjs[1] = this.player1;
					if (team == "blue")
					{
						ai = ainter5;
					}
				}
				yield return null;
				yield return null;
				if (MasterServerScript.ainame3 != string.Empty)
				{
					player1 = (Transform)customNetInstantiateBlue(this.playerPrefab, this.spawn2.transform.position, this.spawn2.transform.rotation, 10);
					aiplayerobjs[2] = this.player1;
					var ainter6 = (AIManager)this.player1.gameObject.GetComponent("AIManager");
					ainter6.target = this.player1;
					ainter6.isAI = true;
					ainter6.aiteam = "blue";
					ainter6.ainame = MasterServerScript.ainame3;
				}
				if (MasterServerScript.ainame2 != string.Empty)
				{
					if (team == "red")
					{
						ai.target = (Transform)pl2;
					}
					if (team == "blue")
					{
						ai.target = (Transform)pl1;
					}
				}
			}
			// Layout 2 ("brr"): slot 0 is blue at spawn1, and slots 1 and 2 are red at redspawn1
			// and redspawn2.
			if (i == 2)
			{
				aiteamlist = "brr";
				player1 = (Transform)customNetInstantiateBlue(this.playerPrefab, this.spawn1.transform.position, this.spawn1.transform.rotation, 8);
				var ainter3 = (AIManager)this.player1.gameObject.GetComponent("AIManager");
				ainter3.target = this.player1;
				ainter3.isAI = true;
				ainter3.aiteam = "blue";
				ainter3.ainame = MasterServerScript.ainame;
				pl1 = this.player1;
				aiplayerobjs[0] = this.player1;
				if (team == "blue")
				{
					ai = ainter3;
				}
				yield return null;
				yield return null;
				if (MasterServerScript.ainame2 != (string.Empty))
				{
					player1 = (Transform)customNetInstantiateRed(this.redplayerPrefab, this.redspawn1.transform.position, this.redspawn1.transform.rotation, 9);
					var ainter8 = (AIManager)this.player1.gameObject.GetComponent("AIManager");
					ainter8.target = this.player1;
					ainter8.isAI = true;
					ainter8.aiteam = "red";
					ainter8.ainame = MasterServerScript.ainame2;
					pl2 = this.player1;
					aiplayerobjs[1] = this.player1;
					if (team == "red")
					{
						ai = ainter8;
					}
				}
				yield return null;
				yield return null;
				if (MasterServerScript.ainame3 != string.Empty)
				{
					player1 = (Transform)customNetInstantiateRed(this.redplayerPrefab, this.redspawn2.transform.position, this.redspawn2.transform.rotation, 10);
					aiplayerobjs[2] = this.player1;
					var ainter9 = (AIManager)this.player1.gameObject.GetComponent("AIManager");
					ainter9.target = this.player1;
					ainter9.isAI = true;
					ainter9.aiteam = "red";
					ainter9.ainame = MasterServerScript.ainame3;
				}
				if (MasterServerScript.ainame2 != string.Empty)
				{
					if (team == "blue")
					{
						ai.target = (Transform)pl2;
					}
					if (team == "red")
					{
						ai.target = (Transform)pl1;
					}
				}
			}
		}
		else
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("createAIPlayer", PhotonTargets.Others, new object[]
			{
				i
			});
		}
		// Turns outgoing traffic back on for Photon groups 8, 9 and 10, the numbers used for the
		// three AI slots.
		PhotonNetwork.SetSendingEnabled(8, true);
		PhotonNetwork.SetSendingEnabled(9, true);
		PhotonNetwork.SetSendingEnabled(10, true);
		// The tutorial reads all three AI slots, so each must hold a car by this point.
		if (AuthGameObject.showTutorial)
		{
			TutorialManager.bots[0] = aiplayerobjs[0].gameObject;
			TutorialManager.bots[1] = aiplayerobjs[1].gameObject;
			TutorialManager.bots[2] = aiplayerobjs[2].gameObject;
			TutorialManager.AIspawned = true;
		}
	}
	
	/// <summary>
	/// Creates one AI car on this client: red at redspawn1 for i == 1, otherwise blue at spawn1. It
	/// targets the local car at once.
	/// </summary>
	[RPC]
	public virtual void createAIPlayer(int i)
	{
		if (i == 1)
		{
			player1 = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn1.transform.position, redspawn1.transform.rotation, 10);
			var ainter4 = (AIManager)player1.gameObject.GetComponent("AIManager");
			ainter4.target = playertrans;
			ainter4.isAI = true;
		}
		else
		{
			player1 = (Transform)customNetInstantiateBlue(playerPrefab, spawn1.transform.position, spawn1.transform.rotation, 10);
			var ainter4 = (AIManager)player1.gameObject.GetComponent("AIManager");
			ainter4.target = playertrans;
			ainter4.isAI = true;
		}
	}
	
	/// <summary>
	/// Destroys the car most recently stored in player1.
	/// </summary>
	[RPC]
	public virtual void destroyAIPlayer()
	{
		Destroy(player1.gameObject);
	}
	
	/// <summary>
	/// Coroutine that collects enemy cars from spawnedCars, picks one at random as a shared target,
	/// and spawns i bots through the local car, one per frame.
	/// </summary>
	public virtual IEnumerator SpawnNetworkedBots(int i)
	{
		var enemylist = new UnityScript.Lang.Array();
		foreach (var obj in spawnedCars)
		{
			var gameObject = (GameObject)obj;
			if (gameObject.GetComponent(typeof(PlayerCar_Script)))
			{
				var myCar = (PlayerCar_Script)gameObject.GetComponent(typeof(PlayerCar_Script));
				// For a red local player, an enemy is a blue car or any car in Deathmatch,
				// Freeplay or Survival, excluding the local car.
				var flag = team2 == "red";
				if (flag)
				{
					flag = ((myCar.returnTeam() == "blue" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Survival") && gameObject.transform != playertrans && gameObject.transform != playertransCar);
					if (flag)
					{
						enemylist.Add(gameObject);
					}
				}
				// For a blue local player, only red cars count, and no game mode is checked.
				var flag2 = team2 == "blue" && myCar.returnTeam() == "red";
				if (flag2)
				{
					enemylist.Add(gameObject);
				}
			}
		}
		// Integer Random.Range excludes its upper bound, so with three enemies rannum is 0, 1 or
		// 2.
		var rannum = UnityEngine.Random.Range(0, enemylist.length);
		var thetarget = (GameObject)enemylist[rannum];
		var bot = (GameObject)null;
		var num = 0;
		while (num < i)
		{
			// Red players get red bots at redspawn1, and everyone else gets blue bots at spawn1.
			// Every bot chases the same target.
			if (team2 == "red")
			{
				var myCar2 = (PlayerCar_Script)playertransCar.GetComponent(typeof(PlayerCar_Script));
				myCar2.spawnRedBot(this.redspawn1.transform.position, this.redspawn1.transform.rotation, false, thetarget.transform);
			}
			else
			{
				var myCar2 = (PlayerCar_Script)playertransCar.GetComponent(typeof(PlayerCar_Script));
				myCar2.spawnBlueBot(this.spawn1.transform.position, this.spawn1.transform.rotation, false, thetarget.transform);
			}
			yield return null;
			num++;
		}
	}
	
	/// <summary>
	/// Moves each existing AI car to a random spawn point of its team and resets its health. array
	/// holds the red points and array2 the blue-side points.
	/// </summary>
	public virtual void respawnAIs()
	{
		var array = new UnityScript.Lang.Array(new object[]
		{
			redspawn1,
			redspawn2,
			redspawn3,
			redspawn4,
			redspawn5,
			redspawn6
		});
		var array2 = new UnityScript.Lang.Array(new object[]
		{
			spawn1,
			spawn2,
			spawn3,
			spawn4,
			spawn5,
			spawn6
		});
		if (aiplayerobjs[0] != null)
		{
			// Slot 0 is red under "rbb" and blue under "brr". Under "rrr" neither branch runs, so
			// the car keeps its place and only its health is reset.
			if (aiteamlist == "rbb")
			{
				// Random.Range(0, 6) gives 0 to 5. Position and rotation each draw their own
				// index.
				aiplayerobjs[0].position = ((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array[UnityEngine.Random.Range(0, 6)], "transform"), "position"));
				aiplayerobjs[0].rotation = ((Quaternion)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array[UnityEngine.Random.Range(0, 6)], "transform"), "rotation"));
			}
			else if (aiteamlist == "brr")
			{
				aiplayerobjs[0].position = ((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array2[UnityEngine.Random.Range(0, 6)], "transform"), "position"));
				aiplayerobjs[0].rotation = ((Quaternion)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array2[UnityEngine.Random.Range(0, 6)], "transform"), "rotation"));
			}
			aiplayerobjs[0].gameObject.SendMessage("resetHealth");
		}
		if (aiplayerobjs[1] != null)
		{
			// Slots 1 and 2 are red under "brr" and blue under "rbb", the opposite of slot 0.
			if (aiteamlist == "brr")
			{
				aiplayerobjs[1].position = ((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array[UnityEngine.Random.Range(0, 6)], "transform"), "position"));
				aiplayerobjs[1].rotation = ((Quaternion)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array[UnityEngine.Random.Range(0, 6)], "transform"), "rotation"));
			}
			else if (aiteamlist == "rbb")
			{
				aiplayerobjs[1].position = ((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array2[UnityEngine.Random.Range(0, 6)], "transform"), "position"));
				aiplayerobjs[1].rotation = ((Quaternion)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array2[UnityEngine.Random.Range(0, 6)], "transform"), "rotation"));
			}
			aiplayerobjs[1].gameObject.SendMessage("resetHealth");
		}
		if (aiplayerobjs[2] != null)
		{
			if (aiteamlist == "brr")
			{
				aiplayerobjs[2].position = ((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array[UnityEngine.Random.Range(0, 6)], "transform"), "position"));
				aiplayerobjs[2].rotation = ((Quaternion)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array[UnityEngine.Random.Range(0, 6)], "transform"), "rotation"));
			}
			else if (aiteamlist == "rbb")
			{
				aiplayerobjs[2].position = ((Vector3)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array2[UnityEngine.Random.Range(0, 6)], "transform"), "position"));
				aiplayerobjs[2].rotation = ((Quaternion)UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(array2[UnityEngine.Random.Range(0, 6)], "transform"), "rotation"));
			}
			aiplayerobjs[2].gameObject.SendMessage("resetHealth");
		}
	}
	
	/// <summary>
	/// Forwards the text to the chat object as a local system line.
	/// </summary>
	public virtual void sendmessagedel(string i)
	{
		chatscript.gameObject.SendMessage("OutsideSystemNoRPC", i);
	}
	
	/// <summary>
	/// Zeroes kills and deaths for every roster entry on this client.
	/// </summary>
	[RPC]
	public virtual void resetstats()
	{
		foreach (var obj in netPlayers)
		{
			var netPlayer = (NetPlayer)obj;
			netPlayer.kills = 0;
			netPlayer.deaths = 0;
		}
	}
	
	/// <summary>
	/// Asks every client, including this one, to add a kill to the named player.
	/// </summary>
	public virtual void addkiller(string p)
	{
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("addkillerRPC", PhotonTargets.All, new object[]
		{
			p
		});
	}
	
	/// <summary>
	/// Adds one kill to every roster entry with that username.
	/// </summary>
	[RPC]
	public virtual void addkillerRPC(string p)
	{
		foreach (var obj in netPlayers)
		{
			var netPlayer = (NetPlayer)obj;
			if (netPlayer.username == p)
			{
				netPlayer.kills = netPlayer.kills + 1;
			}
		}
	}
	
	/// <summary>
	/// Asks every client to add a death to the named player.
	/// </summary>
	public virtual void addvictim(string p)
	{
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("addvictimRPC", PhotonTargets.All, new object[]
		{
			p
		});
	}
	
	/// <summary>
	/// Adds one death to every roster entry with that username.
	/// </summary>
	[RPC]
	public virtual void addvictimRPC(string p)
	{
		foreach (var obj in netPlayers)
		{
			var netPlayer = (NetPlayer)obj;
			if (netPlayer.username == p)
			{
				netPlayer.deaths = netPlayer.deaths + 1;
			}
		}
	}
	
	/// <summary>
	/// Static fields keep their values across scene loads, so the shared lists and team state from
	/// a previous match are cleared here.
	/// </summary>
	public virtual void Awake()
	{
		spawnedCars.Clear();
		netSpawnObjs.Clear();
		// Three empty slots are needed because respawnAIs and the tutorial read indexes 0 to 2
		// directly.
		aiplayerobjs = new Transform[]
		{
			null,
			null,
			null
		};
		team2 = string.Empty;
		aiteamlist = string.Empty;
		username = AuthGameObject.username;
	}
	
	/// <summary>
	/// Stores the chosen team and announces it, buffered, to all clients. The next Update then sees
	/// a non-empty team and spawns the car.
	/// </summary>
	public virtual void setteam(string t)
	{
		team = t;
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("thisIsMyName", PhotonTargets.AllBuffered, new object[]
		{
			AuthGameObject.username,
			team,
			false
		});
	}
	
	public virtual void addme()
	{
		
	}
	
	/// <summary>
	/// Waits for Photon's message queue before sending any RPC. If this client is master, it first
	/// pushes the match settings buffered to everyone, then registers this player buffered.
	/// </summary>
	public virtual IEnumerator Start()
	{
		// The roster is emptied before the buffered setUpNetPlayer and thisIsMyName calls arrive
		// to refill it.
		netPlayers.Clear();
		while (!PhotonNetwork.isMessageQueueRunning)
		{
			yield return null;
		}
		team2 = string.Empty;
		if (PhotonNetwork.isMasterClient)
		{
			this.isOriginalHost = true;
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("updateAuthValues", PhotonTargets.AllBuffered, new object[]
			{
				AuthGameObject.weatherindex,
				AuthGameObject.whirldurl,
				AuthGameObject.whirldmmurl,
				AuthGameObject.whirldname,
				AuthGameObject.maxplayers,
				AuthGameObject.timelimit,
				AuthGameObject.gametype,
				AuthGameObject.isAIserver,
				AuthGameObject.ff,
				MasterServerScript.gamenamestring,
				MasterServerScript.curworld,
				MasterServerScript.ainame,
				MasterServerScript.ainame2,
				MasterServerScript.ainame3,
				AuthGameObject.fpsenabled,
				RefreshMasterServer.bannedList,
				AuthGameObject.cDam
			});
		}
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("setUpNetPlayer", PhotonTargets.AllBuffered, new object[]
		{
			AuthGameObject.username,
			false
		});
		yield break;
	}
	
	/// <summary>
	/// Adds a roster entry with an empty team, meaning spectator, for a newly registered name. A
	/// name already present is left as it is.
	/// </summary>
	[RPC]
	public virtual IEnumerator setUpNetPlayer(string u, bool isAI, PhotonMessageInfo info)
	{
		yield return null;
		var exists = false;
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;
			if (np.username == u)
			{
				exists = true;
			}
		}
		if (!exists)
		{
			var myNetPlayer = new NetPlayer(info.sender, u, 0, 0, string.Empty, isAI);
			netPlayers.Add(myNetPlayer);
		}
	}
	
	/// <summary>
	/// Creates the explosion effect at the given pose on this client.
	/// </summary>
	[RPC]
	public virtual void makeexplosion(Vector3 pos, Quaternion rot)
	{
		UnityEngine.Object.Instantiate(this.expl, pos, rot);
	}
	
	/// <summary>
	/// Posts "&lt;name&gt; dropped the flag." to chat, using the human roster name of p.
	/// </summary>
	public virtual void droppedflag(PhotonPlayer p)
	{
		chatscript.gameObject.SendMessage("OutsideSystemNoRPC", networkPlayerToUsername(p) + " dropped the flag.");
	}
	
	/// <summary>
	/// Coroutine for the local player's respawn after a wait of t seconds. Callers pass exactly 5f
	/// for a death and 0.101f for a flag-base reset; the equality checks below compare against
	/// these literals.
	/// </summary>
	public virtual IEnumerator Respawn(float t)
	{
		var authgame = (AuthGameObject)GameObject.Find("/AuthGameObject").GetComponent(typeof(AuthGameObject));
		// The consecutive-kill count is sent as a stat and then zeroed, so each life is counted on
		// its own.
		authgame.StartCoroutine_Auto(authgame.sendStat("mostconsecutivekills", CalculateHealth.totalCKills, 2));
		CalculateHealth.totalCKills = 0;
		// Survival restores the default loadout: rocket with 6 shots, laser with 20, and no armor.
		// It then reruns each armor script's Start and recalculates the car's mass.
		if (AuthGameObject.gametype == "Survival")
		{
			ChatScript.primaryweapon = "rocket";
			ChatScript.secondaryweapon = "laser";
			FireGun.rocketammoleft = 6f;
			FireGun.laserammoleft = 20f;
			ToggleGuns.forceRefresh = true;
			ChatScript.hasarmor1 = false;
			ChatScript.hasarmor2 = false;
			ChatScript.hasarmor3 = false;
			ChatScript.hasarmor4 = false;
			ChatScript.hasarmor5 = false;
			ChatScript.hasarmor6 = false;
			ChatScript.hasarmor7 = false;
			ChatScript.hasarmor8 = false;
			var myCar = (PlayerCar_Script)playertransCar.GetComponent(typeof(PlayerCar_Script));
			var array = myCar.armorScripts;
			var num3 = 0;
			while (num3 < array.Length)
			{
				UnityRuntimeServices.Invoke(array[num3], "Start", new object[]
				{
				}, typeof(MonoBehaviour));
				num3++;
			}
			var myCar2 = (PlayerCar_Script)playertransCar.GetComponent(typeof(PlayerCar_Script));
			myCar2.recalculateMass();
		}
		// A real death, t == 5, reports the death to the master only and updates the team death
		// counter.
		if (t == 5f)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("addvictimRPC", PhotonTargets.MasterClient, new object[]
			{
				AuthGameObject.username
			});
			if (this.team == "red")
			{
				igs.SendMessage("reddeath");
			}
			else
			{
				igs.SendMessage("bluedeath");
			}
		}
		// 1 to 6, because integer Range excludes 7. The tutorial always uses point 4.
		var num = UnityEngine.Random.Range(1, 7);
		if (AuthGameObject.showTutorial)
		{
			num = 4;
		}
		UnityEngine.Debug.Log("Respawning; random spawn point = " + num);
		playertransCar.gameObject.SendMessage("SetKinematic", t);
		playertransCar.SendMessage("sendAMessage", "everyoneKillSmoke|MainBoxCol");
		FireGun.respawnreload = true;
		FireGun.respawngrapplestop = true;
		FireGun.stopgrapple = true;
		FireGun.grappling = false;
		FireGun.oncePerRound = false;
		killAllAttackBots();
		// The car waits out t seconds in its SetKinematic state before health, streak bonus and
		// camera are restored.
		yield return new WaitForSeconds(t);
		playertransCar.gameObject.SendMessage("resethealth");
		CalculateHealth.bonus = 1f;
		CalculateHealth.killstreak = 0;
		FireGun.respawngrapplestop = false;
		GameObject.Find("/GUI/AmmoDisplay").SendMessage("botalphafadeout");
		Camera.main.gameObject.SendMessage("respawndisable");
		if (t == 5f)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("makeexplosion", PhotonTargets.All, new object[]
			{
				playertransCar.position,
				playertransCar.rotation
			});
		}
		// A flag-base reset in Capture the Flag resets the base and AI health. Any other Capture
		// the Flag respawn makes the car drop a carried flag.
		if (t == 0.101f && AuthGameObject.gametype == "Capture the Flag")
		{
			flagbase.SendMessage("resetrespawn");
			if (player1)
			{
				player1.SendMessage("resethealth");
			}
		}
		else
		{
			if (AuthGameObject.gametype == "Capture the Flag")
			{
				playertransCar.gameObject.SendMessage("externaldrop");
			}
		}
		// switchTeams sets this flag, so a pending team change happens on the next respawn, not at
		// once.
		if (this.switchteams)
		{
			switchteams = false;
			Camera.main.gameObject.SendMessage("waitForUp");
			Camera.main.gameObject.SendMessage("exitFPSmode");
			Camera.main.transform.parent = null;
			var num2 = 0;
			// Removes the local player's first netSpawnObjs record before the old car is destroyed
			// on all clients.
			while (num2 < netSpawnObjs.length)
			{
				if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(netSpawnObjs[num2], "arr", new object[]
				{
					0
				}), "owner"), PhotonNetwork.player))
				{
					netSpawnObjs.RemoveAt(num2);
					break;
				}
				num2++;
			}
			((PhotonView)playertransCar.GetComponent(typeof(PhotonView))).RPC("customNetDestroy", PhotonTargets.All, new object[0]);
			// The new car is created at spawn point num for the now-current team. playertrans and
			// the camera, minimap, chat and health bar are then pointed at it.
			if (team == "blue")
			{
				if (num == 1)
				{
					playertransCar = (Transform)customNetInstantiateBlue(playerPrefab, spawn1.transform.position, spawn1.transform.rotation, 0);
				}
				if (num == 2)
				{
					playertransCar = (Transform)customNetInstantiateBlue(playerPrefab, spawn2.transform.position, spawn2.transform.rotation, 0);
				}
				if (num == 3)
				{
					playertransCar = (Transform)customNetInstantiateBlue(playerPrefab, spawn3.transform.position, spawn3.transform.rotation, 0);
				}
				if (num == 4)
				{
					playertransCar = (Transform)customNetInstantiateBlue(playerPrefab, spawn4.transform.position, spawn4.transform.rotation, 0);
				}
				if (num == 5)
				{
					playertransCar = (Transform)customNetInstantiateBlue(playerPrefab, spawn5.transform.position, spawn5.transform.rotation, 0);
				}
				if (num == 6)
				{
					playertransCar = (Transform)customNetInstantiateBlue(playerPrefab, spawn6.transform.position, spawn6.transform.rotation, 0);
				}
			}
			else
			{
				if (num == 1)
				{
					playertransCar = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn1.transform.position, redspawn1.transform.rotation, 0);
				}
				if (num == 2)
				{
					playertransCar = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn2.transform.position, redspawn2.transform.rotation, 0);
				}
				if (num == 3)
				{
					playertransCar = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn3.transform.position, redspawn3.transform.rotation, 0);
				}
				if (num == 4)
				{
					playertransCar = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn4.transform.position, redspawn4.transform.rotation, 0);
				}
				if (num == 5)
				{
					playertransCar = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn5.transform.position, redspawn5.transform.rotation, 0);
				}
				if (num == 6)
				{
					playertransCar = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn6.transform.position, redspawn6.transform.rotation, 0);
				}
			}
			playertrans = playertransCar;
			Camera.main.SendMessage("SetTarget", (Transform)playertransCar);
			var minimapcam = GameObject.FindWithTag("minimap");
			minimapcam.SendMessage("SetTarget", (Transform)playertransCar);
			chatscript.gameObject.SendMessage("ownteam", this.team);
			var teamchangemessage = this.username + " was moved to the " + this.team + " team (auto team balancing)!";
			chatscript.gameObject.SendMessage("OutsideSystem", teamchangemessage);
			healthbar.SendMessage("setmaincar", (Transform)playertransCar);
		}
		else
		{
			// An ordinary respawn keeps the same car and moves it. Team modes use the player's own
			// six points.
			if (AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival")
			{
				if (team == "blue")
				{
					if (num == 1)
					{
						playertransCar.position = spawn1.transform.position;
						playertransCar.rotation = spawn1.transform.rotation;
					}
					if (num == 2)
					{
						playertransCar.position = spawn2.transform.position;
						playertransCar.rotation = spawn2.transform.rotation;
					}
					if (num == 3)
					{
						playertransCar.position = spawn3.transform.position;
						playertransCar.rotation = spawn3.transform.rotation;
					}
					if (num == 4)
					{
						playertransCar.position = spawn4.transform.position;
						playertransCar.rotation = spawn4.transform.rotation;
					}
					if (num == 5)
					{
						playertransCar.position = spawn5.transform.position;
						playertransCar.rotation = spawn5.transform.rotation;
					}
					if (num == 6)
					{
						playertransCar.position = spawn6.transform.position;
						playertransCar.rotation = spawn6.transform.rotation;
					}
				}
				else
				{
					if (num == 1)
					{
						playertransCar.position = redspawn1.transform.position;
						playertransCar.rotation = redspawn1.transform.rotation;
					}
					if (num == 2)
					{
						playertransCar.position = redspawn2.transform.position;
						playertransCar.rotation = redspawn2.transform.rotation;
					}
					if (num == 3)
					{
						playertransCar.position = redspawn3.transform.position;
						playertransCar.rotation = redspawn3.transform.rotation;
					}
					if (num == 4)
					{
						playertransCar.position = redspawn4.transform.position;
						playertransCar.rotation = redspawn4.transform.rotation;
					}
					if (num == 5)
					{
						playertransCar.position = redspawn5.transform.position;
						playertransCar.rotation = redspawn5.transform.rotation;
					}
					if (num == 6)
					{
						playertransCar.position = redspawn6.transform.position;
						playertransCar.rotation = redspawn6.transform.rotation;
					}
				}
			}
			else
			{
				// In free-for-all modes integer Range gives 1 to 11. Values 1 to 6 use spawn1 to
				// spawn6, and 7 onward use the red points in order.
				num = UnityEngine.Random.Range(1, 12);
				if (num == 1)
				{
					playertransCar.position = spawn1.transform.position;
					playertransCar.rotation = spawn1.transform.rotation;
				}
				if (num == 2)
				{
					playertransCar.position = spawn2.transform.position;
					playertransCar.rotation = spawn2.transform.rotation;
				}
				if (num == 3)
				{
					playertransCar.position = spawn3.transform.position;
					playertransCar.rotation = spawn3.transform.rotation;
				}
				if (num == 4)
				{
					playertransCar.position = spawn4.transform.position;
					playertransCar.rotation = spawn4.transform.rotation;
				}
				if (num == 5)
				{
					playertransCar.position = spawn5.transform.position;
					playertransCar.rotation = spawn5.transform.rotation;
				}
				if (num == 6)
				{
					playertransCar.position = spawn6.transform.position;
					playertransCar.rotation = spawn6.transform.rotation;
				}
				if (num == 7)
				{
					playertransCar.position = redspawn1.transform.position;
					playertransCar.rotation = redspawn1.transform.rotation;
				}
				if (num == 8)
				{
					playertransCar.position = redspawn2.transform.position;
					playertransCar.rotation = redspawn2.transform.rotation;
				}
				if (num == 9)
				{
					playertransCar.position = redspawn3.transform.position;
					playertransCar.rotation = redspawn3.transform.rotation;
				}
				if (num == 10)
				{
					playertransCar.position = redspawn4.transform.position;
					playertransCar.rotation = redspawn4.transform.rotation;
				}
				if (num == 11)
				{
					playertransCar.position = redspawn5.transform.position;
					playertransCar.rotation = redspawn5.transform.rotation;
				}
				if (num == 12)
				{
					playertransCar.position = redspawn6.transform.position;
					playertransCar.rotation = redspawn6.transform.rotation;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the AI-server flag, waits a random 0 to 3 seconds, announces that AI name as
	/// disconnected, removes its first roster entry, and clears the flag on all clients through dB.
	/// </summary>
	public virtual IEnumerator disconnectAIs(string u)
	{
		AuthGameObject.isAIserver = false;
		yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f));
		var message = u + " has disconnected from the server.";
		chatscript.gameObject.SendMessage("OutsideSystem", message);
		var num = 0;
		// num tracks the index of the current entry. The loop ends at the first match, right after
		// RemoveAt.
		foreach (var obj in netPlayers)
		{
			var netPlayer = (NetPlayer)obj;
			if (netPlayer.username == u)
			{
				netPlayers.RemoveAt(num);
				break;
			}
			num++;
		}
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("dB", PhotonTargets.All, new object[0]);
		yield break;
	}
	
	/// <summary>
	/// Clears the AI-server flag on the receiving client.
	/// </summary>
	[RPC]
	public virtual void dB()
	{
		AuthGameObject.isAIserver = false;
	}
	
	/// <summary>
	/// When the master changes, AI play ends. The new master first disconnects every AI entry if
	/// this was an AI server. Every client then clears the AI names and slots, and the new master
	/// rebroadcasts the now AI-free settings, buffered.
	/// </summary>
	public virtual void OnMasterClientSwitched(PhotonPlayer p)
	{
		if (AuthGameObject.isAIserver && PhotonNetwork.isMasterClient)
		{
			foreach (var obj in netPlayers)
			{
				var netPlayer = (NetPlayer)obj;
				if (netPlayer.isAI)
				{
					StartCoroutine(disconnectAIs(netPlayer.username));
				}
			}
		}
		AuthGameObject.isAIserver = false;
		MasterServerScript.ainame = string.Empty;
		MasterServerScript.ainame2 = string.Empty;
		MasterServerScript.ainame3 = string.Empty;
		aiplayerobjs = null;
		aiteamlist = string.Empty;
		if (PhotonNetwork.isMasterClient)
		{
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("updateAuthValues", PhotonTargets.AllBuffered, new object[]
			{
				AuthGameObject.weatherindex,
				AuthGameObject.whirldurl,
				AuthGameObject.whirldmmurl,
				AuthGameObject.whirldname,
				AuthGameObject.maxplayers,
				AuthGameObject.timelimit,
				AuthGameObject.gametype,
				AuthGameObject.isAIserver,
				AuthGameObject.ff,
				MasterServerScript.gamenamestring,
				MasterServerScript.curworld,
				MasterServerScript.ainame,
				MasterServerScript.ainame2,
				MasterServerScript.ainame3,
				AuthGameObject.fpsenabled,
				RefreshMasterServer.bannedList,
				AuthGameObject.cDam
			});
		}
	}
	
	/// <summary>
	/// Coroutine that cleans up after a player leaves. It removes their spawn record, announces the
	/// departure, lets the master purge their RPCs and objects, drops destroyed cars, and removes
	/// every roster entry tied to them. The yields space these steps one frame apart.
	/// </summary>
	public virtual IEnumerator OnPhotonPlayerDisconnected(PhotonPlayer playerD)
	{
		if (sentPlayerList.ContainsKey(playerD))
		{
			sentPlayerList.Remove(playerD);
		}
		// Only the first record whose first view ID belongs to the leaving player is removed.
		for (var i = 0; i < netSpawnObjs.length; i++)
		{
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(RuntimeServices.GetSlice(netSpawnObjs[i], "arr", new object[]
			{
				0
			}), "owner"), playerD))
			{
				netSpawnObjs.RemoveAt(i);
				break;
			}
		}
		// The message goes out only from the master, only for a player who had picked a team, and
		// only when a human name is found for them.
		if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(netPlayers[networkPlayerToIndex(playerD)], "team"), string.Empty) && PhotonNetwork.isMasterClient && !string.IsNullOrEmpty(networkPlayerToUsername(playerD)))
		{
			var message = networkPlayerToUsername(playerD) + " has disconnected from the server.";
			chatscript.gameObject.SendMessage("OutsideSystem", message);
		}
		yield return null;
		if (PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.RemoveRPCs(playerD);
			PhotonNetwork.DestroyPlayerObjects(playerD);
		}
		yield return null;
		// A destroyed Unity object converts to false, so this drops cars removed by
		// DestroyPlayerObjects.
		for (var i = 0; i < spawnedCars.length; i++)
		{
			if (!RuntimeServices.ToBool(spawnedCars[i]))
			{
				spawnedCars.RemoveAt(i);
			}
		}
		// Walks backward so RemoveAt does not shift entries still to be visited. This removes all
		// entries with that PhotonPlayer, including AI entries the player had announced.
		for (var num = netPlayers.length - 1; num >= 0; num--)
		{
			var np = (NetPlayer)netPlayers[num];
			if (RuntimeServices.EqualityOperator(np.nplayer, playerD))
			{
				netPlayers.RemoveAt(num);
			}
		}
		yield return null;
		// Makes RefreshMasterServer refresh its AI data on its next check.
		RefreshMasterServer.forceAIrefresh = true;
		yield break;
	}
	
	/// <summary>
	/// AI entries are skipped because the master announces them, so they carry the master's
	/// PhotonPlayer. Returns null when no human entry matches.
	/// </summary>
	public virtual string networkPlayerToUsername(PhotonPlayer n)
	{
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;
			if (RuntimeServices.EqualityOperator(np.nplayer, n) && !np.isAI)
			{
				return np.username;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the PhotonPlayer of the first entry with this name, AI or human, or null.
	/// </summary>
	public virtual PhotonPlayer usernameToNetworkPlayer(string u)
	{
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;

			if (np.username == u)
			{
				return np.nplayer;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the team of the first entry with this name, or null. An empty string means the
	/// player is a spectator.
	/// </summary>
	public virtual string usernameToTeam(string u)
	{
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;
			if (np.username == u)
			{
				return np.team;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Team of the first human entry for n, or null when none matches.
	/// </summary>
	public virtual string networkPlayerToTeam(PhotonPlayer n)
	{
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;
			if (RuntimeServices.EqualityOperator(np.nplayer, n) && !np.isAI)
			{
				return np.team;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Index of the first human entry for n. It returns 0 when nothing matches, which is also the
	/// index of the first entry, so a miss and a first-slot hit look the same.
	/// </summary>
	public virtual int networkPlayerToIndex(PhotonPlayer n)
	{
		var num = 0;
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;
			if (RuntimeServices.EqualityOperator(np.nplayer, n) && !np.isAI)
			{
				return num;
			}
			num++;
		}
		return 0;
	}
	
	/// <summary>
	/// Index of the first entry with name u. It returns 0 when nothing matches, which is also the
	/// index of the first entry.
	/// </summary>
	public virtual int usernameToIndex(string u)
	{
		var num = 0;
		foreach (var obj in netPlayers)
		{
			var np = (NetPlayer)obj;
			if (np.username == u)
			{
				return num;
			}
			num++;
		}
		return 0;
	}
	
	/// <summary>
	/// Adds a roster entry for name n with its team, or only updates the team when the name exists.
	/// The sender is recorded as the entry's PhotonPlayer, which is why AI names end up tied to the
	/// master.
	/// </summary>
	[RPC]
	public virtual IEnumerator thisIsMyName(string n, string team, bool isAI, PhotonMessageInfo s)
	{
		UnityEngine.Debug.Log("Got instant call with vals: " + n + "    " + isAI);
		yield return null;
		// Only announcements from other clients set the flag; this client's own buffered echo does
		// not.
		if (!RuntimeServices.EqualityOperator(s.sender, PhotonNetwork.player))
		{
			RefreshMasterServer.personjoined = true;
		}
		var exists = false;
		foreach (var obj in netPlayers)
		{
			var np1 = (NetPlayer)obj;
			if (np1.username == n)
			{
				exists = true;
			}
		}
		if (!exists)
		{
			var myNetPlayer = new NetPlayer(s.sender, n, 0, 0, team, isAI);
			netPlayers.Add(myNetPlayer);
		}
		else
		{
			RuntimeServices.SetProperty(netPlayers[usernameToIndex(n)], "team", team);
		}
		yield return null;
		RefreshMasterServer.forceAIrefresh = true;
		yield break;
	}
	
	/// <summary>
	/// Restarts the PhotonView on every root object whose name contains CarPrefab, and on every
	/// direct child of such an object, by turning it off for one frame.
	/// </summary>
	[RPC]
	public virtual void refreshNetworkViews()
	{
		foreach (var obj in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			var gameObject = (GameObject)obj;
			if (gameObject.transform.parent == null)
			{
				if (gameObject.name.Contains("CarPrefab") && gameObject.GetComponent("PhotonView") != null)
				{
					StartCoroutine(refreshRecursively(gameObject));
				}
			}
			else if (gameObject.transform.parent.gameObject.name.Contains("CarPrefab") && gameObject.GetComponent("PhotonView") != null)
			{
				StartCoroutine(refreshRecursively(gameObject));
			}
		}
	}
	
	public virtual IEnumerator refreshRecursively(GameObject obj)
	{
		((PhotonView)obj.GetComponent(typeof(PhotonView))).enabled = false;
		yield return null;
		((PhotonView)obj.GetComponent(typeof(PhotonView))).enabled = true;
		yield break;
	}
	
	/// <summary>
	/// Recreates the local car at the pose FakeDedicatedServer saved, zeroing its saved position.
	/// It then rewires camera, minimap and health bar and asks the master to fade out the
	/// end-of-round screen.
	/// </summary>
	public virtual IEnumerator refreshobj()
	{
		var position = FakeDedicatedServer.spos;
		var rotation = FakeDedicatedServer.srot;
		FakeDedicatedServer.spos = Vector3.zero;
		yield return null;
		yield return null;
		// teamset gets 1 for red and 2 for blue. A spectator, with an empty team, gets no car.
		if (team == "red")
		{
			playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, position, rotation, 0);
			refresh.SendMessage("teamset", 1);
		}
		else if (team == "blue")
		{
			playertrans = (Transform)customNetInstantiateBlue(playerPrefab, position, rotation, 0);
			refresh.SendMessage("teamset", 2);
		}
		// Quality level 0 also switches the scene's objects to their simplified version.
		if (QualitySettings.GetQualityLevel() == 0)
		{
			GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");
		}
		if (team != string.Empty)
		{
			healthbar.SendMessage("sethealthdelegate", (Transform)playertrans);
			Camera.main.SendMessage("SetTarget", (Transform)playertrans);
			var minimapcam = GameObject.FindWithTag("minimap");
			minimapcam.SendMessage("SetTarget", (Transform)playertrans);
			healthbar.SendMessage("setmaincar", (Transform)playertrans);
		}
		((PhotonView)GameObject.Find("/GUI/EndofRound").GetComponent(typeof(PhotonView))).RPC("fadeOutNetwork", PhotonTargets.MasterClient, new object[0]);
		if (PhotonNetwork.isMasterClient)
		{
			addme();
		}
		else
		{
			// A non-master player with a team re-announces itself to the master only, not
			// buffered.
			if (team != string.Empty)
			{
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("thisIsMyName", PhotonTargets.MasterClient, new object[]
				{
					AuthGameObject.username,
					team,
					false
				});
			}
		}
		yield break;
	}
	
	/// <summary>
	/// Passes the cloak state on to the local car.
	/// </summary>
	public virtual void returnedcloakstate(bool s)
	{
		playertrans.SendMessage("forceCloak", s);
	}
	
	/// <summary>
	/// Only raises the flag. The team change itself happens in Respawn.
	/// </summary>
	public virtual void switchTeams()
	{
		this.switchteams = true;
	}
	
	/// <summary>
	/// Removes the first roster entry named i. For an unknown name, usernameToIndex returns 0, so
	/// the first entry is removed.
	/// </summary>
	public virtual void setevict(string i)
	{
		netPlayers.RemoveAt(usernameToIndex(i));
	}
	
	public virtual void cleanupDelayNetSpawn(Transform trans)
	{
		
	}
	
	public virtual void cleanupDelayNetPlayers(PhotonPlayer pp)
	{
		
	}
	
	/// <summary>
	/// Runs every frame. It spawns the local car once, as soon as a team is set and Photon is not
	/// disconnected, then rebuilds the active and spectator name lists.
	/// </summary>
	public virtual void Update()
	{
		if (!spawnonce && team != string.Empty && PhotonNetwork.connectionState != ConnectionState.Disconnected)
		{
			Spawn();
			spawnonce = true;
		}
		// Keeps the static mirror in step with the private team field.
		team2 = team;
		var str = string.Empty;
		var str2 = string.Empty;
		// Entries with a team go to activeplayers, and the others go to spectators. For example,
		// A(red), B(""), C(blue) gives "A, C" and "B".
		foreach (var obj2 in netPlayers)
		{
			var np = (NetPlayer)obj2;
			if (np.team == string.Empty)
			{
				if (str2 != (string.Empty))
				{
					str2 = str2 + ", " + np.username;
				}
				else
				{
					str2 = np.username;
				}
			}
			else if (str != (string.Empty))
			{
				str = str + ", " + np.username;
			}
			else
			{
				str = np.username;
			}
		}
		// Only the spectator list falls back to "None". An empty active list stays an empty
		// string.
		if (str2 == string.Empty)
		{
			str2 = "None";
		}
		activeplayers = str;
		spectators = str2;
	}
	
	/// <summary>
	/// Destroys the GameObject this component is attached to on each receiving client.
	/// </summary>
	[RPC]
	public virtual void customNetDestroy()
	{
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Passes the control state to the local car when one exists.
	/// </summary>
	public virtual void chatsetcontrol(object t)
	{
		if (playertrans != null)
		{
			playertrans.gameObject.SendMessage("setcontrol", t);
		}
	}
	
	/// <summary>
	/// Answers t with the local car transform, but only when this player has a team.
	/// </summary>
	public virtual void returnmaincar(GameObject t)
	{
		if (team != string.Empty)
        {
            t.SendMessage("returnedobj", playertrans);
        }
	}
	
	/// <summary>
	/// Creates the explosion at pos, using this object's rotation.
	/// </summary>
	[RPC]
	public virtual void createExplosion(Vector3 pos)
	{
		UnityEngine.Object.Instantiate(this.explosionprefab, pos, transform.rotation);
	}
	
	/// <summary>
	/// Points every AttackBot at one random opposing car, found by the name CarPrefab(Clone) and
	/// the team from its PlayerCar_Script. With no opposing car, each bot explodes on all clients
	/// and is destroyed here.
	/// </summary>
	public virtual void returnNewTarget()
	{
		var array = GameObject.FindGameObjectsWithTag("AttackBot");
		if (array.Length > 0)
		{
			var array2 = new UnityScript.Lang.Array();
			var array3 = (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
			for (var i = 0; i < array3.Length; i++)
			{
				if (array3[i].name == "CarPrefab(Clone)")
				{
					if (team2 == "red")
					{
						if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(array3[i].GetComponent("PlayerCar_Script"), "returnTeam", new object[0]), "blue"))
						{
							array2.Add(array3[i]);
						}
					}
					if (team2 == "blue")
					{
						if (RuntimeServices.EqualityOperator(RuntimeServices.Invoke(array3[i].GetComponent("PlayerCar_Script"), "returnTeam", new object[0]), "red"))
						{
							array2.Add(array3[i]);
						}
					}
				}
			}
			if (array2.length > 0)
			{
				var num = (int)Mathf.Round(UnityEngine.Random.Range(0, array2.length - 1));
				for (var i = 0; i < array.Length; i++)
				{
					array[i].BroadcastMessage("setTarget", UnityRuntimeServices.GetProperty(array2[num], "transform"));
				}
			}
			else
			{
				for (var i = 0; i < array.Length; i++)
				{
					((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, new object[]
					{
						array[i].transform.position
					});
					UnityEngine.Object.Destroy(array[i]);
				}
			}
		}
	}
	
	/// <summary>
	/// Network-destroys only the AttackBots this client owns; bots owned by others are left to
	/// their owners.
	/// </summary>
	public virtual void killAllAttackBots()
	{
		var array = GameObject.FindGameObjectsWithTag("AttackBot");
		var num = 0;
		var array2 = array;
		while (num < array2.Length)
		{
			if (((PhotonView)array[num].GetComponent(typeof(PhotonView))).isMine)
			{
				PhotonNetwork.Destroy(array[num]);
			}
			num++;
		}
	}
	
	/// <summary>
	/// Replies to the asking client with the two flag-base view IDs held in WhirldIn.
	/// </summary>
	[RPC]
	public virtual void getViewID(PhotonMessageInfo info)
	{
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("returnViewID", info.sender, new object[]
		{
			WhirldIn.flagId,
			WhirldIn.flag2Id
		});
	}
	
	/// <summary>
	/// Builds both Capture the Flag bases at fixed positions facing each other, links each to the
	/// other and to the chat and score GUI, gives them the master's view IDs, and registers the
	/// blue base as flagbase.
	/// </summary>
	[RPC]
	public virtual void returnViewID(PhotonViewID id1, PhotonViewID id2)
	{
		var thebase = (GameObject)UnityEngine.Object.Instantiate(this.ctfprefabblue, new Vector3(422.0682f, 107.0283f, 2094.59f), Quaternion.Euler(0f, 270f, 0f));
		var thebase2 = (GameObject)UnityEngine.Object.Instantiate(this.ctfprefabred, new Vector3(3503.526f, 107.0283f, 2094.517f), Quaternion.Euler(0f, 90f, 0f));
		RuntimeServices.SetProperty(thebase.GetComponent("CTFFlagSender"), "otherflagunit", thebase2.gameObject);
		RuntimeServices.SetProperty(thebase.GetComponent("CTFFlagSender"), "srcobj", GameObject.Find("/GUI/Chat"));
		RuntimeServices.SetProperty(thebase.GetComponent("CTFFlagSender"), "igs", GameObject.Find("/GUI/GameScores"));
		((PhotonView)thebase.GetComponent(typeof(PhotonView))).viewID = id1;
		RuntimeServices.SetProperty(thebase2.GetComponent("CTFFlagSender"), "otherflagunit", thebase.gameObject);
		RuntimeServices.SetProperty(thebase2.GetComponent("CTFFlagSender"), "srcobj", GameObject.Find("/GUI/Chat"));
		RuntimeServices.SetProperty(thebase2.GetComponent("CTFFlagSender"), "igs", GameObject.Find("/GUI/GameScores"));
		((PhotonView)thebase2.GetComponent(typeof(PhotonView))).viewID = id2;
		RuntimeServices.SetProperty(GameObject.Find("/Spawn Point").GetComponent("SpawningScript"), "flagbase", thebase.gameObject);
		thebase.gameObject.name = "FlagBase";
		thebase2.gameObject.name = "FlagBase";
	}
	
	/// <summary>
	/// Creates the local player's car at a random spawn point, sets it as both playertrans and
	/// playertransCar, and announces the join in chat. In Deathmatch, Freeplay and Survival every
	/// player uses the red prefab, placed at any of the twelve points.
	/// </summary>
	public virtual void Spawn()
	{
		if (!PhotonNetwork.isMasterClient)
		{
			// On the Sample CTF map, a joining client asks the master for the flag-base view IDs,
			// which arrive through returnViewID.
			if ((Application.loadedLevelName == "CCWhirldScene" && AuthGameObject.gametype == "Capture the Flag" && AuthGameObject.whirldname == "Sample CTF"))
			{
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("getViewID", PhotonTargets.MasterClient, new object[0]);
			}
		}
		// Integer Random.Range excludes the top, so num is 1 to 6. The tutorial fixes it at 4.
		var num = UnityEngine.Random.Range(1, 7);
		if (AuthGameObject.showTutorial)
		{
			num = 4;
		}
		// On AI servers, points 1 and 2 become 4. spawnAI starts its AI cars at spawn1, spawn2,
		// redspawn1 and redspawn2.
		if (AuthGameObject.isAIserver)
		{
			if (num == 0 || num == 1 || num == 2)
			{
				num = 4;
			}
		}
		if (AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival")
		{
			if (team == "blue")
			{
				if (num == 1)
				{
					playertrans = (Transform)customNetInstantiateBlue(playerPrefab, spawn1.transform.position, spawn1.transform.rotation, 0);
				}
				if (num == 2)
				{
					playertrans = (Transform)customNetInstantiateBlue(playerPrefab, spawn2.transform.position, spawn2.transform.rotation, 0);
				}
				if (num == 3)
				{
					playertrans = (Transform)customNetInstantiateBlue(playerPrefab, spawn3.transform.position, spawn3.transform.rotation, 0);
				}
				if (num == 4)
				{
					playertrans = (Transform)customNetInstantiateBlue(playerPrefab, spawn4.transform.position, spawn4.transform.rotation, 0);
				}
				if (num == 5)
				{
					playertrans = (Transform)customNetInstantiateBlue(playerPrefab, spawn5.transform.position, spawn5.transform.rotation, 0);
				}
				if (num == 6)
				{
					playertrans = (Transform)customNetInstantiateBlue(playerPrefab, spawn6.transform.position, spawn6.transform.rotation, 0);
				}
			}
			else
			{
				if (num == 1)
				{
					playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn1.transform.position, redspawn1.transform.rotation, 0);
				}
				if (num == 2)
				{
					playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn2.transform.position, redspawn2.transform.rotation, 0);
				}
				if (num == 3)
				{
					playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn3.transform.position, redspawn3.transform.rotation, 0);
				}
				if (num == 4)
				{
					playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn4.transform.position, redspawn4.transform.rotation, 0);
				}
				if (num == 5)
				{
					playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn5.transform.position, redspawn5.transform.rotation, 0);
				}
				if (num == 6)
				{
					playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn6.transform.position, redspawn6.transform.rotation, 0);
				}
			}
		}
		else
		{
			// 1 to 11. Values 1 to 6 use spawn1 to spawn6, and 7 onward use the red points in
			// order.
			num = UnityEngine.Random.Range(1, 12);
			if (num == 1)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, spawn1.transform.position, spawn1.transform.rotation, 0);
			}
			if (num == 2)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, spawn2.transform.position, spawn2.transform.rotation, 0);
			}
			if (num == 3)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, spawn3.transform.position, spawn3.transform.rotation, 0);
			}
			if (num == 4)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, spawn4.transform.position, spawn4.transform.rotation, 0);
			}
			if (num == 5)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, spawn5.transform.position, spawn5.transform.rotation, 0);
			}
			if (num == 6)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, spawn6.transform.position, spawn6.transform.rotation, 0);
			}
			if (num == 7)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn1.transform.position, redspawn1.transform.rotation, 0);
			}
			if (num == 8)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn2.transform.position, redspawn2.transform.rotation, 0);
			}
			if (num == 9)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn3.transform.position, redspawn3.transform.rotation, 0);
			}
			if (num == 10)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn4.transform.position, redspawn4.transform.rotation, 0);
			}
			if (num == 11)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn5.transform.position, redspawn5.transform.rotation, 0);
			}
			if (num == 12)
			{
				playertrans = (Transform)customNetInstantiateRed(redplayerPrefab, redspawn6.transform.position, redspawn6.transform.rotation, 0);
			}
		}
		playertransCar = playertrans;
		Camera.main.SendMessage("SetTarget", (Transform)playertrans);
		var minimapcam = GameObject.FindWithTag("minimap");
		minimapcam.SendMessage("SetTarget", (Transform)playertrans);
		string message;
		if (AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival")
		{
			message = username + " has joined the server and is allied with the " + team + " team!";
		}
		else
		{
			message = username + " has joined the server!";
		}
		// DontRequireReceiver keeps SendMessage from logging an error if the chat object has no
		// receiver for the message.
		chatscript.gameObject.SendMessage("OutsideSystem", message, SendMessageOptions.DontRequireReceiver);
		chatscript.gameObject.SendMessage("ownteam", team, SendMessageOptions.DontRequireReceiver);
		healthbar.SendMessage("setmaincar", (Transform)playertrans);
	}
	
	/// <summary>
	/// Creates the two tables used by the network RPC handlers. vB, vR and
	/// OnPhotonPlayerDisconnected need them to exist.
	/// </summary>
	public virtual void Main()
	{
		netCreatedObjects = new Hashtable();
		sentPlayerList = new Hashtable();
	}
}
