/*
 * Keeps this object at the position of the GameObject passed to sticksound, every frame, until
 * that object is destroyed or none is set.
 */
using System;
using UnityEngine;

[Serializable]
public class AudStick : MonoBehaviour
{
    public GameObject followg;

    public virtual void sticksound(GameObject g)
    {
        followg = g;
    }

    public virtual void Update()
    {
        if ((UnityEngine.Object)followg != (UnityEngine.Object)null) {
            transform.position = followg.transform.position;
        }
    }

    public virtual void Main()
    {
    }
}
