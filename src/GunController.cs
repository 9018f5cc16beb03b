/*
 * Drives a player's or bot's turret and draws the floating name badges and markers over other
 * vehicles in the game world. For the local human player, Update scans tagged objects each frame.
 * It sorts them into teammates and enemies, and raycasts from the crosshair to find enemies the
 * player is looking at. Each of those enemies is held in a set of parallel arrays, one per enemy:
 * name, distance, linger timer and fade alpha. The fadein and fadeout coroutines animate the fade
 * alpha, and OnGUI reads all these arrays to draw the badges. For AI-controlled instances, Update
 * instead aims the turret at the AI manager's target, adding a random wobble that shrinks with
 * difficulty. The returnedname and returnedbadge callbacks are the only writers that append names,
 * so the name lists fill only when other objects answer the messages sent here.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class GunController:Photon.MonoBehaviour
{
	/// <summary>
	/// guntrans is pitched toward the aim point and capped at a local rotation x of 0.18, while
	/// maingun (next line) is turned only about its local y axis.
	/// </summary>
	public Transform guntrans;
	public Transform maingun;
	public Transform playerT;
	/// <summary>
	/// Gates all of Update's scanning, tagging and player aiming; Starter sets it.
	/// </summary>
	public bool start=true;
	/// <summary>
	/// Static copy of start, refreshed at the top of every Update on non-host instances.
	/// </summary>
	public static bool startvar=false;
	/// <summary>
	/// Static flag that Start resets to false on the owning instance.
	/// </summary>
	public static bool isOutOfRange=false;
	private bool IDenabled=false;
	private string hitusername=string.Empty;
	public Transform currentuser;
	public GUIStyle badgeskin;
	public GUIStyle redbadgeskin;
	public GUIStyle enallblue;
	public GUIStyle enallred;
	/// <summary>
	/// Layers the crosshair raycast in Update can hit.
	/// </summary>
	public LayerMask layermask;
	public int team=0;
	public float GUIscale=1f;
	/// <summary>
	/// Teammate objects; badgelist and distances below are meant to hold one entry per teamlist
	/// slot, in the same order.
	/// </summary>
	public GameObject[] teamlist;
	public Array badgelist=new Array();
	public Array distances=new Array();
	/// <summary>
	/// Built-in array copy of enemylistarray, rebuilt after each change so it can be indexed and
	/// iterated cheaply in Update and OnGUI.
	/// </summary>
	public GameObject[] enemylist;
	/// <summary>
	/// Growable list of enemies the crosshair has tagged; enemylist is always regenerated from it.
	/// </summary>
	public Array enemylistarray=new Array();
	public Array enemybadgelist=new Array();
	/// <summary>
	/// Scaled distance per tagged enemy, rebuilt every frame in Update and used by OnGUI for badge
	/// height.
	/// </summary>
	public Array enemydist=new Array();
	/// <summary>
	/// Seconds left before each tagged enemy's badge fades out. A re-hit resets it to 5, and
	/// NegativeInfinity marks a slot whose fade-out has already been started.
	/// </summary>
	public Array enemydelete=new Array();
	/// <summary>
	/// Badge alpha per tagged enemy, from 0 to 1, animated by fadein and fadeout.
	/// </summary>
	public Array enemytagstate=new Array();
	public LayerMask teammask;
	public SpawningScript spawnscript;
	public AuthGameObject authobj;
	public RefreshMasterServer refreshsrc;
	public HeadlesssDedServer headless;
	public CrossHairDraw cHD;
	public ChatScript cscript;
	/// <summary>
	/// Every enemy object found this frame; those not in enemylist get a small marker instead of a
	/// name badge.
	/// </summary>
	public GameObject[] enemylistall;
	/// <summary>
	/// Scaled distance per enemylistall slot, same index.
	/// </summary>
	public Array enlistalldist=new Array();

	/// <summary>
	/// "RedTeam" or "BlueTeam" in team game types, empty otherwise; it chooses which tags count as
	/// enemies and which badge skins are used.
	/// </summary>
	private string myteam=string.Empty;

	//FPS FPS FPS FPS FPS
	private bool fpsmode=false;
	/// <summary>
	/// Flag objects, refreshed each frame in Capture the Flag and drawn as small boxes in OnGUI.
	/// </summary>
	public GameObject[] flagsred;
	public GameObject[] flagsblue;
	public GUIStyle redflagskin;
	public GUIStyle blueflagskin;
	/// <summary>
	/// Objects tagged DeadCars, refreshed each frame and marked in OnGUI.
	/// </summary>
	public GameObject[] alldead;
	public GUIStyle deadskin;
	//FPS FPS FPS FPS FPS

	public AIManager aimanager;
	/// <summary>
	/// Random aim error added to the AI target point, changed every half second.
	/// </summary>
	private Vector3 offsetAim=Vector3.zero;
	/// <summary>
	/// Countdown to the next aim-error change; starting at 2 the first change waits two seconds.
	/// </summary>
	private float offsetCounter=2f;
	/// <summary>
	/// Turned to face the hit point in normal mode, reset to its parent's rotation in fps mode.
	/// </summary>
	public Transform firePointObj;

	/// <summary>
	/// Turns the component off on copies owned by other clients unless they are AI. On the owning
	/// copy it resets isOutOfRange, picks myteam from SpawningScript.team2 for team modes, and
	/// untags the spawned player object.
	/// </summary>
	public virtual void Start()
	{
		if(!((PhotonView)transform.root.GetComponent(typeof(PhotonView))).isMine && !aimanager.isAI)
			enabled=false;
		if(((PhotonView)transform.root.GetComponent(typeof(PhotonView))).isMine){
			isOutOfRange=false;
			// Deathmatch and Survival leave myteam empty, so later team checks fall through to the
			// non-team branches.
			if(AuthGameObject.gametype!="Deathmatch" && AuthGameObject.gametype!="Survival" && !aimanager.isAI){
				if(SpawningScript.team2=="red")
					myteam="RedTeam";
				else
					myteam="BlueTeam";
			}
			// Clearing the tag keeps the local player out of the tag-based searches Update runs
			// each frame.
			if(!aimanager.isAI)
				SpawningScript.playertrans.gameObject.tag="Untagged";
		}
	}

	/// <summary>
	/// Turns the per-frame scanning and player aiming in Update on or off.
	/// </summary>
	public virtual void Starter(bool start1)
	{
		start=start1;
	}

	/// <summary>
	/// Appends a name to enemybadgelist; Update clears that list and then sends returnpname to each
	/// tagged enemy, so names should arrive in enemylist order, one per enemy.
	/// </summary>
	public virtual void returnedname(string n)
	{
		enemybadgelist.Add(n);
	}

	public virtual void returnedteam(int t)
	{
		team=t;
	}

	/// <summary>
	/// Skipped on the headless host and for bots. It draws, in order: name badges for tagged
	/// enemies, flag markers in Capture the Flag, dead-car markers, teammate badges, and small
	/// markers for enemies that are not tagged.
	/// </summary>
	public virtual void OnGUI()
	{
		if(!HeadlesssDedServer.isServerHost&&!aimanager.isAI){
			GUI.depth=0;
			var size=30;
			float w=0;
			float distan=0;
			var Pos=Vector3.zero;
			var enemyIndex=0;
			// enemyIndex only advances after a badge is drawn, so after an entry is removed the
			// same index addresses the next enemy.
			for(var badgeSlot=0;badgeSlot<enemybadgelist.length;badgeSlot++){
				var s=(string)enemybadgelist[badgeSlot];
				var nearob=enemylist[enemyIndex];
				if(nearob!=null){//Exists
					// Human prefabs anchor the badge at their BadgePos child, other objects at
					// their own position.
					Pos=Camera.main.WorldToScreenPoint((nearob.name!="HumanPrefab(Clone)")?nearob.transform.position:nearob.transform.Find("BadgePos").position);
					distan=(float)enemydist[enemyIndex];
					// Badge height above the object is 80*(1-d/650) pixels, never below 40. For
					// example, d=148.85 gives 80*0.771 ≈ 61.7, and d=400 gives 30.8, which is
					// raised to 40.
					w=1-distan/650;
					w=80*w;
					if(w<40)
						w=40;
					// An enemy with no alpha value is dropped from every parallel array at this
					// index so the arrays stay aligned.
					if(enemytagstate[enemyIndex]==null){
						var enemylistarraytemp=new Array((IEnumerable)enemylist);
						enemylistarraytemp.RemoveAt(enemyIndex);
						enemylist=(GameObject[])enemylistarraytemp.ToBuiltin(typeof(GameObject));
						enemytagstate.RemoveAt(enemyIndex);
						enemydelete.RemoveAt(enemyIndex);
						enemylistarray.RemoveAt(enemyIndex);
						enemybadgelist.RemoveAt(enemyIndex);
						enemydist.RemoveAt(enemyIndex);
					} else {
						var enemyalpha=(float)enemytagstate[enemyIndex];
						// In team modes the blue team sees enemy names in the red skin and the red
						// team in the default skin; other modes pick the skin by whether a
						// networked game was joined.
						if(AuthGameObject.gametype!="Freeplay"&&AuthGameObject.gametype!="Deathmatch"&&AuthGameObject.gametype!="Survival"){
							if(myteam=="BlueTeam"){
								GUI.color=Color.black;
								var alphaTemp1=enemyalpha;
								var shadowColor=GUI.color;
								shadowColor.a=alphaTemp1;
								GUI.color=shadowColor;
								// A 400-pixel-wide area centred on Pos.x, with flexible space on
								// both sides, centres the label. Screen.height-Pos.y converts the
								// bottom-up screen y to GUI's top-down y. The black copy drawn 1
								// pixel right and down acts as a shadow under the white label
								// drawn next.
								GUILayout.BeginArea (new Rect(Pos.x-200+1, Screen.height-Pos.y-w+1,400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,redbadgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							
								GUI.color=Color.white;
								var alphaTemp2=enemyalpha;
								var textColor=GUI.color;
								textColor.a=alphaTemp2;
								GUI.color=textColor;
								GUILayout.BeginArea (new Rect(Pos.x-200, Screen.height-Pos.y-w, 400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,redbadgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							} else {
								GUI.color=Color.black;
								var alphaTemp3=enemyalpha;
								var shadowColor=GUI.color;
								shadowColor.a=alphaTemp3;
								GUI.color=shadowColor;
								GUILayout.BeginArea (new Rect(Pos.x-200+1, Screen.height-Pos.y-w+1,400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,badgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							
								GUI.color=Color.white;
								var alphaTemp4=enemyalpha;
								var textColor=GUI.color;
								textColor.a=alphaTemp4;
								GUI.color=textColor;
								GUILayout.BeginArea (new Rect(Pos.x-200, Screen.height-Pos.y-w, 400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,badgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							}
						} else {
							// Outside team modes, a joined network game uses the red skin for
							// enemies.
							if(RefreshMasterServer.personjoined){
								GUI.color=Color.black;
								var alphaTemp5=enemyalpha;
								var shadowColor=GUI.color;
								shadowColor.a=alphaTemp5;
								GUI.color=shadowColor;
								GUILayout.BeginArea (new Rect(Pos.x-200+1, Screen.height-Pos.y-w+1,400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,redbadgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							
								GUI.color=Color.white;
								var alphaTemp6=enemyalpha;
								var textColor=GUI.color;
								textColor.a=alphaTemp6;
								GUI.color=textColor;
								GUILayout.BeginArea (new Rect(Pos.x-200, Screen.height-Pos.y-w, 400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,redbadgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							} else {
								GUI.color=Color.black;
								var alphaTemp7=enemyalpha;
								var shadowColor=GUI.color;
								shadowColor.a=alphaTemp7;
								GUI.color=shadowColor;
								GUILayout.BeginArea (new Rect(Pos.x-200+1, Screen.height-Pos.y-w+1,400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,badgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							
								GUI.color=Color.white;
								var alphaTemp8=enemyalpha;
								var textColor=GUI.color;
								textColor.a=alphaTemp8;
								GUI.color=textColor;
								GUILayout.BeginArea (new Rect(Pos.x-200, Screen.height-Pos.y-w, 400,size));
								GUILayout.BeginHorizontal();
								GUILayout.FlexibleSpace();
								GUILayout.Label(s,badgeskin,GUILayout.Height(size));
								GUILayout.FlexibleSpace();
								GUILayout.EndHorizontal();
								GUILayout.EndArea ();
							}
						}
						enemyIndex++;
					}
				} else{
					// The enemy object was destroyed. Entries that compare equal to it are removed
					// from the parallel arrays, and enemylist is rebuilt from what remains.
					var remaining=new Array((IEnumerable)enemylist);
					for(var removeIndex=0;removeIndex<remaining.length;removeIndex++){
						var ne=remaining[removeIndex] as GameObject;
						if(ne==nearob){
							remaining.RemoveAt(removeIndex);
							enemytagstate.RemoveAt(removeIndex);
							enemydelete.RemoveAt(removeIndex);
							enemylistarray.RemoveAt(removeIndex);
							enemybadgelist.RemoveAt(removeIndex);
							enemydist.RemoveAt(removeIndex);
						}
					}
					enemylist=(GameObject[])remaining.ToBuiltin(typeof(GameObject));
				}
			}
			// Resets the alpha that the enemy badges changed so the markers below draw fully
			// opaque.
			var alphafl=1f;
			var guiColor=GUI.color;
			guiColor.a=alphafl;
			GUI.color=guiColor;
			if(AuthGameObject.gametype=="Capture the Flag"){
				foreach(GameObject redf in flagsred){
					if(redf!=null){
						var trd=redf.transform;
						Pos=Camera.main.WorldToScreenPoint(trd.position);
						// A z of zero or less means the point is behind the camera, so no marker
						// is drawn.
						if(Pos.z<=0)
							continue;
						if(ChatScript.nicehud){
							// With nicehud the real distance minus 5 is used; without it, a fixed
							// 150 gives every marker the same height.
							w=(trd.transform.position-transform.position).sqrMagnitude;
							w=Mathf.Sqrt(w)-5;	
						} else {
							w=150;
						}
						// Shrinks the distance by 5/650 of itself. For example, 150 becomes
						// 150-1.15 = 148.85, and the formula then places the marker about 61.7
						// pixels above the flag.
						w-=(w/650)*5;
						distan=w;
						w=1-distan/650;
						w=80*w;
						if(w<40)
							w=40;
						GUI.Box(new Rect(Pos.x-8,Screen.height-Pos.y-w,15,17),"",redflagskin);
					}
				}
				foreach(GameObject blue in flagsblue){
					if(blue!=null){
						var trd1=blue.transform;
						Pos=Camera.main.WorldToScreenPoint(trd1.position);
						if(Pos.z<=0)
							continue;
						if(ChatScript.nicehud){
							w=(trd1.transform.position-transform.position).sqrMagnitude;
							w=Mathf.Sqrt(w)-5;	
						} else {
							w=150;
						}
						w-=(w/650)*5;
						distan=w;
						w=1-distan/650;
						w=80*w;
						if(w<40)
							w=40;
						GUI.Box(new Rect(Pos.x-8,Screen.height-Pos.y-w,15,17),"",blueflagskin);
					}
				}
			}
			// Dead-car markers use the same distance-to-height rule as the flags, with a 20 by 20
			// box.
			foreach(GameObject dea in alldead){
				if(dea!=null){
					var trans=dea.transform;
					if(!trans)
						continue;
					Pos=Camera.main.WorldToScreenPoint(trans.position);
					if(Pos.z<=0)
						continue;
					if(ChatScript.nicehud){
						w=(trans.transform.position-transform.position).sqrMagnitude;
						w=Mathf.Sqrt(w)-5;	
					} else {
						w=150;
					}
					w-=(w/650)*5;
					distan=w;
					w=1-distan/650;
					w=80*w;
					if(w<40)
						w=40;
					GUI.Box(new Rect(Pos.x-8,Screen.height-Pos.y-w,20,20),"",deadskin);	
				}
			}
			alphafl=1;
			guiColor=GUI.color;
			guiColor.a=alphafl;
			GUI.color=guiColor;
			var teamIndex=0;
			// badgelist and distances are read by teamIndex, which assumes badge i belongs to
			// teamlist[i].
			foreach(object badge in badgelist){
				var s1=(string)badge;
				if(s1!=null && teamlist[teamIndex]!=null){
					Transform trans1=null;
					// Cars anchor the badge at their Colliders/MainBoxCol child, humans at
					// BadgePos, everything else at its root.
					if(teamlist[teamIndex].name=="CarPrefab(Clone)")
						trans1=teamlist[teamIndex].transform.Find("Colliders/MainBoxCol");
					else if(teamlist[teamIndex].name=="HumanPrefab(Clone)")
						trans1=teamlist[teamIndex].transform.Find("BadgePos");
					else
						trans1=teamlist[teamIndex].transform;
					Pos=Camera.main.WorldToScreenPoint(trans1.position);
					if(Pos.z>0){
						distan=(float)distances[teamIndex];
						w=1-distan/650;
						w=80*w;
						if(w<40)
							w=40;
						// Red team members see teammates' names in the red skin, everyone else in
						// the default skin.
						if(myteam=="RedTeam"){
							GUI.color=Color.black;
							GUILayout.BeginArea (new Rect(Pos.x-200+1, Screen.height-Pos.y-w+1,400,size));
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(s1,redbadgeskin,GUILayout.Height(size));
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.EndArea ();
							
							GUI.color=Color.white;
							GUILayout.BeginArea (new Rect(Pos.x-200, Screen.height-Pos.y-w, 400,size));
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(s1,redbadgeskin,GUILayout.Height(size));
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.EndArea ();
						}
						else {
							GUI.color=Color.black;
							GUILayout.BeginArea (new Rect(Pos.x-200+1, Screen.height-Pos.y-w+1,400,size));
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(s1,badgeskin,GUILayout.Height(size));
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.EndArea ();
							
							GUI.color=Color.white;
							GUILayout.BeginArea (new Rect(Pos.x-200, Screen.height-Pos.y-w, 400,size));
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(s1,badgeskin,GUILayout.Height(size));
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.EndArea ();
						}
					}
					teamIndex++;
				}
			}
			var allIndex=0;
			// Draws a small box for each enemy found this frame that the crosshair has not tagged,
			// so untagged enemies get a marker but no name.
			foreach(GameObject Going in enemylistall){
				if(Going!=null){
					var asd=false;
					foreach(GameObject One in enemylist){
						if(One==Going)
							asd=true;
					}
					if(!(asd)){
						Pos=Camera.main.WorldToScreenPoint((Going.name!="HumanPrefab(Clone)")?Going.transform.position:Going.transform.Find("BadgePos").position);
						if(Pos.z>0){
							var Distance=(float)enlistalldist[allIndex];
							w=1-Distance/650;
							w=80*w;
							// Lowers these markers 5 pixels compared with name badges; for
							// example, 61.7 becomes 56.7.
							w-=5;
							if(w<40)
								w=40;
							// The red or blue marker skin is chosen the same way as the enemy
							// badge skins above.
							if(AuthGameObject.gametype!="Freeplay"&&AuthGameObject.gametype!="Deathmatch"&&AuthGameObject.gametype!="Survival"){
								if(myteam=="BlueTeam")
									GUI.Box(new Rect(Pos.x-10,Screen.height-Pos.y-w,20,15),"",enallred);
								else
									GUI.Box(new Rect(Pos.x-10,Screen.height-Pos.y-w,20,15),"",enallblue);
							} else {
								if(RefreshMasterServer.personjoined)
									GUI.Box(new Rect(Pos.x-10,Screen.height-Pos.y-w,20,15),"",enallred);
								else
									GUI.Box(new Rect(Pos.x-10,Screen.height-Pos.y-w,20,15),"",enallblue);
							}
						}
					}
				}
				// Advances even for null entries so it stays in step with enlistalldist, which was
				// built from the same array.
				allIndex++;
			}
		}
	}

	/// <summary>
	/// Appends a teammate name; Update clears badgelist and sends returnbadge to each teammate just
	/// before reading it.
	/// </summary>
	public virtual void returnedbadge(object n)
	{
		badgelist.Add(n);
	}

	/// <summary>
	/// Raises slot i's alpha from 0 to 1 at 2.5 per second, about 0.4 seconds, writing it back each
	/// frame for OnGUI. A slot that is not at exactly 0 is left unchanged.
	/// </summary>
	public virtual IEnumerator fadein(int i)
	{
		var etag=(float)enemytagstate[i];
		if(etag==0){
			while(etag<1f){
				etag=etag+(2.5f*Time.deltaTime);
				enemytagstate[i]=etag;
				yield return null;
			}
			etag=1f;
			enemytagstate[i]=etag;
		}
	}
	
	/// <summary>
	/// Lowers slot i's alpha at 2.5 per second until it reaches 0 or below. It then removes slot i
	/// from every parallel array, checking bounds again because the arrays may have shrunk while it
	/// waited.
	/// </summary>
	public virtual IEnumerator fadeout(int i)
	{
		if(enemytagstate.length-1>=i && i>=0){
			var etag=(float)enemytagstate[i];
			while(etag>0){
				etag=etag-(2.5f*Time.deltaTime);
				enemytagstate[i]=etag;
				yield return null;
			}
			if(enemytagstate.length-1>=i && i>=0)
				enemytagstate.RemoveAt(i);
			if(enemydelete.length-1>=i && i>=0)
				enemydelete.RemoveAt(i);
			if(enemylistarray.length-1>=i && i>=0)
				enemylistarray.RemoveAt(i);
			if(enemybadgelist.length-1>=i && i>=0)
				enemybadgelist.RemoveAt(i);
			if(enemydist.length-1>=i && i>=0)
				enemydist.RemoveAt(i);
			// Rebuilds enemylist from enemylistarray so both describe the same tagged enemies.
			enemylist=(GameObject[])enemylistarray.ToBuiltin(typeof(GameObject));
		}
	}
		
	/// <summary>
	/// On non-host instances, the local human player scans for team, enemy, flag and dead objects,
	/// updates badge data, tags enemies under the crosshair and aims the turret at the ray hit. A
	/// bot with a target instead aims at that target with a random offset.
	/// </summary>
	public virtual void Update()
	{
		if(!HeadlesssDedServer.isServerHost)
		{
			startvar=start;
			//FPS FPS FPS FPS FPS FPS FPS FPS
			if(!aimanager.isAI&&((PhotonView)transform.root.GetComponent(typeof(PhotonView))).isMine)
			{		
				// Everything in this block runs only while start is true.
				if(start==true){
					if(AuthGameObject.gametype=="Capture the Flag"){
						flagsred=GameObject.FindGameObjectsWithTag("RedFlag");
						flagsblue=GameObject.FindGameObjectsWithTag("BlueFlag");
					}
					alldead=GameObject.FindGameObjectsWithTag("DeadCars");
					float distances1=0;
					GameObject listed;
					int n=0;
					Vector3 p;
					bool good;
					GameObject[] TeamName;
					Array c2;
					Array c3;
					CloakPickup Badge;
					int i=0;
					int index=0;
					GameObject[] allcam=GameObject.FindGameObjectsWithTag("minimap");
					// In a joined network game, lists come from team tags. Offline, enemies are
					// the objects tagged Bot, and teamlist keeps its previous contents.
					if(RefreshMasterServer.personjoined==true){
						// Only the red team in a team mode takes this branch. Blue players and all
						// non-team modes use the blue lists in the else branch.
						if(myteam=="RedTeam" && AuthGameObject.gametype!="Freeplay" && AuthGameObject.gametype!="Deathmatch" && AuthGameObject.gametype!="Survival"){
							teamlist=GameObject.FindGameObjectsWithTag("RedTeam");
							enemylistall=GameObject.FindGameObjectsWithTag("BlueObjects");
							TeamName=GameObject.FindGameObjectsWithTag("AttackBot");
							c2=new Array((IEnumerable)teamlist);
							c3=new Array((IEnumerable)enemylistall);
							// Attack bots share one tag, so they are split into allies and enemies
							// by prefab name.
							foreach(GameObject Two in TeamName){
								if(Two.name=="BotRedAttack(Clone)")
									c2.Add(Two);
								if(Two.name=="BotBlueAttack(Clone)")
									c3.Add(Two);
							}
							var aw3=new Array();
							// Car hit boxes named MainBoxCol whose CloakPickup reports cloaked are
							// left out, so cloaked enemies get no marker.
							foreach(GameObject one in c3){
								if(one.gameObject.name=="MainBoxCol"){
									Badge=(CloakPickup)one.GetComponent(typeof(CloakPickup));
									if(Badge.returnCloakState()==false){
										aw3.Add(one);
									}
								} else {
									aw3.Add(one);
								}
							}
							c3=aw3;
							teamlist=(GameObject[])c2.ToBuiltin(typeof(GameObject));
							enemylistall=(GameObject[])c3.ToBuiltin(typeof(GameObject));
						} else {
							teamlist=GameObject.FindGameObjectsWithTag("BlueTeam");
							enemylistall=GameObject.FindGameObjectsWithTag("RedObjects");
							TeamName=GameObject.FindGameObjectsWithTag("AttackBot");
							c2=new Array((IEnumerable)teamlist);
							c3=new Array((IEnumerable)enemylistall);
							foreach(GameObject Two in TeamName){
								if(Two.name=="BotRedAttack(Clone)")
									c3.Add(Two);
								if(Two.name=="BotBlueAttack(Clone)")
									c2.Add(Two);
							}
							var aw31=new Array();
							foreach(GameObject one in c3){
								if(one.gameObject.name=="MainBoxCol"){
									Badge=(CloakPickup)one.GetComponent(typeof(CloakPickup));
									if(Badge.returnCloakState()==false){
										aw31.Add(one);
									}
								} else {
									aw31.Add(one);
								}
							}
							c3=aw31;
							teamlist=(GameObject[])c2.ToBuiltin(typeof(GameObject));
							enemylistall=(GameObject[])c3.ToBuiltin(typeof(GameObject));
						}
					}else{
						enemylistall=GameObject.FindGameObjectsWithTag("Bot");
					}
					// Objects tagged minimap with a car, hit-box or human name are removed from
					// enemy tracking, together with the same index in every parallel array.
					var aw=new Array((IEnumerable)enemylist);
					foreach(GameObject o in allcam){
						if(o.name=="CarPrefab(Clone)" || o.name=="MainBoxCol" || o.name=="HumanPrefab(Clone)"){	
							for(n=0;n<aw.length;n++){
								listed=aw[n] as GameObject;
								if(o==listed){
									aw.RemoveAt(n);
									enemytagstate.RemoveAt(n);
									enemydelete.RemoveAt(n);
									enemylistarray.RemoveAt(n);
									enemybadgelist.RemoveAt(n);
									enemydist.RemoveAt(n);
								}
							}
						}	
					}
					enemylist=(GameObject[])aw.ToBuiltin(typeof(GameObject));
					// Does the same for teammates and their badge and distance entries.
					aw=new Array((IEnumerable)teamlist);
					foreach(GameObject o in allcam){
						if(o.name=="CarPrefab(Clone)" || o.name=="MainBoxCol" || o.name=="HumanPrefab(Clone)"){	
							for(n=0;n<aw.length;n++){
								var g=aw[n] as GameObject;
								if(o==g){
									aw.RemoveAt(n);
									badgelist.RemoveAt(n);
									distances.RemoveAt(n);
								}
							}
						}	
					}
					teamlist=(GameObject[])aw.ToBuiltin(typeof(GameObject));
					// SendMessage calls receivers immediately, so any teammate that answers
					// through returnedbadge refills badgelist during this loop. Missing teammates
					// are removed from teamlist as the loop goes.
					badgelist.Clear();
					var teamSlot=0;
					foreach(GameObject o in teamlist){
						if(o)
							o.SendMessage("returnbadge",this.gameObject,SendMessageOptions.DontRequireReceiver);
						else{
							var temptarr=new Array((IEnumerable)teamlist);
							temptarr.RemoveAt(teamSlot);
							teamlist=(GameObject[])temptarr.ToBuiltin(typeof(GameObject));
						}
						teamSlot++;
					}
					distances.Clear();
					index=0;
					// One scaled distance per returned badge, measured to the teamlist object at
					// the same index.
					for(index=0;index<badgelist.length;index++){
						if(ChatScript.nicehud){
							distances1=(teamlist[index].transform.position-transform.position).sqrMagnitude;
							distances1=Mathf.Sqrt(distances1)-5;	
						} else {
							distances1=150;
						}
						distances1-=(distances1/650)*5;
						distances.Add(distances1);
					}
					enlistalldist.Clear();
					index=0;
					for(index=0;index<enemylistall.Length;index++){
						if(ChatScript.nicehud){
							distances1=(enemylistall[index].transform.position-transform.position).sqrMagnitude;
							distances1=Mathf.Sqrt(distances1)-5;		
						} else {
							distances1=150;
						}
						distances1-=(distances1/650)*5;
						enlistalldist.Add(distances1);	
					}
					// The ray starts at the screen centre when the cursor is locked. Otherwise it
					// uses CrossHairDraw.crossHairPos when useCursor is false, or else the mouse
					// position.
					var camraypos=Camera.main.ScreenPointToRay(((Screen.lockCursor==true)?new Vector3(Screen.width/2,Screen.height/2):((CrossHairDraw.useCursor==false)?new Vector3(CrossHairDraw.crossHairPos.x,CrossHairDraw.crossHairPos.y,0):Input.mousePosition)));
					RaycastHit hit;
					var rayhit=Physics.Raycast(camraypos,out hit,Mathf.Infinity,layermask);
					if(rayhit){
						Debug.DrawLine(transform.position, hit.point, Color.red);
						// Only hits within 650 units tag an enemy; the same 650 is the range used
						// for badge scaling.
						if(hit.distance<=650){
							// Cars are hit through their MainBoxCol collider, and cloaked ones
							// cannot be tagged.
							if(hit.collider.gameObject.name=="MainBoxCol"){
								Badge=(CloakPickup)hit.collider.GetComponent("CloakPickup");		
								if(Badge.returnCloakState()==false){
									// As red in a team mode, Blue tags are enemies. In every other
									// case Red tags are enemies.
									if(myteam=="RedTeam" && AuthGameObject.gametype!="Freeplay" && AuthGameObject.gametype!="Deathmatch" && AuthGameObject.gametype!="Survival"){										
										if(hit.collider.gameObject.tag!="RedObjects" && hit.collider.gameObject.tag!="RedInvis"){
											if( hit.collider.gameObject.tag=="BlueObjects" || hit.collider.gameObject.tag=="BlueInvis"){//Enemy
												// Ranges from 1 at the muzzle down to 0 at 650
												// units; a hit at 325 gives 0.5.
												GUIscale=1-hit.distance/650;
												good=false;
												i=0;
												// An enemy already tracked only has its linger timer
												// reset to 5 seconds.
												foreach(GameObject one in enemylist){
													if(one==hit.collider.transform.gameObject){
														good=true;
														enemydelete[i]=5f;
													}
													i++;
												}
												// A new enemy starts at alpha 0 with a 5-second
												// timer, and its fade-in coroutine is given the
												// index of its new last slot.
												if(good==false){
													enemylistarray.Add(hit.collider.transform.gameObject);
													enemydelete.Add(5f);
													enemytagstate.Add(0f);
													StartCoroutine(fadein(enemytagstate.length-1));
													enemylist=(GameObject[])enemylistarray.ToBuiltin(typeof(GameObject));
												}
											}							
										}
									} else {
										if(hit.collider.gameObject.tag!="BlueObjects" && hit.collider.gameObject.tag!="BlueInvis"){
											if(hit.collider.gameObject.tag=="RedObjects" || hit.collider.gameObject.tag=="RedInvis"){//Enemy
												GUIscale=1-hit.distance/650;
												good=false;
												i=0;
												foreach(GameObject one in enemylist){
													if(one==hit.collider.transform.gameObject){
														good=true;
														enemydelete[i]=5f;
													}
													i++;
												}
												if(good==false){
													enemylistarray.Add(hit.collider.transform.gameObject);
													enemydelete.Add(5f);
													enemytagstate.Add(0f);
													StartCoroutine(fadein(enemytagstate.length-1));
													enemylist=(GameObject[])enemylistarray.ToBuiltin(typeof(GameObject));
												}
											}	
										}
									}
								}
							}
							// Human enemies are tagged by the same rules as cars, but with no
							// cloak check.
							if(hit.collider.gameObject.name=="HumanPrefab(Clone)"){	
								if(myteam=="RedTeam" && AuthGameObject.gametype!="Freeplay" && AuthGameObject.gametype!="Deathmatch" && AuthGameObject.gametype!="Survival"){										
									if(hit.collider.gameObject.tag!="RedObjects" && hit.collider.gameObject.tag!="RedInvis"){
										if( hit.collider.gameObject.tag=="BlueObjects" || hit.collider.gameObject.tag=="BlueInvis"){//Enemy
											GUIscale=1-hit.distance/650;
											good=false;
											i=0;
											foreach(GameObject one in enemylist){
												if(one==hit.collider.transform.gameObject){
													good=true;
													enemydelete[i]=5f;
												}
												i++;
											}
											if(good==false){
												enemylistarray.Add(hit.collider.transform.gameObject);
												enemydelete.Add(5f);
												enemytagstate.Add(0f);
												StartCoroutine(fadein(enemytagstate.length-1));
												enemylist=(GameObject[])enemylistarray.ToBuiltin(typeof(GameObject));
											}
										}							
									}
								} else {
									if(hit.collider.gameObject.tag!="BlueObjects" && hit.collider.gameObject.tag!="BlueInvis"){
										if(hit.collider.gameObject.tag=="RedObjects" || hit.collider.gameObject.tag=="RedInvis"){//Enemy
											GUIscale=1-hit.distance/650;
											good=false;
											i=0;
											foreach(GameObject one in enemylist){
												if(one==hit.collider.transform.gameObject){
													good=true;
													enemydelete[i]=5f;
												}
												i++;
											}
											if(good==false){
												enemylistarray.Add(hit.collider.transform.gameObject);
												enemydelete.Add(5f);
												enemytagstate.Add(0f);
												StartCoroutine(fadein(enemytagstate.length-1));
												enemylist=(GameObject[])enemylistarray.ToBuiltin(typeof(GameObject));
											}
										}	
									}
								}
							}
						}
					}
						// Names and distances are rebuilt from scratch every frame in enemylist
						// order.
						enemybadgelist.Clear();
						enemydist.Clear();
						foreach(GameObject o in enemylist){
							// A destroyed enemy gets placeholder entries so later indexes stay
							// aligned.
							if(o==null){
								enemybadgelist.Add(string.Empty);
								enemydist.Add(0f);
								continue;
							}
							o.SendMessage("returnpname",this.gameObject,SendMessageOptions.DontRequireReceiver);
							if(ChatScript.nicehud){
								distances1=(o.transform.position-transform.position).sqrMagnitude;
								distances1=Mathf.Sqrt(distances1)-5;	
							} else {
								distances1=150;
							}
							distances1-=(distances1/650)*5;
							enemydist.Add(distances1);
						}
						// Counts down each tagged enemy's timer. At 60 frames per second, 5
						// seconds with no re-hit takes about 300 frames.
						for(var i2=0;i2<enemydelete.length;i2++){
							var ft=(float)enemydelete[i2];
							// Skips slots whose fade-out is already running, and destroyed
							// objects.
							if(float.IsNegativeInfinity(ft) || enemylist[i2]==null)
								continue;
							var nupt=(float)enemydelete[i2];
							var killit=false;
							if(ft>0)
								enemydelete[i2]=nupt-Time.deltaTime;
							else
								killit=true;
							// An enemy behind the camera (z below 0) starts fading out at once,
							// even with time left on its timer.
							p=Camera.main.WorldToScreenPoint(enemylist[i2].transform.position);
							if(p.z<0)
								killit=true;
							if(killit==true){
								StartCoroutine(fadeout(i2));
								// Marks the slot so the fade-out is started only once.
								enemydelete[i2]=float.NegativeInfinity;
							}
						}
					if(rayhit){
						// In fps mode the turret is not turned, and only the fire point is reset.
						if(!fpsmode){
							maingun.LookAt(hit.point);
							// Zeroing the quaternion's x and z leaves a turn about the local y
							// axis only.
							maingun.localRotation=new Quaternion(0,maingun.localRotation.y,0,maingun.localRotation.w);
							maingun.localRotation=new Quaternion(maingun.localRotation.x,maingun.localRotation.y,0,maingun.localRotation.w);
							// Aims the barrel only while its pitch component is at or below 0.18.
							if(guntrans.localRotation.x<=0.18f){
								// The player's height in the barrel's local space is added to the
								// aim point's y.
								var ypath=guntrans.InverseTransformPoint(playerT.position).y;
								guntrans.LookAt(hit.point+(new Vector3(0,ypath,0)));
								// Moving y into z and then zeroing z leaves only x and w, so the
								// barrel only pitches.
								guntrans.localRotation=new Quaternion(guntrans.localRotation.x,0,guntrans.localRotation.y,guntrans.localRotation.w);
								guntrans.localRotation=new Quaternion(guntrans.localRotation.x,guntrans.localRotation.y,0,guntrans.localRotation.w);
							}
							// Holds the pitch at 0.18 and clears the other components once it
							// reaches that limit.
							if(guntrans.localRotation.x>=0.18f){
								guntrans.localRotation=new Quaternion(0.18f,guntrans.localRotation.y,guntrans.localRotation.z,guntrans.localRotation.w);	
								guntrans.localRotation=new Quaternion(guntrans.localRotation.x,0,guntrans.localRotation.z,guntrans.localRotation.w);
								guntrans.localRotation=new Quaternion(guntrans.localRotation.x,guntrans.localRotation.y,0,guntrans.localRotation.w);
							}
							firePointObj.LookAt(hit.point);
						} else {
							firePointObj.localRotation=Quaternion.identity;
						}
					}
					//FPS FPS FPS FPS FPS FPS FPS FPS
				}
			}
			// Runs on AI copies whether or not this client owns them, because Start keeps AI
			// copies enabled.
			if(aimanager.isAI && aimanager.target){
				Vector3 targetpos;
				if(aimanager.target.gameObject.name=="HumanPrefab(Clone)")
					targetpos=aimanager.target.position;
				else
					targetpos=aimanager.target.position+new Vector3(0,((aimanager.firetype==0)?2:1),0)+(aimanager.target.rigidbody.velocity*(Vector3.Distance(transform.position,aimanager.target.position)/500));
				if(offsetCounter<=0){
					offsetCounter=0.5f;
					// Every 0.5 seconds the offset moves 5*deltaTime of the way toward a random
					// point whose components lie within ±150/(aiDiff+1). That is ±150 at aiDiff 0
					// and ±50 at aiDiff 2, so higher difficulty aims tighter.
					offsetAim=Vector3.Lerp(offsetAim,new Vector3(Random.Range(5f*(30f/(aimanager.aiDiff+1)),-5f*(30f/(aimanager.aiDiff+1))),Random.Range(5f*(30f/(aimanager.aiDiff+1)),-5f*(30f/(aimanager.aiDiff+1))),Random.Range(5f*(30f/(aimanager.aiDiff+1)),-5f*(30f/(aimanager.aiDiff+1)))),5*Time.deltaTime);
				} else {
					offsetCounter-=Time.deltaTime;
				}
				// The offset shifts the aim point; the turret and barrel then turn by the same
				// rules as the player's aiming.
				targetpos+=offsetAim;
				Debug.DrawLine(transform.position,targetpos, Color.white);
				maingun.LookAt(targetpos);
				maingun.localRotation=new Quaternion(0,maingun.localRotation.y,0,maingun.localRotation.w);
				maingun.localRotation=new Quaternion(maingun.localRotation.x,maingun.localRotation.y,0,maingun.localRotation.w);
				if(guntrans.localRotation.x<=0.18f){
					guntrans.LookAt(targetpos);
					guntrans.localRotation=new Quaternion(guntrans.localRotation.x,0,guntrans.localRotation.y,guntrans.localRotation.w);
					guntrans.localRotation=new Quaternion(guntrans.localRotation.x,guntrans.localRotation.y,0,guntrans.localRotation.w);
				}
				if(guntrans.localRotation.x>=0.18f){
					guntrans.localRotation=new Quaternion(0.18f,guntrans.localRotation.y,guntrans.localRotation.z,guntrans.localRotation.w);	
					guntrans.localRotation=new Quaternion(guntrans.localRotation.x,0,guntrans.localRotation.z,guntrans.localRotation.w);
					guntrans.localRotation=new Quaternion(guntrans.localRotation.x,guntrans.localRotation.y,0,guntrans.localRotation.w);
				}
			}
		}
	}

	//FPS FPS FPS FPS FPS FPS FPS FPS
	public virtual void setfpsmode(bool t)
	{
		// When true, Update stops turning the turret and resets firePointObj instead.
		fpsmode=t;
	}
	//FPS FPS FPS FPS FPS FPS FPS FPS
}
