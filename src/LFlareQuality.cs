/*
 * Turns the lens flare on at quality levels 4 and 5 and off at every other level, checked each
 * frame and written only when the state changes.
 */
using UnityEngine;

[System.Serializable]
public class LFlareQuality : MonoBehaviour {
	LensFlare lflare;
	
	public void Awake () {
		lflare = gameObject.GetComponent(typeof(LensFlare)) as LensFlare;
	}
	
	public void Update () {
		if ((QualitySettings.GetQualityLevel () == 4 || QualitySettings.GetQualityLevel () == 5)) {
			if (!lflare.enabled)
				lflare.enabled = true;
		} else {
			if (lflare.enabled)
				lflare.enabled = false;		
		}
	}
}
