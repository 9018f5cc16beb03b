/*
 * For each camera render, saves the global fog flag, sets it to this component's enabled state,
 * and restores the saved value after rendering.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Rendering/Fog Layer"), RequireComponent(typeof(Camera))]
public class TurnOffFog : MonoBehaviour
{
    private bool revertFogState;

    public virtual void OnPreRender()
    {
        this.revertFogState = RenderSettings.fog;
        RenderSettings.fog = base.enabled;
    }

    public virtual void OnPostRender()
    {
        RenderSettings.fog = this.revertFogState;
    }
}
