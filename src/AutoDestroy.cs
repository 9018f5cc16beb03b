/*
 * Counts time down every frame and destroys the game object once it drops below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoDestroy : MonoBehaviour
{
    public float time;
    public virtual void Update()
    {
        time -= Time.deltaTime;
        if (!(time >= 0))
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
