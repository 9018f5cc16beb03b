/*
 * Enables a rainbow particle trail for the local non-AI player and scales how much it emits with
 * car speed.
 */
using System;
using UnityEngine;

[Serializable]
public partial class RainbowManager : Photon.MonoBehaviour
{
    public ParticleEmitter rainbowPart;
    public PlayerCar_Script pcar;
    public ChatScript cscript;
    public AIManager aimanager;

    public virtual void Start()
    {
        // The RPC is buffered, so players who join later also run enableRainbow.
        if (ChatScript.hasrainbow && photonView.isMine && (! this.aimanager.isAI))
        {
            ((PhotonView) this.gameObject.GetComponent(typeof(PhotonView))).RPC("enableRainbow", PhotonTargets.AllBuffered);
            this.enableRainbow();
        }
    }

    public virtual void Update()
    {
        if (this.rainbowPart.emit)
        {
            // Speed is capped at 40 mph. At 20 mph the emission range is 10 to 12.5; at 40 mph or
            // more it is 20 to 25.
            this.rainbowPart.minEmission = (Mathf.Min((float) PlayerCar_Script.mph, 40f) / 40) * 20;
            this.rainbowPart.maxEmission = (Mathf.Min((float) PlayerCar_Script.mph, 40f) / 40) * 25;
        }
    }
}
