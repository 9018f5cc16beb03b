/*
 * Links this networked view to the local car object of the player who owns it. A non-owner asks
 * the owner for its username by RPC, the owner answers with returnName, and the receiver finds the
 * matching car. updateStates then forwards position and rotation to that car's PlayerRemote.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PhotonSyncObject : Photon.MonoBehaviour
{

	public AuthGameObject authobj;
	public GameObject theObject;

	void Start()
	{
		PhotonView myPhotonView = (PhotonView)this.gameObject.GetComponent(typeof(PhotonView));
		if (!myPhotonView.isMine) ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("grabName", myPhotonView.owner);
	}

	[RPC]
	void grabName (PhotonMessageInfo info) {
		((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("returnName", info.sender, AuthGameObject.username);
	}

	[RPC]
	IEnumerator returnName (string u) {
		// Waits two frames before searching, then keeps the last car whose ReturnName reports the
		// sent username.
		yield return null;
		yield return null;
		GameObject[] allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		for (int i = 0; i < allObjects.Length; i++) {
			if (allObjects[i].name == "CarPrefab(Clone)") {
				ReturnName returnname = (ReturnName)allObjects[i].GetComponent("ReturnName");
				string user = returnname.returnName();
				if (user == u) {
					theObject = allObjects[i];
				}
			}
		}
	}
    
    [RPC]
    void updateStates (Vector3 pos, Quaternion rot, PhotonMessageInfo info) {
    	PlayerRemote remote = (PlayerRemote)theObject.GetComponent("PlayerRemote");
    	// Only pos and rot come from the network; the remote's current height and angles are
    	// passed back unchanged.
    	remote.stateUpdate(pos, rot, remote.posY.localPosition.y, remote.rotY.localEulerAngles.y, remote.rotX.localEulerAngles.x, 0, info);
 	}
}
