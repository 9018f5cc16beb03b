/*
 * Shows the fifth-tier armor piece and cloaks its owner's car when it stays slow. Start only sends
 * the buffered setRenderer from the owning non-AI client and has no AI branch. Update, on that
 * client, counts down while the car stays below 20 mph and then broadcasts cloak(true). Reaching
 * 20 mph, alphastat rising above 0, or death broadcasts cloak(false). Cloaks that come from a
 * pickup are left alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnableDisableArmor05 : Photon.MonoBehaviour
{
	public ChatScript cscript;
	public PlayerCar_Script pcar;
	public CloakPickup cpickup;
	public EndofRound endofround;
	public HealthBar hbar;
	public GameObject mainboxcol;
	private float timer = 2.5f;
	private bool curcloakstate;
	public Renderer gtrbasic;
	private bool isgtrcarenabled;
	public AIManager aimanager;
	private bool armor;
	private bool gtrcar;
	public Renderer[] armorArr;

	[RPC]public IEnumerator setRenderer(bool t, int vt)
	{
		armor = t;
		if (t) { yield return new WaitForSeconds(2f); for (var i = 0; i < armorArr.Length; i++) { if (vt == i) { armorArr[i].enabled = true; armorArr[i].gameObject.active = true; armorArr[i].gameObject.layer = 10; } else { armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16; } } } else { for (var i = 0; i < armorArr.Length; i++) {armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16;} }
	}

	public void  Start (){
		if (photonView.isMine && !aimanager.isAI)
		{
			PhotonNetwork.RemoveRPCs(photonView);
			if (!ChatScript.hasghost) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRenderer", PhotonTargets.AllBuffered, ChatScript.hasarmor5, ChatScript.vehicleType);
		}
	}

	/// <summary>
	/// Runs on every client, and curcloakstate keeps the last state sent so Update does not resend
	/// it.
	/// </summary>
	[RPC]public void  cloak ( bool i  ){
		curcloakstate = i;
		if (i) mainboxcol.SendMessage("Cloak", 1246); else mainboxcol.SendMessage("cloakkill");
	}

	public void  Update (){
		if (photonView.isMine && ChatScript.hasarmor5 && !aimanager.isAI)
		{ 
			// If the cloak status has dropped while curcloakstate still says cloaked, the flag is
			// cleared so a new cloak can be sent.
			if (!CloakPickup.iscloakedstat && curcloakstate) curcloakstate = false;
			// At 10 mph, the 2.5-second timer must run out over consecutive qualifying frames,
			// because any failing frame resets it.
			if (PlayerCar_Script.mph < 20f && !CloakPickup.iscloakedstat && EndofRound.alphastat == 0 && !HealthBar.isdead)
			{ if (timer > 0) timer -= Time.deltaTime; else { timer = 2.5f; if (!CloakPickup.iscloakedfrompickup && !curcloakstate) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("cloak", PhotonTargets.All, true); } }
			else
			{ timer = 2.5f; if (PlayerCar_Script.mph >= 20f || EndofRound.alphastat > 0 || HealthBar.isdead) if (!CloakPickup.iscloakedfrompickup && curcloakstate) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("cloak", PhotonTargets.All, false); }
		}
	}
}
