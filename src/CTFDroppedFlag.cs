/*
 * Manages a dropped Capture the Flag flag that players can pick up again, synchronised over
 * Photon. On a non-master client, Start asks the master client to confirm the flag. If no
 * confirmed reply arrives within 1.5 seconds, the local copy destroys itself. Pickups are ignored
 * for 1.5 seconds after creation. After that, the local player's car touching the flag sets the
 * shared static flags and sends FlagTake to every client, which hides and destroys the flag. The
 * static reclaimflag tells CTFFlagSender.Update whether the pickup was a recapture (1) or a
 * reclaim of the player's own team's flag (2).
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CTFDroppedFlag : Photon.MonoBehaviour
{
    public ParticleEmitter flagtake;
    public string team;
    public SpawningScript src;
    public AuthGameObject authobj;
    public CTFFlagSender ctfflagsender;
    private GameObject srcobj;
    /// <summary>
    /// Seconds left before pickups are accepted; starts at 1.5 in the constructor and is counted
    /// down in Update.
    /// </summary>
    private float counter;
    private bool startenter;
    public GameObject[] objects2disable;
    [NonSerialized]
    public static int reclaimflag;
    /// <summary>
    /// Starts true and is cleared only by the master's confirmed reply, so an unconfirmed copy is
    /// removed by yielddestroy.
    /// </summary>
    private bool destroyobj;
    public ChatScript cscript;

    public CTFDroppedFlag()
    {
        this.counter = 1.5f;
        this.destroyobj = true;
    }

    public virtual void Start()
    {
        // Clearing to 0 stops CTFFlagSender.Update from treating an earlier pickup as still
        // pending.
        reclaimflag = 0;
        this.srcobj = GameObject.Find("/GUI/Chat");
        // The master client keeps its own copy without a check; every other client must get a
        // confirmation within 1.5 seconds.
        if (!PhotonNetwork.isMasterClient)
        {
            ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("confirmflag", PhotonTargets.MasterClient, new object[0]);
            this.StartCoroutine_Auto(this.yielddestroy());
        }
    }

    public virtual IEnumerator yielddestroy()
    {
        bool flag = true;
        yield return new WaitForSeconds(1.5f);
        if (this.destroyobj == flag)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    /// <summary>
    /// Runs on the master client and answers only the client that asked.
    /// </summary>
    [RPC]
    public virtual void confirmflag(PhotonMessageInfo info)
    {
        ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("confirmed", info.sender, new object[0]);
    }

    [RPC]
    public virtual void confirmed()
    {
        this.destroyobj = false;
    }

    public virtual void Update()
    {
        // Once the counter reaches zero, startenter stays true for the rest of the object's life.
        if (this.counter > 0f)
        {
            this.counter -= Time.deltaTime;
        }
        else
        {
            this.startenter = true;
        }
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        bool flag = true;
        // Only the local player's own car collider, while driving and after the start delay, can
        // pick the flag up.
        if (col.gameObject.name == "MainBoxCol" && ChatScript.isCar && ((PhotonView)col.gameObject.GetComponent(typeof(PhotonView))).isMine && this.startenter == flag)
        {
            // A flag of another team than SpawningScript.team2 counts as recaptured (1); the
            // player's own team's flag counts as reclaimed (2).
            if (SpawningScript.team2 != this.team)
            {
                col.gameObject.SendMessage("setflagteam", this.team);
                col.gameObject.SendMessage("setctf", true);
                CTFFlagSender.gotflag = true;
                ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("FlagTake", PhotonTargets.All, new object[0]);
                CTFDroppedFlag.reclaimflag = 1;
                this.srcobj.SendMessage("OutsideSystem", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(AuthGameObject.username, " recaptured the "), this.team), " flag!"));
            }
            else
            {
                col.gameObject.SendMessage("setflagteam", this.team);
                CTFFlagSender.gotflag = true;
                col.gameObject.SendMessage("setctf", true);
                ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("FlagTake", PhotonTargets.All, new object[0]);
                CTFDroppedFlag.reclaimflag = 2;
                this.srcobj.SendMessage("OutsideSystem", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(AuthGameObject.username, " reclaimed the "), this.team), " flag!"));
            }
        }
        if (col.gameObject.name == "HumanPrefab(Clone)" && ((PhotonView)col.transform.gameObject.GetComponent(typeof(PhotonView))).isMine && !ChatScript.isCar)
        {
            GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "You cannot pick up items when outside the car!");
        }
    }

    [RPC]
    public virtual IEnumerator FlagTake(PhotonMessageInfo info)
    {
        base.renderer.enabled = false;
        int num = 0;
        GameObject[] gameObjectArray = this.objects2disable;
        int length = gameObjectArray.Length;
        while (num < length)
        {
            gameObjectArray[num].active = false;
            num++;
        }
        CapsuleCollider[] capsuleColliders = base.GetComponents<CapsuleCollider>();
        // Removing the first capsule collider keeps the flag from firing further triggers during
        // the frames before it is destroyed.
        UnityEngine.Object.Destroy(capsuleColliders[0]);
        this.flagtake.emit = true;
        yield return null;
        yield return null;
        yield return null;
        // Moving reclaimflag off 1 or 2 stops CTFFlagSender.Update from setting gotflag and
        // reclaim again on later frames.
        CTFDroppedFlag.reclaimflag = 5;
        yield return null;
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
