/*
 * Shows the player's second-tier armor piece on every client. The owning non-AI client clears its
 * buffered RPCs and, unless the player has a ghost, sends a buffered setRenderer with
 * ChatScript.hasarmor2 and the vehicle type as the piece index. The master client shows piece 0 on
 * AI cars whose armorLevel is 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnableDisableArmor02 : Photon.MonoBehaviour
{
	public ChatScript cscript;
	public Renderer gtrbasic;
	public AIManager aimanager;
	private bool armor;
	private bool gtrcar;
	public Renderer[] armorArr;

	[RPC]public IEnumerator setRenderer(bool t, int vt)
	{
		armor = t;
		// After 2 seconds, only armorArr[vt] shows, on layer 10, and the rest hide on layer 16;
		// false hides all at once.
		if (t) { yield return new WaitForSeconds(2f); for (var i = 0; i < armorArr.Length; i++) { if (vt == i) { armorArr[i].enabled = true; armorArr[i].gameObject.active = true; armorArr[i].gameObject.layer = 10; } else { armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16; } } } else { for (var i = 0; i < armorArr.Length; i++) {armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16;} }
	}

	public IEnumerator  Start (){
		if (photonView.isMine && !aimanager.isAI)
		{
			PhotonNetwork.RemoveRPCs(photonView);
			if (!ChatScript.hasghost) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRenderer", PhotonTargets.AllBuffered, ChatScript.hasarmor2, ChatScript.vehicleType);
		}
		yield return null;
		if (PhotonNetwork.isMasterClient && aimanager.isAI && aimanager.armorLevel == 1)
		{
			(gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRenderer", PhotonTargets.AllBuffered, true, 0);
		}
	}
}
