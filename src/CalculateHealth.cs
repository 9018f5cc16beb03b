using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

[System.Serializable]											//serializable so it saves and can be accessed by other scripts
public partial class CalculateHealth : Photon.MonoBehaviour {
	/// <summary>
	/// healthstat is written only by the local non-AI player in Update.
	/// </summary>
	static public float healthstat = 100f;						// If car has health, will return 100, if not 0
	static public float armorHealth = 1f;						//if 0, has armor, if 1, doesn't have armor
	static public string goldearned = "a";						//returns total gold earned at end of round (as string)
	static public float bonus = 1f;								//returns the bonus multiplier for credits earned
	static public float jetFuel = 1f;
	
	
	private float currenthealth = 100f;							//current health value
	public GameObject healthGUI;								//health GUI object
	public GameObject chatGUI;									//chat GUI object (for sending messages)
	public GameObject tchooseGUI;								//GUI to select team
	private bool updatehealth;									//bool when health is updated to update GUI, serial, and health
	public Rigidbody maincar;									//rigidbody of the car
	public string username = "";								//username of the player
	public GameObject carnameobj;								//game object that will hold the player's name (for AI and Idle state)
	public GameObject serialize;								//game object to serialize the player's health
	public AuthGameObject authgameobject;						//object that holds authentication data
	public SpawningScript spwnsrc;								//script that spawns the player
	public RefreshMasterServer refreshmserver;
	public MasterServerScript mserver;
	public FireGun firegun;
	public AudioController acon;
	public HealthBar hbar;
	public PreloaderExplosion pex;
	private TutorialManager tMan;								//references the tutorial for stepchecks
	
	private ChatScript cscript;									//script that communicates with the chat
	public ConduitInputReciever cInput;							//script to recieve input data from the Conduit
	public ParticleEmitter healthglow;							//particle emitter that happens when healthkit is picked up
	
	private bool hardhit;
	public CTFFlagSender ctf;
	
	static public int roundkills = 0;
	static public int rounddeaths = 0;
	public InGameScores igs;
	public ParticleEmitter enginesmoke;							//smoke when damaged
	private bool reseteffects = true;							//they will be reset to smoke only if true
	private Hashtable origtags;									//key layer pair to store original layer for each game object
	private Hashtable origtagsreal;								//stores string for the game object's true tag
	private UnityScript.Lang.Array thegameobjects = new UnityScript.Lang.Array();	//array to store all game objects to reset layers after exploded state
 	private int maincounter;									//basic counter
	
	string keyGen = "http://203.0.113.10/serverKeyGen.php?";	//uses to make Professional AI's names
	string storeInterface = "http://203.0.113.10/storeInterface.php?";	//test version
	public GUIStyle creditsstyle;
	
	public Texture tex;
	
	private Hashtable killedby;
	private UnityScript.Lang.Array killerarr = new UnityScript.Lang.Array();
	
	public DontDestroyOnLoad ddol;
	
	static public bool isafking = false;
	private float isafkingtimer = 60f;							//how long the user has to stand still before becoming AFK.  counts down from initial time
	
	static public int killstreak;
	
	public GameObject shieldobject;
	
	private bool isburning = false;
	private float burntimeleft = 15f;
	private string curBurnner = "";
	public ParticleEmitter burnflames;
	public AIManager aimanager;
	public GameObject explosion;								//the object that will blowup when the car's health reaches 0
	
	public string teamtype;										//Red or Blue
	
	public GameObject weaponDropPrefab;							//the prefab for the object that will be dropped when health reaches 0
	public GameObject goldPrefab;								//the prefab for the gold that will be dropped when health reaches 0
	
	private SerializePlayersHealth seriObj;						//stores the Serialize script component to make the health match the serialized health
	
	private DamageDisplay damageDisplay;
	
