/*
 * Runs one networked car: the owning player's copy turns keyboard, gamepad or remote-table input
 * into wheel torque, steering, brakes, drag and engine sound each frame. An AI copy runs the same
 * steps from AIManager's inputs, and any other copy only has its motor torque zeroed. Photon RPCs
 * keep vehicle type, offroad suspension, weight, shield, glider and explosion state matching
 * across clients, and the buffered calls replay for clients that join late. Start is a coroutine
 * that sets up ownership, layers and colours over several frames before AI greetings run. Leaving
 * the car spawns a human and hands the camera over, and SetKinematic handles the respawn freeze.
 * The static fields mph, altvar, empdisable and controlenabled are shared by every car instance.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class PlayerCar_Script : Photon.MonoBehaviour
{
	public WheelCollider FrontLeftWheel ;
	public WheelCollider FrontRightWheel ;
	public WheelCollider BackLeftWheel ;
	public WheelCollider BackRightWheel ;
	/// <summary>
	/// Indexed by CurrentGear; setVehicleType writes entries 0 to 5, so the array needs at least
	/// six entries for types 1 to 3.
	/// </summary>
	public float[] GearRatio ; // Convert Wheel RPM to Engine RPM
	public int CurrentGear ; // Current Gear
	public Light light1;
	public Light light2;
	public float EngineTorque = 400 ; // Engine Torque
	public float MaxEngineRPM = 10000 ; // Maximum Engine RPM
	public float MinEngineRPM = 1000 ; // Minimum Engine RPM
	/// <summary>
	/// The average rear-wheel rpm times the current gear ratio, recomputed in Update; it drives
	/// ShiftGears and the engine pitch and volume.
	/// </summary>
	private float EngineRPM ; // Current Engine RPM
	/// <summary>
	/// True only while SetKinematic waits out the freeze; the player drive branch skips torque and
	/// steering while it is set.
	/// </summary>
	private bool respawning;
	public ParticleEmitter flame;
	/// <summary>
	/// Written by the owning driver's Update as speed in m/s × 2.2369363 / 3.3, rounded; 33 m/s
	/// gives 22.4, stored as 22.
	/// </summary>
	public static int mph;
	public static int altvar;
	public WheelCollider wheelhit1;
	public WheelCollider wheelhit2;
	public WheelCollider wheelhit3;
	public WheelCollider wheelhit4;
	public GameObject playernameobj;
	public GameObject playerhealth;
	public GameObject otherdot;
	public GameObject mydot;
	public GameObject hoverscript;
	public GameObject teamobj;
	public GameObject rainobj;
	public GameObject rainno;
	public AuthGameObject authobj;
	public WhirldIn win;
	public EndofRound endofround;
	public HoverCar hcar;
	public SpawningScript spwnsrc;
	public ChatScript cscript;
	public FireGun firegun;
	public MasterServerScript mserver;
	public PauseObject pobj;
	public GameObject guncollider;
	public GameObject boxcollider;
	public CalculateHealth chealth;
	public HealthBar hbar;
	public HeadlesssDedServer headless;
	public CTFFlagSender ctf;
	public BotSpawner bspawn;
	public ConduitInputReciever cInput;
	public ParticleEmitter bubble1;
	public ParticleEmitter bubble2;
	public GameObject firepoint;
	public GameObject maincol;
	/// <summary>
	/// Per-instance partner of the static controlenabled; the player drive branch only applies
	/// input when both are true.
	/// </summary>
	private bool controlen = true;
	/// <summary>
	/// Ramps toward 500 while brake is held and drops back to 0 on release.
	/// </summary>
	private float brakeforce;
	public ParticleEmitter enginesmoke;
	/// <summary>
	/// When false, the non-underwater drag is pinned to 0.1 instead of the speed-based formula.
	/// </summary>
	private bool dragen = true;
	/// <summary>
	/// Seconds left on the current EMP; both EMP countdown coroutines read and write this one
	/// field.
	/// </summary>
	private float empcount;
	public static bool empdisable;
	private bool empdisableai;
	public GameObject gcontroller;
	public GameObject togglegun;
	public GameObject redbot;
	public GameObject bluebot;
	/// <summary>
	/// Seconds until attack bots are given a new target; reset to 45 after each retarget.
	/// </summary>
	private float botcounter = 45;
	public GameObject explosionprefab;
	public GameObject shieldobject;
	public  GameObject lensflares;
	
	public static bool controlenabled = true;
	
	public Renderer[] mainmeshes;
	public Color freeplaycolor;
	public Color freeplaycolorref;
	public Color armorcolor;
	public Color armorcolorblue;
	
	public Color freeplayneon;
	public Color windshieldcolor;
	
	/// <summary>
	/// Seconds of continuous underwater time left before the underwater achievement fires; reset to
	/// 60 on surfacing or after firing.
	/// </summary>
	float underwaterCounter = 60;
	
	/// <summary>
	/// Forwards a red-team spawn request to the SpawningScript on the "/Spawn Point" object; the
	/// blue variant below works the same way.
	/// </summary>
	[RPC] virtual public void remoteInstantiateDelRed( Vector3 pos,   Quaternion rot,   int id,   int objType,  System.Collections.Hashtable ht )
	{
		 ((SpawningScript)GameObject.Find("/Spawn Point").GetComponent(typeof(SpawningScript))).remoteInstantiateRed(pos,rot,id,objType, ht );
	}
	
	[RPC] virtual public void remoteInstantiateDelBlue( Vector3 pos,   Quaternion rot,   int id,   int objType,  System.Collections.Hashtable ht )
	{
		 ((SpawningScript)GameObject.Find("/Spawn Point").GetComponent(typeof(SpawningScript))).remoteInstantiateBlue(pos,rot,id,objType, ht );
	}
	
	public Renderer[] maincarstuff;
	public Renderer[] gtrcarstuff;
	public Renderer[] racerstuff;
	public Renderer[] devstuff;
	
	public Transform[] origshocks;
	public Transform[] gtrshocks;
	public Transform[] racershocks;
	public Transform[] devshocks;
	public Transform[] wheelColTrans;
	public Transform[] wheelMeshTrans;
	public Transform[] racerwheelPos;
	public Transform[] devwheelPos;
	public Transform[] regshocks;
	
	public Renderer[] armors;
	int armortype;
	
	public AIManager aimanager;
	
	/// <summary>
	/// Greetings an AI car picks from at random when it joins, in Start.
	/// </summary>
	Array welcome = new Array(new System.Object[] {
		"hello",
		"Hi",
		"hai",
		"Hai",
		"hiyah",
		"Hiyah",
		"hullo",
		"Hullo",
		"ello",
		"'ello",
		"yo",
		"Hello",
		"watup",
		"sup",
		"Sup",
		"hey",
		"Hey",
		"howdy",
		"Howdy"
	});
	
	/// <summary>
	/// Stops the owning driver's car from passing through geometry between frames by casting a line
	/// from last frame's position to this one. If it hits something in layermask, the car is put
	/// 1.5 units back from the hit along that line; from (0,0,0) to (10,0,0) with a hit at (8,0,0),
	/// it lands at (6.5,0,0). Kinematic, AI and non-owned copies skip the check.
	/// </summary>
	public virtual void LateUpdate()
	{
		RaycastHit hit = new RaycastHit();
		if (!(lastCheckedPos == null) && !((Component)this).rigidbody.isKinematic && this.photonView.isMine && !aimanager.isAI && Physics.Linecast(lastCheckedPos, ((Component)this).transform.position, out hit, layermask))
		{
			((Component)this).transform.position = hit.point - (hit.point - lastCheckedPos).normalized * 1.5f;
		}
		// Recorded every frame, even when the check is skipped, so the next linecast only covers
		// one frame's movement.
		lastCheckedPos = ((Component)this).transform.position;
	}
	
	public LayerMask layermask;
	/// <summary>
	/// Seeded in Start so the first linecast starts at the spawn point and not at the origin.
	/// </summary>
	Vector3 lastCheckedPos;
	public GameObject humanPrefab;
	public Transform humanSpawnPointParent;
	public bool inCar = true;
	public LayerMask layermaskExit;
	/// <summary>
	/// True once this car has been abandoned or disabled. The master client reports it through
	/// returnInCar, so a client that joins later also disables the car.
	/// </summary>
	bool bufferedHuman = false;
	/// <summary>
	/// Sized in Awake to the number of PhotonView components under humanPrefab, inactive ones
	/// included.
	/// </summary>
	PhotonViewID[] netViewArr;
	/// <summary>
	/// Applies a body style once per instance, guarded by setVehType; Start sends it buffered, so
	/// late joiners replay it. Types 1 and 3 copy shock poses, show only their own renderer set,
	/// move the wheel colliders and meshes to preset points, and set flat gear ratios. Type 2 keeps
	/// the wheel positions and uses steep ratios from 4 down to 1. Type 0 only hides the other
	/// three body sets. Any other value just records vehicleType.
	/// </summary>
	[RPC] virtual public void setVehicleType( int t )
	{
		if(!setVehType)
		{
			setVehType = true;
			int i;
			Transform tran = null;
			Renderer r = null;
			
			vehicleType = t;
			
			if (t == 1)
			{
				i = 0;
				// The loop bound is fixed at 4, so every shock, wheel and position array must hold
				// at least four entries.
				while ( i < 4 )
				{
					regshocks[i].localPosition = racershocks[i].localPosition;
					regshocks[i].localScale = racershocks[i].localScale;
					i++;
				}
				
				foreach ( Renderer renderer in maincarstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in gtrcarstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in racerstuff )
				{
					r = renderer;
					r.enabled = true;
				}
				
				foreach ( Renderer renderer in devstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				i = 0;
				while ( i < 4 )
				{
					wheelColTrans[i].position = (racerwheelPos[i].position);
					i++;
				}
				
				i = 0;
				while ( i < 4 )
				{
					wheelMeshTrans[i].position = (racerwheelPos[i].position);
					i++;
				}

				
				((WheelAlignment_Script)wheelMeshTrans[2].GetComponent(typeof(WheelAlignment_Script))).capYPos = 0.01976352f;
				((WheelAlignment_Script)wheelMeshTrans[3].GetComponent(typeof(WheelAlignment_Script))).capYPos = 0.01976352f;
				
				
				// The ratios only drop from 1.25 to 1.1, so ShiftGears barely changes torque
				// across gears for this type.
				GearRatio[0] = 1.25f;
				GearRatio[1] = 1.15f;
				GearRatio[2] = 1.15f;
				GearRatio[3] = 1.1f;
				GearRatio[4] = 1.1f;
				GearRatio[5] = 1.1f;
				
				// Update applies this value each frame as the y of the rigidbody's centre of mass.
				cOM = -0.65f;
			}
			else if (t == 2)
			{
				i = 0;
				while ( i < 4 )
				{
					regshocks[i].localPosition = gtrshocks[i].localPosition;
					regshocks[i].localScale = gtrshocks[i].localScale;
					i++;
				}
				foreach ( Renderer renderer in maincarstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in gtrcarstuff )
				{
					r = renderer;
					r.enabled = true;
				}
				
				foreach ( Renderer renderer in racerstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in devstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				// Indexes run from high to low ratio, so a higher gear index means lower torque
				// and more speed per engine rpm.
				GearRatio[0] = 4;
				GearRatio[1] = 3.5f;
				GearRatio[2] = 2.5f;
				GearRatio[3] = 2;
				GearRatio[4] = 1.5f;
				GearRatio[5] = 1f;
				
				cOM = -0.7f;
			}

			else if (t == 3)
			{
				i = 0;
				while ( i < 4 )
				{
					regshocks[i].localPosition = devshocks[i].localPosition;
					regshocks[i].localScale = devshocks[i].localScale;
					i++;
				}
				
				foreach ( Renderer renderer in maincarstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in gtrcarstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in racerstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in devstuff )
				{
					r = renderer;
					r.enabled = true;
				}
				
				i = 0;
				while ( i < 4 )
				{
					wheelColTrans[i].position = (devwheelPos[i].position);
					i++;
				}
				
				i = 0;
				while ( i < 4 )
				{
					wheelMeshTrans[i].position = (devwheelPos[i].position);
					i++;
				}
				
				((WheelAlignment_Script)wheelMeshTrans[2].GetComponent(typeof(WheelAlignment_Script))).capYPos = 0.08460865f;
				((WheelAlignment_Script)wheelMeshTrans[3].GetComponent(typeof(WheelAlignment_Script))).capYPos = 0.08460865f;
				
				
				GearRatio[0] = 1.25f;
				GearRatio[1] = 1.15f;
				GearRatio[2] = 1.15f;
				GearRatio[3] = 1.1f;
				GearRatio[4] = 1.1f;
				GearRatio[5] = 1.1f;
				
				cOM = -0.65f;
			}
			else if (t == 0)
			{
				// maincarstuff is left as it is, so the default body keeps whatever renderers were
				// enabled in the scene.
				cOM = -0.8f;
				foreach ( Renderer renderer in gtrcarstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in racerstuff )
				{
					r = renderer;
					r.enabled = false;
				}
				
				foreach ( Renderer renderer in devstuff )
				{
					r = renderer;
					r.enabled = false;
				}
			}
		}
	}
	
	public int vehicleType = 0;
	
	/// <summary>
	/// Offroad suspension overrides this to -1.6 every frame in Update.
	/// </summary>
	public float cOM = -0.8f;
	
	bool setVehType;
	
	/// <summary>
	/// Forces the underwater drag and bubble handling in the player branch even above the 7.2
	/// height threshold.
	/// </summary>
	public bool isUnderwater;
	/// <summary>
	/// Set only by recalculateMass when the eighth armor flag is on, and only on the owning client.
	/// </summary>
	public bool isShockResistant;
	
	/// <summary>
	/// Delegates to the CloakPickup on maincol.
	/// </summary>
	public virtual bool returnCloakState()
	{
		CloakPickup cp = ((CloakPickup)maincol.GetComponent(typeof(CloakPickup)));

		return cp.returnCloakState();
	}
	
	/// <summary>
	/// Its CheckIfSpaceIsClear decides when stopCollisions turns collisions back on.
	/// </summary>
	public Collider ignoreTrigger;
	
	bool hasOffroadSus = false;
	
	[RPC] virtual public void shieldState(bool t)
	{
		shieldobject.active = t;
	}
	
	/// <summary>
	/// Answers only the asking client with the shield's current active state; non-owned copies ask
	/// for it during Start.
	/// </summary>
	[RPC] public virtual void returnShieldState(PhotonMessageInfo info)
	{
		((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("shieldState", info.sender, shieldobject.active );
	}
	
	/// <summary>
	/// Instantiates the bot over the network by the prefab's name, broadcasts setTarget to its
	/// whole hierarchy, and optionally switches it to rockets; spawnBlueBot differs only in the
	/// prefab.
	/// </summary>
	public virtual void spawnRedBot(Vector3 pos, Quaternion rot, bool r, Transform thetarget)
	{
		GameObject newrbot = null;
		newrbot = (GameObject)PhotonNetwork.Instantiate(redbot.name, pos, rot, 0);
		newrbot.gameObject.BroadcastMessage("setTarget", thetarget.transform);
		if (r)
			newrbot.SendMessage("setToRocket");
	}

	public virtual void spawnBlueBot(Vector3 pos, Quaternion rot, bool r, Transform thetarget)
	{
		GameObject newbbot = null;
		newbbot = (GameObject)PhotonNetwork.Instantiate(bluebot.name, pos, rot, 0);
		newbbot.gameObject.BroadcastMessage("setTarget", thetarget.transform);
		if (r)
			newbbot.SendMessage("setToRocket");
	}

	
	/// <summary>
	/// On the owning player's car this sets the shared static flag that zeroes torque. On an AI car
	/// it stops firing and moving. Both forward the duration to hoverscript. A non-owned player
	/// copy does nothing.
	/// </summary>
	public virtual void empDisable(float t)
	{

		if (this.photonView.isMine && !aimanager.isAI)
		{
			empdisable = true;
			this.hoverscript.SendMessage("empDisable", t);
			this.StartCoroutine(startCountdownEmp(t));
		}

		if (aimanager.isAI)
		{
			empdisableai = true;
			aimanager.stopFiring = true;
			aimanager.stopMoving = true;
			this.hoverscript.SendMessage("empDisable", t);
			this.StartCoroutine(startCountdownEmpAI(t));
		}
	}
	
	/// <summary>
	/// Counts empcount down by frame time once per frame. When it reaches zero, AI firing and
	/// movement are restored; the player version below clears the static flag instead.
	/// </summary>
	public virtual IEnumerator startCountdownEmpAI ( float t )
	{
		empcount = t;
		while ( empcount > 0 )
		{
			empcount -= Time.deltaTime;
			yield return null;
		}
		empdisableai = false;
		aimanager.stopFiring = false;
		aimanager.stopMoving = false;
	}
	
	public virtual IEnumerator startCountdownEmp ( float t )
	{
		empcount = t;
		while ( empcount > 0 )
		{
			empcount -= Time.deltaTime;
			yield return null;
		}
		empdisable = false;
		
	}
	
	/// <summary>
	/// Sets dragen straight from the argument: true keeps speed-based drag, false pins drag at 0.1.
	/// </summary>
	public virtual void disableDrag( bool i)
	{
		 dragen = i;
	}
	
	/// <summary>
	/// Uses only the text before the first '|' as a message name for maincol; "Foo|bar" sends
	/// "Foo", and a string with no '|' is sent whole.
	/// </summary>
	public virtual void sendAMessage(string i)
	{
		string[] m = i.Split("|"[0]);
		maincol.SendMessage(m[0]);
	}
	
	/// <summary>
	/// Turns off collisions between objects on layer 10, where Start puts the other cars'
	/// colliders, for t + 2 seconds. It then waits frame by frame until the spawn space reports
	/// clear. This is a global physics setting, so it covers every layer-10 object.
	/// </summary>
	public virtual IEnumerator stopCollisions(float t)
	{
		Physics.IgnoreLayerCollision( 10, 10, true );
		yield return new WaitForSeconds(t + 2);

		CheckIfSpaceIsClear checkScript = ignoreTrigger.GetComponent(typeof(CheckIfSpaceIsClear)) as CheckIfSpaceIsClear;
		while (!checkScript.isClear)
		{
			yield return null;
		}
		Physics.IgnoreLayerCollision( 10, 10, false );
	}
	
	/// <summary>
	/// Respawn freeze. It first removes the human spawned on foot, if any. A t of exactly 0.101
	/// selects the round-end destroy message, by exact float match. The car is held kinematic for t
	/// seconds, then effects, shield, cloak and hover are reset, and physics resumes one frame
	/// later.
	/// </summary>
	public virtual IEnumerator SetKinematic( float t )
	{
		if (!ChatScript.isCar && bufferedHumanObj)
		{
			if (t != 0.101f)
				bufferedHumanObj.SendMessage("safeDestroy");
			else
				bufferedHumanObj.SendMessage("safeDestroyRound");
		}
		
		if (photonView.isMine)
			this.StartCoroutine(stopCollisions(t));

		// Clearing this means the master stops reporting the car as abandoned to late joiners.
		bufferedHuman = false;
		
		(rigidbody).isKinematic = true;
		this.respawning = true;
		yield return new WaitForSeconds( t );
		this.respawning = false;
		this.enginesmoke.emit = false;
		GameObject.Find("HealthEffect").SendMessage("Fadeout");
		GameObject.Find("HealthEffect").SendMessage("setnfo");
		
		shieldobject.SendMessage("dropShieldsRPC", SendMessageOptions.DontRequireReceiver);
		((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("setclientcloak", PhotonTargets.Others);
		boxcollider.SendMessage("cloakkill");
		hoverscript.SendMessage("forcedisable");

		yield return null;
		(rigidbody).isKinematic = false;
		// Only the owning human driver gets the invincibility flag after the freeze.
		if (photonView.isMine && !aimanager.isAI)
			FireGun.forceInvinc = true;
	}
	
	private GliderController gliderControllerScript;
	
	/// <summary>
	/// Replies to the asking client with the glider's open state, through sS.
	/// </summary>
	[RPC] virtual public void rsS( PhotonMessageInfo info  )
	{
		((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("sS", info.sender, gliderControllerScript.gliderState );
	}
	
	/// <summary>
	/// Sets the glider state on this copy and, a frame later, restores ground drag if the glider
	/// closed. Drag is speed / (285 − (mass − 926) / 2.5), halved while boosting; at mass 926 and
	/// 57 m/s it is 0.2, and at mass 1176 the divisor becomes 185.
	/// </summary>
	[RPC] virtual public IEnumerator sS ( bool i )
	{
		gliderControllerScript.gliderState = i;
		yield return null;
		if (!i)
		{
			((Component)this).rigidbody.angularDrag = 0.05f;
			((Component)this).rigidbody.drag = ((Component)this).rigidbody.velocity.magnitude / (285 - (((Component)this).rigidbody.mass - 926) / 2.5f) * ((!FireGun.isboosting) ? 1 : 0.5f);
		}

	}
	
	// The car left behind when its player is moved to the other team goes on every client.
	[RPC] virtual public void customNetDestroy()
	{
		// Destroys the car only on the client that runs this RPC, so it must be sent to all
		// clients to remove every copy.
		Object.Destroy(((Component)this).gameObject);
	}
	
	[RPC] virtual public void explodeNow()
	{
		Object.Instantiate(explosionprefab, ((Component)this).transform.position, ((Component)this).transform.rotation);
	}
	
	/// <summary>
	/// Runs on every client: it marks the car abandoned, mutes it, spawns the explosion and sends
	/// explosionHit to each collider within 30 units. It then disables the car's parts and freezes
	/// its physics.
	/// </summary>
	[RPC] virtual public void explodeNowAndDisable()
	{
		bufferedHuman = true;
		
		((Component)this).audio.volume = 0;
		Object.Instantiate(explosionprefab, ((Component)this).transform.position, ((Component)this).transform.rotation);

		Collider[] hitColliders = Physics.OverlapSphere(((Component)this).transform.position, 30);
		foreach (Collider uaa in hitColliders)
		{
			// Colliders whose root is this car's transform are skipped, so the car does not hit
			// itself. An object with several colliders gets one message per collider.
			if (uaa.transform.root != ((Component)this).transform)
			{
				// The payload is "name|75": the driver's name, then the amount.
				uaa.gameObject.SendMessage("explosionHit", (playernameobj.name + "|") + ( 75 ).ToString(), SendMessageOptions.DontRequireReceiver);
			}
		}
		maincol.SendMessage("DisableAll");
		((Component)this).rigidbody.isKinematic = true;
	}

	/// <summary>
	/// The argument must be a boxed bool, or the casts throw; the original object goes on to
	/// hoverscript unchanged.
	/// </summary>
	public virtual void setcontrol(object t)
	{
		controlenabled = (bool)t;
		controlen = (bool)t;
		hoverscript.SendMessage("setcontrol", t);
	}
	
	public virtual void disableHover()
	{
		hoverscript.SendMessage("rampdisable");
	}
	
	/// <summary>
	/// Sets both control flags and pushes the round state to the hover, fire point, controller and
	/// gun objects in that order.
	/// </summary>
	public virtual void roundsetter(bool t)
	{
		 controlen = t;
		controlenabled = t;
		hoverscript.SendMessage("deactivate", t);
		firepoint.SendMessage("setcontrol", t);
		gcontroller.SendMessage("Starter", true);
		togglegun.SendMessage("roundreset");
	}
	
	GameObject bufferedHumanObj;
	
	PlayerRemote pRemote;
	TutorialManager tMan;
	public virtual void Awake()
	{
		pRemote = ((PlayerRemote)((GameObject)gameObject).GetComponent(typeof(PlayerRemote)));
		
		// Counts inactive children too, because the second argument of GetComponentsInChildren is
		// true.
		netViewArr = new PhotonViewID[humanPrefab.gameObject.GetComponentsInChildren(typeof(PhotonView), true).Length];


	}
	/// <summary>
	/// Sent to all clients by recalculateMass; mass feeds the drag formula and the weightEditor
	/// torque penalty in Update.
	/// </summary>
	[RPC] virtual public void updateWeight( int i )
	{
		((Component)this).rigidbody.mass = i;
	}
	/// <summary>
	/// Runs on the client that asked returnInCar. After one second it disables the abandoned car
	/// and freezes it.
	/// </summary>
	[RPC] virtual public IEnumerator returnedInCarTrue()
	{
		yield return new WaitForSeconds(1);
		bufferedHuman = true;
		maincol.SendMessage("DisableAll");
		((Component)this).rigidbody.isKinematic = true;
	}

	/// <summary>
	/// Only the master is asked, from Start, and it replies only if this car is already marked
	/// abandoned.
	/// </summary>
	[RPC] virtual public void returnInCar ( PhotonMessageInfo info  )
	{
		if (bufferedHuman)
			((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("returnedInCarTrue", info.sender );
	}

	[RPC] virtual public void sR(  )
	{
		    hasOffroadSus = true;
	}
	
	/// <summary>
	/// Builds the owning player's car mass from the shared loadout flags, starting at 800. Armor 1
	/// plus armor 3 plus fiber gives 800 + 40 + 60 − 60 = 840. Armors 5 and 6 together still add
	/// only 10.
	/// </summary>
	public virtual void recalculateMass()
	{
		int pweight = 800;
		if (ChatScript.hasarmor1)
    		pweight += 40;
		if (ChatScript.hasarmor2)
    		pweight += 50;
		if (ChatScript.hasarmor3)
    		pweight += 60;
		if (ChatScript.hasarmor4)
    		pweight += 70;
		if (ChatScript.hasarmor5 || ChatScript.hasarmor6)
    		pweight += 10;
		if (ChatScript.hasarmor7)
    		pweight += 20;
		if (ChatScript.hasarmor8)
    		pweight += 20;
		
		if (ChatScript.hasfiber)
    		pweight -= 60;
		
		// This subtracts 116.
		if (ChatScript.vehicleType == 2)
    		pweight -= 256 - 140;
		if (ChatScript.vehicleType == 3)
    		pweight += 50;
		
		if (ChatScript.hasarmor8)
    		isShockResistant = true;
		
		// The RPC is skipped when the total stays 800, so a base loadout keeps the prefab's own
		// mass.
		if (pweight != 800)
			((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("updateWeight", PhotonTargets.All, pweight );
	}


	/// <summary>
	/// Setup coroutine. It finds the glider, asks the master whether the car was abandoned, then
	/// sets up the car as remote, owned or AI. It tints the paint in some game types and syncs
	/// shield state, then waits for team assignment before an AI greeting.
	/// </summary>
	public virtual IEnumerator Start()
	{
		gliderControllerScript = ((GliderController)((Component)((Component)this).transform.Find("Mesh/Glider")).GetComponent(typeof(GliderController)));
		// Only clients that neither own the car nor are master ask, since the master holds
		// bufferedHuman.
		if (!this.photonView.isMine && !PhotonNetwork.isMasterClient)
			((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("returnInCar", PhotonTargets.MasterClient);
		
		aimanager = ((AIManager)((GameObject)gameObject).GetComponent("AIManager"));
		
		// Another player's car shows the other-player dot and has its colliders put on layer 10,
		// the layer stopCollisions toggles. Because empdisable and controlenabled are static,
		// resetting them here also affects the local player's car.
		if (!this.photonView.isMine)
		{
			otherdot.active = true;
			mydot.active = false;
			guncollider.layer = 10;
			boxcollider.layer = 10;
			empdisable = false;
			controlenabled = true;
			Destroy(this.rainno);
			Destroy(this.rainobj);
			Destroy(lensflares);
		}
		else
		{
			((GameObject)gameObject).layer = 2;
			otherdot.active = false;
			mydot.active = true;
			rainno.active = false;
			// Only weather indexes 2 and 5 keep the rain objects on the owning car.
			if (AuthGameObject.weatherindex != 2 && AuthGameObject.weatherindex != 5)
			{
				Destroy(this.rainno);
				Destroy(this.rainobj);
			}
			empdisable = false;
			// Buffered, so clients joining later also receive offroad suspension.
			if (ChatScript.hasoffroad) ((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("sR", PhotonTargets.AllBuffered);
			
			// AI cars always request body type 0, whatever the local loadout.
			if (!aimanager.isAI) ((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("setVehicleType", PhotonTargets.AllBuffered, ChatScript.vehicleType );
			else ((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("setVehicleType", PhotonTargets.AllBuffered, 0 );
		}
		
		controlenabled = true;
		
		SpawningScript.spawnedCars.Add(((GameObject)gameObject));
		lastCheckedPos = ((Component)this).transform.position;
		
		// An AI car is owned locally but gets the same visual and layer setup as another player's
		// car.
		if (aimanager.isAI)
		{
			playernameobj.name = aimanager.ainame;
			
			otherdot.active = true;
			mydot.active = false;
			guncollider.layer = 10;
			boxcollider.layer = 10;
			empdisable = false;
			controlenabled = true;
			Destroy(this.rainno);
			Destroy(this.rainobj);
			Destroy(lensflares);
		}
		
		// Two frames pass first, then body-paint materials are turned grey and neon and armor
		// materials get fixed colours.
		if (AuthGameObject.gametype == "Freeplay" || AuthGameObject.gametype == "Deathmatch" || AuthGameObject.gametype == "Survival") //Makes Freeplay cars special!
		{
			yield return null;
			yield return null;
			int ii = 0;
			foreach(Renderer thisRend in mainmeshes)
			{
				int j = 0;
				// renderer.materials returns this renderer's own material instances, so the
				// SetColor calls below tint only this car.
				Material[] tempvar = thisRend.materials;
				int tempvarL = tempvar.Length;
				while (j < tempvarL)
				{
					// Each of the five colour properties is replaced by its grey value from
					// desaturate.
					if (tempvar[j].name.Contains("porsche-textured-gloss blue") || tempvar[j].name.Contains("RedCarMaterial"))
					{
						Array colorLightning = new Array(new System.Object[] {
							"_Color",
							"_SecondaryColor",
							"_RefColor",
							"_RefColorInverse",
							"_Specular"
						});
						int i = 0;
						while (i < colorLightning.length)
						{
							Color tempColor = (Color)tempvar[j].GetColor((string)colorLightning[i]);
							Array colArr = desaturate(tempColor.r, tempColor.g, tempColor.b);
							tempColor.r = (float)colArr[0];
							tempColor.g = (float)colArr[1];
							tempColor.b = (float)colArr[2];
							
							tempvar[j].SetColor((string)colorLightning[i], tempColor);
							i++;
						}
					}
					
					if (tempvar[j].name.Contains("neon"))
					{
						tempvar[j].SetColor("_Color", freeplayneon);
					}
					
					if (tempvar[j].name.Contains("BasicCarArmor-ArmorDiffuseRed"))
					{
						tempvar[j].SetColor("_Color", armorcolor);
					}
					if (tempvar[j].name.Contains("BasicCarArmor-ArmorDiffuseBlueRed"))
					{
						tempvar[j].SetColor("_Color", armorcolorblue);
					}
						
					j++;
				}
				ii++;
			}
		}
	
	// The owner or AI turns the shield off on all clients and disables doppler on its engine
	// sound.
	if (this.photonView.isMine || aimanager.isAI)
	{
		((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("shieldState", PhotonTargets.All, false);
		((Component)this).audio.dopplerLevel = 0f;
		
		if (!aimanager.isAI)
		{
   			if (AuthGameObject.weatherindex == 2 || AuthGameObject.weatherindex == 5)
   			{
   			}
   			else
   			{
   				Destroy(this.rainobj);
   			}
			// Only the human owner sends a mass, because recalculateMass reads the local player's
			// loadout.
			recalculateMass();
			
			if (GameObject.Find("/GUI/Chat")) GameObject.Find("/GUI/Chat").SendMessage("endOfRoundExit");
		}

		else
		{
			Destroy(this.rainobj);
		}
		
		GameObject.Find("/GUI/QualitySettings").SendMessage("preSetAllObj");
		if (QualitySettings.GetQualityLevel() == 0)
			GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");
	}
	else
	{
		((Component)this).rigidbody.useGravity = false;
		
		yield return null;
		yield return null;
		yield return null;
		yield return null;

				
		// Asks the car's owner for the shield state after four frames, and the reply comes through
		// shieldState.
		if (!aimanager.isAI) ((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("returnShieldState", this.photonView.owner);
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		
		
		GameObject.Find("/GUI/QualitySettings").SendMessage("preSetAllObj");
		if (QualitySettings.GetQualityLevel() == 0)
			GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");

	}
		yield return null;
		yield return null;

		if (aimanager.isAI) playernameobj.name = aimanager.ainame;
		// Waits until the local team name is set before any greeting.
		while (SpawningScript.team2 == string.Empty)
			yield return null;
		if (AuthGameObject.isAIserver)
		{
			if (aimanager.isAI && PhotonNetwork.isMasterClient && !AuthGameObject.showTutorial)
			{
				if (!MasterServerScript.connectedToDed && !HeadlesssDedServer.isServerHost && UnityEngine.Random.Range(0,2) == 1)
				{
					yield return new WaitForSeconds(UnityEngine.Random.Range(2,10));
					// The message name carries the AI's team, and the integer Range always gives a
					// valid index into welcome.
					if (AuthGameObject.isAIserver) GameObject.Find("/GUI/Chat").SendMessage("aiSpeaking" + aimanager.aiteam, aimanager.ainame + ": " + welcome[UnityEngine.Random.Range(0,welcome.length)]);
				}
				
				if (MasterServerScript.connectedToDed && this.photonView.isMine)
				{
					if (UnityEngine.Random.Range(0,2) == 1)
					{
						yield return new WaitForSeconds(UnityEngine.Random.Range(2,10));
						if (AuthGameObject.isAIserver) GameObject.Find("/GUI/Chat").SendMessage("aiSpeaking" + aimanager.aiteam, aimanager.ainame + ": " + welcome[UnityEngine.Random.Range(0,welcome.length)]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Greys a colour with luminance weights 0.3, 0.59 and 0.11. With the amount at 1.0 every
	/// channel becomes the grey value, so (1,0,0) turns into (0.3,0.3,0.3). Values come back boxed,
	/// and the caller casts them to float.
	/// </summary>
	public virtual Array desaturate(object r, object g, object b)
	{
		float grey = (0.3f * System.Convert.ToSingle(r) + 0.59f * System.Convert.ToSingle(g) + 0.11f * System.Convert.ToSingle(b));

		float amountToDesaturate = 1.00f; //how much to desaturate (0.00 - 1.00)

		r = ((grey * amountToDesaturate) + (System.Convert.ToSingle(r) * (1.0f-amountToDesaturate)));
		g = ((grey * amountToDesaturate) + (System.Convert.ToSingle(g) * (1.0f-amountToDesaturate)));
		b = ((grey * amountToDesaturate) + (System.Convert.ToSingle(b) * (1.0f-amountToDesaturate)));
		
		return new Array(new System.Object[] { r, g, b });
	}
	
	public Behaviour[] armorScripts;
	public GameObject specialDevastator;
	
	/// <summary>
	/// Hides the whole Mesh hierarchy and shows specialDevastator in its place.
	/// </summary>
	[RPC] public virtual void enableGTRSpecial()
	{
		((Component)this).transform.Find("Mesh").gameObject.SetActiveRecursively(false);
		specialDevastator.renderer.enabled = true;
		specialDevastator.active = true;
	}
	
	[RPC] public virtual void createExplosion(Vector3 pos)
	{
		Instantiate(explosionprefab, pos, ((Component)this).transform.rotation);
	}
	
	/// <summary>
	/// Tries each child of humanSpawnPointParent in order and uses the first one whose space is
	/// clear and not blocked by layermaskExit from the car. It spawns the human there, moves the
	/// camera and minimap to it, and after five seconds explodes the car on all clients unless the
	/// player died. If no point works, it only shows a message.
	/// </summary>
	public virtual IEnumerator exitCar()
	{	
		GameObject humanPre = null;

		bool continueExit = false;
		
		foreach (Transform spwnPoint in humanSpawnPointParent.transform)
		{
			if (((CheckIfSpaceIsClear)((Component)spwnPoint).GetComponent(typeof(CheckIfSpaceIsClear))).isClear)
			{
				RaycastHit hit = new RaycastHit();
				if (!Physics.Linecast(((Component)this).transform.position, spwnPoint.position, out hit, layermaskExit))
				{
					humanPre = ((SpawningScript)GameObject.Find("/Spawn Point").GetComponent(typeof(SpawningScript))) .customHumanInstantiate(spwnPoint.position, Quaternion.identity, teamobj.name);

					bufferedHumanObj = humanPre.gameObject;
					
					// The human keeps its own pitch and roll but takes the spawn point's yaw.
					float carrot = spwnPoint.rotation.eulerAngles.y;
					Quaternion humanToRot = humanPre.transform.rotation;
					humanToRot.eulerAngles = new Vector3(humanToRot.eulerAngles.x, carrot, humanToRot.eulerAngles.z);
					humanPre.transform.rotation = humanToRot;
					
					// playertrans is read here before it is pointed at the human below.
					humanPre.SendMessage("SetVelocity", ((Component)SpawningScript.playertrans).rigidbody.velocity, SendMessageOptions.DontRequireReceiver);
					
					continueExit = true;
					break;
				}
			}
		}
		if (continueExit) //human spawned successfully
		{
			Debug.Log("Attempting to exit the car");
			
			inCar = false;
			ChatScript.isCar = false;
			// The human starts with a full jet-fuel value of 1.
			CalculateHealth.jetFuel = 1;
			
			bufferedHuman = true;
			
			foreach (Transform lf in this.transform.Find("LensFlaresBack"))
				lf.gameObject.layer = 9;
			
			Transform camLoc = humanPre.transform.Find ("CrouchObjects/CamPoint");
			Camera.main.transform.parent = camLoc.parent;
			Camera.main.transform.localPosition = camLoc.localPosition;
			Camera.main.transform.localRotation = camLoc.localRotation;
			
			GameObject.Find("/MinimapCam").SendMessage("SetTarget", humanPre.transform);
			
			// Moves the camera point's CamObj child onto the main camera so it follows the new
			// view.
			camLoc.Find("CamObj").parent = Camera.main.transform;
			
			((GunAndCameraBob)humanPre.GetComponent(typeof(GunAndCameraBob))).camObj = Camera.main.transform;
			((GunAndCameraBob)humanPre.GetComponent(typeof(GunAndCameraBob))).team = SpawningScript.team2;
			
			((FPSCalculateHealth)humanPre.GetComponent(typeof(FPSCalculateHealth))).spawnedFromCar = ((Component)this).gameObject;
			SpawningScript.playertrans = humanPre.transform;
			BotSpawner.hiveMindTarget = humanPre.transform;
			yield return new WaitForSeconds(5);
			
			if (!HealthBar.isdead)
			{
				((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("explodeNowAndDisable", PhotonTargets.All );
				yield return null;
				yield return null;
				yield return null;
				// Stops network updates for the abandoned car. Update switches the owner back to
				// Unreliable once ChatScript.isCar is true again.
				this.photonView.synchronization = ViewSynchronization.Off;
			}
			
		}
		else
		{
			GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "No empty space to exit the car!" );
		}
	}
	
	bool altAch = false;
	
	/// <summary>
	/// Looks up the property named by axis on the remote-input "dPad" entry at runtime and converts
	/// it to float; callers divide it by 50.
	/// </summary>
	float dPadAxis(string axis)
	{
		return System.Convert.ToSingle(UnityRuntimeServices.GetProperty(ConduitInputReciever.ht["dPad"], axis));
	}
	
	public virtual void Update()
	{


		( (Component)this ).rigidbody.centerOfMass = new Vector3(0, cOM, 0);
		
		// Owner sync mode becomes Unreliable only while the local player is in a car.
		if (photonView.isMine && photonView.synchronization != ViewSynchronization.Unreliable)
		{
			if (ChatScript.isCar)
				photonView.synchronization = ViewSynchronization.Unreliable;
		}
		
		
		// Offroad lowers the centre of mass every frame. The springs are set to 5000 once, because
		// only the front-left spring is checked.
		if ( hasOffroadSus )
		{
			cOM = -1.6f;
			if (FrontLeftWheel.suspensionSpring.spring != 5000)
			{
				int offroadSpring = 5000;
				
				// JointSpring is a struct, so each wheel's spring is copied, changed and assigned
				// back.
				JointSpring frontLeftSpring = FrontLeftWheel.suspensionSpring;
		  		frontLeftSpring.spring = offroadSpring;
		  		FrontLeftWheel.suspensionSpring = frontLeftSpring; 
		  		
		  		JointSpring frontRightSpring = FrontRightWheel.suspensionSpring;
		  		frontRightSpring.spring = offroadSpring;
		  		FrontRightWheel.suspensionSpring = frontRightSpring;
		  		
		  		JointSpring backLeftSpring = BackLeftWheel.suspensionSpring;
		  		backLeftSpring.spring = offroadSpring;
		  		BackLeftWheel.suspensionSpring = backLeftSpring;
		  		
		  		JointSpring backRightSpring = BackRightWheel.suspensionSpring;
		  		backRightSpring.spring = offroadSpring;
		  		BackRightWheel.suspensionSpring = backRightSpring;
			}
		}
		
		
		// Local human driver branch: exit, bot targeting, control lock, weather, HUD values, drag,
		// gears, drive, sound and brakes, in that order.
		if ( photonView.isMine && !aimanager.isAI  && ChatScript.isCar )
		{
			if (Camera.main.nearClipPlane != 0.3f) Camera.main.nearClipPlane = 0.3f;

				// The remote exit flag is cleared only when an exit actually starts, so it stays
				// set while the conditions fail.
				if (Input.GetKeyDown("g") || (bool)ConduitInputReciever.ht["eCar"])
				{
					if (inCar && !CTFFlagSender.gotflag && AuthGameObject.fpsenabled && !(rigidbody).isKinematic && controlenabled && controlen &&!AuthGameObject.showTutorial )
					{
						if ((bool)ConduitInputReciever.ht["eCar"])
							ConduitInputReciever.ht["eCar"] = false;
						this.StartCoroutine(exitCar());
					}
				}
			
			
			// Every 45 seconds all attack bots are pointed at one random opposing car. If there is
			// no opposing car, each bot is exploded on all clients and destroyed here.
			if (GameObject.FindGameObjectsWithTag("AttackBot").Length > 0)
			{
				if (botcounter <= 0)
				{
					botcounter = 45;
					Array packedBotArr = new Array();
					GameObject[] allobj = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
					foreach (GameObject t in allobj)
					{
						if (t.name == "CarPrefab(Clone)")
						{
							PlayerCar_Script sc = (PlayerCar_Script)t.GetComponent("PlayerCar_Script");
							if (SpawningScript.team2 == "red")
							{
								if (sc.returnTeam() == "blue")
								{
									packedBotArr.Add(t);
								}
							}
							if (SpawningScript.team2 == "blue")
							{
								if (sc.returnTeam() == "red")
								{
									packedBotArr.Add(t);
								}
							}
						}
							
					}
					if (packedBotArr.length > 0)
					{
						// With an integer length the integer Range applies, so three candidates
						// give index 0, 1 or 2.
						int randomBotID = (int)Mathf.Round(UnityEngine.Random.Range(0, packedBotArr.length));
						foreach (GameObject t in GameObject.FindGameObjectsWithTag("AttackBot"))
						{
							t.BroadcastMessage("setTarget", ((GameObject)packedBotArr[randomBotID]).transform);
						}
					}
					else
					{
						foreach (GameObject at in GameObject.FindGameObjectsWithTag("AttackBot"))
						{
							((PhotonView)((GameObject)gameObject).GetComponent(typeof(PhotonView))).RPC("createExplosion", PhotonTargets.All, at.transform.position);
							Destroy(at);
						}
					}
				}
				else botcounter -= Time.deltaTime;
			}
			
			// While the end-of-round fade is showing, the per-instance flag goes off, and the next
			// line copies it into the static flag.
			if (EndofRound.alphastat > 0)
			{
				controlenabled = false;
				controlen = false;
			}
			
			controlenabled = controlen;
			
			if (AuthGameObject.weatherindex == 2 || AuthGameObject.weatherindex == 5)
			{
				// Quality levels 4 and 5 show the full rain object; lower levels show the rainno
				// object instead.
				if (QualitySettings.GetQualityLevel() == 5 || QualitySettings.GetQualityLevel() == 4)
				{
					if (rainobj.active == false)
					{
						rainobj.active = true;
						rainno.active = false;
					}
				}
				else
				{
					if (rainobj.active == true)
					{
						rainobj.active = false;
						rainno.active = true;
					}
				}
			}
			
			
			altvar = (int)(Mathf.Round(this.transform.position.y));
			mph = (int)(Mathf.Round(((Component)this).rigidbody.velocity.magnitude * 2.2369363f / 3.3f));
			
			// Fires once per car when (y − 11.5) / 2.5 reaches 1000, which is y of at least
			// 2511.5.
			if (((this.transform.position.y - 11.5f) / 2.5f) >= 1000 && altAch == false)
			{
				altAch = true;
				GameObject.Find("/AuthGameObject").SendMessage("gotAch", "To Infinity & Beyond");
			}
			
			// Sent every frame while the speed stays at 100 or more.
			if (mph >= 100)
				GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Ol' One-Hundred");
			
			// Underwater handling applies only if the world has a sea or no world URL is set.
			// Below that sea, the owning car gets the achievement after 60 seconds under water.
			// Drag there is speed / 20, or speed / 70 with aqua, so 14 m/s gives 0.7 or 0.2.
			if (this.transform.position.y <= 7.2f || isUnderwater)
			{
				if (WhirldIn.hassea || AuthGameObject.whirldurl == string.Empty)
				{
					if (underwaterCounter <= 0)
					{
						underwaterCounter = 60;
						GameObject.Find("/AuthGameObject").SendMessage("gotAch", "I am a Fish");
					}
					else
					{
						underwaterCounter -= Time.deltaTime;
					}

					((Component)this).rigidbody.drag = ((Component)this).rigidbody.velocity.magnitude / (20 * ( ( !ChatScript.hasaqua ) ? 1 : 3.5f));
					bubble1.emit = true;
					bubble2.emit = true;
					// Bubble emission scales with speed and is floored at 2 and 3; at 34 m/s it is
					// 15 to 20.
					float val1 = ((Component)this).rigidbody.velocity.magnitude / 34 * 15;
					float val2 = ((Component)this).rigidbody.velocity.magnitude / 34 * 20;
					if (val1 < 2)
						val1 = 2;
					if (val2 < 3)
						val2 = 3;
					bubble1.minEmission = val1;
					bubble1.maxEmission = val2;
					bubble2.minEmission = val1;
					bubble2.maxEmission = val2;
				}
				else
				{
					bubble1.emit = false;
					bubble2.emit = false;
					if (!HoverCar.maincardisdrag)
					{
						if ( dragen )
							((Component)this).rigidbody.drag = ((Component)this).rigidbody.velocity.magnitude / (285 - (((Component)this).rigidbody.mass - 926) / 2.5f) * ((!FireGun.isboosting) ? 1 : 0.5f);
						else
							( ( Component ) this ).rigidbody.drag = 0.1f;
					}
				}
			}
			else
			{
				underwaterCounter = 60;
				bubble1.emit = false;
				bubble2.emit = false;
				if (!HoverCar.maincardisdrag)
				{
					// With the glider open and the back-left wheel in the air, drag is left as it
					// was.
					if (!gliderControllerScript.gliderState || BackLeftWheel.isGrounded)
					{
						if ( dragen )
							((Component)this).rigidbody.drag = ((Component)this).rigidbody.velocity.magnitude / (285 - (((Component)this).rigidbody.mass - 926) / 2.5f) * ((!FireGun.isboosting) ? 1 : 0.5f);
						else
							( ( Component ) this ).rigidbody.drag = 0.1f;
					}
				}
			}
			
			EngineRPM = ( BackLeftWheel.rpm + BackRightWheel.rpm ) / 2 * GearRatio[CurrentGear];
			ShiftGears();
			
			// Driving applies only while the flame emitter has no live particles; otherwise
			// steering is zeroed and the suspension is cut to 0.11.
			if (this.flame.particleCount == 0)
			{
				// The suspension grows 0.03 per frame and then clamps. Climbing from 0.11 toward
				// 0.45 takes 12 frames, with the last one clamped.
				if (FrontLeftWheel.suspensionDistance < (!ChatScript.hasoffroad ? 0.45f : 1.36f))
				{
					FrontLeftWheel.suspensionDistance = FrontLeftWheel.suspensionDistance + 0.03f;
					FrontRightWheel.suspensionDistance = FrontRightWheel.suspensionDistance + 0.03f;
					BackLeftWheel.suspensionDistance = BackLeftWheel.suspensionDistance + 0.03f;
					BackRightWheel.suspensionDistance = BackRightWheel.suspensionDistance + 0.03f;
				}
				if (FrontLeftWheel.suspensionDistance > (!ChatScript.hasoffroad ? 0.45f : 1.36f))
				{
					FrontLeftWheel.suspensionDistance = (!ChatScript.hasoffroad ? 0.45f : 1.36f);
					FrontRightWheel.suspensionDistance = (!ChatScript.hasoffroad ? 0.45f : 1.36f);
					BackLeftWheel.suspensionDistance = (!ChatScript.hasoffroad ? 0.45f : 1.36f);
					BackRightWheel.suspensionDistance = (!ChatScript.hasoffroad ? 0.45f : 1.36f);
				}
				
				// The torque penalty is 0.25 in reverse, plus 1/450 for each mass unit over 800.
				// Reversing at mass 890 gives 0.45, so the factor is 0.642 − 0.45 = 0.192.
				float weightEditor = 0;

				if (Input.GetAxis("Vertical") > 0) weightEditor = 0;
				if (Input.GetAxis("Vertical") < 0) weightEditor = 0.25f;
		   
				weightEditor += ( (((Component)this).rigidbody.mass - 800 >= 0 ) ? (((Component)this).rigidbody.mass - 800) : 0 ) / 450;

				if (!respawning && !empdisable)
				{
					if ( !AuthGameObject.showTutorial || (bool)TutorialManager.curCArr[0] )
					{
						if ( controlenabled == true && controlen == true )
						{
							// A non-zero dPad y overrides the keyboard axis. At 400 torque, ratio
							// 4, full throttle and mass 800, this is 400 / 4 × 0.642 = 64.2,
							// doubled when boosting. The type multipliers read the local loadout,
							// not this car's vehicleType.
							BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * ( ( Mathf.Abs( dPadAxis("y") ) > 0 ) ? dPadAxis("y") / 50 : Input.GetAxis("Vertical") ) * (0.642f - weightEditor) * ( ( !FireGun.isboosting ) ? 1 : 2 ) * ( ( ChatScript.vehicleType != 1) ? 1 : 1.35f ) * ( ( ChatScript.vehicleType != 3) ? 1 : ( 1.15f ) );
							BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * ( ( Mathf.Abs( dPadAxis("y") ) > 0 ) ? dPadAxis("y") / 50 : Input.GetAxis("Vertical") ) * (0.642f - weightEditor) * ( ( !FireGun.isboosting ) ? 1 : 2 ) * ( ( ChatScript.vehicleType != 1) ? 1 : 1.35f ) * ( ( ChatScript.vehicleType != 3) ? 1 : ( 1.15f ) );
							
							// mph is an int, so mph/100 is integer division. Below 100 mph the
							// base angle is 9 + 11 = 20 degrees; from 100 up it is 9. Type 1 then
							// scales it by 1.7 and type 3 by 0.4.
							FrontLeftWheel.steerAngle = ( 9 + Mathf.Max(0, 11 * (1 - (mph)/100)) ) * ( ( Mathf.Abs( dPadAxis("x") ) > 0 ) ? dPadAxis("x") / 50 : Input.GetAxis("Horizontal") ) * ( ( ChatScript.vehicleType != 1) ? 1 : 1.7f ) * ( ( ChatScript.vehicleType != 3) ? 1 : 0.4f );
							FrontRightWheel.steerAngle = ( 9 + Mathf.Max(0, 11 * (1 - (mph)/100)) ) * ( ( Mathf.Abs( dPadAxis("x") ) > 0 ) ? dPadAxis("x") / 50 : Input.GetAxis("Horizontal") ) * ( ( ChatScript.vehicleType != 1) ? 1 : 1.7f ) * ( ( ChatScript.vehicleType != 3) ? 1 : 0.4f );
						}
						else
						{
							BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * 0 * (0.642f - weightEditor);
							BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * 0 * (0.642f - weightEditor);
							
							FrontLeftWheel.steerAngle = 0;
							FrontRightWheel.steerAngle = 0;
						}
					}
				}
				
				// EMP or a locked tutorial step zeroes torque even when the input block above was
				// skipped.
				if (empdisable || (AuthGameObject.showTutorial && !(bool)TutorialManager.curCArr[0]))
				{
					BackLeftWheel.motorTorque = 0;
					BackRightWheel.motorTorque = 0;
				}
			}
			
			else
			{
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				
				FrontLeftWheel.suspensionDistance = 0.11f;
				FrontRightWheel.suspensionDistance = 0.11f;
				BackLeftWheel.suspensionDistance = 0.11f;
				BackRightWheel.suspensionDistance = 0.11f;
			}
			
			// The engine sound follows rpm only when throttle is given, jump is not pressed and
			// both rear wheels are grounded. At 5000 of 10000 rpm, pitch is 1.5 and volume 0.75,
			// with pitch clamped to 1.15 to 1.7.
			if (Input.GetAxis("Vertical") != 0 || dPadAxis("y") > 5 )
			{
				if (Input.GetAxis("Jump") != 1)
				{
					if (BackLeftWheel.isGrounded && BackRightWheel.isGrounded && !(bool)ConduitInputReciever.ht["jump"])
					{
						( (Component)this ).audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1.0f;
						
						( (Component)this ).audio.volume = Mathf.Abs(EngineRPM / MaxEngineRPM) * 0.30f + 0.6f;
						
						if ((this.audio.pitch) > 1.7f) 
							this.audio.pitch = 1.7f;
			    		if ((this.audio.pitch) < 1.15f) 
							this.audio.pitch = 1.15f;
					}
					else loweraudio();
				}
				else loweraudio();
			}
			else loweraudio();
			if ((this.audio.volume) < 0.6f) 
				this.audio.volume = 0.6f;
			if ((this.audio.pitch) < 1.15f) 
				this.audio.pitch = 1.15f;
			
			// The brake lights go off each frame and come back on only while braking.
			light1.enabled = false;
			light2.enabled = false;

			// The alternate brake key name is parsed to a KeyCode every frame, and Enum.Parse
			// throws on an unknown name.
			if (Input.GetButton("Brake") || (PauseObject.alt_brake != string.Empty && Input.GetKey( (KeyCode)System.Enum.Parse(typeof(KeyCode), PauseObject.alt_brake) )))
			{
				// The torque is applied before the Lerp, so the first frame brakes with 0. Each
				// frame then moves 0.85 × deltaTime of the way to 500; at 0.02 s per frame the
				// second value is 8.5.
				BackLeftWheel.brakeTorque = brakeforce; //Ends up being around 500 is actual brake value
				BackRightWheel.brakeTorque = brakeforce;
				FrontLeftWheel.brakeTorque = brakeforce;
				FrontRightWheel.brakeTorque = brakeforce;
				brakeforce = Mathf.Lerp(brakeforce, 500, 0.85f * Time.deltaTime);
				light1.enabled = true;
				light2.enabled = true;
			}
			else
			{
				brakeforce = 0;
				BackLeftWheel.brakeTorque = brakeforce;
				BackRightWheel.brakeTorque = brakeforce;
				FrontLeftWheel.brakeTorque = brakeforce;
				FrontRightWheel.brakeTorque = brakeforce;
			}

			
		}
		
		else if (aimanager.isAI)
		{
		
			
			// The AI branch uses only the height threshold, ignores isUnderwater, and has no
			// underwater achievement.
			if (!((this.transform.position.y) > 7.2f))
			{
				if (WhirldIn.hassea || AuthGameObject.whirldurl == string.Empty)
				{
					((Component)this).rigidbody.drag = ((Component)this).rigidbody.velocity.magnitude / (20 * ( ( !ChatScript.hasaqua ) ? 1 : 3.5f));
					bubble1.emit = true;
					bubble2.emit = true;
					float val1 = ((Component)this).rigidbody.velocity.magnitude / 34 * 15;
					float val2 = ((Component)this).rigidbody.velocity.magnitude / 34 * 20;
					if (val1 < 2)
						val1 = 2;
					if (val2 < 3)
						val2 = 3;
					bubble1.minEmission = val1;
					bubble1.maxEmission = val2;
					bubble2.minEmission = val1;
					bubble2.maxEmission = val2;
				}
				else
				{
					bubble1.emit = false;
					bubble2.emit = false;
					if (!HoverCar.maincardisdrag)
					{
						if ( dragen )
							((Component)this).rigidbody.drag = ((Component)this).rigidbody.velocity.magnitude / (285 - (((Component)this).rigidbody.mass - 926) / 2.5f) * ((!FireGun.isboosting) ? 1 : 0.5f);
						else
							( ( Component ) this ).rigidbody.drag = 0.1f;
					}
				}
			}
			else
			{
				bubble1.emit = false;
				bubble2.emit = false;
				if (!HoverCar.maincardisdrag)
				{
					if ( dragen )
							((Component)this).rigidbody.drag = ((Component)this).rigidbody.velocity.magnitude / (285 - (((Component)this).rigidbody.mass - 926) / 2.5f) * ((!FireGun.isboosting) ? 1 : 0.5f);
						else
							( ( Component ) this ).rigidbody.drag = 0.1f;
				}
			}
			
			// AI engine sound follows steering input, not throttle.
			if ( (aimanager.horizontalInput) != 0 )
			{
				if (BackLeftWheel.isGrounded && BackRightWheel.isGrounded)
				{
					( (Component)this ).audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1.0f;
					
					( (Component)this ).audio.volume = Mathf.Abs(EngineRPM / MaxEngineRPM) * 0.30f + 0.6f;
					
					if ((this.audio.pitch) > 1.7f) 
						this.audio.pitch = 1.7f;
		    		if ((this.audio.pitch) < 1.15f) 
						this.audio.pitch = 1.15f;
				}
				else loweraudio();
			}
			else loweraudio();
			
			if ((this.audio.volume) < 0.6f) 
				this.audio.volume = 0.6f;
			if ((this.audio.pitch) < 1.15f) 
				this.audio.pitch = 1.15f;
			
			EngineRPM = ( BackLeftWheel.rpm + BackRightWheel.rpm ) / 2 * GearRatio[CurrentGear];
			ShiftGears();
			
			// An AI car cannot drive while flames burn or while it is EMP-disabled, and its
			// suspension target is always 0.45.
			if (this.flame.particleCount == 0 && !empdisableai)
			{
				if (FrontLeftWheel.suspensionDistance < 0.45f)
				{
					FrontLeftWheel.suspensionDistance = FrontLeftWheel.suspensionDistance + 0.03f;
					FrontRightWheel.suspensionDistance = FrontRightWheel.suspensionDistance + 0.03f;
					BackLeftWheel.suspensionDistance = BackLeftWheel.suspensionDistance + 0.03f;
					BackRightWheel.suspensionDistance = BackRightWheel.suspensionDistance + 0.03f;
				}
				if (FrontLeftWheel.suspensionDistance > 0.45f)
				{
					FrontLeftWheel.suspensionDistance = 0.45f;
					FrontRightWheel.suspensionDistance = 0.45f;
					BackLeftWheel.suspensionDistance = 0.45f;
					BackRightWheel.suspensionDistance = 0.45f;
				}
				
				float weightEditor = 0;

				// Local keyboard and dPad input still choose the reverse penalty here, and the
				// mass threshold is 926.
				if (Input.GetAxis("Vertical") > 0 || dPadAxis("y") > 0 ) weightEditor = 0;
				if (Input.GetAxis("Vertical") < 0 || dPadAxis("y") < 0 ) weightEditor = 0.25f;
		   
				weightEditor += ( (((Component)this).rigidbody.mass - 926 >= 0 ) ? (((Component)this).rigidbody.mass - 926) : 0 ) / 450;
 			
				// AI torque uses the AI's vertical input and has no type-3 multiplier.
				BackLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * aimanager.verticalInput * (0.642f - weightEditor) * ( ( !FireGun.isboosting ) ? 1 : 2 ) * ( ( ChatScript.vehicleType != 1) ? 1 : ( 1.35f ) );
				BackRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * aimanager.verticalInput * (0.642f - weightEditor) * ( ( !FireGun.isboosting ) ? 1 : 2 ) * ( ( ChatScript.vehicleType != 1) ? 1 : ( 1.35f ) );
							
				// AI steering uses a fixed 11 degrees and does not depend on speed.
				FrontLeftWheel.steerAngle = 11 * aimanager.horizontalInput * ( ( ChatScript.vehicleType != 1) ? 1 : 1.7f );
				FrontRightWheel.steerAngle = 11 * aimanager.horizontalInput * ( ( ChatScript.vehicleType != 1) ? 1 : 1.7f );
			}
			
			else
			{
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				
				FrontLeftWheel.suspensionDistance = 0.11f;
				FrontRightWheel.suspensionDistance = 0.11f;
				BackLeftWheel.suspensionDistance = 0.11f;
				BackRightWheel.suspensionDistance = 0.11f;
			}
			
		}
		else
		{
			// On another player's copy the motor torque is held at zero; its movement comes from
			// the network.
			BackLeftWheel.motorTorque = 0;
			BackRightWheel.motorTorque = 0;
		}
	}

	
	/// <summary>
	/// Pitch and volume fall by 60 × deltaTime, but the floors of 0.6 and 1.15 apply at once, so at
	/// normal frame rates they snap to the floors.
	/// </summary>
	public virtual void loweraudio()
	{
		if ((this.audio.pitch) > 0.8f) 
			this.audio.pitch = (this.audio.pitch) - Time.deltaTime * 60;
		if ((this.audio.volume) > 0.6f) 
			this.audio.volume = (this.audio.volume) - Time.deltaTime * 60;
		
		if ((this.audio.volume) < 0.6f) 
			this.audio.volume = 0.6f;
   		if ((this.audio.pitch) < 1.15f) 
			this.audio.pitch = 1.15f;
	}
	
	/// <summary>
	/// Sends a name label and a team number: 0 for red, 1 for blue, and 0 for any other team name.
	/// Names on a fixed list get "[mod] ", and the label is followed by health percent and, if set,
	/// the network status on a new line.
	/// </summary>
	public virtual void returnpname (GameObject t)
	{
		int rt = 0;
		
		if (teamobj.name == "red") rt = 0;
		if (teamobj.name == "blue") rt = 1;
		
		t.SendMessage("returnedname", 
			((playernameobj.name == "StaffAlpha" || playernameobj.name == "staffbravo" || playernameobj.name == "StaffCharlie" || playernameobj.name == "StaffDelta" || playernameobj.name == "Staffbravo" || playernameobj.name == "StaffEcho" ) ? "[mod] " : "" ) + 
			playernameobj.name + " - " + 
			playerhealth.name + "%" +
			((pRemote.networkStatus == "") ? "" : "\n" + pRemote.networkStatus)
		);
		t.SendMessage("returnedteam", rt);
	}
	
	public virtual string returnName ()
	{
		return playernameobj.name;
	}
	
	public virtual string returnTeam ()
	{
		return teamobj.name;
	}
	
	public virtual void returnbadge (GameObject t)
	{
		// The badge is sent only when the local team is red or blue, and both branches build the
		// same text.
		if(SpawningScript.team2 == "red")
   			t.SendMessage("returnedbadge", 
				( (playernameobj.name == "StaffAlpha" || playernameobj.name == "staffbravo" || playernameobj.name == "StaffCharlie" || playernameobj.name == "StaffDelta" || playernameobj.name == "Staffbravo" || playernameobj.name == "StaffEcho") ? "[mod] " : "" ) + 
				playernameobj.name + " - " + 
				playerhealth.name + "%" +
				( (pRemote.networkStatus == "") ? "" : "\n" + pRemote.networkStatus )
			);
		else if(SpawningScript.team2 == "blue")
   			t.SendMessage("returnedbadge", 
				( (playernameobj.name == "StaffAlpha" || playernameobj.name == "staffbravo" || playernameobj.name == "StaffCharlie" || playernameobj.name == "StaffDelta" || playernameobj.name == "Staffbravo" || playernameobj.name == "StaffEcho" ) ? "[mod] " : "" ) + 
				playernameobj.name + " - " + 
				playerhealth.name + "%" +
				( (pRemote.networkStatus == "") ? "" : "\n" + pRemote.networkStatus)
			);
	}
	
	/// <summary>
	/// Upshifts when EngineRPM reaches the maximum, picking the lowest index whose ratio keeps
	/// front-left rpm × ratio under the maximum. With type 2 ratios and 3000 rpm, 12000 and 10500
	/// fail and 7500 passes, so gear 2 is chosen. Downshifts at the minimum scan from the top index
	/// instead. If no ratio fits, the gear stays.
	/// </summary>
	public virtual void ShiftGears ()
	{
		int fc;
		if ( EngineRPM >= MaxEngineRPM )
		{
			fc = CurrentGear;
			for ( int i = 0 ; i < GearRatio.Length ; i++ )
			{
				if ( FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM )
				{
					fc = i;
					break;
				}
			}
			CurrentGear = fc;
		}
		if ( EngineRPM <= MinEngineRPM )
		{
			fc = CurrentGear;
			
			for ( int i = GearRatio.Length - 1 ; i >= 0 ; i-- )
			{
				if ( FrontLeftWheel.rpm * GearRatio[i] > MinEngineRPM )
				{
					fc = i;
					break;
				}
			}
			CurrentGear = fc;
		}
	}

	/// <summary>
	/// Clears cloak on this car's own objects and kills the cloak effect on boxcollider.
	/// </summary>
	[RPC] virtual public void setclientcloak()
	{
		((Component)this).gameObject.SendMessage("setcloak", false);
		boxcollider.SendMessage("cloakkill");
	}
}
