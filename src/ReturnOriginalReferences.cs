/*
 * Caches every PhotonView on this object and its children, inactive included, at Awake.
 */
using UnityEngine;

[System.Serializable]
public class ReturnOriginalReferences : Photon.MonoBehaviour {
    
    public Component[] origRefs;
    
    public void Awake() {
        origRefs = gameObject.GetComponentsInChildren(typeof(PhotonView), true);
    }
}
