/*
 * Runs wave-based drone spawning on the master client or dedicated connection while no other
 * person has joined. When no Bot-tagged objects remain and a player transform exists, LateUpdate
 * starts SpawnBots. SpawnBots instantiates one drone per wave level and advances curlvl. When
 * someone joins, the master destroys the remaining drones, and the next wave after that repeats
 * the previous level.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class BotSpawner : Photon.MonoBehaviour {

	public Transform redspawn;
	public Transform bluespawn;
	public GameObject chatobj;
	public GameObject bluebot;
	public GameObject redbot;
	public SpawningScript src;
	public RefreshMasterServer refreshsrc;
	public CloakPickup cpickup;
	public MasterServerScript mserver;

	/// <summary>
	/// Level of the next wave to spawn, which is also its drone count.
	/// </summary>
	private int curlvl = 1;
	/// <summary>
	/// True during the 20-second pause between waves, so LateUpdate does not start a second spawn
	/// while no bots exist.
	/// </summary>
	private bool hold = false;
	/// <summary>
	/// Set once a person has joined, so the next automatic wave steps back one level.
	/// </summary>
	private bool person = false;
	
	/// <summary>
	/// Aim point shared by all non-Attack bots, reset to the player on each spawn.
	/// </summary>
	[System.NonSerialized]
	public static Transform hiveMindTarget;

	/// <summary>
	/// Non-master clients and joined games fall through to the cleanup below, but only the master
	/// destroys anything.
	/// </summary>
	public void LateUpdate (){
		bool flag = true;
		if (PhotonNetwork.isMasterClient || MasterServerScript.connectedToDed){
			if (RefreshMasterServer.personjoined == false){
				if (!(SpawningScript.team2 == string.Empty) && hold == false){
					GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
					if ((Extensions.get_length(bots) == 0 && SpawningScript.playertrans != null)){
						if (!person){
							StartCoroutine(SpawnBots((int)curlvl));
						}
						else{
							person = false;
							if (curlvl == 1){
								StartCoroutine(SpawnBots((int)curlvl));
							}
							else{
								// With curlvl 4 this respawns wave 3, and because level differs
								// from curlvl there is no 20-second wait.
								StartCoroutine(SpawnBots(((int)curlvl - 1)));
							}
						}
					}
				}
				return;
			}
		}
		if (RefreshMasterServer.personjoined == flag){
			person = true;
		}
		GameObject[] strayBots = GameObject.FindGameObjectsWithTag("Bot");
		if (Extensions.get_length(strayBots) > 0){
			if ((PhotonNetwork.isMasterClient || MasterServerScript.connectedToDed)){
				int index = 0;
				GameObject[] remaining = strayBots;
				for (int length = ( remaining ).Length; index < length; ++index){
					GameObject strayBot = remaining[index];
					Destroy(strayBot);
				}
				chatobj.SendMessage("OutsideSystemNoRPC", "Destroying single-player killer drones (a person has joined the game).");
			}
		}
	}

	/// <summary>
	/// An argument of -1 skips the pending wait only while hold is set, and any other value starts
	/// that level at once.
	/// </summary>
	public void chatSpawnBots (int i){
		if (i == -1){
			if (hold == true){
				StartCoroutine(SpawnBots(((int)curlvl)));
			}
		}
		else{
			StartCoroutine(SpawnBots(i));
		}
	}

	public System.Collections.IEnumerator SpawnBots (int level){
		// Only a normal wave advance above level 1 gets the pause and the cleared-wave message.
		if (level == curlvl){
			if (level > 1){
				hold = true;
				chatobj.SendMessage("OutsideSystemNoRPC", "You have destroyed all killer drones in wave " + (level - 1) + "! Next wave starting in 20 seconds...");
				if (Application.isWebPlayer){
					GameObject kongobj = GameObject.Find("KongregateAPI");
					((KongregateAPI)kongobj.GetComponent(typeof(KongregateAPI))).SubmitStat("numbdronewaves", curlvl);
				}
				yield return new WaitForSeconds((float)20);
			}
		}
		GameObject bot = null;
		hiveMindTarget = SpawningScript.playertrans;
		int levbot = 0;
		while (levbot < level) {
			if (SpawningScript.team2 == "red"){
				bot = (GameObject)Instantiate(bluebot, bluespawn.position, bluespawn.rotation);
			}
			else{
				bot = (GameObject)Instantiate(redbot, redspawn.position, redspawn.rotation);
			}
			// Yields one frame per drone, so a wave of N takes N frames to fill.
			yield return null;
			levbot++;
		}
		if (CloakPickup.iscloakedstat){
			GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
			int index = 0;
			GameObject[] botList = bots;
			for (int length = ( botList ).Length; index < length; ++index){
				GameObject element = botList[index];
				element.SendMessage("PlayerCloak", true);
			}
		}
		if (QualitySettings.GetQualityLevel() == 0){
			GameObject.Find("/GUI/QualitySettings").SendMessage("setAllObjectsSimp");
		}
		if (level == 1){
			chatobj.SendMessage("OutsideSystemNoRPC", "Wave 1 of the killer drones has been released (1 drone spawned).");
		}
		else{
			chatobj.SendMessage("OutsideSystemNoRPC", "Wave " + level + " of the killer drones has been released (" + level + " drones spawned).");
		}
		// Leaves curlvl at level plus 1, for example 3 becomes 4, and clears hold so LateUpdate
		// can start the next wave.
		curlvl = level;
		curlvl = (int)curlvl + 1;
		hold = false;
		yield break;
	}
}
