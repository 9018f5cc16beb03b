/*
 * Drives which weapon or team flag gun a networked car shows, and places dropped flags, for
 * Capture the Flag and the other game types over Photon. The owning client, or a car run by AI,
 * picks its weapon in setctf and sends that choice to the other clients through rpcsetctf. Remote
 * copies created later ask the owner for its state with setstate. In Capture the Flag, every
 * instance writes its owner's position, flag team and flag-gun state into three static Hashtables
 * each frame. When a flag carrier disconnects, the master client uses those tables to drop the
 * flag where that car last was.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CTFDelegate : Photon.MonoBehaviour
{
    /// <summary>
    /// A Renderer switched through enabled, unlike the other weapons, which are GameObjects
    /// switched with SetActiveRecursively; setstate reads enabled to tell whether it is the current
    /// weapon.
    /// </summary>
    public Renderer rocketgun;
    public GameObject lasergun;
    public GameObject ctfgun;
    public GameObject ctfgunred;
    public GameObject toggleguns;
    public GameObject firepoint;
    public GameObject flagprefab;
    public GameObject flagprefabred;
    public SpawningScript src;
    public ToggleGuns toggun;
    public AuthGameObject authobj;
    public CTFFlagSender flagsender;
    public ChatScript cscript;
    /// <summary>
    /// "red" selects the red flag gun and the red flag prefab; any other value, null included,
    /// falls through to the blue ones in setctf, rpcsetctf and rpcdrop. Each copy of the car gets
    /// its value through setflagteamrpc.
    /// </summary>
    public string flagteam;
    [System.NonSerialized]
    public static bool dropflagvar;
    [System.NonSerialized]
    public static Collider maincol;
    [System.NonSerialized]
    public static Hashtable ptable;
    [System.NonSerialized]
    public static Hashtable ttable;
    [System.NonSerialized]
    public static Hashtable etable;
    [System.NonSerialized]
    public static PhotonPlayer serverplayer;
    [System.NonSerialized]
    public static string servername;
    [System.NonSerialized]
    public static Vector3 serverloc;
    [System.NonSerialized]
    public static string serverteam;
    [System.NonSerialized]
    public static bool serverbol;
    [System.NonSerialized]
    public static bool sayonce;
    /// <summary>
    /// Set true in Start or OnCreatedRoom while this client is master; nothing shown sets it back.
    /// </summary>
    bool wasserver;
    bool ctfgotdisconnected;

    /// <summary>
    /// Layers the downward ray in dropflag may land on when placing a dropped flag.
    /// </summary>
    public LayerMask layermask;

    public GameObject flamethrower;
    public GameObject minigun;
    public GameObject launcher;
    public GameObject missile;
    public GameObject railgun;
    public GameObject lasercannon;
    public GameObject shotgun;

    /// <summary>
    /// When isAI is set, the car passes the ownership checks as if it were owned and picks rocket
    /// or laser from firetype instead of ChatScript's weapon names.
    /// </summary>
    public AIManager aimanager;
    
    // -- CTF Functions -- //
    public virtual void Start()
    {
        // The null checks let this part run before Main; the unconditional Clear calls further
        // down need Main to have created the tables by then.
        if (ptable != null)
            ptable.Clear();
        if (ttable != null)
            ttable.Clear();
        if (etable != null)
            etable.Clear();
        
        // Only the human owner announces itself; addme goes to All, so every client, this one
        // included, records the position and answers with its username.
        if ((photonView.isMine)&&(!aimanager.isAI))
        {
            ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("addme",PhotonTargets.All,this.transform.position);            
            if (ctfgotdisconnected) {
                foreach (GameObject myobj in FindObjectsOfType(typeof(GameObject))) {
                    if ((myobj.name == "FlagPrefabBlue(Clone)")||(myobj.name == "FlagPrefabRed(Clone)")) {
                        Destroy(myobj);                       
                    }
                }
            }
        }
        // In the three modes without flags, the local human car is set to Untagged; AI and remote
        // cars keep their tag.
        if ((AuthGameObject.gametype == "Freeplay")||(AuthGameObject.gametype=="Deathmatch")||(AuthGameObject.gametype=="Survival"))
        {
            if ((photonView.isMine) && (!aimanager.isAI))
                this.gameObject.tag = "Untagged";
        }

        // The tables are static, so each new car's Start wipes the entries of every other car; in
        // Capture the Flag, Update refills them on the next frame.
        ptable.Clear();
        ttable.Clear();
        etable.Clear();
        dropflagvar = false;
        
        // For the owner or an AI car, both flag guns are hidden first, then setctf(false) equips
        // the normal weapon and broadcasts that choice to Others.
        if ((photonView.isMine)||(aimanager.isAI))
        {
            maincol = this.collider;
            ctfgunred.SetActiveRecursively(false);
            ctfgun.SetActiveRecursively(false);
            setctf(false);
        }

        
        // wasserver only ever turns true here and in OnCreatedRoom.
        if (PhotonNetwork.isMasterClient)
            wasserver = true;

        sayonce = false;        
        // In Capture the Flag, a remote copy asks the owner for its current weapon and flag state,
        // then also announces itself with addme. On the owner's side setctf(false) runs again,
        // after the call above.
        if (AuthGameObject.gametype == "Capture the Flag")
        {
            // An AI car whose view is not owned here is a remote copy and takes this branch too.
            if (!photonView.isMine)
            {
                ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("setstate",photonView.owner);
                ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("addme",PhotonTargets.All,this.transform.position);
            }
            else
            {
                setctf(false);
            }
        } else 
            if ((photonView.isMine)||(aimanager.isAI))
            {
                setctf(false);
            }
            else
            {
                ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("setstate",photonView.owner);
            }
            
    }

    public virtual void OnCreatedRoom()
    {
        ctfgotdisconnected = false;
        // The client that creates the room is the master client, so wasserver becomes true here.
        if (PhotonNetwork.isMasterClient)
            wasserver = true;

        sayonce = false;        
        
        if ((ctfgotdisconnected)&&(AuthGameObject.gametype == "Capture the Flag")) {
            foreach (GameObject myobj in FindObjectsOfType(typeof(GameObject))) {
                if (myobj.name == "FlagPrefabBlue(Clone)") {
                    ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("serverCreateFlag",PhotonTargets.AllBuffered, "blue", myobj.transform.position, myobj.transform.rotation); 
                }
                if (myobj.name == "FlagPrefabRed(Clone)") {
                    ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("serverCreateFlag",PhotonTargets.AllBuffered, "red", myobj.transform.position, myobj.transform.rotation); 
                }
            }
        }
    }
    /// <summary>
    /// Runs on each receiver and creates a local, non-networked flag. "blue" picks flagprefab, and
    /// any other string picks flagprefabred; the AllBuffered send also delivers it to clients that
    /// join later.
    /// </summary>
    [RPC]
    public virtual void serverCreateFlag(string t, Vector3 pos, Quaternion rot) {
        if (t == "blue")
            Object.Instantiate(flagprefab, pos, rot);
        else
            Object.Instantiate(flagprefabred, pos, rot);
    }
        
    /// <summary>
    /// Keeps only the first position from each sender, then answers the sender with this client's
    /// username. Because addme is sent to All, the sender gets one returnedserver per client in the
    /// room, its own included.
    /// </summary>
    [RPC]
    public virtual void addme(Vector3 t, PhotonMessageInfo info)
    {
        if (!ptable.ContainsKey(info.sender))
            ptable.Add(info.sender, t);
        ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("returnedserver",info.sender,AuthGameObject.username);
    }
    
    /// <summary>
    /// Each reply overwrites both fields, so they end up holding whichever reply arrived last.
    /// </summary>
    [RPC]
    public virtual void returnedserver(string s, PhotonMessageInfo info)
    {
        servername = s;
        serverplayer = info.sender;
    }
    
    
    /// <summary>
    /// Every instance writes the entry for its owner each frame, so two cars with the same owner
    /// share one entry and the last Update of the frame wins.
    /// </summary>
    public virtual void Update()
    {
        if (AuthGameObject.gametype == "Capture the Flag")
        {
            // A Hashtable indexer set adds a missing key, so no ContainsKey check is needed here;
            // the two blocks below reach the same result with explicit checks.
            ptable[photonView.owner] = this.transform.position;
            if (!ttable.ContainsKey(photonView.owner))
                ttable.Add(photonView.owner, flagteam);
            else
                ttable[photonView.owner] = flagteam;
            if (!etable.ContainsKey(photonView.owner))
            {
                // Carrying is true while either flag gun is active on this car.
                if ((ctfgun.active == true)||(ctfgunred.active == true))
                    etable.Add(photonView.owner, true);
                else
                    etable.Add(photonView.owner, false);
            }
            else
            {
                if ((ctfgun.active == true)||(ctfgunred.active == true))
                    etable[photonView.owner] = true;
                else
                    etable[photonView.owner] = false;
            }          
        }
    }
    
    
    /// <summary>
    /// Unity runs this message as a coroutine on every client. Each client removes the player from
    /// the tables and notifies the spawn point, but only the master client respawns the flag.
    /// </summary>
    public virtual IEnumerator OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        // Acts only for another player who has entries in ptable and etable and was carrying a
        // flag; a player never seen by Update in Capture the Flag is ignored.
        if ((player != PhotonNetwork.player)&&(ptable.ContainsKey(player))&&(etable.ContainsKey(player))&&((bool)etable[player]))
        {
            // The leading slash limits Find to a root-level object named Spawn Point.
            GameObject spawnobj = GameObject.Find("/Spawn Point");
            spawnobj.SendMessage("droppedflag", player);
            // The values are read before the entries are removed, because the coroutine resumes
            // after the wait. For example, a red carrier last at (10, 2, 5) makes the master drop
            // a red flag 3.3 above the ground found below that point.
            Vector3 pos = (Vector3)ptable[player];
            string team = (string)ttable[player];
            bool boo = (bool)etable[player];

            ptable.Remove(player);
            ttable.Remove(player);
            etable.Remove(player);
            // The master check comes after the 1.5 second wait, so a client that became master
            // during the wait also drops the flag.
            yield return new WaitForSeconds(1.5f);
            if ((PhotonNetwork.isMasterClient)&&(boo == true))
                StartCoroutine(dropflag(pos, team));
        }
    }
        
    /// <summary>
    /// Runs on the owner when a remote copy asks for state; both replies go only to the requesting
    /// client.
    /// </summary>
    [RPC]
    public virtual void setstate(PhotonMessageInfo info)
    {
        if ((ctfgun.active == true)||(ctfgunred.active == true))
        {
            // ctfgun is checked first, so blue is reported if both flag guns are active. The team
            // is sent before rpcsetctf so the requester already has the right flagteam when it
            // picks the gun.
            if (ctfgun.active == true)
                ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("setflagteamrpc",info.sender,"blue");
            else
                ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("setflagteamrpc",info.sender,"red");
                        
            ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("rpcsetctf",info.sender,true,"nothing");

        }
        else
        {
            // Each active weapon overwrites the name, so later checks win, with shotgun over all.
            // With none active the name stays null, and rpcsetctf(false, null) only hides the flag
            // guns on the requester.
            string weapon = null;
            if (rocketgun.enabled)
                weapon = "rocket";
            if (lasergun.active)
                weapon = "laser";
            if (flamethrower.active)
                weapon = "flamethrower";
            if (minigun.active)
                weapon = "minigun";
            if (launcher.active)
                weapon = "launcher";
            if (missile.active)
                weapon = "missile";
            if (railgun.active)
                weapon = "railgun";
            if (lasercannon.active)
                weapon = "lasercannon";
            if (shotgun.active)
                weapon = "shotgun";
            ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("rpcsetctf",info.sender,false,weapon);
        }
    }
    
    /// <summary>
    /// Sent to All, this client included, so the local flagteam also changes through the RPC rather
    /// than directly.
    /// </summary>
    public virtual void setflagteam(string t)
    {
        ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("setflagteamrpc",PhotonTargets.All,t);
    }
    [RPC]
    public virtual void setflagteamrpc(string t)
    {
        flagteam = t;
    }
    
    /// <summary>
    /// Only the owner or an AI car acts; on a remote copy the call does nothing. true in Capture
    /// the Flag shows the team's flag gun. Any other call re-equips a weapon by ToggleGuns.curmode,
    /// 1 meaning primary and anything else secondary.
    /// </summary>
    public virtual void setctf(bool t)
    {
        if ((photonView.isMine)||(aimanager.isAI))
        {
            // SendMessage reaches scripts on the toggleguns and firepoint objects; with Unity's
            // default options it logs an error if neither object has a setctf method.
            toggleguns.SendMessage("setctf",t);
            firepoint.SendMessage("setctf",t);
            // true outside Capture the Flag falls to the else branch and equips the normal weapon.
            if ((t==true)&&(AuthGameObject.gametype == "Capture the Flag"))
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);               
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);               
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
                // "red" shows the red gun and hides the blue one; any other team shows blue and
                // hides red.
                if (flagteam == "red")
                {
                    ctfgunred.SetActiveRecursively(t);
                    ctfgun.SetActiveRecursively(!t);
                }
                else
                {
                    ctfgun.SetActiveRecursively(t);
                    ctfgunred.SetActiveRecursively(!t);
                }
                
            }
            else
            {
                ctfgunred.SetActiveRecursively(false);
                ctfgun.SetActiveRecursively(false);
                if (ToggleGuns.curmode == 1)
                {
                    
                    // Every branch sets all nine weapons, so when several conditions match, the
                    // last matching branch decides. An AI car uses firetype 0 for rocket and 1 for
                    // laser.
                    if ((ChatScript.primaryweapon == "rocket")||((aimanager.isAI)&&(aimanager.firetype == 0)))
                    {
                        rocketgun.enabled = true;
                        lasergun.SetActiveRecursively(false);
                        flamethrower.SetActiveRecursively(false);
                        minigun.SetActiveRecursively(false);
                        launcher.SetActiveRecursively(false);
                        missile.SetActiveRecursively(false);
                        railgun.SetActiveRecursively(false);
                        lasercannon.SetActiveRecursively(false);
                        shotgun.SetActiveRecursively(false);
                    }
                    if ((ChatScript.primaryweapon == "laser")||((aimanager.isAI)&&(aimanager.firetype == 1)))
                    {
                        rocketgun.enabled = false;
                        lasergun.SetActiveRecursively(true);  
                        flamethrower.SetActiveRecursively(false);
                        minigun.SetActiveRecursively(false);
                        launcher.SetActiveRecursively(false);
                        missile.SetActiveRecursively(false);
                        railgun.SetActiveRecursively(false);
                        lasercannon.SetActiveRecursively(false);
                        shotgun.SetActiveRecursively(false);
                    }
                    // These choices apply only to human players; an AI car with any other firetype
                    // gets no branch, so its flag guns are off and its other weapons stay as they
                    // were.
                    if (!aimanager.isAI)
                    {
                        if ((ChatScript.primaryweapon == "launcher")||(ChatScript.primaryweapon == "emplauncher")||(ChatScript.primaryweapon == "grappling")||(aimanager.isAI))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(true);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if ((ChatScript.primaryweapon == "flamethrower")&&(!aimanager.isAI))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(true);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if ((ChatScript.primaryweapon == "minigun")&&(!aimanager.isAI))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(true);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        // Repeats the laser choice above with the same outcome.
                        if (ChatScript.primaryweapon == "laser")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(true);  
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if ((ChatScript.primaryweapon == "missile")&&(!aimanager.isAI))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(true);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if ((ChatScript.primaryweapon == "railgun")&&(!aimanager.isAI))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(true);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if ((ChatScript.primaryweapon == "lasercannon")&&(!aimanager.isAI))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(true);
                            shotgun.SetActiveRecursively(false);
                        }
                        if ((ChatScript.primaryweapon == "shotgun")&&(!aimanager.isAI))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(true);
                        }
                    }
                }
                else
                {
                    // Secondary weapons apply only to human players; an AI car outside mode 1
                    // keeps whatever weapons it already had, with the flag guns hidden.
                    if (!aimanager.isAI)
                    {
                        if (ChatScript.secondaryweapon == "rocket")
                        {
                            rocketgun.enabled = true;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if ((ChatScript.secondaryweapon == "launcher")||(ChatScript.secondaryweapon == "emplauncher")||(ChatScript.secondaryweapon == "grappling"))
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(true);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if (ChatScript.secondaryweapon == "flamethrower")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(true);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if (ChatScript.secondaryweapon == "minigun")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(true);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if (ChatScript.secondaryweapon == "laser")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(true);  
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if (ChatScript.secondaryweapon == "missile")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(true);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if (ChatScript.secondaryweapon == "railgun")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(true);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(false);
                        }
                        if (ChatScript.secondaryweapon == "lasercannon")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(true);
                            shotgun.SetActiveRecursively(false);
                        }
                        if (ChatScript.secondaryweapon == "shotgun")
                        {
                            rocketgun.enabled = false;
                            lasergun.SetActiveRecursively(false);
                            flamethrower.SetActiveRecursively(false);
                            minigun.SetActiveRecursively(false);
                            launcher.SetActiveRecursively(false);
                            missile.SetActiveRecursively(false);
                            railgun.SetActiveRecursively(false);
                            lasercannon.SetActiveRecursively(false);
                            shotgun.SetActiveRecursively(true);
                        }
                    }
                }
            }
            // Sends the choice to Others, where rpcsetctf rebuilds it. A human sends the weapon
            // name for the current mode; an AI car sends "rocket" for firetype 0 and "laser" for
            // every other value.
            if (!aimanager.isAI)
            {
                if (ToggleGuns.curmode == 1)
                    ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("rpcsetctf",PhotonTargets.Others,t,ChatScript.primaryweapon);
                else
                    ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("rpcsetctf",PhotonTargets.Others,t,ChatScript.secondaryweapon);
            }
            else
                ((PhotonView)this.gameObject.GetComponent(typeof(PhotonView))).RPC("rpcsetctf",PhotonTargets.Others,t,aimanager.firetype==0?"rocket":"laser");
        }
    }

    /// <summary>
    /// FlagCapture's question to a car entering it: a car showing a flag gun answers with that flag's team, and the
    /// FlagCapture of that team hides its flag.
    /// </summary>
    public virtual void FlagEnabled(GameObject t)
    {
        // A car with neither flag gun active sends nothing back, so the sender gets no answer.
        if ((ctfgun.active == true)||(ctfgunred.active == true))
            t.SendMessage("yeshide", flagteam);
    }

    public virtual void dropflagdel(Vector3 t)
    {
        // An empty team tells dropflag to use this car's own flagteam.
        StartCoroutine(dropflag(t,""));
        
    }
    
    public virtual IEnumerator dropflag(Vector3 t, string f)
    {
        RaycastHit hit = new RaycastHit();     
        // Casts straight down from t, with no distance limit, against layermask only. With no hit,
        // no flag is spawned, but dropflagvar still pulses.
        if (Physics.Raycast(t, -Vector3.up, out hit, Mathf.Infinity, layermask))
        {
            // The flag's up axis is tilted to the surface normal and raised 3.3 above the hit; a
            // hit at (4, 10, 7) places the flag at (4, 13.3, 7).
            Quaternion rot = Quaternion.FromToRotation(Vector3.up, hit.normal);
            Vector3 pos = hit.point;
            pos.y = pos.y+3.3f;
            // A non-empty f wins; OnPhotonPlayerDisconnected passes the disconnected carrier's
            // team here.
            if (f != "")
                rpcdrop(pos,rot,f);
            else
                rpcdrop(pos,rot,flagteam);
        }
        // Three yield null steps keep the flag true for three frames before it is cleared.
        dropflagvar = true;
        yield return null;
        yield return null;
        yield return null;
        dropflagvar = false;

    }

    
    /// <summary>
    /// Not marked as an RPC, so it runs only on the caller, but PhotonNetwork.Instantiate creates
    /// the flag on every client. It finds the prefab by name in group 0. "red" spawns the red flag,
    /// and any other string, empty included, spawns the blue one.
    /// </summary>
    public virtual void rpcdrop(Vector3 t,Quaternion q,string s)
    {
        if (s == "red")
            PhotonNetwork.Instantiate(flagprefabred.name, t, q, 0);
        else
            PhotonNetwork.Instantiate(flagprefab.name, t, q, 0);
    }
    
    /// <summary>
    /// Runs on remote copies. It mirrors setctf without the ownership check and without the
    /// firepoint message, choosing the weapon from the name i. The flag gun follows this copy's
    /// flagteam, which setstate sends through setflagteamrpc just before.
    /// </summary>
    [RPC]
    public virtual void rpcsetctf(bool t, string i)
    {
        toggleguns.SendMessage("setctf",t);
        // true outside Capture the Flag falls to the else branch, as in setctf.
        if ((t==true)&&(AuthGameObject.gametype == "Capture the Flag"))
        {
            rocketgun.enabled = false;
            lasergun.SetActiveRecursively(false);               
            flamethrower.SetActiveRecursively(false);
            minigun.SetActiveRecursively(false);
            launcher.SetActiveRecursively(false);               
            missile.SetActiveRecursively(false);
            railgun.SetActiveRecursively(false);
            lasercannon.SetActiveRecursively(false);
            shotgun.SetActiveRecursively(false);
            if (flagteam == "red")
            {
                ctfgunred.SetActiveRecursively(t);
                ctfgun.SetActiveRecursively(!t);
            }
            else
            {
                ctfgun.SetActiveRecursively(t);
                ctfgunred.SetActiveRecursively(!t);
            }
            
        }
        else
        {
            ctfgunred.SetActiveRecursively(false);
            ctfgun.SetActiveRecursively(false);
            // Each branch sets all nine weapons; a name matching no branch, null included, leaves
            // only the flag guns hidden and every other weapon as it was.
            if (i == "rocket")
            {
                rocketgun.enabled = true;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if ((i == "launcher")||(i == "emplauncher")||(i == "grappling"))
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(true);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (i == "flamethrower")
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(true);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (i == "laser")
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(true);  
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (i == "minigun")
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(true);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (i == "missile")
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(true);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (i == "railgun")
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(true);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(false);
            }
            if (i == "lasercannon")
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(true);
                shotgun.SetActiveRecursively(false);
            }
            if (i == "shotgun")
            {
                rocketgun.enabled = false;
                lasergun.SetActiveRecursively(false);
                flamethrower.SetActiveRecursively(false);
                minigun.SetActiveRecursively(false);
                launcher.SetActiveRecursively(false);
                missile.SetActiveRecursively(false);
                railgun.SetActiveRecursively(false);
                lasercannon.SetActiveRecursively(false);
                shotgun.SetActiveRecursively(true);
            }
        }
    }
    
    /// <summary>
    /// Creates the three shared tables. Because they are static, running this again drops every
    /// entry for all instances; Start clears them without null checks, so they must exist before it
    /// runs.
    /// </summary>
    public virtual void Main()
    {
        ptable = new Hashtable();
        ttable = new Hashtable();
        etable = new Hashtable();   
    }
}
