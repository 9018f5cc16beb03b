/*
 * Runs a first-person scope mode for the player's gun. Each frame, LateUpdate checks global game
 * flags. While the scope key is held, or a double tap has latched it on, it parents this object to
 * the camera view, locks the cursor and turns mouse motion into barrel pitch and base yaw. Update
 * runs the double-tap timer, fades the overlay and narrows the main camera's field of view.
 * exitFPSmode undoes the parenting, cursor lock and gun mode.
 */
using UnityEngine;

[System.Serializable]
public class FPMode : Photon.MonoBehaviour {

	private float rotationX = 0F;
	private float rotationY = 0F;
	private GameObject camerapoint;
	private GameObject gunbase;
	private GameObject gunbarrel;
	private GameObject gunmain;
	
	/// <summary>
	/// tapstep tracks a double tap: 1 first press, 2 released, 3 pressed again before tapcounter
	/// runs out, 4 latched on, 5 pressed while latched.
	/// </summary>
	float tapcounter = 0.7f;int tapstep;
	
	public CTFFlagSender ctf;
	public SpawningScript spwnsrc;
	public SpectatorController speccon;
	public PlayerCar_Script pcar;
	public GunController gcontroller;
	public ChatScript cscript;
	
	private float alpha;
	public static bool focusgui;
	public Texture focusimg;
	
	private bool waitforup;
	
	public PauseObject pobj;
	
	public HealthBar hbar;
	
	public AudioController acon;
	

	void Awake(){
	focusgui = false;
	}
	

