/*
 * Follows a fired rocket frame by frame and turns its first hit into an explosion, damage messages
 * and a networked blast. Update linecasts from the previous position to the current one. On a hit
 * it runs rocketblowup locally and notifies barrels, canisters and bots. It then either broadcasts
 * an RPC carrying the hit point in the target's local space, or damages the local player or an AI
 * directly. rocketblowup turns that point back into world space, spawns the explosion and sends
 * damage at most once, then destroys the rocket after 2.5 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RocketBlowup : Photon.MonoBehaviour {
public Transform explosion;
public GameObject killp;
public GameObject smoke;
public ParticleEmitter smokepart;
public GameObject splashprefab;
 bool splashonce;
 bool cansplash;
 bool disableray;
public string username = string.Empty;

 int level;
 string team = string.Empty;
 bool exploded;
 bool gavedamage;
 bool botfire;

 Vector3 lastpos = Vector3.zero;

public LayerMask layermask;
public LayerMask startlayermask;

public Transform targetpos;


[HideInInspector]
public WhirldIn win;
[HideInInspector]
public AuthGameObject authobj;
[HideInInspector]
public ReturnName returnname;

[HideInInspector]
public PlayerRemote playerremote;
[HideInInspector]
public SpawningScript spwnsrc;
[HideInInspector]
public MasterServerScript mserver;

public int pid;
public float dM = 1.0f;

public virtual void setBot (){
botfire = true;
}

/// <summary>
/// Resets the exploded and gavedamage guards together with the owner name, so this shot starts with
/// both clear.
/// </summary>
public virtual void setowner(object u){
exploded = false;
gavedamage = false;
username = (string)u;
}

public virtual void setlevel(int l){
level = l;
}


public virtual void setteam(string t){
// team is recorded only when friendly fire is off and the game type is not Deathmatch, Freeplay or
// Survival; otherwise it stays empty for the team2 comparisons.
if (!AuthGameObject.ff && AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival"){

team = t;
}

}

public virtual void Update () {

if (WhirldIn.hassea || AuthGameObject.whirldurl == string.Empty){
// The splash fires once, when the rocket reaches y = 11.5 or lower after having been above it, so
// a rocket that never rises above that height never splashes.
if (transform.position.y > 11.5f){
cansplash = true;
}

if (transform.position.y <= 11.5f && cansplash == true && splashonce == false){
splashonce = true;
 Instantiate(splashprefab, new Vector3(transform.position.x,11.5f,transform.position.z), Quaternion.Euler(0,0,0));
}

}

  // Seeds lastpos on the first frame so the first linecast has zero length instead of starting at
  // the world origin.
  if(lastpos == Vector3.zero){
    lastpos = transform.position;
  }

  RaycastHit hit;

if (disableray == false){

  // Casting between frame positions catches targets that a fast rocket would otherwise pass
  // through between frames.
  if(Physics.Linecast (lastpos,transform.position, out hit, layermask)) {
   // The hit is skipped only for a locally owned, non-bot object whose returned name equals the
   // shooter's username, unless the username is Killer_Drones.
   if (hit.transform.gameObject.GetComponent(typeof(PhotonView)) == null || (hit.transform.gameObject.GetComponent(typeof(PhotonView)) as PhotonView).isMine == false  || username == "Killer_Drones" ||  hit.transform.gameObject.name.Contains("Bot") ||  
   (hit.transform.gameObject.GetComponent<AIManager>().enabled && (hit.transform.gameObject.GetComponent(typeof(ReturnName)) as ReturnName).returnName() != username) 
   ||  ((hit.transform.gameObject.GetComponent(typeof(PhotonView)) as PhotonView).isMine == true  && (hit.transform.gameObject.GetComponent(typeof(ReturnName)) as ReturnName).returnName() != username)  ) {

    if(hit.transform.gameObject.tag != "WorldColliders" && hit.transform.gameObject.name != "RollOverCol"){
    Quaternion hitrot = transform.rotation;
    Vector3 hitpos = hit.point;


    // Started with an empty user, so the coroutine treats hitpos as a world point and skips the
    // spawned-car lookup.
    StartCoroutine(rocketblowup(hitpos,hitrot, ""));

    if (hit.transform.gameObject.name == "OilBarrel"){
     Transform otrans = hit.transform.Find("BarrelTrigger");
    otrans.SendMessage("rockethit",username + "|1");

    }
    if (hit.transform.gameObject.name == "CanisterPrefab"){
     hit.transform.gameObject.SendMessage("rockethit",username + "|1");

    }


    if (hit.transform.gameObject.name.Contains("Bot") && botfire == false){
    hit.transform.gameObject.SendMessage("rockethit",username + "*", SendMessageOptions.DontRequireReceiver);
    }


    string un = string.Empty;
    string tgun = string.Empty;

      if (hit.transform.gameObject.name.Contains("CarPrefab(Clone)") || hit.transform.gameObject.name == "MainBoxCol" || 
    hit.transform.gameObject.name == "HumanPrefab(Clone)"){
   ReturnName rn = hit.transform.gameObject.GetComponent("ReturnName") as ReturnName;
     if (rn.returnAI() == false){
        if (AuthGameObject.username != username || (hit.transform.gameObject.GetComponent(typeof(PhotonView)) as PhotonView).isMine == false ){

        returnname = hit.transform.gameObject.GetComponent("ReturnName") as ReturnName;
        un = returnname.returnName();


        if (AuthGameObject.username == username){
        // The shooter sends the hit point in the target's local space, so each receiver rebuilds
        // it against its own copy of that target in rocketblowup.
        hitpos = hit.transform.gameObject.transform.InverseTransformPoint(hitpos);

         (GameObject.Find("/ProjectileMan").GetComponent(typeof(PhotonView)) as PhotonView).RPC("rocketblowup", PhotonTargets.All, hitpos, hitrot, un, pid);
        }

          else if (un == AuthGameObject.username && gavedamage == false && team != SpawningScript.team2){
          gavedamage = true;
          SpawningScript.playertrans.gameObject.SendMessage("rockethit",username + "|" + level.ToString() + "|" + dM);
          localRocketBlowup(hitpos,hitrot);

          }

        }
     }
     else {
            gavedamage = true;
            hit.transform.SendMessage("rockethit",username + "|" + level.ToString() + "|" + dM);
            localRocketBlowup(hitpos,hitrot);
     }
    }
    else {
   localRocketBlowup(hitpos,hitrot);
    }



    // Stops further linecasts, so each rocket handles only its first hit.
    disableray = true;




    }
   }

}
  lastpos = transform.position;

}

}

/// <summary>
/// The exploded flag makes this spawn nothing for a rocket already blown up by rocketblowup; only
/// the splash check still runs.
/// </summary>
public virtual void localRocketBlowup(Vector3 pos, Quaternion rot){


    if (exploded == false){
    exploded = true;
   rigidbody.isKinematic = true;
   collider.isTrigger = true;

     Instantiate(explosion, pos, rot);
     smokepart.emit = false;
 
	StartCoroutine(waitDestroy());
 

   }

if (transform.position.y <= 11.5f && cansplash == true && splashonce == false){
 splashonce = true;
 Instantiate(splashprefab, new Vector3(transform.position.x,11.5f,transform.position.z), Quaternion.Euler(0,0,0));
}

if (exploded == false)
	Destroy (killp);

}

public virtual IEnumerator waitDestroy(){
	yield return new WaitForSeconds (2.5f);
	if (this != null){
		Destroy(gameObject);
	}

}

public virtual IEnumerator rocketblowup(Vector3 pos, Quaternion rot, string user){


	// An empty user means pos is already in world space; otherwise pos is in the local space of
	// the car or human whose returned name equals user.
	if (user != string.Empty){

          int scount = 0;
          // Iterating a copy lets null entries be removed from spawnedCars during the loop. scount
          // advances only on non-null items, so it matches the live index: for [A, null, B], A
          // moves scount to 1, RemoveAt(1) drops the null, and B then sits at index 1.
          foreach (GameObject obj in new ArrayList(SpawningScript.spawnedCars)){
            if (obj != null){
              if(obj.name == "CarPrefab(Clone)" || obj.name == "HumanPrefab(Clone)"){
				
				 if (obj.layer != 16){
				returnname = obj.gameObject.GetComponent("ReturnName") as ReturnName;
	 
                if (user == returnname.returnName()){
                pos = obj.transform.TransformPoint(pos);
                break;
                }
				 }
              }
              scount++;
            } else {
            SpawningScript.spawnedCars.RemoveAt(scount);
            }

          }
      }

    Transform exin = null;
    if (exploded == false){
    exploded = true;
    exin = Instantiate(explosion, pos, rot) as Transform;
    }
    else {

     // A repeat call spawns a second explosion only for the local user or an AI name, and only
     // before damage has been sent.
     if (AuthGameObject.username == user || user == MasterServerScript.ainame || user == MasterServerScript.ainame2 || user == MasterServerScript.ainame3){
        if (gavedamage == false){
        exploded = true;
        exin = Instantiate(explosion, pos, rot) as Transform;
        }
     }
     }


     // AI damage is applied only on the master client, with aiplayerobjs index 0, 1 or 2 matching
     // ainame, ainame2 or ainame3; the non-empty check keeps an unset name from matching.
     if (user == MasterServerScript.ainame && gavedamage == false && PhotonNetwork.isMasterClient && MasterServerScript.ainame != string.Empty){
          gavedamage = true;
          // The damage string is owner|level|dM, so level 3 with the default dM gives "name|3|1".
          SpawningScript.aiplayerobjs[0].SendMessage("rockethit",username + "|" + level.ToString() + "|" + dM);
     }


     if (user == MasterServerScript.ainame2 && gavedamage == false && PhotonNetwork.isMasterClient && MasterServerScript.ainame2 != string.Empty){
          gavedamage = true;
          SpawningScript.aiplayerobjs[1].SendMessage("rockethit",username + "|" + level.ToString() + "|" + dM);
     }

     if (user == MasterServerScript.ainame3 && gavedamage == false && PhotonNetwork.isMasterClient && MasterServerScript.ainame3 != string.Empty){
          gavedamage = true;
          SpawningScript.aiplayerobjs[2].SendMessage("rockethit",username + "|" + level.ToString() + "|" + dM);
     }


     if (AuthGameObject.username == user && gavedamage == false && team != SpawningScript.team2){
          gavedamage = true;
          SpawningScript.playertrans.gameObject.SendMessage("rockethit",username + "|" + level.ToString() + "|" + dM);
     }

     if (transform.position.y <= 11.5f && cansplash == true && splashonce == false){
      splashonce = true;
      Instantiate(splashprefab, new Vector3(transform.position.x,11.5f,transform.position.z), Quaternion.Euler(0,0,0));
     }

     transform.DetachChildren();
     rigidbody.isKinematic = true;
     collider.isTrigger = true;
     Destroy(killp);
     smokepart.emit = false;

     yield return new WaitForSeconds (2.5f);
	// Checks that the component was not destroyed during the 2.5-second wait.
	if (this != null){
		Destroy (gameObject);
	}

}



}
