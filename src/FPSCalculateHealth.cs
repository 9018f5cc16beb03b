/*
 * Tracks health for a networked on-foot player who came out of a car, turns incoming hit messages
 * into damage, and handles death, idle detection and kill rewards. Each weapon handler parses a
 * "username|level|modifier" string into a damage figure and passes it to damageDelegate, which
 * applies it only on the owning client and keeps per-attacker damage totals. On the owning client,
 * Update watches for health changes, pushes them to the HUD and to other clients, and at zero
 * health hands control back to the car and destroys this object on every client. findkiller then
 * does the kill bookkeeping: killstreak, team-kill check, gold and XP changes, and ranking
 * requests over HTTP. killedby is created only in Main, so Main must run before any damage or
 * reset touches it.
 */
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class FPSCalculateHealth : Photon.MonoBehaviour 
{
	/// <summary>
	/// Health runs from 0 to 100. It is written locally by damage, by the updateHealth RPC and by
	/// OnPhotonSerializeView, and Update clamps it to 100 on the owning client.
	/// </summary>
	public float currenthealth = (float)100;

	private AuthGameObject authgameobject;

	private SpawningScript spwnsrc;

	private MasterServerScript mserver;

	private CalculateHealth chealth;

	private ChatScript cscript;

	private RefreshMasterServer refreshmserver;

	private DontDestroyOnLoad ddol;

	private GameObject tchooseGUI;

	private GameObject healthGUI;

	private GameObject chatGUI;

	/// <summary>
	/// Maps each attacker's username to the total damage they dealt during this life. It is read
	/// when the player dies to share assist credit.
	/// </summary>
	private System.Collections.Hashtable killedby;

	private BotSpawner bspawn;

	/// <summary>
	/// Static, so it is shared by every instance in the process. damageDelegate ignores all hits
	/// while it is true.
	/// </summary>
	[System.NonSerialized]
	public static bool isafking;

	/// <summary>
	/// Seconds of input-free time left before the player is marked idle.
	/// </summary>
	private float isafkingtimer = (float)60;

	public GameObject nameObj;

	private bool isburning;

	/// <summary>
	/// Seconds of burn effect left. Update resets it to 15 whenever burning stops.
	/// </summary>
	private float burntimeleft = (float)15;

	public ParticleEmitter burnflames;

	/// <summary>
	/// Attackers in the order of their first hit during this life. Each name appears only once,
	/// because an entry is added only when killedby lacks the key.
	/// </summary>
	private UnityScript.Lang.Array killerarr = new UnityScript.Lang.Array();

	private UnityScript.Lang.Array dead;

	private UnityScript.Lang.Array winMessage;

	/// <summary>
	/// Last health value Update pushed to the HUD and the network. It starts equal to
	/// currenthealth, so nothing is sent until health changes.
	/// </summary>
	private float lastHUpdate = (float)100;

	public GameObject spawnedFromCar;

	private bool isEMPd;

	public ParticleEmitter blueGlow;

	public ParticleEmitter redGlow;

	public ParticleEmitter deadGlow;

	private InterpNetTrans pRemote;

	/// <summary>
	/// Spawn protection in seconds. Start counts it down to 0, and damageDelegate drops all hits
	/// until it reaches 0.
	/// </summary>
	private float initInvinc = 5.5F;

	private DamageDisplay damageDisplay;

	/// <summary>
	/// Fills the chat lines picked from at random. winMessage is used by aiWin; dead is not read in
	/// the methods below.
	/// </summary>
	public FPSCalculateHealth()
	{
		dead = new UnityScript.Lang.Array(new object[]{"ow", "grr", "darn", "argh!", "nice shot", "good shot", "nice hit", "good hit", "mmph", "oof", "I'll get you next time", ":(", "D:", ":O", ":["});
		winMessage = new UnityScript.Lang.Array(new object[]{"haha", "pwned", "hehe", "heh", "gotcha", "boom!", "boom", "kaboom", ">:)", "die", "DIE", "lol", "i win", "I win", ":D", ":)", ">:D", ":]"});
	}

	/// <summary>
	/// Replies to the sender with a badge string of name, rounded health percent, and the remote
	/// network status on a new line when that status is not empty. A fixed set of names gets a
	/// "[mod] " prefix. A reply is sent only when SpawningScript.team2 is "red" or "blue".
	/// </summary>
	public virtual void returnbadge(GameObject t)
	{
		if (SpawningScript.team2 == "red") t.SendMessage("returnedbadge", (!(nameObj.name == "IronLantern" || nameObj.name == "quietfox" || nameObj.name == "pebblecrane" || nameObj.name == "Cobaltwing" || nameObj.name == "Quietfox" || nameObj.name == "BrightRider") ? string.Empty : "[mod] ") + nameObj.name + " - " + Mathf.Round(currenthealth).ToString() + "%" + (!(pRemote.networkStatus != string.Empty) ? string.Empty : "\n" + pRemote.networkStatus));
		else if (SpawningScript.team2 == "blue") t.SendMessage("returnedbadge", (!(nameObj.name == "IronLantern" || nameObj.name == "quietfox" || nameObj.name == "pebblecrane" || nameObj.name == "Cobaltwing" || nameObj.name == "Quietfox" || nameObj.name == "BrightRider") ? string.Empty : "[mod] ") + nameObj.name + " - " + Mathf.Round(currenthealth).ToString() + "%" + (!(pRemote.networkStatus != string.Empty) ? string.Empty : "\n" + pRemote.networkStatus));
	}

	/// <summary>
	/// Caches components before Start runs. The DamageDisplay comes from a scene root object that
	/// must exist, or the GetComponent call fails.
	/// </summary>
	public virtual void Awake()
	{
		pRemote = (InterpNetTrans)gameObject.GetComponent(typeof(InterpNetTrans));
		damageDisplay = (DamageDisplay)GameObject.Find("/DamageDisplay").GetComponent(typeof(DamageDisplay));
	}

	/// <summary>
	/// On the owning client this sets up the HUD, uncloaks the source car everywhere and shows the
	/// starting health. Every client then keeps only the glow for the player's team and runs the
	/// spawn-protection countdown frame by frame.
	/// </summary>
	public virtual IEnumerator Start()
	{
		if (photonView.isMine)
		{
			isafking = false;
			healthGUI = GameObject.Find("HealthDisplay");
			chatGUI = GameObject.Find("GUI/Chat");
			tchooseGUI = GameObject.Find("TeamChooseGUI");
			((PhotonView)spawnedFromCar.transform.Find("Colliders/MainBoxCol").GetComponent(typeof(PhotonView))).RPC("uncloak", PhotonTargets.All);
			healthGUI.SendMessage("updatehealthNoEx", currenthealth);
			// Screen tint grows as health falls. At 35 health the value is (100-35)/1.3 = 50.
			GameObject.Find("HealthEffect").SendMessage("FadeTo", ((float)100 - currenthealth) / 1.3F);
		}
		// The team comes from GunAndCameraBob. Any value other than "red" is treated as blue, and
		// the other glow object is destroyed.
		if (((GunAndCameraBob)gameObject.GetComponent(typeof(GunAndCameraBob))).team == "red")
		{
			redGlow.emit = true;
			UnityEngine.Object.Destroy(blueGlow.gameObject);
		}
		else
		{
			blueGlow.emit = true;
			UnityEngine.Object.Destroy(redGlow.gameObject);
		}
		// Counts down with Mathf.Max so the value stops at exactly 0, which damageDelegate checks
		// for.
		while (initInvinc > (float)0)
		{
			initInvinc = Mathf.Max((float)0, initInvinc - Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// RPC that tags or untags the shared name object. 0 appends " (Idle)", 1 removes it, and any
	/// other value does nothing. Update only sends it when isafking changes, so the tag is not
	/// stacked.
	/// </summary>
	[RPC]
	public virtual void addIdle(int i)
	{
		if (i == 0) nameObj.name = nameObj.name + " (Idle)";
		if (i == 1) nameObj.name = nameObj.name.Replace(" (Idle)", string.Empty);
	}

	/// <summary>
	/// Receives the rounded health that the owner broadcasts from Update.
	/// </summary>
	[RPC]
	public virtual void updateHealth(int h)
	{
		currenthealth = (float)h;
	}

	/// <summary>
	/// Runs every frame. It drives the burn particles on all clients, and on the owning client it
	/// handles health changes, death and idle detection.
	/// </summary>
	public virtual void Update()
	{
		// Flames show only while burning, time remains and the player is above height 7.2. If any
		// of these fails, the burn state resets.
		if (!(burntimeleft <= (float)0) && isburning && !(transform.position.y <= 7.2F))
		{
			if (!burnflames.emit) burnflames.emit = true;
			burntimeleft -= Time.deltaTime;
		}
		else
		{
			burntimeleft = (float)15;
			isburning = false;
			if (burnflames.emit) burnflames.emit = false;
		}
		GameObject safespawn;
		// The rest of Update runs only on the client that owns this player.
		if (photonView.isMine)
		{
			// Work happens only when health has changed since the last push, so the RPC and the
			// HUD update are not sent every frame.
			if (lastHUpdate != currenthealth)
			{
				// Only the upper bound is clamped here. The lower bound is handled by the death
				// branch.
				if (!(currenthealth <= (float)100)) currenthealth = (float)100;
				// Death sequence: clamp to 0 and reset the gold bonus multiplier to 1. Then
				// register the victim, set the car to regenerate at the death position, put the
				// local player back in the car, point the camera at a new empty "FPSCamObject"
				// left at the death spot, and point the minimap and bots at the car. Finally, ask
				// the master client to destroy the human and destroy this object everywhere.
				if (!(currenthealth > 0))
				{
					currenthealth = 0;
					CalculateHealth.bonus = (float)1;
					tchooseGUI.SendMessage("addvictim", AuthGameObject.username);
					spawnedFromCar.transform.Find("Colliders/MainBoxCol").SendMessage("delayregenFPS", transform.position);
					((PlayerCar_Script)spawnedFromCar.GetComponent(typeof(PlayerCar_Script))).inCar = true;
					ChatScript.isCar = true;
					Camera.main.transform.parent = null;
					SpawningScript.playertrans = spawnedFromCar.transform;
					safespawn = new GameObject("FPSCamObject");
					safespawn.transform.position = transform.position;
					safespawn.transform.rotation = transform.rotation;
					Camera.main.SendMessage("SetFPSTarget", safespawn.transform);
					GameObject.Find("/MinimapCam").SendMessage("SetTarget", SpawningScript.playertrans);
					BotSpawner.hiveMindTarget = spawnedFromCar.transform;
					((PhotonView)GameObject.Find("/Spawn Point").GetComponent(typeof(PhotonView))).RPC("customHumanDestroy", PhotonTargets.MasterClient);
					if (GameObject.Find("/BattlefieldBounds")) GameObject.Find("/BattlefieldBounds").SendMessage("resetStates");
					((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("customNetDestroy", PhotonTargets.All);
				}
				// The push below still runs after a death, so other clients receive 0 before the
				// object is destroyed.
				lastHUpdate = currenthealth;
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("updateHealth", PhotonTargets.Others, Mathf.RoundToInt(currenthealth));
				healthGUI.SendMessage("updatehealthNoEx", currenthealth);
			}
			// Any movement axis, the "m" key or Fire1 counts as activity and resets the 60-second
			// idle timer. The untag RPC is sent only if the player was idle.
			if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetKeyDown("m") || Input.GetButtonDown("Fire1"))
			{
				if (isafking) ((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("addIdle", PhotonTargets.All, 1);
				isafkingtimer = (float)60;
				isafking = false;
			}
			else if (!(isafkingtimer <= (float)0))
				isafkingtimer -= Time.deltaTime;
			else
			{
				// The timer has run out. The tag RPC goes out only on the change into idle, so
				// later frames send nothing.
				isafkingtimer = (float)0;
				if (!isafking) ((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("addIdle", PhotonTargets.All, 0);
				isafking = true;
			}
		}
	}

	/// <summary>
	/// Leaves on-foot mode without a death: the same hand-back to the car as Update's death branch,
	/// plus an EnableAllFPS RPC on the car. It does not register a victim and does not reset the
	/// bonus.
	/// </summary>
	public virtual void safeDestroy()
	{
		((PlayerCar_Script)spawnedFromCar.GetComponent(typeof(PlayerCar_Script))).inCar = true;
		ChatScript.isCar = true;
		Camera.main.transform.parent = null;
		SpawningScript.playertrans = spawnedFromCar.transform;
		spawnedFromCar.transform.Find("Colliders/MainBoxCol").SendMessage("delayregenFPS", transform.position);
		((PhotonView)spawnedFromCar.transform.Find("Colliders/MainBoxCol").GetComponent(typeof(PhotonView))).RPC("EnableAllFPS", PhotonTargets.All);
		GameObject safespawn = new GameObject("FPSCamObject");
		safespawn.transform.position = transform.position;
		safespawn.transform.rotation = transform.rotation;
		Camera.main.SendMessage("SetFPSTarget", safespawn.transform);
		GameObject.Find("/MinimapCam").SendMessage("SetTarget", SpawningScript.playertrans);
		BotSpawner.hiveMindTarget = spawnedFromCar.transform;
		((PhotonView)GameObject.Find("/Spawn Point").GetComponent(typeof(PhotonView))).RPC("customHumanDestroy", PhotonTargets.MasterClient);
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("customNetDestroy", PhotonTargets.All);
	}

	/// <summary>
	/// Round-end variant of safeDestroy. It uses the quick regenerate message and the EnableAll
	/// RPC, and it points the camera, minimap and bots straight at the car instead of at a leftover
	/// camera object.
	/// </summary>
	public virtual void safeDestroyRound()
	{
		((PlayerCar_Script)spawnedFromCar.GetComponent(typeof(PlayerCar_Script))).inCar = true;
		ChatScript.isCar = true;
		Camera.main.transform.parent = null;
		SpawningScript.playertrans = spawnedFromCar.transform;
		spawnedFromCar.transform.Find("Colliders/MainBoxCol").SendMessage("delayregenFPSQuick", transform.position);
		((PhotonView)spawnedFromCar.transform.Find("Colliders/MainBoxCol").GetComponent(typeof(PhotonView))).RPC("EnableAll", PhotonTargets.All);
		Camera.main.SendMessage("SetTarget", SpawningScript.playertrans);
		GameObject.Find("/MinimapCam").SendMessage("SetTarget", SpawningScript.playertrans);
		BotSpawner.hiveMindTarget = SpawningScript.playertrans;
		((PhotonView)GameObject.Find("/Spawn Point").GetComponent(typeof(PhotonView))).RPC("customHumanDestroy", PhotonTargets.MasterClient);
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("customNetDestroy", PhotonTargets.All);
	}

	/// <summary>
	/// RPC run on every client to remove this player. The death glow is unparented first so it
	/// keeps emitting after this object is destroyed.
	/// </summary>
	[RPC]
	public virtual void customNetDestroy()
	{
		deadGlow.emit = true;
		deadGlow.transform.parent = null;
		// Clears buffered RPCs of the source car's view, if the car still exists.
		if (spawnedFromCar) PhotonNetwork.RemoveRPCs((PhotonView)spawnedFromCar.GetComponent(typeof(PhotonView)));
		// Only the master client edits SpawningScript.spawnedCars. It removes the first entry
		// equal to this object, by index, and then stops.
		if (PhotonNetwork.isMasterClient)
		{
			int index = 0;
			GameObject go;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(SpawningScript.spawnedCars);
			while (enumerator.MoveNext())
			{
				object o = enumerator.Current;
				if (!(o is GameObject)) o = RuntimeServices.Coerce(o, typeof(GameObject));
				go = (GameObject)o;
				if (go == gameObject)
				{
					SpawningScript.spawnedCars.RemoveAt(index);
					break;
				}
				index++;
			}
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Photon stream sync of health. The owner writes it and the others overwrite their local copy
	/// with what they receive.
	/// </summary>
	public virtual void OnPhotonSerializeView(PhotonStream stream)
	{
		if (stream.isWriting) stream.SendNext(currenthealth);
		else currenthealth = RuntimeServices.UnboxSingle(stream.ReceiveNext());
	}

	/// <summary>
	/// RPC for being hit by a vehicle. It acts only on the owner while the player is alive. The 150
	/// damage exceeds the 100 maximum, so an accepted ram always kills.
	/// </summary>
	[RPC]
	public virtual void networkedRam(string n)
	{
		if (!(currenthealth <= 0) && photonView.isMine)
		{
			string username = n;
			int level = 1;
			float damage = (float)150;
			string action = "rammed";
			string weaponUsed = "vehicle";
			bool hasLevel = false;
			damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
		}
	}

	public virtual void hardimpact(int i)
	{
	}

	/// <summary>
	/// Zeroing health makes Update run the death sequence on the next frame, if this is the owning
	/// client. The killer label reads "YOU".
	/// </summary>
	public virtual void outofbounds()
	{
		currenthealth = 0;
		GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU");
	}

	/// <summary>
	/// Restores full health and forgets all attackers. killedby must already exist, which requires
	/// Main to have run.
	/// </summary>
	public virtual void resethealth()
	{
		currenthealth = (float)100;
		killerarr.Clear();
		killedby.Clear();
	}

	/// <summary>
	/// Input is "username|level". It uses a float range, so the damage scales with the frame time.
	/// level/2 is integer division.
	/// </summary>
	public virtual void bladeHitLarge(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		// Example at level 10 and a frame time of 0.02: Range(0.4+5, 0.72+5)*2 gives about 10.8 to
		// 11.4.
		float damage = UnityEngine.Random.Range(20 * Time.deltaTime + level / 2, 36 * Time.deltaTime + level / 2) * 2f;
		string action = "sliced";
		string weaponUsed = "Melee Slicer Armor";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void bladeHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		float damage = UnityEngine.Random.Range(10 * Time.deltaTime + level / 2, 18 * Time.deltaTime + level / 2) * 2f;
		string action = "sliced";
		string weaponUsed = "Melee Ramming Blade";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	/// <summary>
	/// Marks the player as EMP'd, then deals the same damage as grenadeHit.
	/// </summary>
	public virtual void empgrenadeHit(string u)
	{
		isEMPd = true;
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		// The third field is an optional damage multiplier. When only "username|level" is given,
		// it defaults to 1.
		float modifier = u.Split("|"[0]).Length <= 2 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[2]);
		// Integer Range excludes the maximum. At level 10 with multiplier 1 the roll is 35 to 49,
		// so the damage is 70 to 98.
		float damage = modifier * UnityEngine.Random.Range(30 + level / 2, 45 + level / 2) * 2f;
		string action = "fragged";
		string weaponUsed = "EMP Grenade Launcher";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void grenadeHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		float modifier = u.Split("|"[0]).Length <= 2 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[2]);
		float damage = modifier * UnityEngine.Random.Range(30 + level / 2, 45 + level / 2) * 2f;
		string action = "fragged";
		string weaponUsed = "Grenade Launcher";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void shotgunBulletHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		// Float division here. At level 16 the damage is (5+2)*2 = 14 per pellet.
		float damage = ((float)5 + (level / (float)8)) * 2f;
		string action = "blasted";
		string weaponUsed = "Shotgun";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void bulletHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		// level/15 is integer division, so the bonus rises in whole steps. At level 20 the damage
		// is (1.5+1)*2 = 5.
		float damage = (1.5F + (level / 15)) * 2f;
		string action = "gunned down";
		string weaponUsed = "Minigun/Assault Rifle";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void railBulletHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		float modifier = u.Split("|"[0]).Length <= 2 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[2]);
		// At level 10 with multiplier 1 the damage is (75+5)*2 = 160, which is enough to kill from
		// full health.
		float damage = modifier * (75 + (level / 2)) * 2f;
		string action = "sniped";
		string weaponUsed = "Railgun";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void burnHit(string u)
	{
		string username = u;
		int level = 1;
		// Scales with frame time, so calling it every frame deals about 2 health per second.
		float damage = Time.deltaTime * 2f;
		string action = "burned";
		string weaponUsed = "burn damage";
		bool hasLevel = false;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	/// <summary>
	/// Flamethrower particles carry their shooter's user, level and team through the FlameScript
	/// component. Hits from the player's own team are ignored.
	/// </summary>
	public virtual void OnParticleCollision(GameObject theparticle)
	{
		if (theparticle.name == "flameprefab(Clone)")
		{
			object username = UnityRuntimeServices.Invoke(theparticle.GetComponent("FlameScript"), "returnUser", new object[]{}, typeof(UnityEngine.MonoBehaviour));
			int level = RuntimeServices.UnboxInt32(UnityRuntimeServices.Invoke(theparticle.GetComponent("FlameScript"), "returnLevel", new object[]{}, typeof(UnityEngine.MonoBehaviour)));
			object team = UnityRuntimeServices.Invoke(theparticle.GetComponent("FlameScript"), "returnTeam", new object[]{}, typeof(UnityEngine.MonoBehaviour));
			if (!(team is string)) team = RuntimeServices.Coerce(team, typeof(string));
			// level/160 is integer division, so below level 160 each collision deals 0.7.
			float damage = (0.35F + (level / 160)) * 2f;
			string action = "burned";
			string weaponUsed = "Flamethrower";
			bool hasLevel = true;
			if ((string)team != SpawningScript.team2)
				damageDelegate((string)RuntimeServices.Coerce(username, typeof(string)), level, damage, action, weaponUsed, hasLevel);
		}
	}

	public virtual void missileHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		float modifier = u.Split("|"[0]).Length <= 2 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[2]);
		// At level 16 the roll is 12 to 16 (the maximum is excluded), so the damage is 24 to 32
		// times the multiplier.
		float damage = modifier * UnityEngine.Random.Range(10 + level / 8, 15 + level / 8) * 2f;
		string action = "blew up";
		string weaponUsed = "Missile Launcher";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	/// <summary>
	/// Input is "username|level|team[|modifier]". The team field is required, and the optional
	/// multiplier moves to the fourth field.
	/// </summary>
	public virtual void laserCannonHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		// Same-team shots are dropped below, so allies take no damage.
		string team = u.Split("|"[0])[2];
		float modifier = u.Split("|"[0]).Length <= 3 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[3]);
		float damage = modifier * (100 + (level / 2)) * 2f;
		string action = "fried";
		string weaponUsed = "Laser Cannon";
		bool hasLevel = true;
		if (team != SpawningScript.team2)
			damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void laserhit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		float modifier = u.Split("|"[0]).Length <= 2 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[2]);
		// At level 10 the roll is 5 to 7 (the maximum is excluded), so the damage is 10 to 14
		// times the multiplier.
		float damage = modifier * UnityEngine.Random.Range(3 + level / 5, 6 + level / 5) * 2f;
		string action = "zapped";
		string weaponUsed = "Plasma Blaster";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void rockethit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		float modifier = u.Split("|"[0]).Length <= 2 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[2]);
		// At level 10 the roll is 32 to 41, so the damage is 64 to 82 times the multiplier.
		float damage = modifier * UnityEngine.Random.Range(30 + level / 5, 40 + level / 5) * 2f;
		string action = "blew up";
		string weaponUsed = "Rocket Launcher";
		bool hasLevel = true;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	public virtual void explosionHit(string u)
	{
		string username = u.Split("|"[0])[0];
		int level = UnityBuiltins.parseInt(u.Split("|"[0])[1]);
		float modifier = u.Split("|"[0]).Length <= 2 ? (float)1 : UnityBuiltins.parseFloat(u.Split("|"[0])[2]);
		// The "level" field holds the raw damage here. "name|40" deals 80, and hasLevel is false
		// so no level is shown.
		float damage = modifier * Mathf.Round(level) * 2f;
		string action = "fragged";
		string weaponUsed = "explosion damage";
		bool hasLevel = false;
		damageDelegate(username, level, damage, action, weaponUsed, hasLevel);
	}

	/// <summary>
	/// Central damage path for every hit handler. It applies damage only on the owning client,
	/// tracks who did how much, and on a kill sends findkiller, announces the kill, gives assist
	/// credit and clears the tracking.
	/// </summary>
	public virtual void damageDelegate(string user, int level, float damage, string action, string weaponUsed, bool hasLevel)
	{
		string username = user;
		// Hits are ignored when the player is not the owner, is already at exactly 0 health, is
		// idle, or is still spawn protected.
		if (photonView.isMine && currenthealth != (float)0 && !isafking && !(initInvinc > (float)0))
		{
			// Sends the rounded damage to the attacker's client, if that username maps to a
			// connected player, so the attacker sees a damage number there.
			PhotonPlayer playa = usernameToPlayer(user);
			if (playa != null) 
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("hD", playa, Mathf.RoundToInt(damage));
			currenthealth -= damage;
			if (!(currenthealth > (float)0))
			{
				// The kill report goes through the source car collider's view. The last bool is
				// true when the victim's team is not red, and findkiller compares it with each
				// client's own team.
				if (!isafking)
				{
					PhotonView killerView = ((PhotonView)spawnedFromCar.transform.Find("Colliders/MainBoxCol").GetComponent(typeof(PhotonView)));
					string rpcName = "findkiller";
					PhotonTargets rpcTargets = PhotonTargets.All;
					object[] rpcArgs = new object[]{username, AuthGameObject.username, SpawningScript.team2 != "red", action};
					killerView.RPC(rpcName, rpcTargets, rpcArgs);
				}
				GameObject.Find("HealthEffect").SendMessage("setnfo");
				GameObject.Find("HealthEffect").SendMessage("Fadeout");
				currenthealth = 0;
				// A hit credited to the player's own username is reported as a suicide.
				if (AuthGameObject.username == username)
				{
					chatGUI.SendMessage("OutsideSystem", AuthGameObject.username + " killed himself!");
					GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU");
				}
				else
				{
					chatGUI.SendMessage("OutsideSystem", username + " " + action + " " + AuthGameObject.username + "!");
					GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", username + " (" + (!hasLevel ? string.Empty : "lvl " + level + " ") + weaponUsed + ")");
				}

				if (!isafking) tchooseGUI.SendMessage("addkiller", username);
				string member;
				// Every recorded attacker other than the killer gets youHelpedToKill with their
				// accumulated damage divided by 10 and rounded.
				IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(killerarr);
				while (enumerator.MoveNext())
				{
					object o = enumerator.Current;
					if (!(o is string)) o = RuntimeServices.Coerce(o, typeof(string));
					member = (string)o;
					if (member != username && !isafking)
					{
						((PhotonView)spawnedFromCar.transform.Find("Colliders/MainBoxCol").GetComponent(typeof(PhotonView))).RPC("youHelpedToKill", PhotonTargets.All, member, UnityBuiltins.parseInt(Mathf.Round(RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.Invoke(typeof(UnityBuiltins), "parseInt", new object[]{killedby[member]}), (float)10)))), AuthGameObject.username, SpawningScript.team2 != "red");
						UnityRuntimeServices.Update(enumerator, member);
					}
				}

				// Tracking is cleared so the next life starts fresh. The death itself is handled
				// by Update, which sees health at 0.
				killerarr.Clear();
				killedby.Clear();
			}
			else
			{
				// The first hit from a user creates both entries. Later hits only add to that
				// user's total.
				if (!killedby.ContainsKey(username))
				{
					killedby.Add(username, damage);
					killerarr.Add(username);
				}
				else
					killedby[username] = RuntimeServices.InvokeBinaryOperator("op_Addition", killedby[username], damage);
				// At 15 health or below the tint is fixed at 65. Above that it follows
				// (100-h)/1.3, so 48 health gives 40.
				if (!(currenthealth > (float)15))
				{
					GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f);
				}
				else
					GameObject.Find("HealthEffect").SendMessage("FadeTo", ((float)100 - currenthealth) / 1.3F);
			}
		}
	}

	/// <summary>
	/// Sets health directly. If this is the owning client, Update then clamps it, broadcasts it,
	/// and runs the death sequence at 0 or below.
	/// </summary>
	public virtual void forceSetHealth(float h)
	{
		currenthealth = h;
	}

	/// <summary>
	/// After a delay of 2, 3 or 4 seconds (integer Range), one of the three AI names posts a random
	/// taunt into the chat channel of its team.
	/// </summary>
	public virtual IEnumerator aiWin(string s)
	{
		yield return new WaitForSeconds((float)UnityEngine.Random.Range(2, 5));
		string aiteam = string.Empty;
		// Team choice depends on aiteamlist. With "rbb" the first AI is red and the other two are
		// blue; otherwise the colors are swapped. A name that matches none leaves the suffix
		// empty.
		if (s == MasterServerScript.ainame)
		{
			if (SpawningScript.aiteamlist == "rbb") aiteam = "red";
			else aiteam = "blue";
		}
		if (s == MasterServerScript.ainame2)
		{
			if (SpawningScript.aiteamlist == "rbb") aiteam = "blue";
			else aiteam = "red";
		}
		if (s == MasterServerScript.ainame3)
		{
			if (SpawningScript.aiteamlist == "rbb") aiteam = "blue";
			else aiteam = "red";
		}
		GameObject.Find("/GUI/Chat").SendMessage("aiSpeaking" + aiteam, s + ": " + winMessage[UnityEngine.Random.Range(0, winMessage.length)]);
	}

	/// <summary>
	/// RPC run on every client after a death. u is the killer and deaduser the victim; team is true
	/// when the victim's team is not red. Each client updates only what concerns its own user, and
	/// this includes network round trips.
	/// </summary>
	[RPC]
	public virtual IEnumerator findkiller(string u, string deaduser, bool team, string action, PhotonMessageInfo info)
	{
		int actualGoldEarned = 0;
		float calcscore = 0;
		// On the master client, a one-in-four chance makes an AI killer taunt.
		if (UnityEngine.Random.Range(0, 4) == 0 && PhotonNetwork.isMasterClient)
		{
			if (u == MasterServerScript.ainame) StartCoroutine(aiWin(MasterServerScript.ainame));
			if (u == MasterServerScript.ainame2) StartCoroutine(aiWin(MasterServerScript.ainame2));
			if (u == MasterServerScript.ainame3) StartCoroutine(aiWin(MasterServerScript.ainame3));
		}

		bool isalias = false;
		// Kills of any name in the local "|"-separated alias list earn no streak and no rewards.
		string[] aliases = PlayerPrefs.GetString("alias", string.Empty).Split("|"[0]);
		for (int i = 0, loop_to = aliases.Length; i < loop_to; i++)
			if (aliases[i] == deaduser) isalias = true;
		if (AuthGameObject.username == u && !isalias) CalculateHealth.killstreak++;
		bool isownteam = false;
		// Team kills exist only outside Deathmatch, Freeplay and Survival. A victim is a teammate
		// when the victim's team flag matches the local team2.
		if (AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival")
		{
			if (SpawningScript.team2 == "red" && !team) isownteam = true;
			if (SpawningScript.team2 == "blue")
			{
				if (team) isownteam = true;
			}
		}
		if (AuthGameObject.username == u && isownteam == true)
			GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Accidents Happen");
		int randomnumber;
		WWW rankings;
		if (u == MasterServerScript.ainame || u == MasterServerScript.ainame2 || u == MasterServerScript.ainame3)
			if (PhotonNetwork.isMasterClient && !deaduser.Contains("guest_") && info.sender != null && (info.sender.isLocal || object.Equals(info.sender, usernameToPlayer(deaduser))))
			{
				// Master client only: an AI killer costs a non-guest victim 3 ranking points. This
				// happens only when the RPC came from this client or from the victim.
				randomnumber = UnityEngine.Random.Range(0, 99999);
				rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key=" + Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber.ToString()) + "&user=" + WWW.EscapeURL(deaduser) + "&score=" + (-3).ToString() + "&random=" + randomnumber.ToString());
				yield return rankings;
			}

		// Rewards go only to the killer's own client, and only to a non-guest who did not kill one
		// of their aliases.
		if (AuthGameObject.username == u)
		if (!AuthGameObject.username.Contains("guest_"))
		if (!isalias)
		{
			((PhotonView)GameObject.Find("/GUI/Chat").GetComponent(typeof(PhotonView))).RPC("gotKill", PhotonTargets.All, true, AuthGameObject.username);
			if (AuthGameObject.shop)
			{
				actualGoldEarned = 0;
				if (!isownteam)
				{
					// Gold is stored letter-encoded. This line decodes it, adds 20 + 10*bonus
					// (doubled for the underdog), and writes plain digits, which the next line
					// re-encodes. With bonus 1 and no underdog the gain is 30.
					CalculateHealth.goldearned = (UnityBuiltins.parseInt(returnGold()) + Mathf.Round((float)20 + ((float)10 * CalculateHealth.bonus * ((RefreshMasterServer.isunderdog) ? 2 : 1)))).ToString();
					CalculateHealth.goldearned = returnGoldEncrypted();
					actualGoldEarned = actualGoldEarned + Mathf.RoundToInt((float)20 + ((float)10 * CalculateHealth.bonus * ((RefreshMasterServer.isunderdog) ? 2 : 1)));
					// A kill raises the bonus by 0.3 and a team kill lowers it by 0.2, always kept
					// within 0.5 to 2.
					CalculateHealth.bonus = Mathf.Clamp(CalculateHealth.bonus + 0.3F, 0.5F, (float)2);
				}
				else CalculateHealth.bonus = Mathf.Clamp(CalculateHealth.bonus - 0.2F, 0.5F, (float)2);
				randomnumber = UnityEngine.Random.Range(0, 99999);
				rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=returnspecific&key=" + Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber.ToString()) + "&random=" + randomnumber.ToString() + "&user=" + WWW.EscapeURL(deaduser));
				yield return rankings;
				// Both scores default to 500 when a ranking lookup returns an error.
				int killedscore = 500;
				int myscore = 500;
				if (string.IsNullOrEmpty(rankings.error)) killedscore = UnityBuiltins.parseInt(rankings.text);
				rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=returnspecific&key=" + Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber.ToString()) + "&random=" + randomnumber.ToString() + "&user=" + WWW.EscapeURL(AuthGameObject.username));
				yield return rankings;
				if (string.IsNullOrEmpty(rankings.error)) myscore = UnityBuiltins.parseInt(rankings.text);
				randomnumber = UnityEngine.Random.Range(0, 99999);
				// Beating a higher-ranked player gives round(5 + d/sqrt(d)) = round(5 + sqrt(d)).
				// A gap of 100 gives 15; otherwise the score is 3. A team kill makes the result
				// negative.
				calcscore = (killedscore > myscore ? Mathf.Round(5 + ((killedscore - myscore) / Mathf.Sqrt((killedscore - myscore) * (float)1))) : 3) * ((!isownteam) ? 1f : -1f);
				if (!isownteam)
				{
					// Extra gold is the XP score minus 2, so a score of 15 adds 13 credits.
					CalculateHealth.goldearned = (UnityBuiltins.parseInt(returnGold()) + Mathf.Round(calcscore - 2)).ToString();
					actualGoldEarned = actualGoldEarned + Mathf.RoundToInt(calcscore - 2);
					CalculateHealth.goldearned = returnGoldEncrypted();
				}

				// XP totals follow calcscore, so a team kill lowers them.
				CalculateHealth.totalXPEarned = (int) (CalculateHealth.totalXPEarned + calcscore);
				if (!isownteam) CalculateHealth.totalCKills++;
				rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key=" + Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber.ToString()) + "&user=" + WWW.EscapeURL(AuthGameObject.username) + "&score=" + calcscore.ToString() + "&random=" + randomnumber.ToString());
				yield return rankings;
				// A non-guest enemy victim loses half the killer's score, so a score of 15 costs
				// them 7.5.
				if (!deaduser.Contains("guest_") && !isownteam)
				{
					randomnumber = UnityEngine.Random.Range(0, 99999);
					rankings = new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key=" + Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber.ToString()) + "&user=" + WWW.EscapeURL(deaduser) + "&score=" + (-0.5F * calcscore).ToString() + "&random=" + randomnumber.ToString());
					yield return rankings;
				}
			}
			// Web player builds also report the kill to the web stats API component.
			if (UnityEngine.Application.isWebPlayer)
			{
				GameObject kongobj = GameObject.Find("KongregateAPI");
				((KongregateAPI)kongobj.GetComponent(typeof(KongregateAPI))).SubmitStat("TotalKillsEver", 1);
			}
		}
		// The killer's banner shows credits and XP only when a score was computed. Positive XP
		// gets a leading "+".
		if (AuthGameObject.username == u && AuthGameObject.username != deaduser)
			GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "You " + action + " " + deaduser + (!isownteam ? string.Empty : " (your own teammate)") + "!" + (calcscore == 0 ? string.Empty : "\n+" + actualGoldEarned.ToString() + " credits  " + (calcscore <= 0 ? string.Empty : "+") + calcscore.ToString() + " XP"));
	}

	[RPC]
	public virtual void youHelpedToKill(string u, int i, string deaduser, bool team)
	{
	}

	/// <summary>
	/// Decodes stored gold by mapping letters a through j to digits 0 through 9, so "bcd" becomes
	/// "123". Other characters are dropped.
	/// </summary>
	public virtual string returnGold()
	{
		string s = CalculateHealth.goldearned;
		string p = string.Empty;
		for (int i = 0; i < s.Length; i++)
		{
			if (s.Substring(i, 1) == "a") p = p + "0";
			if (s.Substring(i, 1) == "b") p = p + "1";
			if (s.Substring(i, 1) == "c") p = p + "2";
			if (s.Substring(i, 1) == "d") p = p + "3";
			if (s.Substring(i, 1) == "e") p = p + "4";
			if (s.Substring(i, 1) == "f") p = p + "5";
			if (s.Substring(i, 1) == "g") p = p + "6";
			if (s.Substring(i, 1) == "h") p = p + "7";
			if (s.Substring(i, 1) == "i") p = p + "8";
			if (s.Substring(i, 1) == "j") p = p + "9";
		}

		return p;
	}

	/// <summary>
	/// Inverse of returnGold: digits 0 through 9 become letters a through j, so "153" becomes
	/// "bfd". Other characters, such as a decimal point, are dropped.
	/// </summary>
	public virtual string returnGoldEncrypted()
	{
		string s = CalculateHealth.goldearned;
		// Starts from null, so input with no digits returns null instead of an empty string.
		string p = null;
		for (int i = 0; i < s.Length; i++)
		{
			if (s.Substring(i, 1) == "0") p = p + "a";
			if (s.Substring(i, 1) == "1") p = p + "b";
			if (s.Substring(i, 1) == "2") p = p + "c";
			if (s.Substring(i, 1) == "3") p = p + "d";
			if (s.Substring(i, 1) == "4") p = p + "e";
			if (s.Substring(i, 1) == "5") p = p + "f";
			if (s.Substring(i, 1) == "6") p = p + "g";
			if (s.Substring(i, 1) == "7") p = p + "h";
			if (s.Substring(i, 1) == "8") p = p + "i";
			if (s.Substring(i, 1) == "9") p = p + "j";
		}

		return p;
	}

	/// <summary>
	/// RPC received by the attacker's client. It shows the damage number at this player's position.
	/// </summary>
	[RPC]
	public virtual void hD(int amnt)
	{
		damageDisplay.addDamage(amnt, transform.position);
	}

	/// <summary>
	/// Linear scan of SpawningScript.netPlayers that returns the first entry with a matching
	/// username, or null if none matches.
	/// </summary>
	public virtual PhotonPlayer usernameToPlayer(string u)
	{
		NetPlayer solver;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(SpawningScript.netPlayers);
		while (enumerator.MoveNext())
		{
			object o = enumerator.Current;
			if (!(o is NetPlayer)) o = RuntimeServices.Coerce(o, typeof(NetPlayer));
			solver = (NetPlayer)o;
			if (solver.username == u)
			{
				return solver.nplayer;
			}
		}
		return null;
	}

	/// <summary>
	/// The only place killedby is created. damageDelegate and resethealth call Add and Clear on it,
	/// so this must run first.
	/// </summary>
	public virtual void Main()
	{
		killedby = new System.Collections.Hashtable();
	}
}
