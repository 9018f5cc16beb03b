/*
 * Controls a weapon lying in the world, either a dropped gun (isPickup false) or a respawning
 * pickup. setWeapon shows the matching model and records its name. When the local player's own car
 * touches it, OnTriggerEnter equips that weapon and broadcasts a removal RPC. Dropped guns are
 * destroyed through the master client or after 120 seconds. Pickups hide, and the master client
 * restores them after 60 seconds.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class DroppedWeaponScript : Photon.MonoBehaviour {
	public GameObject[] guns;
	public GameObject[] guns2;
	private string enabledwep;
	public ChatScript cscript;
	public FireGun fgun;
	public bool isPickup;
	public string gunType = String.Empty;
	
	private bool pickupEnabled = true;
	
	public void Awake() {
		// Dropped guns clear both model sets. Pickups clear only guns2, and then show gunType from
		// it.
		if (!isPickup) {
		foreach (GameObject a in guns) {
			a.SetActiveRecursively(false);
			}
		}
		foreach (GameObject a in guns2) {
			a.SetActiveRecursively(false);
		}
		if (isPickup) {
			setWeapon(gunType, "blue");
		}
	}
	
	public IEnumerator Start() {
	if (!isPickup) {
		// Local self-removal applies only to dropped guns; pickups never end here.
		yield return new WaitForSeconds(120);
		Destroy(gameObject);
	}
	}
	
	[RPC]
	public void setWeapon(string s, string t) {
	pickupEnabled = true;
	enabledwep = s;
		if (t == "red") {
		for (int i = 0; i<guns.Length; i++) {
			if (guns[i].name == s) {
				guns[i].SetActiveRecursively(true);
				// On a match, the last entry of the array is also switched on, whichever model
				// matched.
				guns[guns.Length-1].active = true;
				break;
			}
		}
	} else {
		for (int i = 0; i<guns2.Length; i++) {
		if (guns2[i].name == s) {
			guns2[i].SetActiveRecursively(true);
			guns2[guns2.Length-1].active = true;
			break;
			}
		}
	}
	}
	
	public void OnTriggerEnter(Collider col) {
		if (pickupEnabled) {
		if (col.gameObject.name == "CarPrefab(Clone)") {
			ReturnName s = (ReturnName)col.gameObject.GetComponent("ReturnName");
			// Only the local player's non-AI car, while the player is in it and not already
			// picking up, can collect the weapon.
			if (col.gameObject.GetComponent<PhotonView>().isMine && !s.returnAI() && ChatScript.isCar && !ChatScript.isPickingUpTemp) {
			// Maps internal weapon names to display names for the on-screen message; unlisted
			// names are shown unchanged.
			string translatorString = enabledwep;
			if (translatorString == "grappling") {
				translatorString = "grappling hook";
			}
			if (translatorString == "lasercannon") {
				translatorString = "laser cannon";
			}
			if (translatorString == "laser") {
				translatorString = "plasma blaster";
			}
			if (translatorString == "missile") {
				translatorString = "missile launcher";
			}
			if (translatorString == "rocket") {
				translatorString = "rocket launcher";
			}
			if (translatorString == "emplauncher") {
				translatorString = "EMP launcher";
			}
			if (translatorString == "launcher") {
				translatorString = "grenade launcher";
			}
			if (translatorString == "shotgun") {
				translatorString = "shotgun";
			}
			// The achievement applies only to railgun pickups in MainScene.
			if (translatorString == "railgun" && Application.loadedLevelName == "MainScene" && isPickup) {
				GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Find the Railgun");
			}
				// No equip happens if the weapon is already in either slot, but the item is still
				// removed below.
				if (ChatScript.primaryweapon != enabledwep && ChatScript.secondaryweapon != enabledwep) {
					// While the rocket is the current gun, the new weapon goes to slot 2;
					// otherwise it goes to slot 1.
					if (FireGun.guntype == "rocket") {
					GameObject.Find("/GUI/Chat").SendMessage("changeWeapons", enabledwep + "|2");
						GameObject.Find("/GUI/SubMessage").SendMessage("setMessage4", "Equipping "+translatorString+" as secondary weapon...\nPress [3] to cancel");
					} else {
					GameObject.Find("/GUI/Chat").SendMessage("changeWeapons", enabledwep + "|1");
						GameObject.Find("/GUI/SubMessage").SendMessage("setMessage4", "Equipping "+translatorString+" as primary weapon...\nPress [3] to cancel");
					}
				}
				// Buffered RPCs make players who join later also see the item as removed.
				if (!isPickup) {
					gameObject.GetComponent<PhotonView>().RPC("destroyAll", PhotonTargets.AllBuffered);
				} else {
					gameObject.GetComponent<PhotonView>().RPC("destroyPickup", PhotonTargets.AllBuffered);
				}
				
			}
		}
		if (col.gameObject.name == "HumanPrefab(Clone)") {
			if (col.transform.gameObject.GetComponent<PhotonView>().isMine && !ChatScript.isCar) {
				GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "You cannot pick up items when outside the car!");
			}
		}
		}
	}
	
	[RPC]
	public IEnumerator destroyPickup () {
		// Collection is disabled first so later triggers are ignored until setWeapon enables it
		// again.
		pickupEnabled = false;
		foreach (GameObject a in guns2) {
			a.SetActiveRecursively(false);
		}
		// Only the master client waits 60 seconds and then rebroadcasts setWeapon with gunType,
		// restoring the pickup on every client.
		if (PhotonNetwork.isMasterClient) {
		yield return new WaitForSeconds(60);
		GetComponent<PhotonView>().RPC("setWeapon", PhotonTargets.AllBuffered, gunType, "blue");
		}
	}
	
	[RPC]
	public void customNetDestroy() {
		Destroy(gameObject);
	}
	
	[RPC]
	public void destroyAll () {
		// Non-master clients do nothing here. The master forwards customNetDestroy to all clients,
		// so each destroys its own copy.
		if (PhotonNetwork.isMasterClient) {
		GetComponent<PhotonView>().RPC("customNetDestroy", PhotonTargets.All);
		}
	}
}
