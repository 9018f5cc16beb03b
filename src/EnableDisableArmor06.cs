/*
 * Shows the sixth-tier armor piece and slowly restores health for cars that have it. The owning
 * non-AI client sends the buffered setRenderer, and the master client shows piece 0 on AI cars
 * with armorLevel 4. Update runs one regen loop either on the owner's car, reading
 * CalculateHealth.healthstat, or on the master for such an AI car, reading aimanager.aihealth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnableDisableArmor06 : Photon.MonoBehaviour
{
	public ChatScript cscript;
	public PlayerCar_Script pcar;
	public CloakPickup cpickup;
	public EndofRound endofround;
	public HealthBar hbar;
	public CalculateHealth chealth;
	public GameObject mainboxcol;
	private float timer = 5f;
	private float lasthealth = 100;
	private float regentimer = 1f;
	public Renderer gtrbasic;
	private bool ishealth;
	public AIManager aimanager;
	private bool armor;
	private bool gtrcar;
	public Renderer[] armorArr;

	[RPC]public IEnumerator setRenderer(bool t, int vt)
	{
		armor = t;
		if (t) { yield return new WaitForSeconds(2f); for (var i = 0; i < armorArr.Length; i++) { if (vt == i) { armorArr[i].enabled = true; armorArr[i].gameObject.active = true; armorArr[i].gameObject.layer = 10; } else { armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16; } } } else { for (var i = 0; i < armorArr.Length; i++) {armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16;} }
	}

	public IEnumerator  Start (){
		if (photonView.isMine && !aimanager.isAI)
		{
			PhotonNetwork.RemoveRPCs(photonView);
			if (!ChatScript.hasghost) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRenderer", PhotonTargets.AllBuffered, ChatScript.hasarmor6, ChatScript.vehicleType);
		}
		yield return null;
		if (PhotonNetwork.isMasterClient && aimanager.isAI && aimanager.armorLevel == 4)
		{
			(gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRenderer", PhotonTargets.AllBuffered, true, 0);
		}
	}

	public void  Update (){
		if (photonView.isMine && ChatScript.hasarmor6 && !aimanager.isAI && ChatScript.isCar && EndofRound.alphastat == 0 && !HealthBar.isdead && !CalculateHealth.isafking)
		{
			// Rounded health must stay equal to lasthealth for 5 seconds. After that, each second
			// sends RegenHealth 1 to mainboxcol and raises lasthealth by 1, so a heal of exactly 1
			// still counts as unchanged. If each heal adds 1, a health of 60 held steady becomes
			// 61 at 6 s and 62 at 7 s. Any other change resets the 5-second wait.
			if (timer > 0) {if (Mathf.Round(lasthealth) == Mathf.Round(CalculateHealth.healthstat)) timer -= Time.deltaTime; else {lasthealth = CalculateHealth.healthstat; timer = 5f;}} else if (Mathf.Round(lasthealth) == Mathf.Round(CalculateHealth.healthstat)) { if (regentimer > 0) regentimer -= Time.deltaTime; else {regentimer = 1f; lasthealth += 1; mainboxcol.SendMessage("RegenHealth", 1);}} else { timer = 5f; lasthealth = CalculateHealth.healthstat; }
		}
		// This branch needs isAI and the first needs !isAI, so only one ever runs on an object,
		// and they share the timers and lasthealth.
		if (PhotonNetwork.isMasterClient && aimanager.isAI && aimanager.armorLevel == 4 && EndofRound.alphastat == 0 && !aimanager.isDead)
		{
			if (timer > 0) {if (Mathf.Round(lasthealth) == Mathf.Round(aimanager.aihealth)) timer -= Time.deltaTime; else {lasthealth = aimanager.aihealth; timer = 5f;}} else if (Mathf.Round(lasthealth) == Mathf.Round(aimanager.aihealth)) { if (regentimer > 0) regentimer -= Time.deltaTime; else {regentimer = 1f; lasthealth += 1; mainboxcol.SendMessage("RegenHealth", 1);}} else { timer = 5f; lasthealth = aimanager.aihealth; }
		}
	}
}
