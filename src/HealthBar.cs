/*
 * Draws the local player's health HUD, the death and respawn banner and the end-of-round banner,
 * and runs the local death sequence. Health arrives as a 0–100 value through updatehealth or
 * updatehealthNoEx, which store it as a 0–1 fraction in currenthealth. At zero or below they
 * record a team death, ask the spawn point to respawn after 4 seconds, start a one-per-second
 * countdown, switch the camera, and restore full health after 4 seconds. OnGUI reads currenthealth
 * plus static flags from ChatScript, CalculateHealth and AuthGameObject every GUI pass. Update
 * fades alpha1 and alpha2 in or out from the shared static showendofround flag, and OnGUI uses
 * them for the round banner.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HealthBar : Photon.MonoBehaviour {

public GUIStyle backgroundimage;
public Texture backbar;
public Texture mainbar;

public Texture mainbarbad;
public Texture armorbar;

public GameObject spawnpoint;
public GameObject explosion;

public Transform maincar;
public GameObject gamescores;

public SpawningScript spawningscript;
public AuthGameObject authobj;
public AudioController acon;
public CalculateHealth chealth;
public ChatScript cscript;

/// <summary>
/// Fraction of full health from 0 to 1, starting full; OnGUI uses it for the bar width and
/// sethealthdelegate sends it back in 0–100 units.
/// </summary>
private float currenthealth = 1;
private bool showrespawn;
/// <summary>
/// Number shown in "Respawning in N"; each death resets it to 4, matching the 4-second wait and the
/// 4f passed to Respawn.
/// </summary>
private int respawncount = 4;
/// <summary>
/// Name shown in the death banner; the exact value "YOU" selects the self-kill message instead.
/// </summary>
private string thekiller = "someone";
public GUIStyle largelabel;
public GUIStyle largelabel2;


public Color shadowcolor;
public Texture blacktexture;

/// <summary>
/// Static so other scripts can read them without a reference; static values outlive the component,
/// which is why Awake resets them.
/// </summary>
public static bool isdead;
public static bool showendofround;
public static bool victory;
public static bool tie;
/// <summary>
/// alpha1 is the opacity of the dark backdrop, which rises to 0.65; alpha2 is the opacity of the
/// text, which rises to 1; both are driven by Update.
/// </summary>
private float alpha1;
private float alpha2;
private bool showvictory;

void Awake()
{
	isdead = false;
	showendofround = false;
	victory = false;
	tie = false;
}

public void setmaincar(Transform t)
{
	maincar = t;
}

/// <summary>
/// The argument is a prefix for a message name, so "red" sends "reddeath" to gamescores; this only
/// happens in Team Death-Match outside the tutorial.
/// </summary>
public void aiDeath(string i)
{
	if(AuthGameObject.gametype == "Team Death-Match" && AuthGameObject.showTutorial == false)
	{
		gamescores.SendMessage(i + "death");
	}
}

/// <summary>
/// Same death sequence as updatehealth but without the explodeNow RPC. For example, h = 35 gives
/// currenthealth 0.35, and h of 0 or less enters the death branch.
/// </summary>
public IEnumerator updatehealthNoEx(object h)
{
	currenthealth = (System.Convert.ToSingle(h) / 100);
	if(System.Convert.ToSingle(h) <= 0)
	{
		if(AuthGameObject.gametype == "Team Death-Match")
		{
			// The death is credited by the team name in SpawningScript.team2: "red" reports a red
			// death and any other value a blue one.
			if(SpawningScript.team2 == "red")
			{
				gamescores.SendMessage("reddeath");
			}
			else
			{
				gamescores.SendMessage("bluedeath");
			}
		}
		isdead = true;
		spawnpoint.SendMessage("Respawn", 4f);
		showrespawn = true;
		respawncount = 4;
		StartCoroutine(startcounter());
		// The camera is disabled and switched while the player is dead, then re-enabled once the
		// 4-second wait below ends.
		Camera.main.SendMessage("setenable", false);
		Camera.main.SendMessage("tempswitch");
		// currenthealth keeps the received value of 0 or less until this wait ends, so the bar
		// draws empty during the countdown.
		yield return new WaitForSeconds(4);
		isdead = false;
		showrespawn = false;
		currenthealth = 1.0f;
		Camera.main.SendMessage("setenable", true);
	}
}

public IEnumerator updatehealth(object h)
{
	currenthealth = (System.Convert.ToSingle(h) / 100);
	if(System.Convert.ToSingle(h) <= 0)
	{
		if(AuthGameObject.gametype == "Team Death-Match")
		{
			if(SpawningScript.team2 == "red")
			{
				gamescores.SendMessage("reddeath");
			}
			else
			{
				gamescores.SendMessage("bluedeath");
			}
		}
		isdead = true;
		spawnpoint.SendMessage("Respawn", 4f);
		// The explosion RPC is sent to all clients through the player's PhotonView only while the
		// player is in the car.
		if(ChatScript.isCar == true)
		SpawningScript.playertrans.GetComponent<PhotonView>().RPC("explodeNow", PhotonTargets.All);
		showrespawn = true;
		respawncount = 4;
		StartCoroutine(startcounter());
		Camera.main.SendMessage("setenable", false);
		Camera.main.SendMessage("tempswitch");
		yield return new WaitForSeconds(4);
		isdead = false;
		showrespawn = false;
		currenthealth = 1.0f;
		Camera.main.SendMessage("setenable", true);
	}
}

public void killerusername(string u)
{
	thekiller = u;
}

/// <summary>
/// Lowers respawncount by one each second until it reaches 0; starting from 4, it reaches 0 after
/// about 4 seconds, in step with the death wait.
/// </summary>
public IEnumerator startcounter()
{
	while(respawncount > 0)
	{
		yield return new WaitForSeconds(1);
		respawncount--;
	}
}

/// <summary>
/// Sends health back to the given object in 0–100 units, so 0.35 becomes 35.
/// </summary>
public void sethealthdelegate(Transform t)
{
	t.gameObject.SendMessage("forceSetHealth", (currenthealth * 100));
}

void OnGUI()
{
	if(AudioController.hideGUI == false)
	{
	GUI.depth = -2;
	// A 120x80 group placed 145 px from the right edge; the rectangles inside it are relative to
	// this group.
	GUI.BeginGroup(new Rect(Screen.width - 25 - 120, 10, 120, 80));
	// A full bar is 115 px wide, so half health draws 57.5 px.
	float barsize = 115 * currenthealth;
	GUI.DrawTexture(new Rect(1,41,117,17),backbar);

	// In the car with any armor flag set and armorHealth above 0, the 15 px slot splits into a 10
	// px health bar and a 5 px armor bar; otherwise health fills all 15 px. Outside the car, the
	// lower 5 px shows jetFuel instead.
	if(ChatScript.isCar == true)
	{
		if(ChatScript.hasarmor1 == true || ChatScript.hasarmor2 == true || ChatScript.hasarmor3 == true|| ChatScript.hasarmor4 == true || ChatScript.hasarmor5 == true || ChatScript.hasarmor6 == true|| ChatScript.hasarmor7 == true|| ChatScript.hasarmor8 == true)
		{
			if(CalculateHealth.armorHealth > 0)
			{
				// At 20% health or less, mainbarbad replaces mainbar.
				if(currenthealth <= 0.2f)
				{
					GUI.DrawTexture(new Rect(2,42,barsize,10),mainbarbad);
				}
				else
				{
					GUI.DrawTexture(new Rect(2,42,barsize,10),mainbar);
				}
				
				GUI.DrawTexture(new Rect(2,52,115 * CalculateHealth.armorHealth,5),armorbar);
			}
			else
			{
				if(currenthealth <= 0.2f)
				{
					GUI.DrawTexture(new Rect(2,42,barsize,15),mainbarbad);
				}
				else
				{
					GUI.DrawTexture(new Rect(2,42,barsize,15),mainbar);
				}
			}
		}
		else
		{
			if(currenthealth <= 0.2f)
			{
				GUI.DrawTexture(new Rect(2,42,barsize,15),mainbarbad);
			}
			else
			{
				GUI.DrawTexture(new Rect(2,42,barsize,15),mainbar);
			}
		}
	}
	else
	{
		if(currenthealth <= 0.2f)
		{
			GUI.DrawTexture(new Rect(2,42,barsize,10),mainbarbad);
		}
		else
		{
			GUI.DrawTexture(new Rect(2,42,barsize,10),mainbar);
		}
		GUI.DrawTexture(new Rect(2,52,115 * CalculateHealth.jetFuel,5),armorbar);
	}
	
GUI.EndGroup();	
string killmessage;
if(showrespawn)
{
	if(!showendofround)
	{
		if(thekiller == "YOU")
		{
			killmessage = "You managed to kill yourself";
			// This runs on every GUI pass while the self-kill banner shows, not just once.
			GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Suicide");
		}
		else
		{
			killmessage = "You were killed by " + thekiller;
		}
		
		// The backdrop is drawn at 65% opacity, and the alpha is restored before the text is
		// drawn.
		float nalph = 0.65f;
		Color color = GUI.color;
	    color.a = nalph;
	    GUI.color = color;
	
		GUI.DrawTexture(new Rect(0,Screen.height / 2 - 70,Screen.width,140), blacktexture);
		
		nalph = 1;
		Color color2 = GUI.color;
	    color2.a = nalph;
	    GUI.color = color2;
		
		// Each label is drawn twice, once offset by one pixel in shadowcolor and then in white at
		// the origin, which gives a drop shadow.
		GUI.color = shadowcolor;
		GUI.Label(new Rect(1,1,Screen.width,Screen.height), killmessage, largelabel);
		GUI.Label(new Rect(1,1,Screen.width,Screen.height), "Respawning in " + respawncount, largelabel2);
	    GUI.color = Color.white;
		GUI.Label(new Rect(0,0,Screen.width, Screen.height), killmessage, largelabel);
		GUI.Label(new Rect(0,0,Screen.width, Screen.height), "Respawning in " + respawncount, largelabel2);
	}
}

if(showvictory == true)
{
	// The round result banner is drawn only in game types other than Deathmatch and Survival.
	if(AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Survival")
	{
		if(victory == true || tie == true || victory == false)
		{
			GUI.depth = -6;
				
			// tie selects the Stalemate text; otherwise victory selects the win or loss text, and
			// the credit note appears only when AuthGameObject.shop is set.
			if(tie == false)
			{
			
				float alpha = alpha1;
				Color color3 = GUI.color;
			    color3.a = alpha;
			    GUI.color = color3;
			
				GUI.DrawTexture(new Rect(0,Screen.height / 2 - 70,Screen.width,140), blacktexture);
				
				alpha = alpha2;
				Color color4 = GUI.color;
			    color4.a = alpha;
			    GUI.color = color4;
				
				string bluemessage;
				if(victory == false)
				{
					bluemessage = "Your team lost this round";
				}
				else
				{
					if(AuthGameObject.shop == true)
					{
						bluemessage = "Your team won this round!" + " (+30 credits)";
					}
					else
					{
						bluemessage = "Your team won this round!";
					}
				}
				
				string bluemessage2;
				if(victory == false)
				{
					bluemessage2 = "Defeat";
				}
				else
				{
					bluemessage2 = "Victory";
				}
				
				GUI.color = shadowcolor;
				GUI.Label(new Rect(1,1,Screen.width,Screen.height),bluemessage,largelabel);
				GUI.Label(new Rect(1,1,Screen.width,Screen.height),bluemessage2,largelabel2);
			    GUI.color = Color.white;
				GUI.Label(new Rect(0,0,Screen.width,Screen.height),bluemessage,largelabel);
				GUI.Label(new Rect(0,0,Screen.width,Screen.height),bluemessage2,largelabel2);
			}
			else
			{
				float alpha = alpha1;
				Color color5 = GUI.color;
			    color5.a = alpha;
			    GUI.color = color5;
			
				GUI.DrawTexture(new Rect(0,Screen.height / 2 - 70,Screen.width,140), blacktexture);
				
				alpha = alpha2;
				Color color6 = GUI.color;
			    color6.a = alpha;
			    GUI.color = color6;
				
				string bluemessage3 = "No one won this round";
				string bluemessage4 = "Stalemate";
				
				GUI.color = shadowcolor;
				GUI.Label(new Rect(1,1,Screen.width,Screen.height),bluemessage3,largelabel);
				GUI.Label(new Rect(1,1,Screen.width,Screen.height),bluemessage4,largelabel2);
			    GUI.color = Color.white;
				GUI.Label(new Rect(0,0,Screen.width,Screen.height),bluemessage3,largelabel);
				GUI.Label(new Rect(0,0,Screen.width,Screen.height),bluemessage4,largelabel2);
			}
		}
	}
}

}
}

/// <summary>
/// Fades at 4 per second: alpha1 reaches 0.65 in about 0.16 s and alpha2 reaches 1 in 0.25 s. After
/// showendofround clears, showvictory stays on until alpha2 reaches 0, so the banner fades out
/// instead of vanishing.
/// </summary>
void Update()
{
	if(showendofround == true)
	{
		showvictory = true;
		if(alpha1 < 0.65f)
		{
			alpha1 += 4 * Time.deltaTime;
			
		}
		else
		{
			alpha1 = 0.65f;
		}
		if(alpha2 < 1)
		{
			alpha2 += 4 * Time.deltaTime;
		}
		else
		{
			alpha2 = 1;
		}
	}
	else
	{
		if(alpha1 > 0)
		{
			alpha1 -= 4 * Time.deltaTime;
			
		}
		else
		{
			alpha1 = 0;
		}
		if(alpha2 > 0)
		{
			alpha2 -= 4 * Time.deltaTime;
		}
		else
		{
			alpha2 = 0;
			showvictory = false;
		}
	}
}

/// <summary>
/// Spawns the explosion prefab locally on each client that receives this RPC.
/// </summary>
[RPC]
public void makeexplosion(Vector3 pos, Quaternion rot)
{
	Instantiate(explosion, pos, rot);
}
}
