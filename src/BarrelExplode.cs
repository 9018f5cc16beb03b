/*
 * Makes an object explode once, whatever hits it. Every hit message, and flame particles through
 * FlameScript's returnUser, funnel into blowup with a "user|damage" string. blowup keeps only the
 * user and sends explosionHit with damage 65 to every collider within 30 units. It then spawns the
 * wreck and the explosion at explosionpoint and destroys mainbarrel.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BarrelExplode : MonoBehaviour
{
    public Transform mainbarrel;

    public Transform explosionpoint;

    public Transform deadbarrel;

    public Transform explosion;

    public AuthGameObject authobj;

    private bool isdead;

    public virtual void laserhit(string u)
    {
        blowup(u);
    }

    public virtual void rockethit(string u)
    {
        blowup(u);
    }

    public virtual void shotgunBulletHit(string u)
    {
        blowup(u);
    }

    public virtual void bulletHit(string u)
    {
        blowup(u);
    }

    public virtual void laserCannonHit(string u)
    {
        blowup(u);
    }

    public virtual void railBulletHit(string u)
    {
        blowup(u);
    }

    public virtual void missileHit(string u)
    {
        blowup(u);
    }

    public virtual void explosionHit(string u)
    {
        blowup(u);
    }

    public virtual void OnParticleCollision(GameObject theparticle)
    {
        // Appends "|1" so the string has the same user|damage shape as the other hit messages;
        // blowup only uses the user part.
        blowup(RuntimeServices.Invoke(theparticle.GetComponent("FlameScript"), "returnUser", new object[0]) + "|1");
    }

    public virtual void blowup(string userhit)
    {
        userhit = userhit.Split('|')[0];
        Collider[] hitColliders;
        Collider collider;
        // isdead makes the explosion one-shot, so a collider on this same object, whose
        // explosionHit would come straight back here, does nothing.
        if (!isdead) {
            isdead = true;
            hitColliders = Physics.OverlapSphere(transform.position, (float)30);
            int num = 0;
            Collider[] array = hitColliders;
            for (int i = array.Length; num < i; num++) {
                collider = array[num];
                collider.gameObject.SendMessage("explosionHit", userhit + "|" + 65.ToString(), SendMessageOptions.DontRequireReceiver);
            }
            // Renamed before the check below, so this object no longer matches a Find by an
            // earlier name. The local achievement is sent once no object named CanisterPrefab
            // remains in ChokePoint.
            gameObject.name = "CanBoom";
            if ((UnityEngine.Object)GameObject.Find("CanisterPrefab") == (UnityEngine.Object)null && Application.loadedLevelName == "ChokePoint") {
                GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Boom!");
            }
            Transform mainbarrelgfx = null;
            Transform temp = null;
            // The wreck is only spawned when one is assigned; the explosion always spawns.
            if ((UnityEngine.Object)deadbarrel != (UnityEngine.Object)null) {
                mainbarrelgfx = (Transform)UnityEngine.Object.Instantiate(deadbarrel, explosionpoint.position, explosionpoint.rotation);
            }
            temp = (Transform)UnityEngine.Object.Instantiate(explosion, explosionpoint.position, explosionpoint.rotation);
            UnityEngine.Object.Destroy(mainbarrel.gameObject);
        }
    }

    public virtual void Main()
    {
    }
}
