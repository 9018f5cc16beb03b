/*
 * At start, drops the object onto the first surface below it in layermask and tilts it to match
 * that surface's normal; if nothing is hit, it stays where it is.
 */
using UnityEngine;

[System.Serializable]
public class PlaceMinesOnGround : MonoBehaviour
{
    private bool onlyonce = false;
	public LayerMask layermask;

    void Start()
    {
    	RaycastHit hit;

		if(Physics.Raycast(transform.position,-Vector3.up,out hit,Mathf.Infinity,layermask)){
		    Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
		    Vector3 pos = hit.point;
		    transform.position = pos;
		    transform.rotation = rot;
		}
     }
}
