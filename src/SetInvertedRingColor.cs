/*
 * Tints this renderer with the scene's fog color a few frames after start, and shows it only while
 * the main camera is at or below height 11.5.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SetInvertedRingColor : MonoBehaviour
{
    public virtual void Start()
    {
        StartCoroutine_Auto(setcolor());
    }

    public virtual IEnumerator setcolor()
    {
        // Waits three frames before reading fogColor.
        yield return null;
        yield return null;
        yield return null;
        renderer.material.color = RenderSettings.fogColor;
    }

    public virtual void Update()
    {
        if ((bool) (UnityEngine.Object) Camera.main)
        {
            if (Camera.main.transform.position.y <= 11.5f)
            {
                renderer.enabled = true;
            }
            else
            {
                renderer.enabled = false;
            }
        }
    }
}
