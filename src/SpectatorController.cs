/*
 * Lets a player in a game with no second team toggle a roaming spectator bot, either from an
 * on-screen button or by ending it with the r key. Spawning instantiates the prefab at this
 * object's pose and points the main camera, the minimap camera and the shared player transform at
 * the bot. Destroying sends both cameras back and restores the camera pose captured in Start. The
 * static iscont flag records whether roaming is on and drives cursor locking.
 */
using UnityEngine;
using System.Collections;

public class SpectatorController : MonoBehaviour {

	/// <summary>
	/// Static and shared by every instance, so other scripts can read whether roaming is active.
	/// </summary>
	[System.NonSerialized]
	public static bool iscont = false;
	
	public GUIStyle boxstyle;
	public GUIStyle buttonstyle;
	public GameObject botprefab;
	private GameObject target;
	private Vector3 origcampos;
	private Vector3 origcamrot;
	/// <summary>
	/// The button text doubles as the roaming state: OnGUI compares it to the literal, so the
	/// strings in OnGUI and Update must match it exactly.
	/// </summary>
	private string buttonstatus = "Click Here to Roam";
	
	public SpawningScript spwnsrc;
	public AudioController acon;
	
	private ChatScript cscript;
	private Transform blankgo;
	
	public void OnGUI () {
		if (!AudioController.hideGUI && SpawningScript.team2==string.Empty) {
			GUI.depth = -3;
			GUI.BeginGroup(new Rect(Screen.width/2-108,-10,300,70));
			// The button rect is taller than its group, so the group clips the button's lower
			// part.
			if (GUI.Button(new Rect(0,0,216,88), buttonstatus, boxstyle)) {
				if (buttonstatus == "Click Here to Roam") {
					buttonstatus = "Press [r]\nTo Stop Roaming";
					spawnbot();
				}
				else {
					buttonstatus = "Click Here to Roam";
					destroybot();
				}
				// Flipped after either branch, so the flag follows the button state.
				iscont = !iscont;
			}
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Waits three frames before reading the camera, so the stored pose is where the camera stands
	/// at that point rather than at load.
	/// </summary>
	public IEnumerator Start () {
		yield return null;
		yield return null;
		yield return null;
		
		if (Camera.main) {
			origcampos = Camera.main.transform.position;
			origcamrot = Camera.main.transform.rotation.eulerAngles;
		}
	}
	
	public void spawnbot () {
		// The clone's transform becomes the target for both cameras and for
		// SpawningScript.playertrans.
		target = (GameObject)Object.Instantiate (botprefab, transform.position, transform.rotation);
		Camera.main.gameObject.SendMessage("SetTarget",target.transform);
		SpawningScript.playertrans = target.transform;
		GameObject.Find("/MinimapCam").SendMessage("SetTarget",target.transform);
		
		GameObject.Find("/GUI/QualitySettings").SendMessage("preSetAllObj");
		// At quality level 0, the simplified object setup is applied as well.
		if (QualitySettings.GetQualityLevel() == 0) GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");
	}
	
	public void destroybot () {
		// The main camera gets blankgo as its target, and the minimap follows the main camera
		// again.
		Camera.main.gameObject.SendMessage("SetTarget",blankgo);
		GameObject.Find("/MinimapCam").SendMessage("SetTarget",Camera.main.gameObject.transform);
		Destroy (target);
		
		// The rotation is rebuilt from the stored Euler angles, since only angles were saved in
		// Start.
		Camera.main.transform.position = origcampos;
		Quaternion camrot = Camera.main.transform.rotation;
		camrot.eulerAngles = origcamrot;
		Camera.main.transform.rotation = camrot;
		
		SpawningScript.playertrans = null;
	}
	
	public void Update () {
		if (SpawningScript.team2==string.Empty) {
			if (iscont) Screen.lockCursor = true;
			else if (ChatScript.isCar) Screen.lockCursor = false;
			
			// The r key clears iscont and resets the button text, keeping the button in step with
			// the destroyed bot.
			if (Input.GetKeyDown("r")) {
				iscont = false;
				buttonstatus = "Click Here to Roam";
				destroybot();
			}
		}
		else iscont = false;
	}
}
