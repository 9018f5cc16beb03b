/*
 * Water trigger: a BottomMesh collider entering receives killsmoke. A MainBoxCol collider entering
 * or leaving spawns the ripple prefab at its x and z, at a fixed height of 11.5 with no rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterDeath : MonoBehaviour
{
    public GameObject ripple;
    public virtual void OnTriggerEnter(Collider other)
    {
        if (((UnityEngine.Object)other).name == "BottomMesh")
        {
            other.SendMessage("killsmoke");
        }
        if (((UnityEngine.Object)other).name == "MainBoxCol")
        {
            UnityEngine.Object.Instantiate(ripple, new Vector3(other.transform.position.x, 11.5f, other.transform.position.z), Quaternion.Euler(0, 0, 0));
        }
    }

    public virtual void OnTriggerExit(Collider other)
    {
        if (((UnityEngine.Object)other).name == "MainBoxCol")
        {
            UnityEngine.Object.Instantiate(ripple, new Vector3(other.transform.position.x, 11.5f, other.transform.position.z), Quaternion.Euler(0, 0, 0));
        }
    }
}
