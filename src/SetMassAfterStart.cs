/*
 * One frame after starting, sets this rigidbody's mass to 2 and drag to 0.25.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SetMassAfterStart : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        yield return null;
        rigidbody.mass = 2f;
        rigidbody.drag = 0.25f;
    }
}