	public void Awake()
	{
		// These static totals are zeroed by every instance that wakes.
		totalXPEarned = 0;
		totalCKills = 0;
		seriObj = serialize.GetComponent<SerializePlayersHealth>();
		damageDisplay = GameObject.Find("/DamageDisplay").GetComponent<DamageDisplay>();
	}
	
	private UnityScript.Lang.Array dead = new UnityScript.Lang.Array(new object[] {"ow", "grr", "darn", "argh!", "nice shot", "good shot", "nice hit", "good hit", "mmph", "oof", "I'll get you next time", ":(", "D:", ":O", ":["});
	private UnityScript.Lang.Array winMessage = new UnityScript.Lang.Array(new object[] {"haha", "pwned", "hehe", "heh", "gotcha", "boom!", "boom", "kaboom", ">:)", "die", "DIE", "lol", "i win", "I win", ":D", ":)", ">:D", ":]"});
	
	public IEnumerator sayDead()
	{
		// The chat line is delayed by 2 to 4 seconds.
		yield return new WaitForSeconds(Random.Range(2f, 4f));
		GameObject.Find("/GUI/Chat").SendMessage("aiSpeaking" + aimanager.aiteam, aimanager.ainame + ": " + dead[Random.Range(0, dead.length)]);
	}
	
	public GameObject[] glowObjs;								//objects that will need to be disabled on the other version as well, then reenabled
	
	public void AddAllGameObjects(Transform t) 
	{
		bool hasobj = false;
		// Hashtable.Add throws on a duplicate key, so an object that is already listed must not be
		// added or recursed into again.
		foreach (GameObject obj in thegameobjects) if (obj == t.gameObject) hasobj = true;
		if (!hasobj)
		{
			thegameobjects.Add(t.gameObject);						//for all game objects attached to the car (recursive)
			origtags.Add(t.gameObject, t.gameObject.layer);
		
			foreach (Transform child in t) 
			{
				AddAllGameObjects(child); //Again, for each child of "t", call the same function.
			}
			origtagsreal.Add(t.gameObject, t.gameObject.tag);
		}
	} 
	
	[RPC]
	public void startBurn()
	{
		isburning = true;
		burntimeleft = 15f;
	}
	
	[RPC]
	public void stopBurn()
	{
		isburning = false;
		burntimeleft = 15f;
	}
	
	public void OnGUI()
	{
		if (!AudioController.hideGUI && !aimanager.isAI && (AuthGameObject.gametype != "Freeplay"))
		{
			GUI.depth = -4;
			if (photonView.isMine && AuthGameObject.shop)
			{
				GUI.BeginGroup(new Rect(Screen.width - 186, 150, 187, 71));
				// This box is shown only to the owner in shop mode, only for non-AI cars and only
				// outside Freeplay.
				GUI.Box(new Rect(0, 0, 187, 71), "Credits Earned: " + returnGold() + "\nStreak Bonus: " + bonus + "x", creditsstyle);
				GUI.DrawTexture(new Rect(40, 28, 20, 15), tex);
				GUI.EndGroup();
			}
		}
	}
	
	public void resetforround()
	{
		// Round stats are submitted before the counters are cleared.
		if (Application.isWebPlayer && PreloaderExplosion.isKong)
		{
			GameObject kgameobj = GameObject.Find("KongregateAPI");
			kgameobj.GetComponent<KongregateAPI>().SubmitStat("MostKillsOneRound", roundkills);
			kgameobj.GetComponent<KongregateAPI>().SubmitStat("MostDeathsOneRound", rounddeaths);
		}
		roundkills = 0;
		rounddeaths = 0;
	}
	
