/*
 * Replies to a caller by sending it returnedname with the name of the assigned player-name object.
 */
using UnityEngine;

public class ReturnPnameForGun : MonoBehaviour
{
	public void returnpname(GameObject t){
		t.SendMessage("returnedname",playernameobj.name);
	}

	public GameObject playernameobj;
}
