/*
 * Shows one armor renderer per networked vehicle and turns contact with that armor into blade
 * hits. Start runs on the owning non-AI client: it clears that view's buffered calls, then sends a
 * buffered setRenderer so later joiners see the same armor choice. OnTriggerStay then applies hits
 * directly, or through the bladeHitLarge RPC, which only the named victim's client acts on.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class EnableDisableArmor07 : Photon.MonoBehaviour
{
	public ChatScript cscript;
	public Renderer gtrbasic;
	public AIManager aimanager;
	public AuthGameObject authobj;
	public SpawningScript spwnsrc;
	
	private bool armor = false;
	private bool gtrcar = false;
	
	public Renderer[] armorArr;
	
	[RPC]
	public virtual IEnumerator setRenderer (bool t, int vt)
	{
		armor = t;
		if (t) {
			yield return new WaitForSeconds(2);
			// Only the entry at index vt is shown, on layer 10. For example, vt = 2 with four
			// entries enables entry 2 and hides 0, 1 and 3 on layer 16. A vt outside the array
			// hides every entry.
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
				// Removing this view's earlier buffered RPCs first keeps late joiners from
				// replaying stale armor states before the new one.
				PhotonNetwork.RemoveRPCs(photonView);
				if (!ChatScript.hasghost) this.gameObject.GetComponent<PhotonView>().RPC("setRenderer", PhotonTargets.AllBuffered, ChatScript.hasarmor7, ChatScript.vehicleType);
			}
		}
	}

	public virtual void OnTriggerStay (Collider col)
	{
		// Hits count only while this object's own renderer is shown, so hidden armor deals no
		// damage.
		if (this.GetComponent<Renderer>().enabled && (col.gameObject.name == "MainBoxCol" || col.gameObject.name == "CarPrefab(Clone)")) {
			ReturnName retname;
			string returnName = "";
			// One side applies each hit. The victim's owner applies it directly when it can;
			// otherwise this armor's owner names the victim over RPC.
			if (col.gameObject.GetComponent<PhotonView>().isMine) {
				if (!this.gameObject.GetComponent<PhotonView>().isMine) col.gameObject.SendMessage("bladeHitLarge", AuthGameObject.username + "|1");
				else {
					retname = (ReturnName)col.gameObject.GetComponent("ReturnName");
					returnName = retname.returnName();
					// When both objects are owned here, only AI targets are hit.
					if (retname.returnAI()) col.gameObject.SendMessage("bladeHitLarge", AuthGameObject.username + "|1");
				}
			}
			else if (this.gameObject.GetComponent<PhotonView>().isMine) {
				retname = (ReturnName)col.gameObject.GetComponent("ReturnName");
				returnName = retname.returnName();
				if (!retname.returnAI()) this.gameObject.GetComponent<PhotonView>().RPC("bladeHitLarge", PhotonTargets.Others, AuthGameObject.username, returnName);
			}
		}
	}

	[RPC]
	public virtual void bladeHitLarge (string user, string ptokill)
	{
		// Every other client receives this call, but only the one whose username matches ptokill
		// applies it to its own player, with the same "|1" payload as direct hits.
		if (AuthGameObject.username == ptokill) SpawningScript.playertrans.SendMessage("bladeHitLarge", user + "|1");
	}
}
