using UnityEngine;
using Ionic.Zlib;

[System.Serializable]
public class PlayerLocal : Photon.MonoBehaviour
{
	
	public virtual void Start ()
	{
		//We want to stay observed, because we have no other client script to manage us (we are a player)
		photonView.observed = this;
	}
	
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		//Other clients read us with PlayerRemote, so send (and take) what it reads: position, rotation, turret, wheel rpm, health
		((PlayerRemote)GetComponent(typeof(PlayerRemote))).OnPhotonSerializeView(stream, info);
	}
}
