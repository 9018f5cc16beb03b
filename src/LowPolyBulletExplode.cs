/*
 * Moves a fired projectile each frame and checks the path since its last position with a linecast
 * to find hits. On a hit it spawns explosion, decal and splash effects and sends a damage message.
 * The payload is "owner|level|dM", and the message is railBulletHit for bType "railgun", bulletHit
 * for "regular" and shotgunBulletHit otherwise. Hits on networked cars or humans are routed
 * through the ProjectileMan PhotonView "bulletHit" RPC with a hit-local position, and bulletHit
 * turns that back into world space. The exploded and gavedamage flags make effects and damage
 * happen once per projectile, and setOwner resets both. The projectile destroys itself 2.5 seconds
 * after exploding or when the 6-second timeout ends.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class LowPolyBulletExplode : Photon.MonoBehaviour {
    public string bType = "regular";
    private Vector3 lastpos;
    public GameObject explosion;
    public GameObject explosionground;
    private string theowner;
    /// <summary>
    /// Lifetime in seconds, counted down in LateUpdate; at zero the object is destroyed even if it
    /// never hit anything.
    /// </summary>
    private float timeout=6.0f;
    public LayerMask layermask;
    public GameObject splashprefab;
    private bool splashonce;
    private bool cansplash;
    public WhirldIn win;
    public AuthGameObject authobj;
    public ReturnName returnname;
    public PlayerRemote playerremote;
    public SpawningScript spwnsrc;
    public MasterServerScript mserver;
    private int level;
    private string team=string.Empty;
    private int id;
    /// <summary>
    /// Ids already handled by bulletHit, so a repeated RPC for the same shot is ignored.
    /// </summary>
    private ArrayList idlist = new ArrayList();
    private bool exploded;
    private bool gavedamage;
    private bool botfire;
    public GameObject decalPrefab;
    public GameObject firedFromObject;
    public GameObject realFiredFromObject;
    public ProjectileReferenceManager projMan;
    public float dM=1F;

    public virtual void setBot()
    {
        botfire=true;
    }
    public virtual void setteam(string t)
    {
        // The team is kept only with friendly fire off and in a game type other than Deathmatch,
        // Freeplay or Survival. Otherwise it stays empty, and the team2 check in LateUpdate uses
        // that value.
        if (!AuthGameObject.ff && AuthGameObject.gametype!="Deathmatch" && AuthGameObject.gametype!="Freeplay" && AuthGameObject.gametype!="Survival")
            team=t;
    }
    public virtual void Awake()
    {
        // Marks this projectile itself, so a linecast hit on its own object is skipped in
        // LateUpdate.
        firedFromObject=gameObject;
        // lastpos is taken before the nudge, so the first linecast starts at the spawn point. At
        // 60 fps the nudge is 100 × 0.0167 ≈ 1.7 units.
        lastpos=transform.position;
        transform.Translate(Vector3.forward * 100 * Time.deltaTime);
    }
    public virtual void LateUpdate ()
    {
        // The splash check runs only when the level has sea or no whirld URL is set.
        if (WhirldIn.hassea || AuthGameObject.whirldurl==string.Empty)
        {
            if (transform.position.y > 11.5f)
            {
                // The projectile must first be seen above 11.5, so one fired from below that
                // height never splashes.
                cansplash=true;
            }
            if (transform.position.y <= 11.5f && cansplash==true && !splashonce)
            {
                splashonce=true;
                Object.Instantiate(splashprefab, new Vector3(transform.position.x , 11.5f , transform.position.z), Quaternion.Euler(0,0,0));
            }
        }
        if (!exploded){
            RaycastHit hit = new RaycastHit();
            // The segment from lastpos to the current position is tested. At 60 fps a regular shot
            // moves about 3000 × 0.0167 = 50 units per frame, so a plain position check would
            // tunnel through thin objects.
            if (Physics.Linecast(lastpos, transform.position, out hit, layermask))
            {
                // Hits on any part of the shooter's own hierarchy are ignored.
                if (!realFiredFromObject || hit.transform.root!=realFiredFromObject.transform.root)
                {
                bool handled=false;
                // The hit counts only for objects this client owns or that have no PhotonView, or
                // for bots and AI; a remote-owned target without an AIManager is ignored.
                if (!((hit.transform.gameObject.GetComponent(typeof(PhotonView)) as PhotonView) && !(hit.transform.gameObject.GetComponent(typeof(PhotonView)) as PhotonView).isMine) || (hit.transform.gameObject.GetComponent(typeof(PhotonView)) as PhotonView).isMine || hit.transform.gameObject.name.Contains("Bot") || (hit.transform.gameObject.GetComponent<AIManager>() && hit.transform.gameObject.GetComponent<AIManager>().enabled))
                    if (hit.transform.gameObject!=firedFromObject)
                    {
                        Quaternion brot=Quaternion.FromToRotation(Vector3.up, hit.normal);
                        Vector3 pos=hit.point;
                        string name=string.Empty;
                        string tea=string.Empty;
                        // These named objects are networked players, and their damage is decided
                        // by the owner/victim logic below instead of being applied locally.
                        if (hit.transform.gameObject.name=="CarPrefab(Clone)" || hit.transform.gameObject.name=="MainBoxCol" || hit.transform.gameObject.name=="HumanPrefab(Clone)")
                        {
                            returnname=hit.transform.gameObject.GetComponent(typeof(ReturnName)) as ReturnName;
                            name=returnname.returnName();
                            ReturnName ret=hit.transform.gameObject.GetComponent(typeof(ReturnName)) as ReturnName;
                            // Non-AI targets are split by role: the shooter's client reports the
                            // hit, and the victim's client applies its own damage.
                            if (!(ret!=null && ret.returnAI()))
                            {
                                if(AuthGameObject.username==theowner)
                                {
                                    // The point is sent in the target's local space because the
                                    // target may sit at a different position on each client.
                                    // bulletHit converts it back with TransformPoint on the
                                    // matching spawned object.
                                    pos=hit.transform.gameObject.transform.InverseTransformPoint(pos);
                                    ((PhotonView)GameObject.Find("/ProjectileMan").GetComponent(typeof(PhotonView))).RPC("bulletHit", PhotonTargets.All, pos, brot, name, id);
                                    if (hit.transform.gameObject.name!="HumanPrefab(Clone)")
                                        decalHit(pos, Quaternion.FromToRotation(Vector3.forward, hit.normal), hit.transform.gameObject);
                                } else if (name==AuthGameObject.username && !gavedamage && team!=SpawningScript.team2)
                                {
                                    gavedamage=true;
                                    // The local player damages itself once, unless this
                                    // projectile's team equals SpawningScript.team2.
                                    SpawningScript.playertrans.gameObject.SendMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"|"+level.ToString()+"|"+dM , SendMessageOptions.DontRequireReceiver);
                                    bulletHitLocal(pos, brot, (Terrain.activeTerrain && hit.transform.gameObject==Terrain.activeTerrain.gameObject) ? true : false, Quaternion.FromToRotation(Vector3.forward, hit.normal), hit.transform.gameObject);
                                }
                            }else{
                                // AI targets are damaged directly on this client, without the RPC.
                                gavedamage=true;
                                hit.transform.gameObject.SendMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"|"+level.ToString()+"|"+dM , SendMessageOptions.DontRequireReceiver);
                                bulletHitLocal(pos, brot, (Terrain.activeTerrain && hit.transform.gameObject==Terrain.activeTerrain.gameObject) ? true : false, Quaternion.FromToRotation(Vector3.forward, hit.normal), hit.transform.gameObject);
                            }
                        } else
                        {
                            if (!exploded)
                            {
                            bulletHitLocal(pos, brot, (Terrain.activeTerrain && hit.transform.gameObject==Terrain.activeTerrain.gameObject) ? true : false, Quaternion.FromToRotation(Vector3.forward, hit.normal), hit.transform.gameObject);
                                // A Bot hit by a non-bot shot gets owner+"*" instead of the level
                                // and multiplier payload. Other objects get the full payload,
                                // broadcast to their children.
                                if (hit.transform.gameObject.name.Contains("Bot") && !botfire)
                                    hit.transform.gameObject.SendMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"*" , SendMessageOptions.DontRequireReceiver);
                                else
                                    hit.transform.gameObject.BroadcastMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"|"+level.ToString()+"|"+dM , SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        handled=true;
                    }
                // When the hit was filtered out or was this projectile, it keeps flying as if
                // nothing was hit.
                if (!handled)
                {
                    lastpos = transform.position;
                    // Speed is 3000 units per second, or 10000 for the railgun, scaled by the
                    // frame time.
                    if (bType!="railgun")transform.Translate(Vector3.forward * 3000 * Time.deltaTime);else transform.Translate(Vector3.forward * 10000 * Time.deltaTime);
                }
                }
            }else{
                lastpos = transform.position;
                if (bType!="railgun") transform.Translate(Vector3.forward * 3000 * Time.deltaTime); else transform.Translate(Vector3.forward * 10000 * Time.deltaTime); 
            }
        }
        if (timeout>0) timeout-=Time.deltaTime;else{
            // Children are released first so they stay in the scene after the projectile is
            // destroyed.
            transform.DetachChildren();
            Destroy(this.gameObject);
        }
    }
    public virtual void decalHit(Vector3 pos, Quaternion brot, GameObject hitobj)
    {
            GameObject bulletDecal = (GameObject)Object.Instantiate(decalPrefab, pos, brot);
            // The decal is moved 0.055 along world +z.
            bulletDecal.transform.Translate(Vector3.forward *0.055f,Space.World);
            // A random spin around z keeps repeated decals from looking the same.
            int spin = Random.Range(0, 360);
            Quaternion rotation = bulletDecal.transform.localRotation;
            Vector3 angles = rotation.eulerAngles;
            angles.z = spin;
            rotation.eulerAngles = angles;
            bulletDecal.transform.localRotation = rotation;
            // Parenting to the hit object makes the decal move with it.
            bulletDecal.transform.parent=hitobj.transform;
    }
    public virtual void bulletHitLocal(Vector3 pos, Quaternion rot, bool t, Quaternion brot, GameObject hitobj)
    {
        // Only the first call spawns effects and schedules destruction, because exploded also
        // stops further linecasts.
        if (!exploded)
        {
            exploded=true;
            // Terrain hits (t true) and humans use the ground explosion, and everything else uses
            // the normal one.
            Object.Instantiate((t || hitobj.name=="HumanPrefab(Clone)")?explosionground:explosion, pos, rot);
            if (hitobj.name!="HumanPrefab(Clone)")
            {
                GameObject bulletDecal = (GameObject)Object.Instantiate(decalPrefab, pos, brot);
                bulletDecal.transform.Translate(Vector3.forward *0.055f,Space.World);
                int ddd = Random.Range(0, 360);
                Quaternion rrr = bulletDecal.transform.localRotation;
                Vector3 ttt = rrr.eulerAngles;
                ttt.z = ddd;
                rrr.eulerAngles = ttt;
                bulletDecal.transform.localRotation = rrr;
                bulletDecal.transform.parent=hitobj.transform;
            }
            StartCoroutine(waitDestroy());
        }
        // The splash is checked again here because the hit may occur in the same frame the
        // projectile drops below 11.5.
        if (transform.position.y <= 11.5f && cansplash==true && !splashonce)
        {
            splashonce=true;
            Object.Instantiate(splashprefab, new Vector3(transform.position.x , 11.5f , transform.position.z), Quaternion.Euler(0,0,0));
        }
    }
    public virtual IEnumerator waitDestroy()
    {
        // The 2.5-second delay lets spawned effects play before the projectile is removed.
        yield return new WaitForSeconds(2.5f);
    Destroy(this.gameObject);
    }
    public virtual IEnumerator bulletHit(Vector3 pos, Quaternion rot, string user, int id)
    {
        bool alreadyhit=false;
        // The RPC goes to every client, and the id list makes each shot id count only once on this
        // instance.
        foreach(int someid in idlist)
        {
            if (someid==id)
                alreadyhit=true;
        }
        if (!alreadyhit)
        {
        idlist.Add(id);
        // With a user name the local point is mapped back to world space on the spawned car or
        // human whose name matches. Objects on layer 16 are skipped.
        if (user!=string.Empty)
        {
            int scount=0;
            // The loop walks a copy, so removing dead entries from the shared list cannot break
            // it.
            foreach (GameObject obj in new ArrayList(SpawningScript.spawnedCars))
            {
                if(obj)
                {
                    if ((obj.name=="CarPrefab(Clone)" || obj.name=="HumanPrefab(Clone)") && obj.layer!=16)
                    {
                        returnname=obj.gameObject.GetComponent("ReturnName") as ReturnName;
                        if (user==returnname.returnName())
                        {
                        pos=obj.transform.TransformPoint(pos);
                        break;}
                    }
                    // scount counts only live entries, so each RemoveAt hits the right slot after
                    // earlier removals. For [A, null, B]: A gives scount 1, then RemoveAt(1)
                    // removes the null, leaving [A, B].
                    scount++;
                }else{
                    SpawningScript.spawnedCars.RemoveAt(scount);
                }
            }
        }
        if (!exploded)
        {
            exploded=true;
            Object.Instantiate(explosion, pos, rot);
        }else if (AuthGameObject.username==user || user==MasterServerScript.ainame || user==MasterServerScript.ainame2 || user==MasterServerScript.ainame3){if(!gavedamage){
            exploded=true;
            Object.Instantiate(explosion, pos, rot);
        }}
        // Only the master client applies damage to the three AI players, each matched by its name
        // to a slot in aiplayerobjs.
        if (user==MasterServerScript.ainame && !gavedamage && PhotonNetwork.isMasterClient && MasterServerScript.ainame!=string.Empty)
        {
            gavedamage=true;
            SpawningScript.aiplayerobjs[0].SendMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"|"+level.ToString()+"|"+dM , SendMessageOptions.DontRequireReceiver);
        }
        if (user==MasterServerScript.ainame2 && !gavedamage  && PhotonNetwork.isMasterClient && MasterServerScript.ainame2!=string.Empty)
        {
            gavedamage=true;
            SpawningScript.aiplayerobjs[1].SendMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"|"+level.ToString()+"|"+dM , SendMessageOptions.DontRequireReceiver);
        }
        if (user==MasterServerScript.ainame3 && !gavedamage  && PhotonNetwork.isMasterClient && MasterServerScript.ainame3!=string.Empty)
        {
            gavedamage=true;
            SpawningScript.aiplayerobjs[2].SendMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"|"+level.ToString()+"|"+dM , SendMessageOptions.DontRequireReceiver);
        }
        // The local player takes the damage here when the RPC names them and LateUpdate has not
        // already applied it.
        if (AuthGameObject.username==user && !gavedamage){
            gavedamage=true;
            SpawningScript.playertrans.gameObject.SendMessage(bType=="railgun" ? "railBulletHit" : bType=="regular" ? "bulletHit" : "shotgunBulletHit", theowner+"|"+level.ToString()+"|"+dM , SendMessageOptions.DontRequireReceiver);
        }    
        if (transform.position.y <= 11.5f && cansplash==true && !splashonce)
        {
            splashonce=true;
            Object.Instantiate(splashprefab, new Vector3(transform.position.x , 11.5f , transform.position.z), Quaternion.Euler(0,0,0));
        }

        transform.DetachChildren();
        yield return new WaitForSeconds(2.5f);
        // The check skips Destroy when the object is already gone, for example through waitDestroy
        // or the timeout.
        if (gameObject)
            Destroy(this.gameObject);
        }
    }
    public virtual void setOwner(string owner)
    {
        // Resetting both flags re-arms the projectile for a new owner.
        exploded=false;
        gavedamage=false;
        theowner=owner;
    }
    public virtual void setlevel(int l)
    {
        level=l;
    }
    public virtual void setID(int i)
    {
        id=i;
    }
    public virtual string returnOwner()
    {
        return theowner;
    }
}
