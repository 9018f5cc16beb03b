/*
 * Moves a store vehicle between a shown layer (9) and a hidden layer (16). Enabling shows this
 * object, mainObj's children and the special meshes, and hides the other transforms. Each frame,
 * regObj is hidden while invisObj is active.
 */
using UnityEngine;

public class StoreVehicleManager : MonoBehaviour {
	
	public Transform mainObj;
	public GameObject invisObj;
	public GameObject regObj;
	public GameObject[] specialMeshes;
	
	public Transform[] otherTrans;
	
	private int showLayer = 9;
	private int hideLayer = 16;
	
	public void OnEnable () {
		gameObject.layer = showLayer;
		// Iterating a Transform yields only its direct children, so deeper descendants keep their
		// layer.
		foreach (Transform t in mainObj) t.gameObject.layer = showLayer;
		
		for (int i=0; i<specialMeshes.Length; i++) specialMeshes[i].layer = showLayer;
		
		for (int i=0; i<otherTrans.Length; i++) {
			otherTrans[i].gameObject.layer = hideLayer;
			foreach (Transform t in otherTrans) otherTrans[i].gameObject.layer = hideLayer;
		}
	}
	
	public void Update () {
		// The layer checks avoid reassigning every frame; regObj is shown again as soon as
		// invisObj goes inactive.
		if (invisObj.active && regObj && regObj.gameObject.layer != hideLayer) regObj.gameObject.layer = hideLayer;
		else if (!invisObj.active && regObj && regObj.gameObject.layer != showLayer) regObj.gameObject.layer = showLayer;
	}
	
	/// <summary>
	/// Only this object and mainObj's children are hidden here; the special meshes and other
	/// transforms keep their layers.
	/// </summary>
	public void OnDisable () {
		gameObject.layer = hideLayer;
		foreach (Transform t in mainObj) t.gameObject.layer = hideLayer;
	}
}
