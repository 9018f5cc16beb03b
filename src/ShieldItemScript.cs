/*
 * Tracks a networked shield's health and tints its material from the initial color toward
 * deadcolor as health falls. Update on the owner sends changed health to other clients through the
 * s RPC, and health at or below zero calls dropShields on all clients to deactivate the object.
 * setLevel restores full health and color and sets the damage reduction.
 */
using System;
using UnityEngine;

[Serializable]
public class ShieldItemScript : Photon.MonoBehaviour
{
    private int level;
    private float health;
    private float lastHealth;
    public Color deadcolor;
    private Color initcolor;
    public AIManager aimanager;
    public ShieldItemScript()
    {
        health = 100f;
        lastHealth = 100f;
    }

    [RPC]
    public virtual void s(float h)
    {
        health = h;
        setColor(health);
    }

    public virtual void Update()
    {
        if (lastHealth != health && photonView.isMine)
        {
            lastHealth = health;
            ((PhotonView) (object) gameObject.GetComponent(typeof (PhotonView))).RPC("s", PhotonTargets.Others, new object[] {health});
        }
    }

    public virtual void Awake()
    {
        initcolor = renderer.material.GetColor("_Color");
        // The initial color is read first so setLevel and setColor can use it after the object is
        // deactivated.
        gameObject.active = false;
    }

    [RPC]
    public virtual void setLevel(int l)
    {
        level = l;
        health = 100;
        renderer.material.SetColor("_Color", initcolor);
    }

    [RPC]
    public virtual void setColor(float h)
    {
        // At health 100 the blend factor is 0, giving initcolor; at 50 it is halfway; at 0 it is
        // fully deadcolor.
        renderer.material.SetColor("_Color", Color.Lerp(initcolor, deadcolor, 1 - (h / 100)));
    }

    public virtual void takeDamage(float i)
    {
        // Each level cuts damage by 2 percent: at level 10 a hit of 20 removes 20 * 0.8 = 16.
        health -= i * (1 - (level / 50f));
        if (photonView.isMine)
        {
            setColor(health);
        }
        if (!(health > 0))
        {
            ((PhotonView) (object) gameObject.GetComponent(typeof (PhotonView))).RPC("dropShields", PhotonTargets.All, new object[] {});
        }
    }

    public virtual void dropShieldsRPC()
    {
        ((PhotonView) (object) gameObject.GetComponent(typeof (PhotonView))).RPC("dropShields", PhotonTargets.All, new object[] {});
    }

    [RPC]
    public virtual void dropShields()
    {
        gameObject.active = false;
    }
}
