using UnityEngine;

public class SetCameraFPSTag : MonoBehaviour
{
	public string whattag = "MyCameraView";
	public AIManager aimanager;
	//set an object to a new tag via scripts
	public void Start () {
		if(transform.root.gameObject.GetComponent<PhotonView>().isMine
			&& !aimanager.isAI){
			// Only the local human's object gets the tag; every other copy is cleared, so a tag
			// search finds just one.
			gameObject.tag = whattag;
		}
		else{
			gameObject.tag = "Untagged";
			
		}
	}
}
