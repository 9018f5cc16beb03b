/*
 * Defines a networked pickup and a small startup script. The pickup shows its own renderer outside
 * Survival and the crate renderer in Survival. When the local player's car collider enters it, it
 * sends HealthUp, or in Survival grants a random weapon or armor, then hides itself and buffers a
 * destroy RPC to all clients. Each client's destroy hides the item and starts enabledelegate,
 * which shows it again 150 seconds after the RPC timestamp or at round end. HideCursor sets the
 * frame rate target and starts background audio after half a second.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HealthItem : Photon.MonoBehaviour {

public ParticleEmitter glow;
public Renderer crate;

/// <summary>
/// Each entry is "id|display name": the part before '|' goes to changeWeapons and the part after
/// goes into the on-screen message.
/// </summary>
private string[] weaponList = {"flamethrower|flamethrower", "grappling|grappling hook", "lasercannon|laser cannon", "laser|plasma blaster", "minigun|minigun", "missile|missile launcher", "railgun|railgun", "rocket|rocket launcher", "emplauncher|EMP grenade launcher", "launcher|grenade launcher", "shotgun|shotgun"};

private string[] armorList = {"basic armor", "light armor", "assault armor", "heavy armor", "invisibility armor"};

private bool disabled = false;

private ChatScript cscript;
private AuthGameObject authobj;
private HealthBar hbar;
private FireGun fgun;

IEnumerator Start()
{
	// The renderer choice waits 3 seconds, and the disabled check keeps an item that was already
	// collected hidden.
	yield return new WaitForSeconds(3);
	if(AuthGameObject.gametype == "Survival")
	{
		renderer.enabled = false;
		crate.enabled = true;
	}
	else
	{
		crate.enabled = false;
		if(disabled == false) renderer.enabled = true;
	}
}

void OnTriggerEnter(Collider objenter)
{
	if(disabled == false)
	{
		if(objenter.gameObject.name == "MainBoxCol")
		{
			ReturnName rname = (ReturnName)objenter.gameObject.GetComponent("ReturnName");
			// Only the owning client's non-AI car collects the item; other cars entering only
			// receive HealthUp, and the item stays up.
			if(objenter.gameObject.GetComponent<PhotonView>().isMine == true && rname.returnAI() == false)
			{
				if(AuthGameObject.gametype != "Survival")
				{
				objenter.gameObject.SendMessage("HealthUp", 1692);
				}
				else
				{
					// The integer Range(0, 2) returns 0 or 1, an even split between a weapon and
					// armor.
					int ranPU = Random.Range(0, 2);
					
					if(ranPU == 0)
					{
						int newWeapon = Random.Range(0, weaponList.Length);
						
						// When the current gun is "rocket", the new weapon goes to slot 2;
						// otherwise it goes to slot 1.
						if(FireGun.guntype == "rocket")
						{
							GameObject.Find("/GUI/Chat").SendMessage("changeWeapons", weaponList[newWeapon].Split('|')[0] + "|2");
							GameObject.Find("/GUI/SubMessage").SendMessage("setMessage4", "Equipping " + weaponList[newWeapon].Split('|')[1] + " as secondary weapon...\nPress [3] to cancel");
						}
						else
						{
							GameObject.Find("/GUI/Chat").SendMessage("changeWeapons", weaponList[newWeapon].Split('|')[0] + "|1");
							GameObject.Find("/GUI/SubMessage").SendMessage("setMessage4", "Equipping " + weaponList[newWeapon].Split('|')[1] + " as primary weapon...\nPress [3] to cancel");
						}
					}
					else
					{
						// The integer Range gives 0–100, and the thresholds map it to an armor
						// index: 0–30 is 0, 31–60 is 1, 61–80 is 2, 81–90 is 3 and 91–100 is 4.
						// For example, 85 gives 3, heavy armor, and changeArmor receives 4, the
						// 1-based number.
						int newArmor = Random.Range(0, 101);
					
						int the_armor = -1;
						
						if(newArmor >= 0) the_armor++;
						if(newArmor > 30) the_armor++;
						if(newArmor > 60) the_armor++;
						if(newArmor > 80) the_armor++;
						if(newArmor > 90) the_armor++;
						
						
						GameObject.Find("/GUI/Chat").SendMessage("changeArmor", the_armor+1);
						GameObject.Find("/GUI/SubMessage").SendMessage("setMessage4", "Equipping " + armorList[the_armor] + "...\nPress [3] to cancel");
					}
				}
				
				if(AuthGameObject.gametype != "Survival")
				{
					renderer.enabled = false;
				}
				else
				{
					crate.enabled = false;
				}
				glow.emit = false;
				disabled = true;
				// AllBuffered lets clients that join later also receive destroy and see the item
				// hidden.
				photonView.RPC("destroy", PhotonTargets.AllBuffered);
			}
			else
			{
				if(AuthGameObject.gametype != "Survival")
				{
					objenter.gameObject.SendMessage("HealthUp", 1692);
				}
			}
		}
		if(objenter.gameObject.name == "HumanPrefab(Clone)" && objenter.transform.gameObject.GetComponent<PhotonView>().isMine == true)
		{
			if(ChatScript.isCar == false)
			{
				GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "You cannot pick up items when outside the car!");
			}
		}
	}
	else
	{
		// An entry while disabled hides the visuals again if they are showing.
		if(AuthGameObject.gametype != "Survival")
		{
			if(renderer.enabled == true) renderer.enabled = false;
		}
		else
		{
			if(crate.enabled == true) crate.enabled = false;
		}
		
		if(glow.emit == true) glow.emit = false;
	}
}

public IEnumerator enabledelegate(float t)
{
	// Checks each frame against an absolute network time, and round end stops the wait early.
	while(PhotonNetwork.time < t && HealthBar.showendofround == false)
	{
		yield return null;
	}
	if(AuthGameObject.gametype != "Survival")
	{
		renderer.enabled = true;
	}
	else
	{
		crate.enabled = true;
	}
	disabled = false;
	glow.emit = true;
	if(PhotonNetwork.isMasterClient == true)
	{
		// The master client clears this view's buffered RPCs so that later joiners don't receive a
		// destroy that is out of date.
		PhotonNetwork.RemoveRPCs(photonView);
	}
}

 [RPC]
 public void destroy(PhotonMessageInfo info)
 {
 	if(AuthGameObject.gametype != "Survival")
	{
		renderer.enabled = false;
	}
	else
	{
		crate.enabled = false;
	}
	glow.emit = false;
	disabled = true;
	Debug.Log("Sending enable delegate with time of " + (info.timestamp + 150f));
 	// The timestamp plus 150 makes the item reappear 150 seconds after pickup on every client,
 	// however late the RPC arrived.
 	StartCoroutine(enabledelegate((float)(info.timestamp + 150f)));
 }
}

[System.Serializable]
public class HideCursor : MonoBehaviour {

public AudioSource backaud;

void Awake()
{
	Application.targetFrameRate = 300;
}

IEnumerator Start()
{
	yield return new WaitForSeconds(0.5f);
	backaud.Play();
}
}
