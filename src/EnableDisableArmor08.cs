/*
 * Shows at most one armor renderer per networked vehicle, picked by vehicle type. Start runs on
 * the owning non-AI client unless ChatScript.hasghost is set, and sends a buffered setRenderer
 * carrying the hasarmor8 flag so all clients, including later joiners, show the same piece.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class EnableDisableArmor08 : Photon.MonoBehaviour
{
	public ChatScript cscript;
	public AIManager aimanager;
	
	private bool armor = false;
	
	public Renderer[] armorArr;
	
	[RPC]
	public virtual IEnumerator setRenderer (bool t, int vt)
	{
		armor = t;
		if (t) {
			yield return new WaitForSeconds(2);
			// Index vt goes to layer 10 and every other entry is hidden on layer 16. A vt outside
			// the array hides them all.
			for (int i = 0; i < armorArr.Length; i++) {
				if (vt == i) {
					armorArr[i].enabled = true;
					armorArr[i].gameObject.active = true;
					armorArr[i].gameObject.layer = 10;
				}
				else {
					armorArr[i].enabled = false;
					armorArr[i].gameObject.layer = 16;
				}
			}
		}
		else {
			for (int i = 0; i < armorArr.Length; i++) {
				armorArr[i].enabled = false;
				armorArr[i].gameObject.layer = 16;
			}
		}
	}

	public virtual void Start ()
	{
		if (photonView.isMine) {
			if (!aimanager.isAI) {
				PhotonNetwork.RemoveRPCs(photonView);
				if (!ChatScript.hasghost) this.gameObject.GetComponent<PhotonView>().RPC("setRenderer", PhotonTargets.AllBuffered, ChatScript.hasarmor8, ChatScript.vehicleType);
			}
		}
	}
}
