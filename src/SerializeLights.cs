using UnityEngine;

public class SerializeLights : Photon.MonoBehaviour {

	public Light l1;
	public Light l2;
	
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info){
		bool data = false;
		// here we only send the data, BUT
		// this function is called for incoming data, too!
		
			if(stream.isWriting) {
				data = l1.enabled;
				// Only l1's state is sent; receivers apply it to both lights, so writes and reads
				// must stay one bool each.
				stream.SendNext(data);
			}
			else {
				data = (bool)stream.ReceiveNext();
				l1.enabled = data;
				l2.enabled =  data;
			}
	}
}
