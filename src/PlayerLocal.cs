using UnityEngine;
using Ionic.Zlib;

[System.Serializable]
public class PlayerLocal : Photon.MonoBehaviour
{
	
	Vector3 p;
	Quaternion r;
	int m;
	
	public virtual void Start ()
	{
		//We want to stay observed, because we have no other client script to manage us (we are a player)
		photonView.observed = this;
	}
	
	public virtual void OnPhotonSerializeView(PhotonStream stream)
	{
		p = rigidbody.position;
		r = rigidbody.rotation;
		m = 0;
		
		//Late-shifting
		stream.Serialize(ref p);
		stream.Serialize(ref r);
		
		stream.Serialize(ref m);
	}
}
