/*
 * Handles a vehicle collider entering this human's trigger. The human's owner applies 150 "rammed"
 * damage unless the car is the one the human spawned from. Otherwise the car's owner turns off the
 * human's CharacterController collisions, cuts the car's velocity to 45%, and sends networkedRam
 * to all clients.
 */
using System;
using UnityEngine;

[Serializable]
public class HumanRamdeath : MonoBehaviour {

public void OnTriggerEnter (Collider col) {
	if (col.gameObject.name == "MainBoxCol" || col.gameObject.name == "CarPrefab(Clone)")
		if (transform.root.gameObject.GetComponent<PhotonView>().isMine) {
			if(col.transform.root != transform.root.gameObject.GetComponent<FPSCalculateHealth>().spawnedFromCar.transform)
				transform.root.gameObject.GetComponent<FPSCalculateHealth>().damageDelegate(col.gameObject.GetComponent<ReturnName>().nameobject.name, 1, 150.0f, "rammed", "vehicle", false);
		}
		else if (col.gameObject.GetComponent<PhotonView>().isMine) {
			// Collisions stay off until OnTriggerExit, where the car's owner turns them back on.
			transform.parent.GetComponent<CharacterController>().detectCollisions = false;
			// For MainBoxCol the velocity comes from the collider's root rigidbody, not the
			// collider itself.
			if (col.gameObject.name == "CarPrefab(Clone)")
				col.rigidbody.velocity = col.rigidbody.velocity*0.45f;
			else
				col.transform.root.rigidbody.velocity = col.transform.root.rigidbody.velocity*0.45f;
			transform.root.gameObject.GetComponent<PhotonView>().RPC("networkedRam", PhotonTargets.All, new object[] { col.gameObject.GetComponent<ReturnName>().nameobject.name });
		}
}

public void OnTriggerExit (Collider col) {
	if (col.gameObject.name == "MainBoxCol" || col.gameObject.name == "CarPrefab(Clone)")
		if (col.gameObject.GetComponent<PhotonView>().isMine)
			transform.parent.GetComponent<CharacterController>().detectCollisions = true; 
}

}
