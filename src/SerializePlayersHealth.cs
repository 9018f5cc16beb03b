using UnityEngine;

public class SerializePlayersHealth : MonoBehaviour
{
	//instead of sending display text changes
	//multiple times, this just sends the
	//remote players health once to all clients
	public void updatehealth(object i){
		// Only the owner renames the object, to the rounded health: 72.6 becomes "73".
		if(transform.root.GetComponent<PhotonView>().isMine)
		transform.gameObject.name = Mathf.Round(System.Convert.ToSingle(i)).ToString();
	}
}