	void LateUpdate () {
	// If any of these flags fails, the else branch below leaves the mode and clears the double-tap
	// state.
	if(CTFFlagSender.gotflag  == false && SpectatorController.iscont == false && SpawningScript.team2 != string.Empty && HealthBar.isdead == false && PlayerCar_Script.controlenabled == true && AudioController.hideGUI == false && ChatScript.isCar == true){
	// Scope input is Shift, the key named by PauseObject.alt_scope when it is set, z, or a latched
	// double tap (tapstep 4).
	if (Input.GetAxis("Shift") != 0 || (PauseObject.alt_scope != string.Empty && Input.GetKey((System.Enum.Parse(typeof(KeyCode), PauseObject.alt_scope) as KeyCode?) ?? KeyCode.None) == true) || tapstep == 4 || Input.GetKey("z")){

	if (waitforup != true && GunController.startvar == true){
		
		focusgui = true;
		camerapoint = GameObject.FindWithTag("MyCameraView");
		gunbase = GameObject.FindWithTag("GunBase");
		gunbarrel = GameObject.FindWithTag("GunBarrel");
		gunmain = GameObject.FindWithTag("GunMain");
		// setenable false goes to receivers on this object while aiming; exitFPSmode sends true.
		gameObject.SendMessage("setenable", false);
		gunmain.SendMessage("setfpsmode", true);
		
		GameObject go1 = GameObject.FindWithTag("MyCameraView");
		transform.parent = go1.transform;
		// Each frame moves 12×deltaTime of the remaining distance toward the camera view's origin,
		// so it eases in.
		transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 0, 0), Time.deltaTime * 12);
		Quaternion rot1 = Quaternion.Euler(0, 0, 0);
		transform.localRotation = Quaternion.Slerp(transform.localRotation, rot1, Time.deltaTime * 4.5f);
		Screen.lockCursor = true;
		
		float minX = 300;
		float maxX = 20.7f;

// Mouse Y is inverted and scaled by fpssens/5; for example, fpssens 10 turns a 1-unit move into a
// 2-degree pitch change.
rotationX = gunbarrel.transform.localRotation.eulerAngles.x + Input.GetAxis("Mouse Y") * -1 * (PauseObject.fpssens/5);
setBarrelPitch(rotationX);

		// eulerAngles.x lies in 0–360, so the allowed pitch is 0–20.7 or 300–360; for example, 250
		// snaps to 300 and 45 snaps to 20.7.
		if (gunbarrel.transform.localRotation.eulerAngles.x < minX){if (gunbarrel.transform.localRotation.eulerAngles.x > 180){setBarrelPitch(minX);}}
		
		if (gunbarrel.transform.localRotation.eulerAngles.x > maxX){if (gunbarrel.transform.localRotation.eulerAngles.x < 180){setBarrelPitch(maxX);}}
		
		// Exactly 180 falls outside both checks above, so it is handled on its own.
		if (gunbarrel.transform.localRotation.eulerAngles.x == 180){setBarrelPitch(377.0587f);}
    
		rotationY = gunbase.transform.localRotation.eulerAngles.y + Input.GetAxis("Mouse X")*1 * (PauseObject.fpssens/5);
		setBaseYaw(rotationY);
		
		if (tapstep ==0){tapstep = 1;}
		if(tapstep == 2 && tapcounter > 0){tapstep = 3;}
		
		if (Input.GetAxis("Shift") != 0 || (PauseObject.alt_scope != string.Empty && Input.GetKey((System.Enum.Parse(typeof(KeyCode), PauseObject.alt_scope) as KeyCode?) ?? KeyCode.None) == true) || Input.GetKey("z")){
		// Pressing again while latched moves to 5, so the next release exits.
		if(tapstep == 4){tapstep = 5;}
		}
	}
	}else{
	if (tapstep == 1){tapstep = 2;}
	// A second release inside the window latches the mode (tapstep 4) and resets the window to 0.3
	// seconds.
	if (tapstep == 3 && tapcounter > 0){tapcounter = 0.3f;tapstep = 4;}
	if (tapstep == 5){tapstep = 0;}
		exitFPSmode();
	}
	
	
	if (Input.GetKeyDown("escape")){
	exitFPSmode();tapstep = 0;
	}
	}else{
	exitFPSmode();tapstep = 0;
	}
	}
	
	void setBarrelPitch(float x){
		Quaternion rot = gunbarrel.transform.localRotation;
		Vector3 angles = rot.eulerAngles;
		angles.x = x;
		rot.eulerAngles = angles;
		gunbarrel.transform.localRotation = rot;
	}
	
	void setBaseYaw(float y){
		Quaternion rot = gunbase.transform.localRotation;
		Vector3 angles = rot.eulerAngles;
		angles.y = y;
		rot.eulerAngles = angles;
		gunbase.transform.localRotation = rot;
	}
	
	void Update(){
	
	if (tapstep >= 1 && tapstep <= 3){
	if (tapcounter > 0){
	// The window only counts down during steps 1–3; when it expires, the tap sequence restarts.
	tapcounter -= Time.deltaTime;}else{tapstep = 0;tapcounter = 0.3f;}}

	if (HealthBar.isdead == true && photonView.isMine){
	exitFPSmode();tapstep = 0;
	}
		if (focusgui == true){
		if (alpha < 1){alpha += 10  * Time.deltaTime;}else{alpha = 1;}}else{
		if (alpha > 0){alpha -= 15  * Time.deltaTime;}else{alpha = 0;}}
		
		if (waitforup == true && Input.GetAxis("Shift") == 0 && (PauseObject.alt_scope == string.Empty || Input.GetKey((System.Enum.Parse(typeof(KeyCode), PauseObject.alt_scope) as KeyCode?) ?? KeyCode.None) == false)){waitforup = false;}
		
        // The field of view runs from 75 at alpha 0 down to 50 at alpha 1; for example, alpha 0.4
        // gives 65.
        if (Camera.main){if (Camera.main.fieldOfView != 75-25*Mathf.Min(1,Mathf.Max(0,alpha))){Camera.main.fieldOfView = 75-25*Mathf.Min(1,Mathf.Max(0,alpha));}}
	}
	
	void OnGUI(){
	
		// The overlay is skipped at quality level 0.
		if (QualitySettings.GetQualityLevel() != 0){
		float a;
		float alph = alpha * 0.8f;
		Color cl = GUI.color;cl.a = alph;GUI.color = cl;
		a = 0;
		int w = Screen.width;
		int h = Screen.height;
		// A square as large as the longer screen side is centred, so at 1920×1080 it is drawn at y
		// −420 and overflows top and bottom.
		if (w > h){a = w;}else{a = h;}
		if (alpha != 0){GUI.DrawTexture(new Rect(-1 * ((a-w)/2), -1 * ((a - h)/2), a, a), focusimg);}
		}
	}
	
	/// <summary>
	/// Sets waitforup, which blocks re-entry until Update sees the scope keys released, and drops
	/// any double-tap progress.
	/// </summary>
	public void waitForUp(){
		waitforup = true;
		tapstep = 0;
	}
	
	public void exitFPSmode(){
		lookPoint = Vector3.zero;
	focusgui = false;
		if(ChatScript.isCar == true){
	Screen.lockCursor = false;transform.parent = null;}
	 gameObject.SendMessage("setenable", true);
	 // gunmain is only looked up on entry, so it may not exist yet.
	 if (gunmain){gunmain.SendMessage("setfpsmode", false);}
	}
	
	Vector3 lookPoint = Vector3.zero;
	public LayerMask layermask;

}
