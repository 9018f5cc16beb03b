/*
 * Snaps a pickup onto the first collider below it and aligns it with the surface normal, except in
 * the scene named Forge_Scene. Awake looks up a child: DroppedWeaponPrefab for objects whose name
 * contains WeaponPickup, otherwise Pickup.
 */
using UnityEngine;

[System.Serializable]
public class PlacePickupsOnGround : MonoBehaviour
{
    private bool onlyonce = false;
    private Transform thePickup;
 
    void Awake()
    {
    	if (gameObject.name.Contains("WeaponPickup")) thePickup = transform.Find("DroppedWeaponPrefab");
    	else thePickup = transform.Find("Pickup");
     }

    void Start()
    {
    	if (Application.loadedLevelName != "Forge_Scene") {
    		RaycastHit hit;
				if(Physics.Raycast(transform.position,-Vector3.up,out hit)){
				    Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
				    Vector3 pos = hit.point;
				    transform.position = pos;
				    transform.rotation = rot;
				}
    	}
     }
     
}
