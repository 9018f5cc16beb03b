/*
 * Keeps each linked object's active state in step with this component: enabling it activates every
 * linked item, and disabling it deactivates every linked item.
 */
using UnityEngine;

public class StoreItemLinker : MonoBehaviour {
	
	public GameObject[] linkedItems;
	
	public void OnEnable () {
		for (int i=0; i<linkedItems.Length; i++) if (!linkedItems[i].active) linkedItems[i].active = true;
	}
	
	public void OnDisable () {
		for (int i=0; i<linkedItems.Length; i++) if (linkedItems[i].active) linkedItems[i].active = false;
	}
}