	public void hardimpact(object i)
	{
		float impact = System.Convert.ToSingle(i);
		
		// Only the owning client or the AI host applies damage, so each hit is counted once. Once
		// health is 0 further impacts are ignored, so death runs once. AFK and invincible players
		// are immune except to an impact of 6025.
		if ((photonView.isMine || aimanager.isAI) && (ChatScript.isCar || aimanager.isAI) && currenthealth != 0
			&& (!isafking || aimanager.isAI) && (aimanager.isAI || impact == 6025 || !FireGun.isInvincible))
		{
			// An impact of 6025 forces health to 0 even through invincibility, and it skips the
			// crash message and flag drop below.
			if (impact == 6025) 
			{
				currenthealth = 0;
				GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU"); //sets killer username
			}
			else if (!AuthGameObject.showTutorial && AuthGameObject.cDam) currenthealth -= ((aimanager.isAI && TutorialManager.curTutIndex < 7 
																				&& AuthGameObject.showTutorial) ? 1f : (impact * .0085f));				//reduces health point by point of impact (with power curve modifier)
		
			if (currenthealth <= 0) 
			{ 
				// Clamping to exactly 0 is what makes the currenthealth != 0 gate above stop any
				// further processing.
				currenthealth = 0;
			
				if (impact != 6025)
				{
					chatGUI.SendMessage("OutsideSystem", username + " crashed his car!");
					GameObject.Find("/GUI/HealthDisplay").SendMessage("killerusername", "YOU"); //sets killer username
				}
			
				rounddeaths++;											//add to the user's death counter for the round (for Kongregate API)
				if (Application.isWebPlayer)
				{
					GameObject kgameobject = GameObject.Find("KongregateAPI");
					kgameobject.GetComponent<KongregateAPI>().SubmitStat("TotalDeathsEver", 1);		//adds one to total deaths for Kongregate API
				}
				
				//CTF-specific shit
				if (CTFFlagSender.gotflag == true && impact != 6025 && AuthGameObject.gametype=="Capture the Flag")	//if you have the flag, it has to return to base if it's CTF
				{
					this.gameObject.SendMessage("setctf", false);
					this.gameObject.SendMessage("dropflagdel", maincar.transform.position);
					chatGUI.SendMessage("OutsideSystem", username + " dropped the flag.");
				}
		  	}
			
			else 
			{
				if (!aimanager.isAI)
				{
					// At 15 health or less the screen fades, and reseteffects is armed so that the
					// full-health cleanup runs later.
					if (currenthealth <= 15) 
					{
						//fade to black at the last 15 health points
						GameObject.Find("HealthEffect").SendMessage("FadeAt", 65f); 	
						reseteffects = true; 
					}
				}
				photonView.RPC("setsmoke", PhotonTargets.All, currenthealth);			//sets smoke for visual effect that colors with remaining health
			}
			
			updatehealth = true;														//update the health on the GUI	
		}
	}



	public void forcehealth(float h)
	{
		currenthealth = h;
		// No range check here; the value goes out on the next flush.
		updatehealth = true;
	}

	public void resethealth()
	{
		currenthealth = 100f;
		armorHealth = 1f;
		// The tint is (100 - health) / 1.3. Health is already 100 here, so the tint fades to 0; at
		// 35 health it would be 50.
		if (!aimanager.isAI) GameObject.Find("HealthEffect").SendMessage("FadeTo", (100f - currenthealth)/1.3f);	//if not fading out, set black tint to match health
		photonView.RPC("setsmoke", PhotonTargets.All, currenthealth);							//set smoke to match health
		photonView.RPC("stopBurn", PhotonTargets.All);											//turn off dive funnel and stop on both versions
		updatehealth = true;																	//update health on serialization and GUI
		killerarr.Clear();
		killedby.Clear();
	}
	
