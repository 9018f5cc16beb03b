/*
 * Runs a scripted, step-by-step tutorial. Start waits until AIspawned is true, then fills the
 * static tutorialArr with thirteen TutObj steps and starts startTutorial. For each step,
 * startTutorial copies the step's control flags into curCArr, turns on and off the step's objects,
 * calls customFunction with the step index, and waits for nextOne. Update checks a condition for
 * the current step each frame and sets nextOne when it is met; OnGUI draws the current step's
 * message. State is shared through static fields that Awake resets, and step numbers in Update and
 * customFunction must match the order in which Start adds the steps.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class TutorialManager : Photon.MonoBehaviour
{
	private AuthGameObject authobj;
	private SpawningScript spawnsrc;
	private CalculateHealth chealth;
	private ChatScript cscript;
	private FadeSceneTransition fadestrans;
	private DontDestroyOnLoad ddol;
	/// <summary>
	/// When the tutorial is shown, Start turns every entry here on and every nonTutorialObjects
	/// entry off; step 7 later disables tutorialObjects[0], so this array needs at least one entry.
	/// </summary>
	public GameObject[] tutorialObjects;
	/// <summary>
	/// Step 8 enables element 0 and step 5 enables element 4, so this array needs at least five
	/// entries.
	/// </summary>
	public GameObject[] nonTutorialObjects;
	[NonSerialized]
	public static bool  AIspawned;
	[NonSerialized]
	public static bool  disableBots;
	/// <summary>
	/// Bots are placed at entries 0 to 2, so at least three are needed.
	/// </summary>
	public Transform[] positions;
	/// <summary>
	/// Entries 0 and 1 are used to move bots out of the way.
	/// </summary>
	public Transform[] hideBotPositions;
	[NonSerialized]
	public static GameObject[]  bots = new GameObject[(int) 3];
	[NonSerialized]
	public static UnityScript.Lang.Array tutorialArr = new UnityScript.Lang.Array();
	[NonSerialized]
	public static int curTutIndex;
	/// <summary>
	/// Holds the three control flags of the current step, copied from its controlArray; for
	/// example, the movement step sets true, false, false.
	/// </summary>
	[NonSerialized]
	public static UnityScript.Lang.Array curCArr = new UnityScript.Lang.Array(new object[]{false, false, false});
	public GUIStyle textStyle;
	/// <summary>
	/// Rises from 0 toward 1 at 4 per second in startTutorial and is never lowered, so only the
	/// first message fades in.
	/// </summary>
	private float  alpha;
	/// <summary>
	/// Update sets this when the current step's condition is met; startTutorial clears it and moves
	/// to the next step.
	/// </summary>
	public bool  nextOne;
	/// <summary>
	/// Baseline health that the step checks compare against: bots[1].aihealth for steps 2, 3 and 6,
	/// and the player's CalculateHealth.healthstat for steps 7 and 8.
	/// </summary>
	private float  origH1 = 100;
	/// <summary>
	/// Step 5 advances once this reaches 3.
	/// </summary>
	public int hoopCounter;
	/// <summary>
	/// Step 8 changes its message at 1 and ends at 2.
	/// </summary>
	public int botsDestroyed;
	/// <summary>
	/// Base of the key request; sendCredits appends the query string.
	/// </summary>
	private string  keyGen = "http://203.0.113.10/serverKeyGen.php?";
	private string  storeInterface = "http://203.0.113.10/storeInterface.php?";
	
	public virtual void Awake ()
	{
		// Static fields keep their values across scene loads, so each tutorial run starts from
		// empty steps and index 0.
		TutorialManager.bots = new GameObject[(int) 3];
		TutorialManager.AIspawned = false;
		TutorialManager.disableBots = false;
		TutorialManager.tutorialArr = new UnityScript.Lang.Array();
		TutorialManager.curTutIndex = 0;
		TutorialManager.curCArr = new UnityScript.Lang.Array(new object[]{false, false, false});
		return;
	}
	
	/// <summary>
	/// One tutorial step: the text to show, three control flags, and the objects to enable and
	/// disable when the step begins. The fields are read and written by name through runtime
	/// property lookup, so renaming them breaks startTutorial, Update and OnGUI.
	/// </summary>
	[Serializable]
	public class TutObj
	{
		public string message;
		public UnityScript.Lang.Array controlArray;
		public UnityScript.Lang.Array objEnable;
		public UnityScript.Lang.Array objDisable;
		
		public TutObj( string  message, UnityScript.Lang.Array controlArray, UnityScript.Lang.Array objEnable, UnityScript.Lang.Array objDisable )  : base()
		{
			this.message = message;
			this.controlArray = controlArray;
			this.objEnable = objEnable;
			this.objDisable = objDisable;
		}
		
	}
	
	public virtual IEnumerator Start()
	{
		// Disabling the component stops Update and OnGUI, so no step condition can set nextOne,
		// but the rest of this coroutine still runs.
		if (!AuthGameObject.showTutorial) {
			this.enabled = false;
		}
		
		GameObject obj = (GameObject) null;
		if (AuthGameObject.showTutorial) {
			System.Collections.IEnumerator enumerator = ((System.Collections.IEnumerable) tutorialObjects).GetEnumerator();
			while (enumerator.MoveNext())
			{
				object o = enumerator.Current;
				obj = ((object) o is GameObject) ? (GameObject) o : (GameObject) RuntimeServices.Coerce(o, typeof(GameObject));

				obj.active = true;
			}
			
			System.Collections.IEnumerator enumerator2 = ((System.Collections.IEnumerable) nonTutorialObjects).GetEnumerator();
			while (enumerator2.MoveNext())
			{
				object o2 = enumerator2.Current;
				
				obj = ((object) o2 is GameObject) ? (GameObject) o2 : (GameObject) RuntimeServices.Coerce(o2, typeof(GameObject));

				obj.active = false;
			}
			
		}
		
		
		// The steps refer to bots[0], and later code uses bots[1] and bots[2], so the list is only
		// built after the bots exist.
		while (!TutorialManager.AIspawned)
		{
			yield return null;
		}
		

	// Steps get indexes 0 to 12 in the order they are added below, and those indexes drive the
	// branches in Update and customFunction.
	TutorialManager.TutObj newTObj = null;
	UnityScript.Lang.Array cArr = null;
	UnityScript.Lang.Array oEn = null;
	UnityScript.Lang.Array oDis = null;

	cArr = new UnityScript.Lang.Array(new object[] { false, false, false });
	oEn = new UnityScript.Lang.Array();
	// The bot reference is read when the step is built, so bots[0] must already be filled here.
	oDis = new UnityScript.Lang.Array(new object[] { TutorialManager.bots[0] });
	newTObj = new TutorialManager.TutObj("Welcome to the Carbon Combat tutorial!\nIt shouldn't take more than 5 minutes to complete, so bear with me here ;)\n(Click to continue)", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, false, false });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Use WASD to move to that enemy car.", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { false, false, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Use your mouse to aim and click to fire at the enemy car.", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { false, false, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Now press and hold shift to scope and fire at the other enemy car.", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Press and hold space to fly up (whee).", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	// Step 5 turns on nonTutorialObjects[4], and Update waits for hoopCounter to reach 3.
	oEn = new UnityScript.Lang.Array(new object[] { this.nonTutorialObjects[4] });
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Try and fly through these hoops.", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Press 2 or [e] to switch to your Plasma Blaster (fully automatic).\nTry and hit the enemy car while flying!", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	oEn = new UnityScript.Lang.Array();
	// Step 7 turns off tutorialObjects[0] when it begins.
	oDis = new UnityScript.Lang.Array(new object[] { this.tutorialObjects[0] });
	newTObj = new TutorialManager.TutObj("Good! Looks like you're ready to take on some real bots. Finish them both!", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	// Step 8 turns on nonTutorialObjects[0].
	oEn = new UnityScript.Lang.Array(new object[] { this.nonTutorialObjects[0] });
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Oh no, you took damage. Get to the red health pickup to regenerate some health.", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Good job! You earned 50 credits from destroying all of the bots. Get more by playing against other players.\n(Click to continue)", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Credits can be used to purchase epic weapons and armors and items in the store.\n(Click to continue)", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("Oh, before I forget, only registered players are able to earn credits and get items (registering is *free*) :)\n(Click to continue)", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

	cArr = new UnityScript.Lang.Array(new object[] { true, true, true });
	oEn = new UnityScript.Lang.Array();
	oDis = new UnityScript.Lang.Array();
	newTObj = new TutorialManager.TutObj("That's it! You now know all the basics of Carbon Combat. If you have any other questions you can ask the helpful community.\n(Click to end tutorial)", cArr, oEn, oDis);
	TutorialManager.tutorialArr.Add(newTObj);

		((AIManager) TutorialManager.bots[1].GetComponent(typeof(AIManager))).hideBadge = true;
		((AIManager) TutorialManager.bots[2].GetComponent(typeof(AIManager))).hideBadge = true;
		// Runs only after all steps exist, because startTutorial reads tutorialArr.length on every
		// pass.
		this.StartCoroutine(this.startTutorial());
	}
	
	public virtual void Update()
	{
		// Steps 0 and 9 to 11 advance on a click only; step 12 handles its click separately.
		if (TutorialManager.curTutIndex == 0 && Input.GetButtonDown("Fire1")) {
			nextOne = true;
		}
		
		if (TutorialManager.curTutIndex == 2) {
			// Step 2 holds bots[1] at positions[0] every frame, and any change from the aihealth
			// captured by customFunction(2) counts as a hit and hides the bot.
			bots[1].transform.position = positions[0].position;
			bots[1].transform.rotation = positions[0].rotation;
			if (origH1 != ((AIManager) bots[1].gameObject.GetComponent(typeof(AIManager))).aihealth) {
				nextOne = true;
				bots[1].transform.position = hideBotPositions[0].position;
				bots[1].transform.rotation = hideBotPositions[0].rotation;
				((AIManager) bots[1].GetComponent(typeof(AIManager))).hideBadge = true;
			}
			
		}
		
		if (TutorialManager.curTutIndex == 3) {
			bots[1].transform.position = positions[1].position;
			bots[1].transform.rotation = positions[1].rotation;
			// Step 3 uses positions[1] and also resets the bot's health before hiding it, so step
			// 4 starts with a fresh baseline.
			if (origH1 != ((AIManager) bots[1].gameObject.GetComponent(typeof(AIManager))).aihealth) {
				nextOne = true;
				bots[1].SendMessage("resetHealth");
				bots[1].transform.position = hideBotPositions[1].position;
				bots[1].transform.rotation = hideBotPositions[1].rotation;
				((AIManager) bots[1].GetComponent(typeof(AIManager))).hideBadge = false;
			}
			
		}
		
		// Step 4 ends once the player's transform is at a height of 430 or more.
		if (TutorialManager.curTutIndex == 4 && SpawningScript.playertrans.position.y >= 430) {
			nextOne = true;
		}
		
		if (TutorialManager.curTutIndex == 5 && hoopCounter >= 3) {
			nextOne = true;
		}
		
		if (TutorialManager.curTutIndex == 6) {
			bots[1].transform.position = positions[2].position;
			bots[1].transform.rotation = positions[2].rotation;
			// Uses greater-than, so only a drop in bots[1] health below the baseline set by
			// customFunction(6) counts.
			if (origH1 > ((AIManager) bots[1].gameObject.GetComponent(typeof(AIManager))).aihealth) {
				nextOne = true;
				bots[1].SendMessage("resetHealth");
			}
			
		}
		
		// customFunction(7) sets the baseline to the player's health; the first drop records the
		// new health and advances.
		if (TutorialManager.curTutIndex == 7 && origH1 > CalculateHealth.healthstat) {
			origH1 = CalculateHealth.healthstat;
			nextOne = true;
		}
		
		if (TutorialManager.curTutIndex == 8) {
			// origH1 follows the player's lowest health, so any rise above it counts as a pickup.
			// The three checks below overwrite step 8's message in place, and later checks win
			// within a frame: low health, then one bot down, then the pickup text.
			if (origH1 < CalculateHealth.healthstat) {
				RuntimeServices.SetProperty(tutorialArr[8], "message", (object) "Good job! Now get back to destroying those bots!");
			}
			else {
				origH1 = CalculateHealth.healthstat;
			}
			
			if (botsDestroyed == 1) {
				RuntimeServices.SetProperty(tutorialArr[8], "message", (object) "One down... You're getting the hang of it!");
			}
			
			if (CalculateHealth.healthstat <= 15) {
				RuntimeServices.SetProperty(tutorialArr[8], "message", (object) "You're running low on health... Don't worry though, you can't die in the tutorial :)");
			}
			
			if (botsDestroyed == 2) {
				// Usernames that contain "guest_" get no credit request but still advance.
				if (!(AuthGameObject.username.Contains("guest_"))) {
					this.StartCoroutine(this.sendCredits());
				}
				
				nextOne = true;
			}
			
		}
		
		if (TutorialManager.curTutIndex == 9 || TutorialManager.curTutIndex == 10 || TutorialManager.curTutIndex == 11) {
			if (Input.GetButtonDown("Fire1")) {
				nextOne = true;
			}
			
		}
		
		if (TutorialManager.curTutIndex == 12 && Input.GetButtonDown("Fire1")) {
			// Step 12 never sets nextOne; a click here leaves the Photon room, turns off sending
			// for groups 0, 8, 9 and 10, and calls startfadeout with 1 on the FadeSceneTrans
			// object.
			ChatScript.isDisconnecting = true;
			FadeSceneTransition.isfadingout = true;
			Camera.main.transform.parent = null;
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.isMessageQueueRunning = true;
			PhotonNetwork.SetSendingEnabled(0, false);
			PhotonNetwork.SetSendingEnabled(8, false);
			PhotonNetwork.SetSendingEnabled(9, false);
			PhotonNetwork.SetSendingEnabled(10, false);
			GameObject.Find("FadeSceneTrans").SendMessage("startfadeout", (int) 1);
		}
		
		return;
	}
	
	/// <summary>
	/// Per-step setup that startTutorial calls after the step's objects are toggled, using the step
	/// index as i. Indexes without a branch (0, 5 and 9 to 12) do nothing here.
	/// </summary>
	public virtual void customFunction( int  i )
	{
		if (i == 1) {
			bots[1].transform.position = positions[0].position;
			bots[1].transform.rotation = positions[0].rotation;
			((AIManager) bots[1].GetComponent(typeof(AIManager))).hideBadge = false;
			// Step 1 brings bots[1] into view at positions[0] and parks bots[2] at
			// hideBotPositions[1] with its badge hidden.
			bots[2].transform.position = hideBotPositions[1].position;
			bots[2].transform.rotation = hideBotPositions[1].rotation;
			((AIManager) bots[2].GetComponent(typeof(AIManager))).hideBadge = true;
		}
		
		if (i == 2) {
			// Baseline for Update's step-2 hit check.
			origH1 = ((AIManager) bots[1].gameObject.GetComponent(typeof(AIManager))).aihealth;
		}
		
		if (i == 3) {
			bots[1].transform.position = positions[1].position;
			bots[1].transform.rotation = positions[1].rotation;
			((AIManager) bots[1].GetComponent(typeof(AIManager))).hideBadge = false;
			origH1 = ((AIManager) bots[1].gameObject.GetComponent(typeof(AIManager))).aihealth;
		}
		
		if (i == 4) {
			bots[1].SendMessage("resetHealth");
			((AIManager) bots[1].GetComponent(typeof(AIManager))).hideBadge = true;
		}
		
		if (i == 6) {
			TutorialManager.disableBots = true;
			// Step 6 records bots[1] health before placing it, so Update's greater-than check sees
			// only damage taken in this step.
			origH1 = ((AIManager) bots[1].gameObject.GetComponent(typeof(AIManager))).aihealth;
			((AIManager) bots[1].gameObject.GetComponent(typeof(AIManager))).forceEnable = true;
			bots[1].transform.position = positions[2].position;
			bots[1].transform.rotation = positions[2].rotation;
			((AIManager) bots[1].GetComponent(typeof(AIManager))).hideBadge = false;
		}
		
		if (i == 7) {
			TutorialManager.disableBots = false;
			bots[1].transform.position = positions[2].position;
			bots[1].transform.rotation = positions[2].rotation;
			((AIManager) bots[1].GetComponent(typeof(AIManager))).hideBadge = false;
			// Step 7 brings back both bots at full health and uses the player's current health as
			// the baseline for the damage check.
			bots[2].transform.position = positions[0].position;
			bots[2].transform.rotation = positions[0].rotation;
			((AIManager) bots[2].GetComponent(typeof(AIManager))).hideBadge = false;
			bots[1].SendMessage("resetHealth");
			bots[2].SendMessage("resetHealth");
			origH1 = CalculateHealth.healthstat;
		}
		
		if (i == 8) {
			TutorialManager.disableBots = false;
		}
		
		return;
	}
	
	/// <summary>
	/// Makes two web requests: it asks keyGen for a key, using Md5Sum.chq of the username plus
	/// DontDestroyOnLoad.hitcollider, then asks storeInterface to add 50 credits, sending
	/// Md5Sum.chq of the returned key text plus hitcollider. The request succeeds when there is no
	/// error and the response contains "updated"; otherwise it waits 5 seconds and repeats both
	/// requests once, and the second result is not acted on.
	/// </summary>
	public virtual IEnumerator sendCredits()
	{
		WWW getKey = new WWW((keyGen + "username=") + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		yield return (WWW) getKey;
		
		WWW bitem = new WWW((((((storeInterface + "username=") + AuthGameObject.username) + "&request=addcreds") + "&serverkey=") + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)) + "&changeto=50");
		yield return (WWW) bitem;
		
		if (string.IsNullOrEmpty(bitem.error)) {
			if (bitem.text.Contains("updated")) {
				yield break;
			}
			
		}
		
		yield return new WaitForSeconds((float) 5);
		getKey = new WWW((keyGen + "username=") + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		yield return (WWW) getKey;
		
		bitem = new WWW((((((storeInterface + "username=") + AuthGameObject.username) + "&request=addcreds") + "&serverkey=") + Md5Sum.chq(getKey.text + global::DontDestroyOnLoad.hitcollider)) + "&changeto=50");
		yield return (WWW) bitem;
		
		if (string.IsNullOrEmpty(bitem.error)) {
			if (bitem.text.Contains("updated")) {
				yield break;
			}
			
		}
		
		yield break;
	}
	
	public virtual IEnumerator startTutorial()
	{
		GameObject obj = (GameObject) null;
		
		TutorialManager.curTutIndex = 0;
		// The length is read on every pass, and Update reaches step 12 without setting nextOne, so
		// the loop waits on the last step.
		while (TutorialManager.curTutIndex < ((int) TutorialManager.tutorialArr.length)) {
			object o = UnityRuntimeServices.GetProperty((object)TutorialManager.tutorialArr[TutorialManager.curTutIndex], "controlArray");
			TutorialManager.curCArr = ((object) o is UnityScript.Lang.Array) ? (UnityScript.Lang.Array) o : (UnityScript.Lang.Array) RuntimeServices.Coerce(o, typeof(UnityScript.Lang.Array));
			
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator( UnityRuntimeServices.GetProperty( TutorialManager.tutorialArr[TutorialManager.curTutIndex], "objEnable" ));
			while (enumerator.MoveNext())
			{
				object o2 = enumerator.Current;
				
				obj = ((object) o2 is GameObject) ? (GameObject) o2 : (GameObject) RuntimeServices.Coerce(o2, typeof(GameObject));

				obj.SetActiveRecursively(true);
				UnityRuntimeServices.Update(enumerator, obj);
			}
			
			System.Collections.IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator( UnityRuntimeServices.GetProperty( TutorialManager.tutorialArr[TutorialManager.curTutIndex], "objDisable" ));
			while (enumerator2.MoveNext())
			{
				object o2 = enumerator2.Current;
				
				obj = ((object) o2 is GameObject) ? (GameObject) o2 : (GameObject) RuntimeServices.Coerce(o2, typeof(GameObject));

				obj.SetActiveRecursively(false);
				UnityRuntimeServices.Update(enumerator2, obj);
			}
			
			// Runs after curCArr and the object toggles, so setup can move or reset bots that were
			// just enabled.
			this.customFunction(TutorialManager.curTutIndex);
			// alpha is never reset, so after the first step this loop ends at once.
			while (alpha < 1) {
				alpha = Mathf.Min(1, alpha + ((float) 4 * Time.deltaTime));
				yield return null;
			}
			
			while (!nextOne) {
				yield return null;
			}
			
			// Cleared before the index increments, so a flag left over from the step that just
			// ended does not skip the next one.
			nextOne = false;
			TutorialManager.curTutIndex++;
		}
		
		yield break;
	}
	
	public virtual void OnGUI()
	{
		// Copies GUI.color and sets its alpha so the label fades with alpha; a depth of -10 draws
		// it over GUI with a higher depth.
		float f = alpha;
		Color color = GUI.color;
		color.a = f;
		GUI.color = color;
		GUI.depth = -10;
		if (alpha > 0) {
			// Draws the current step's message in a strip the width of the screen and 95 pixels
			// high, read by name so that Update's message rewrites appear on the next GUI pass.
			UnityRuntimeServices.Invoke(typeof(GUI), "Label", new object[] { new Rect((float) 0, (float) 0, (float) Screen.width, (float) 95), UnityRuntimeServices.GetProperty(TutorialManager.tutorialArr[TutorialManager.curTutIndex], "message"), textStyle }, typeof(MonoBehaviour));
		}
		
		return;
	}
	
	public virtual void Main()
	{
		return;
	}
	
}
