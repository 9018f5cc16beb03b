/*
 * Sets the lens flare by layer each frame: off on layer 16, on on layer 9, and any other layer
 * leaves it as it is.
 */
using UnityEngine;

[System.Serializable]
public class LensFlareController : MonoBehaviour {
	LensFlare lF;
	int hideLayer = 16;
	int showLayer = 9;
	
	public void Awake () {
		lF = gameObject.GetComponent(typeof(LensFlare)) as LensFlare;
	}
	
	public void Update () {
		if (gameObject.layer == hideLayer && lF.enabled){
			lF.enabled = false;
		} else if (gameObject.layer == showLayer && !lF.enabled){
			lF.enabled = true;
		}
	}
}
