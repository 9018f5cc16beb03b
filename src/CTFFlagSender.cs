/*
 * Runs a team's flag base in Capture the Flag and keeps it active only in that game type. Start
 * deactivates it in other modes, OnCreatedRoom does so again after 0.4 seconds, and every Update
 * does so as well. Late-joining clients ask the master client for the flagpole's visibility. The
 * local player's car stealing from the enemy base hides that pole on all clients. Bringing a
 * carried flag to the own base awards gold, resets the carry state and either scores a capture or,
 * for a reclaimed flag, restores the own pole. The statics gotflag and reclaimstat carry state
 * between this class and CTFDroppedFlag.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CTFFlagSender : Photon.MonoBehaviour
{
    public ParticleEmitter flagtake;
    public string team;
    public GameObject flagpole;
    public SpawningScript src;
    public CTFDelegate ctfdel;
    public CTFDroppedFlag ctfdrop;
    public AuthGameObject authobj;
    public EndofRound igssrc;
    public ChatScript cscript;
    public RefreshMasterServer refresh;
    public GameObject srcobj;
    [NonSerialized]
    public static bool gotflag;
    /// <summary>
    /// Per base: true on every client while this base's flag is taken, set through the flashcolors
    /// RPC, which blocks further steals from it.
    /// </summary>
    private bool othergotflag;
    public GameObject otherflagunit;
    public GameObject igs;
    /// <summary>
    /// True when the carried flag is the player's own, reclaimed from a drop (reclaimflag 2);
    /// returning it restores the pole instead of scoring.
    /// </summary>
    private bool reclaim;
    [NonSerialized]
    public static bool reclaimstat;
    public CalculateHealth chealth;

    public CTFFlagSender()
    {
    }

    /// <summary>
    /// Reply from the master client to returnctfmodeDel, matching the pole's visibility to the
    /// master's.
    /// </summary>
    [RPC]
    public virtual void returnedstate(bool t)
    {
        this.flagpole.SetActiveRecursively(t);
    }

    [RPC]
    public virtual void returnctfmodeDel(PhotonMessageInfo info)
    {
        ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("returnedstate", info.sender, new object[] { this.flagpole.active });
    }

    /// <summary>
    /// Resets the shared statics for each new scene load of this base.
    /// </summary>
    public virtual void Awake()
    {
        CTFFlagSender.gotflag = false;
        CTFFlagSender.reclaimstat = this.reclaim;
        this.othergotflag = false;
    }

    public virtual void Start()
    {
        // A non-master client in Capture the Flag asks the master for the current pole state.
        if (!PhotonNetwork.isMasterClient && AuthGameObject.gametype == "Capture the Flag")
        {
            ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("returnctfmodeDel", PhotonTargets.MasterClient, new object[0]);
        }
        if (AuthGameObject.gametype != "Capture the Flag")
        {
            base.gameObject.SetActiveRecursively(false);
        }
    }

    public virtual IEnumerator OnCreatedRoom()
    {
        yield return new WaitForSeconds(0.4f);
        if (AuthGameObject.gametype != "Capture the Flag")
        {
            base.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Clears the carrier state on the car stored in CTFDelegate.maincol and the shared gotflag.
    /// </summary>
    public virtual void resetrespawn()
    {
        CTFDelegate.maincol.gameObject.SendMessage("setctf", false);
        CTFFlagSender.gotflag = false;
    }

    [RPC]
    public virtual void awardGold()
    {
        // Decodes the stored gold to digits, adds Mathf.Round(25 + 10 × bonus × factor) with
        // factor 2 for an underdog and 1 otherwise, then re-encodes it. Example: "bc" decodes to
        // 12; with bonus 1 and no underdog, 12 + 35 = 47 becomes "eh".
        CalculateHealth.goldearned = (UnityBuiltins.parseInt(this.returnGold(CalculateHealth.goldearned)) + Mathf.Round(25 + (10 * CalculateHealth.bonus) * ((!RefreshMasterServer.isunderdog) ? 1 : 2))).ToString();
        CalculateHealth.goldearned = this.returnGoldEncrypted(CalculateHealth.goldearned);
    }

    /// <summary>
    /// Maps each letter a–j to the digit 0–9 at the same position and skips any other character, so
    /// "bc" gives "12" and an empty string gives an empty string.
    /// </summary>
    public virtual string returnGold(string g)
    {
        string str = g;
        string str2 = string.Empty;
        for (int i = 0; i < Extensions.get_length(str); i++)
        {
            if (str.Substring(i, 1) == "a")
            {
                str2 = RuntimeServices.op_Addition(str2, "0");
            }
            if (str.Substring(i, 1) == "b")
            {
                str2 = RuntimeServices.op_Addition(str2, "1");
            }
            if (str.Substring(i, 1) == "c")
            {
                str2 = RuntimeServices.op_Addition(str2, "2");
            }
            if (str.Substring(i, 1) == "d")
            {
                str2 = RuntimeServices.op_Addition(str2, "3");
            }
            if (str.Substring(i, 1) == "e")
            {
                str2 = RuntimeServices.op_Addition(str2, "4");
            }
            if (str.Substring(i, 1) == "f")
            {
                str2 = RuntimeServices.op_Addition(str2, "5");
            }
            if (str.Substring(i, 1) == "g")
            {
                str2 = RuntimeServices.op_Addition(str2, "6");
            }
            if (str.Substring(i, 1) == "h")
            {
                str2 = RuntimeServices.op_Addition(str2, "7");
            }
            if (str.Substring(i, 1) == "i")
            {
                str2 = RuntimeServices.op_Addition(str2, "8");
            }
            if (str.Substring(i, 1) == "j")
            {
                str2 = RuntimeServices.op_Addition(str2, "9");
            }
        }
        return str2;
    }

    /// <summary>
    /// Inverse of returnGold: each digit 0–9 becomes a letter a–j and any other character, such as
    /// a decimal point, is dropped.
    /// </summary>
    public virtual string returnGoldEncrypted(string g)
    {
        string str = g;
        string str2 = null;
        for (int i = 0; i < Extensions.get_length(str); i++)
        {
            if (str.Substring(i, 1) == "0")
            {
                str2 = RuntimeServices.op_Addition(str2, "a");
            }
            if (str.Substring(i, 1) == "1")
            {
                str2 = RuntimeServices.op_Addition(str2, "b");
            }
            if (str.Substring(i, 1) == "2")
            {
                str2 = RuntimeServices.op_Addition(str2, "c");
            }
            if (str.Substring(i, 1) == "3")
            {
                str2 = RuntimeServices.op_Addition(str2, "d");
            }
            if (str.Substring(i, 1) == "4")
            {
                str2 = RuntimeServices.op_Addition(str2, "e");
            }
            if (str.Substring(i, 1) == "5")
            {
                str2 = RuntimeServices.op_Addition(str2, "f");
            }
            if (str.Substring(i, 1) == "6")
            {
                str2 = RuntimeServices.op_Addition(str2, "g");
            }
            if (str.Substring(i, 1) == "7")
            {
                str2 = RuntimeServices.op_Addition(str2, "h");
            }
            if (str.Substring(i, 1) == "8")
            {
                str2 = RuntimeServices.op_Addition(str2, "i");
            }
            if (str.Substring(i, 1) == "9")
            {
                str2 = RuntimeServices.op_Addition(str2, "j");
            }
        }
        return str2;
    }

    /// <summary>
    /// Runs on the master client, so isafking is the master's value. With a single player, gold is
    /// sent back to the scorer only if the master is not AFK. With more players, gold is always
    /// sent.
    /// </summary>
    [RPC]
    public virtual void checkForAFK(PhotonMessageInfo info)
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (Extensions.get_length(PhotonNetwork.playerList) == 1 && !CalculateHealth.isafking)
            {
                ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("awardGold", info.sender, new object[0]);
            }
            else if (Extensions.get_length(PhotonNetwork.playerList) > 1)
            {
                ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("awardGold", info.sender, new object[0]);
            }
        }
        else if (!CalculateHealth.isafking)
        {
            ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("awardGold", info.sender, new object[0]);
        }
    }

    public virtual void OnTriggerEnter(Collider col)
    {
        bool flag = true;
        if (col.gameObject.name == "HumanPrefab(Clone)" && ((PhotonView)col.transform.gameObject.GetComponent(typeof(PhotonView))).isMine && !ChatScript.isCar)
        {
            GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "You cannot pick up items when outside the car!");
        }
        // Only the local player's own car counts, and only if the player is not AI, has a team and
        // a person has joined.
        if (col.gameObject.name == "MainBoxCol" && ChatScript.isCar && ((PhotonView)col.gameObject.GetComponent(typeof(PhotonView))).isMine && SpawningScript.team2 != string.Empty && RefreshMasterServer.personjoined && !((AIManager)col.transform.root.gameObject.GetComponent(typeof(AIManager))).isAI)
        {
            if (SpawningScript.team2 != this.team)
            {
                // Stealing needs this client to carry nothing and this base's flag to still be in
                // place.
                if (!CTFFlagSender.gotflag && !this.othergotflag)
                {
                    col.gameObject.SendMessage("setflagteam", this.team);
                    col.gameObject.SendMessage("setctf", true);
                    ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("flashcolors", PhotonTargets.All, new object[] { false });
                    CTFFlagSender.gotflag = true;
                    this.srcobj.SendMessage("OutsideSystem", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(AuthGameObject.username, " stole the "), this.team), " flag!"));
                }
            }
            else if (CTFFlagSender.gotflag == flag)
            {
                // A lone master client goes through the AFK check; a master with other players
                // awards itself directly. Any other client asks the master, which replies with
                // awardGold.
                if (PhotonNetwork.isMasterClient && RefreshMasterServer.personjoined)
                {
                    if (Extensions.get_length(PhotonNetwork.playerList) == 1)
                    {
                        ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("checkForAFK", PhotonTargets.MasterClient, new object[0]);
                    }
                    else
                    {
                        this.awardGold();
                    }
                }
                else
                {
                    ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("checkForAFK", PhotonTargets.MasterClient, new object[0]);
                }
                // The carrier state is cleared before the messages, and otherflashcolors makes the
                // other base flash.
                CTFFlagSender.gotflag = false;
                this.othergotflag = false;
                col.gameObject.SendMessage("setctf", false);
                ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("otherflashcolors", PhotonTargets.All, new object[0]);
                // A stolen enemy flag scores a capture and signals the opposing team's loss to
                // igs; a reclaimed own flag instead shows this pole again on every client.
                if (!this.reclaim)
                {
                    ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("flashcolorsonly", PhotonTargets.All, new object[0]);
                    if (this.team == "red")
                    {
                        this.srcobj.SendMessage("OutsideSystem", RuntimeServices.op_Addition(AuthGameObject.username, " scored a flag capture for the red team!"));
                        this.igs.SendMessage("bluedeath");
                    }
                    else
                    {
                        this.srcobj.SendMessage("OutsideSystem", RuntimeServices.op_Addition(AuthGameObject.username, " scored a flag capture for the blue team!"));
                        this.igs.SendMessage("reddeath");
                    }
                }
                else
                {
                    ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("flashcolors", PhotonTargets.All, new object[] { true });
                    this.reclaim = false;
                    this.srcobj.SendMessage("OutsideSystem", RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(AuthGameObject.username, " returned the stolen "), this.team), " flag!"));
                }
            }
        }
    }

    /// <summary>
    /// Polls statics set by other scripts every frame, so each condition below repeats for as long
    /// as its flag stays set.
    /// </summary>
    public virtual void Update()
    {
        bool flag = true;
        if (CTFDelegate.dropflagvar == flag)
        {
            CTFFlagSender.gotflag = false;
            this.reclaim = false;
        }
        // Checked after dropflagvar, so a pending pickup from CTFDroppedFlag sets gotflag again
        // within the same frame.
        if (CTFDroppedFlag.reclaimflag == 1 || CTFDroppedFlag.reclaimflag == 2)
        {
            CTFFlagSender.gotflag = true;
            if (CTFDroppedFlag.reclaimflag == 2)
            {
                this.reclaim = true;
            }
        }
        if (AuthGameObject.gametype != "Capture the Flag")
        {
            base.gameObject.SetActiveRecursively(false);
        }
        // While resetflags stays true, the flashcolors(true) RPC is sent to all clients on every
        // frame.
        if (EndofRound.resetflags == flag)
        {
            this.reclaim = false;
            ((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("flashcolors", PhotonTargets.All, new object[] { true });
        }
        CTFFlagSender.reclaimstat = this.reclaim;
    }

    /// <summary>
    /// Tells the other team's base to show its pole and flash, clearing its othergotflag.
    /// </summary>
    [RPC]
    public virtual void otherflashcolors()
    {
        this.otherflagunit.SendMessage("flashcolors", true);
    }

    /// <summary>
    /// Plays the particles for two seconds without changing the pole or the steal state.
    /// </summary>
    [RPC]
    public virtual IEnumerator flashcolorsonly()
    {
        this.flagtake.emit = true;
        yield return new WaitForSeconds(2f);
        this.flagtake.emit = false;
    }

    /// <summary>
    /// false hides the pole and marks this base's flag as taken; true shows it and makes it
    /// stealable again. Particles play for two seconds either way.
    /// </summary>
    [RPC]
    public virtual IEnumerator flashcolors(bool t)
    {
        this.flagpole.SetActiveRecursively(t);
        if (!t)
        {
            this.othergotflag = true;
        }
        else
        {
            this.othergotflag = false;
        }
        this.flagtake.emit = true;
        yield return new WaitForSeconds(2f);
        this.flagtake.emit = false;
    }
}
