/*
 * Sends the local player's car customisation to every client and applies it there. On the owning
 * non-AI client, Start clears this view's buffered RPCs. It then sends a fresh buffered set of
 * calls chosen from ChatScript's static flags, so players who join later replay them. The handlers
 * show one armor piece, swap plating materials, show a ribbon, or turn on the blade, ghost or
 * glider, which Awake hides first. For AI cars, the master client shows armor piece 0 when
 * armorLevel is 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnableDisableArmor01 : Photon.MonoBehaviour
{
	public ChatScript cscript;
	public GameObject maincar;
	public Renderer[] meshes;
	public Material goldmat, platinummat, carbonfibermat, crystalmat, camomat, rustmat, neonmat, aquamat;
	public GameObject meleeblade;
	public Renderer gtrbasic;
	public AIManager aimanager;
	public GameObject ghost;
	public GameObject[] ghostWheels;
	public GameObject greenribbon;
	public GameObject redribbon;
	public GameObject glider;
	private bool hasgtrcar;
	private string platingType;
	private bool armor;
	private bool melee;
	private bool ghostb;
	private string ribbonType;
	public Renderer[] armorArr;

	/// <summary>
	/// armor is set at once, but a true t waits 2 seconds before showing anything. Then only
	/// armorArr[vt] has its renderer enabled, its GameObject activated and its layer set to 10.
	/// Every other entry has its renderer disabled and its layer set to 16, while its GameObject
	/// stays active. With three entries and vt 1, entry 1 shows and entries 0 and 2 hide; a vt
	/// outside the array shows none. A false t hides all entries with no wait.
	/// </summary>
	[RPC]public IEnumerator setRenderer(bool t, int vt)
	{
		armor = t;
		if (t) { yield return new WaitForSeconds(2f); for (var i = 0; i < armorArr.Length; i++) { if (vt == i) { armorArr[i].enabled = true; armorArr[i].gameObject.active = true; armorArr[i].gameObject.layer = 10; } else { armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16; } } } else { for (var i = 0; i < armorArr.Length; i++) {armorArr[i].enabled = false; armorArr[i].gameObject.layer = 16;} }
	}

	/// <summary>
	/// Blade, ghost and glider start hidden, so only their RPCs below can make them visible.
	/// </summary>
	public void  Awake (){
		ghost.active = false;
		meleeblade.SetActiveRecursively(false);
		glider.active = false;
	}

	public IEnumerator  Start (){
		if (photonView.isMine && !aimanager.isAI)
		{
			// Removing this view's buffered calls first leaves the buffer holding only the calls
			// sent next.
			PhotonNetwork.RemoveRPCs(photonView);
			// Armor is sent only when the player has no ghost, and each set flag below adds its
			// own buffered call.
			if (!ChatScript.hasghost) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRenderer", PhotonTargets.AllBuffered, ChatScript.hasarmor1, ChatScript.vehicleType);
			if (ChatScript.hasgold) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "gold");
			if (ChatScript.hasplatinum) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "platinum");
			if (ChatScript.hasfiber) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "fiber");
			if (ChatScript.hascrystal) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "crystal");
			if (ChatScript.hascamo) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "camo");
			if (ChatScript.hasrust) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "rust");
			if (ChatScript.hasneon) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "neon");
			if (ChatScript.hasaqua) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setPlating", PhotonTargets.AllBuffered, "aqua");
			if (ChatScript.hasgrib) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRibbon", PhotonTargets.AllBuffered, "g");
			if (ChatScript.hasrrib) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRibbon", PhotonTargets.AllBuffered, "r");
			if (ChatScript.hasmelee) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setBody", PhotonTargets.AllBuffered);
			if (ChatScript.hasghost) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setGhost", PhotonTargets.AllBuffered);
			if (ChatScript.hasglider) (gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setGlider", PhotonTargets.AllBuffered);
		}
		yield return null;
		// After one frame, the master client handles AI cars, which skip the block above.
		if (PhotonNetwork.isMasterClient && aimanager.isAI && aimanager.armorLevel == 0)
		{
			(gameObject.GetComponent(typeof(PhotonView)) as PhotonView).RPC("setRenderer", PhotonTargets.AllBuffered, true, 0);
		}
	}

	/// <summary>
	/// Only "g" or "r" changes anything, and neither hides the other, so two calls can show both
	/// ribbons.
	/// </summary>
	[RPC]public void setRibbon(string t)
	{
		if (t == "g")
		{
			greenribbon.renderer.enabled = true;
			ribbonType = "g";
		}
		else if (t == "r")
		{
			redribbon.renderer.enabled = true;
			ribbonType = "r";
		}
	}

	[RPC]public void setBody()
	{
		meleeblade.SetActiveRecursively(true);
		melee = true;
	}

	[RPC]public void setGlider()
	{ glider.active = true; }

	[RPC]public void setGhost()
	{
		ghost.active = true;
		ghostb = true;
	}

	/// <summary>
	/// Each renderer gets a rebuilt array that is assigned as a whole. Slots whose material name
	/// contains the default texture name receive the plating material for t, and other slots keep
	/// their own material in order. A t matching none of the eight names adds nothing for such a
	/// slot, so the renderer ends up shorter by one material per match.
	/// </summary>
	[RPC]public void setPlating(string t)
	{
		platingType = t;
		foreach (Renderer b in meshes)
		{
			var materialArray = new UnityScript.Lang.Array();
			for (var i = 0; i < b.materials.Length; i++)
				if (b.materials[i].name.Contains("porsche-textured-default"))
				{
					if (t == "gold") materialArray.Add(goldmat);
					if (t == "platinum") materialArray.Add(platinummat);
					if (t == "fiber") materialArray.Add(carbonfibermat);
					if (t == "crystal") materialArray.Add(crystalmat);
					if (t == "camo") materialArray.Add(camomat);
					if (t == "rust") materialArray.Add(rustmat);
					if (t == "neon") materialArray.Add(neonmat);
					if (t == "aqua") materialArray.Add(aquamat);
				}
				else materialArray.Add(b.materials[i]);
			b.materials = materialArray.ToBuiltin(typeof(Material)) as Material[];
		}
	}
}
