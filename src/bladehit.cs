/*
 * Applies blade hits to cars touching this trigger, either locally or over Photon. A car owned by
 * this client gets a "bladeHit" message carrying "username|1" directly. Otherwise the blade's
 * owner sends an RPC with the car's name. Each receiving client then forwards the hit to the AI
 * slot or local player whose name matches.
 */
using UnityEngine;

[System.Serializable]
public class bladehit : Photon.MonoBehaviour
{
	public AuthGameObject authobj;
	public SpawningScript spwnsrc;
	public MasterServerScript mserver;

	public void OnTriggerStay(Collider col)
	{
		if (col.gameObject.name == "MainBoxCol" || col.gameObject.name == "CarPrefab(Clone)")
		{
			ReturnName nameScript = (ReturnName)col.gameObject.GetComponent("ReturnName");
			// A car owned here is hit locally: a human car only by another client's blade, an AI
			// car only by this client's blade.
			if (((PhotonView)col.transform.root.gameObject.GetComponent(typeof(PhotonView))).isMine)
			{
				if (nameScript.returnAI() == false)
				{
					if (((PhotonView)gameObject.GetComponent(typeof(PhotonView))).isMine == false)
						col.gameObject.SendMessage("bladeHit", AuthGameObject.username + "|" + 1);
				}
				else if (((PhotonView)gameObject.GetComponent(typeof(PhotonView))).isMine)
				{
					col.gameObject.SendMessage("bladeHit", AuthGameObject.username + "|" + 1);
				}
			}
			else if (((PhotonView)gameObject.GetComponent(typeof(PhotonView))).isMine)
			{
				ReturnName StoreText = (ReturnName)col.gameObject.GetComponent("ReturnName");
				object PToKill = StoreText.returnName();

				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("bladeHit", PhotonTargets.Others, AuthGameObject.username, PToKill);
			}
		}
	}

	[RPC]
	public void bladeHit(string user, string ptokill)
	{
		// Only the master client applies hits to the three AI slots, and an empty AI name never
		// matches; a hit on this client's own player goes to its spawned transform.
		if (ptokill == MasterServerScript.ainame && PhotonNetwork.isMasterClient && MasterServerScript.ainame != string.Empty)
			SpawningScript.aiplayerobjs[0].SendMessage("bladeHit", user + "|" + 1);
		if (ptokill == MasterServerScript.ainame2 && PhotonNetwork.isMasterClient && MasterServerScript.ainame2 != string.Empty)
			SpawningScript.aiplayerobjs[1].SendMessage("bladeHit", user + "|" + 1);
		if (ptokill == MasterServerScript.ainame3 && PhotonNetwork.isMasterClient && MasterServerScript.ainame3 != string.Empty)
			SpawningScript.aiplayerobjs[2].SendMessage("bladeHit", user + "|" + 1);
		if (AuthGameObject.username == ptokill)
			SpawningScript.playertrans.SendMessage("bladeHit", user + "|" + 1);
	}
}