	public IEnumerator HealthUp(int i)
	{
		// && binds tighter than ||, so an AI always heals here whatever i is, while a player heals
		// only when i is 1692 and this view is its own.
		if (i == 1692 && photonView.isMine || aimanager.isAI)			//HEALTH_UP
		{
			// This restores about 71% of the missing health. Example: at 30 health, (100 - 30) /
			// 1.4 = 50, so health becomes 80.
			float healthrange = (100 - currenthealth)/1.4f;				//slowly calculates to health value with power curve to emulate regeneration
			if (healthrange + currenthealth <= 100) currenthealth += healthrange;
			else currenthealth = 100f;
			// Armor recovers by the same ratio, capped at 1. Example: 0.3 + 0.7 / 1.4 = 0.8.
			armorHealth = Mathf.Min(1f, armorHealth + (1f - armorHealth)/1.4f);
			
			if (currenthealth > 15) 
			{
				if (!aimanager.isAI)
				{
					GameObject.Find("HealthEffect").SendMessage("setnfo"); 						//switch to healthy look
					GameObject.Find("HealthEffect").SendMessage("Fadeout"); 					//picked up healthkit: fade out health effect
				}
				reseteffects = false;
			}
			
			photonView.RPC("setsmoke", PhotonTargets.All, currenthealth);						//changes color of smoke to match regenerated health
			photonView.RPC("stopBurn", PhotonTargets.All);										//heal removes burning effect when healthkit is picked up
			updatehealth = true;																//update GUI and serialization
			
			healthglow.emit = true;
			yield return new WaitForSeconds(1);
			healthglow.emit = false;
		}
	}
	
	public void RegenHealth(int i)
	{
		if (photonView.isMine || aimanager.isAI)														//continuous heal over time (only if very low health)
		{
			// Unlike HealthUp, this does not stop burning.
			if (i + currenthealth <= 100) currenthealth += i;
			else currenthealth = 100f;
			
			if (currenthealth > 15) 
			{
				if (!aimanager.isAI)
				{
					GameObject.Find("HealthEffect").SendMessage("setnfo"); 						//switch to healthy look
					GameObject.Find("HealthEffect").SendMessage("Fadeout"); 					//picked up healthkit: fade out health effect
				}
				reseteffects = false;
			}
			
			photonView.RPC("setsmoke", PhotonTargets.All, currenthealth);						//changes color of smoke to match regenerated health
			updatehealth = true;																//update GUI and serialization
		}
	}
	
	public IEnumerator Start() 																	//not done in Awake() because the player object will override Awake() by instantiating and loading at the same time
	{
		if (photonView.isMine || aimanager.isAI)
		{
			// The static fields outlive instances, so the local player resets them on each spawn.
			stallGlider = false;
			isafking = false;
			healthGUI = GameObject.Find("HealthDisplay");
			chatGUI = GameObject.Find("Chat");
			tchooseGUI = GameObject.Find("TeamChooseGUI");
			username = (!aimanager.isAI) ? AuthGameObject.username : aimanager.ainame;
			if (!aimanager.isAI)
			{
				healthstat = 100f;
				armorHealth = 1f;
	  			this.gameObject.layer = 18;
	  		}
	  	}
		// The child objects are collected only after eight frames. Objects attached later are not
		// tracked by DisableAll, EnableAll or EnableAllFPS.
		yield return null;	//wait for a frame
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		AddAllGameObjects(maincar.transform);														//adds all child game objects to store to enable/disable for glitches and remote
	}
	
	[RPC]
	public void addIdle(int i)																		//sends IDLE status over the network
	{
		// 0 appends " (Idle)" and 1 removes it. Update sends each only on a state change, so the
		// suffix is not doubled.
		if (i == 0) carnameobj.name = carnameobj.name + " (Idle)";	//idle
		if (i == 1) carnameobj.name = carnameobj.name.Replace(" (Idle)", "");	//remove (Idle) text
	}
	
	static public bool stallGlider = false;
	static public int totalXPEarned = 0;
	static public int totalCKills = 0;
	public void Update() 
	{
		// Burning lasts only while the car is above height 7.2 and not kinematic, for at most 15
		// seconds. Leaving that state ends the burn and resets the timer. Only the owner or the AI
		// applies burn damage; other clients just show the flames.
		if (burntimeleft > 0 && isburning && (maincar.transform.position.y > 7.2f) && !maincar.rigidbody.isKinematic)
		{
			if (!burnflames.emit) burnflames.emit = true;
			burntimeleft -= Time.deltaTime;
			if (photonView.isMine || aimanager.isAI) burnHit(curBurnner);
		}
		else
		{
			isburning = false;
			burntimeleft = 15f;
			if (burnflames.emit) burnflames.emit = false;
		}
		
		string a;
		
		if (photonView.isMine && !aimanager.isAI)
		{
			healthstat = currenthealth;
			// Any steering, m key, fire button, Conduit d-pad or touch-pad input resets the
			// 60-second AFK countdown.
			if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetKeyDown("m") || Input.GetButtonDown ("Fire1")
				|| Mathf.Abs(System.Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "y"))) > 0
				|| Mathf.Abs(System.Convert.ToSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], "x"))) > 0
				|| Boo.Lang.Runtime.RuntimeServices.ToBool(ConduitInputReciever.ht["tPadState"])) //if any button is down or tilting, cancel
			{
			 	// The Idle RPC is sent only when leaving AFK, so the name suffix is removed once.
			 	if (isafking) photonView.RPC("addIdle", PhotonTargets.All, 1);
				isafkingtimer = 60f;
				isafking = false;
			} 
			else if (isafkingtimer > 0)	isafkingtimer -= Time.deltaTime;
			else
			{
				isafkingtimer = 0;
				// While invincible, the Idle tag is not broadcast, but the player is still marked
				// AFK and so becomes immune to damage.
				if (!isafking && !FireGun.isInvincible) photonView.RPC("addIdle", PhotonTargets.All, 0);
				isafking = true;
			}
			
			if (InGameScores.resethealthscript == true) resetforround();					//if instant action restarts, resets Kill/Death counters locally on player's machine
			
			if (updatehealth == true)														//if health is updated
			{
				updatehealth = false;
				// Writes from forcehealth and RegenHealth are not clamped at their source; the
				// local player's value is capped to 100 here before it is shown or serialized.
				if (currenthealth > 100) currenthealth = 100f;								//do not go over 100%
				healthGUI.SendMessage("updatehealth", currenthealth);						//updates GUI to match health value
				serialize.SendMessage("updatehealth", currenthealth);						//updates health values in serializer
				
				// Death is handled inside the updatehealth flush, so it runs once per change.
				// delayregen sets health back to 100 after 4 seconds, and that triggers the next
				// flush.
				if (currenthealth <= 0)	
				{
					
					if(photonView.isMine && !aimanager.isAI) 										//when health reaches 0, checks which weapon rig you have, and spawns weapon at death site
					{
						a = "";
						if (FireGun.guntype == "rocket") a = ChatScript.primaryweapon;
						else a = ChatScript.secondaryweapon;
						// The dropped weapon depends on the current gun: rocket drops the primary
						// weapon, anything else drops the secondary. The allocated view ID gives
						// every client the same network identity for the drop.
						photonView.RPC("dropWeapon", PhotonTargets.All, a, transform.position, SpawningScript.team2, PhotonNetwork.AllocateViewID());
					}
					currenthealth = 0;														//resets health component values for next respawn
					bonus = 1f;																//sets credits multiplier to 1 for next round
					if (!aimanager.isAI) tchooseGUI.SendMessage("addvictim", username);							//adds username to victim to display on VICTIMS GUI
					StartCoroutine(delayregen());											//delays regeneration for certain amount of time so car regenerates where it dies		
				}
			}
			
			// reseteffects limits this cleanup to a single pass each time health returns to full.
			if (currenthealth >= 100 && reseteffects == true)								//if health is full and still has smoke or local black tint left over, removes them
			{
				reseteffects = false;
				if (!aimanager.isAI)
				{
					GameObject.Find("HealthEffect").SendMessage("setnfo"); 					//switch to healthy look
					GameObject.Find("HealthEffect").SendMessage("Fadeout");					//healing removes black tint
				}
				photonView.RPC("setsmoke", PhotonTargets.All, 100f);						//make smoke disappear over the network
			}
		}
		// An AI writes its health straight to the serializer component instead of going through
		// the GUI. Random.Range(0, 4) returns 0 to 3, so it speaks after about one death in four.
		if (aimanager.isAI && updatehealth)
		{
			updatehealth = false;
			seriObj.updatehealth(currenthealth);
			if (currenthealth <= 0)														//if the AI health is 0, add his name to the list and regenerate after delay
			{
				currenthealth = 0;
				tchooseGUI.SendMessage("addvictim", username);
				if (Random.Range(0, 4) == 1) StartCoroutine(sayDead());
				StartCoroutine(delayregen());
			}
		}
	}
	
	public void everyoneKillSmoke() { photonView.RPC("setsmoke", PhotonTargets.All, 100f); }	//smoke kill (for capture the flag) to change your smoke instantly on both clients
	[RPC]
	public void dropGold(int num, Vector3 pos)										//instantiates gold to drop in the level and destroy it when the explosion object is destroyed
	{
		for (int i = 0; i < num; i++) Instantiate(goldPrefab, pos, Quaternion.identity);
	}
	
	public void delayregenFPSQuick(Vector3 pos)
	{
	  	currenthealth = 100f;
	  	// Health returns at once, with no death RPC and no fade.
	  	updatehealth = true; //Do not delay, you are not safe.
	}
	
	public IEnumerator delayregenFPS(Vector3 pos)
	{
		photonView.RPC("killonallFPS", PhotonTargets.All, pos);
			
		yield return new WaitForSeconds(4);			//wait until alpha is max for respawn
		
	  	currenthealth = 100f;
	  	updatehealth = true; //Safe
	}
	
	public IEnumerator delayregen()
	{
		// All clients run the death sequence at the current position before health is restored.
		photonView.RPC("killonall", PhotonTargets.All, transform.position);		//alpha to darkness
			
		yield return new WaitForSeconds(4);			//wait until alpha is max for respawn
		
	  	currenthealth = 100f;
	  	updatehealth = true; //Safe
	}
	
	public void DisableAll()
	{
		for (int i = 0; i < thegameobjects.length; i++)	//loops through all objects added in inital recursive loop, and disables
		{
			GameObject obj = (GameObject)thegameobjects[i];
			if (obj)
			{
				obj.layer = 16;							//only layer appearing in GUI is the mom used for spherecasting
				obj.tag = "minimap";					//stops tag-specific functions (like hit effects)
			}
			else
			{
				// Stepping i back keeps the element that shifted into slot i from being skipped.
				thegameobjects.RemoveAt(i);				//if one gets destroyed, remove it from the list (for respawns where things are removed)
				i--;
			}
		}
		
		foreach (GameObject uaa in glowObjs) if (uaa) uaa.active = false;
	}
	
	[RPC]
	public IEnumerator EnableAllFPS()
	{
		// The FPS variant holds objects disabled for 5 more seconds before restoring them.
		yield return new WaitForSeconds(5);
		if (!photonView.isMine || aimanager.isAI) yield return new WaitForSeconds(.85f);
		foreach (GameObject obj in thegameobjects)	//re-adds all objects back to where they were before.  
		{										//every game object has its own layer and tag stored
			// Each object gets back the layer and tag it had when it was collected in
			// AddAllGameObjects.
			obj.layer = (int)origtags[obj];
			obj.tag = (string)origtagsreal[obj];
		}
		
		foreach (GameObject uaa in glowObjs) if (uaa) uaa.active = true;
	}
	
	[RPC]
	public IEnumerator EnableAll()
	{
		// Remote copies and AIs wait 0.85 seconds more before restoring their layers and tags.
		if (!photonView.isMine || aimanager.isAI) yield return new WaitForSeconds(.85f);
		foreach (GameObject obj in thegameobjects)	//re-adds all objects back to where they were before.  
		{										//every game object has its own layer and tag stored
			obj.layer = (int)origtags[obj];
			obj.tag = (string)origtagsreal[obj];
		}
		
		foreach (GameObject uaa in glowObjs) if (uaa) uaa.active = true;
	}
	
	[RPC]
	public void aiBlowupNetwork()
	{
		Instantiate(explosion, transform.position, transform.rotation);
	}
	
	[RPC]
	public IEnumerator killonallFPS(Vector3 pos)
	{
		GameObject icon = new GameObject("DeathIcon");			//spawns an object that shows where the player dies for the CAR COUNTER
		icon.transform.position = pos; 
		icon.tag = "DeadCars";									//sets tag so it can be spherecast
		
		// The car is put in its disabled state before the 4-second respawn wait.
		DisableAll();
		
		yield return new WaitForSeconds(4);
		
		if (aimanager.isAI)										//if it's an AI and not a player (respawn)
		{
			aimanager.isDead = false;
			// The AI respawns at a random point of its own team.
			int ran = Random.Range(0, 5);
			SpawningScript spwnsrc = GameObject.Find("/Spawn Point").GetComponent<SpawningScript>();
			if (teamtype=="red")								//if it's an AI red car
			{
				if (ran == 0)
				{
					maincar.transform.position = spwnsrc.redspawn1.transform.position;
					maincar.transform.rotation = spwnsrc.redspawn1.transform.rotation;
				}
				if (ran == 1)
				{
					maincar.transform.position = spwnsrc.redspawn2.transform.position;
					maincar.transform.rotation = spwnsrc.redspawn2.transform.rotation;
				}
				if (ran == 2)
				{
					maincar.transform.position = spwnsrc.redspawn3.transform.position;
					maincar.transform.rotation = spwnsrc.redspawn3.transform.rotation;
				}
				if (ran == 3)
				{
					maincar.transform.position = spwnsrc.redspawn4.transform.position;
					maincar.transform.rotation = spwnsrc.redspawn4.transform.rotation;
				}
				if (ran == 4)
				{
					maincar.transform.position = spwnsrc.redspawn5.transform.position;
					maincar.transform.rotation = spwnsrc.redspawn5.transform.rotation;
				}
				if (ran == 5)
				{
					maincar.transform.position = spwnsrc.redspawn6.transform.position;
					maincar.transform.rotation = spwnsrc.redspawn6.transform.rotation;
				}
			}
			else 												//if it's an AI blue car
			{
				if (ran == 0)
				{
					maincar.transform.position = spwnsrc.spawn1.transform.position;
					maincar.transform.rotation = spwnsrc.spawn1.transform.rotation;
				}
				if (ran == 1)
				{
					maincar.transform.position = spwnsrc.spawn2.transform.position;
					maincar.transform.rotation = spwnsrc.spawn2.transform.rotation;
				}
				if (ran == 2)
				{
					maincar.transform.position = spwnsrc.spawn3.transform.position;
					maincar.transform.rotation = spwnsrc.spawn3.transform.rotation;
				}
				if (ran == 3)
				{
					maincar.transform.position = spwnsrc.spawn4.transform.position;
					maincar.transform.rotation = spwnsrc.spawn4.transform.rotation;
				}
				if (ran == 4)
				{
					maincar.transform.position = spwnsrc.spawn5.transform.position;
					maincar.transform.rotation = spwnsrc.spawn5.transform.rotation;
				}
				if (ran == 5)
				{
					maincar.transform.position = spwnsrc.spawn6.transform.position;
					maincar.transform.rotation = spwnsrc.spawn6.transform.rotation;
				}
			}
			
			// Physics is turned back on only after the car has been moved to the spawn point.
			maincar.isKinematic = false;
		}
		
		icon.AddComponent("DestroyAfter4");
		// The death marker is removed 25 seconds later.
		icon.SendMessage("StartDestroy", 25f);					//destroy the object after 25 second delay (so it doesn't litter the level)
		
		maincounter = 0;
		StartCoroutine(EnableAll());							//enable all game objects!
	}
}
