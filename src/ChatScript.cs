/*
 * Runs the in-match chat sidebar of a Photon multiplayer game and also holds match-wide loadout
 * and status flags as static fields that other scripts read. Awake resets those statics and
 * decodes the player's equipped items from AuthGameObject.inventory[2]. Incoming chat arrives
 * through RPCs that append a line to chatlist and a style code to secchatlist in step, and OnGUI
 * draws both. Update drives fading, sliding and the Return key, which leads to sendline; sendline
 * turns typed commands into RPCs that every client receives, and each receiver checks whether the
 * named target is itself and, for the moderator commands, whether the sender passes fromModerator.
 * Pickup coroutines swap a weapon or armor after a four-second wait and later restore the loadout
 * remembered at the end of Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[Serializable]
public class ChatScript : Photon.MonoBehaviour
{
	
	/// <summary>
	/// Displayed chat lines. Entry i is drawn with the style code at secchatlist[i], so every
	/// append here is matched by exactly one append there to keep the two lists the same length.
	/// </summary>
	public Array chatlist;
	/// <summary>
	/// Style code per line: "2" draws with systext, "3" with redother, and anything else (the code
	/// writes "0") with chattext.
	/// </summary>
	public Array secchatlist;
	public bool relist;
	/// <summary>
	/// Text field contents. While not chatting it holds the placeholder "(Press enter to chat)";
	/// sendline and endOfRoundExit treat the placeholder with its spaces removed the same as an
	/// empty field.
	/// </summary>
	public string chatfield;
	public Transform spawnpoint;
	public GUIStyle chatskin;
	public GUIStyle chattext;
	public GUIStyle mytext;
	public GUIStyle systext;
	public GUIStyle redother;
	public GUIStyle colbutton;
	/// <summary>
	/// Each entry is replaced in sendline by asterisks of the same length. string.Replace is
	/// case-sensitive and also matches inside longer words, and a repeated entry finds nothing left
	/// to replace the second time.
	/// </summary>
	public Array swearlist;
	public AuthGameObject authgameobject;
	public RefreshMasterServer refreshobj;
	public FadeSceneTransition fadestrans;
	public SpawningScript spwnsrc;
	public MasterServerScript mscript;
	public EndofRound endofround;
	public FireGun fgun;
	public ToggleGuns toggun;
	public HealthBar hbar;
	public CalculateHealth chealth;
	/// <summary>
	/// Slot names read by other scripts; changeWeapons swaps them for pickups and restores them
	/// afterwards.
	/// </summary>
	public static string primaryweapon;
	public static string secondaryweapon;
	/// <summary>
	/// Four level strings. Slot 0 belongs to the primary weapon and slot 1 to the secondary; Awake
	/// fills levels[i-1] from inventory field i.
	/// </summary>
	public static string[] levels;
	public string username;
	public int listcount;
	private string team;
	private Vector2 scrollpos;
	/// <summary>
	/// Lines received since the sidebar was last open. Update zeroes it on every frame the chat is
	/// not minimized and copies it to unreadstat, and OnGUI prints it on the collapsed button.
	/// </summary>
	private int unread;
	public static int unreadstat;
	public static bool chatting;
	private int mainwidth;
	/// <summary>
	/// Animated height: collapse lowers it below 30, and expand and showChatForce raise it to about
	/// 346. Update fades on hover only above 345, that is, when fully open.
	/// </summary>
	public float mainheight;
	private int fieldwidth;
	public GUIStyle minbutton;
	public static bool minimized;
	private bool showbutton;
	/// <summary>
	/// pubheight and pubalpha are republished on every OnGUI call so other scripts can lay out
	/// around the sidebar.
	/// </summary>
	public static float pubheight;
	public static float pubalpha;
	/// <summary>
	/// Horizontal offset of the sidebar: 0 is on screen and -300 is slid off the left edge.
	/// </summary>
	public float xval;
	public static bool hide;
	public GameObject bspawner;
	/// <summary>
	/// Bots this client has deactivated, kept so botcon("on") can reactivate the same objects.
	/// </summary>
	private Array botarray;
	/// <summary>
	/// Toggled by checknameMute. While true, sendline still runs commands but sends no chat lines.
	/// </summary>
	private bool isMuted;
	public static bool flylock;
	public static bool hasarmor1;
	public static bool hasarmor2;
	public static bool hasarmor3;
	public static bool hasarmor4;
	public static bool hasarmor5;
	public static bool hasarmor6;
	public static bool hasarmor7;
	public static bool hasarmor8;
	public static bool hasgold;
	public static bool hasplatinum;
	public static bool hasfiber;
	public static bool hascrystal;
	public static bool hascamo;
	public static bool hasrust;
	public static bool hasneon;
	public static bool hasaqua;
	public static bool hasmelee;
	public static bool hasghost;
	public static bool hasshield;
	public static bool hasboost;
	public static bool hasinvinc;
	public static bool hasrainbow;
	public static bool hasrapidfire;
	public static bool hasoffroad;
	public static bool hasglider;
	public static bool hasgrib;
	public static bool hasrrib;
	private bool disablebotsonce;
	public static int vehicleType;
	public static bool hasgtrcar;
	/// <summary>
	/// 0 when no pickup is active, 1 when the primary slot holds a picked-up weapon and 2 when the
	/// secondary does; set only outside Survival.
	/// </summary>
	public static int dropWepState;
	/// <summary>
	/// GUI.FocusControl only works inside OnGUI, so Update and the coroutines set these request
	/// flags and OnGUI acts on them and clears them.
	/// </summary>
	private bool forcefocuschat;
	private bool forceunfocuschat;
	private bool isanimating;
	private bool resetchat;
	/// <summary>
	/// Seconds left on a picked-up weapon. changeWeapons sets it to 45 and counts it down every
	/// frame.
	/// </summary>
	public static float waitTime;
	public static bool isCar;
	public static bool isPickingUpTemp;
	public GameObject skydome;
	private int sentRate;
	public AudioController acon;
	/// <summary>
	/// Loadout captured at the end of Awake; changeWeapons writes it back when a pickup expires.
	/// </summary>
	private string origwep1;
	private string origlev1;
	private string origwep2;
	private string origlev2;
	/// <summary>
	/// Sidebar background opacity from 0 to 1. At 0.5 or below the sidebar is drawn and hit-tested
	/// at a compact 105 px, above that at the full 346 px.
	/// </summary>
	public static float alpha;
	/// <summary>
	/// Last value passed to gotKill; the first-kill bonus is granted only while it is false.
	/// </summary>
	private bool firstRoundKill;
	public GUISkin scrollstyle;
	public static bool debugMissiles;
	public static bool nicehud;
	public static bool isDisconnecting;
	private Color shadowColor;
	public ChatScript()
	{
		this.chatlist = new Array();
		this.secchatlist = new Array();
		this.chatfield = "(Press enter to chat)";
		this.swearlist = new Array(new object[]
		{
			"fuck",
			"bitch",
			"bastard",
			"vagina",
			"penis",
			"pen1s",
			"vgina",
			"vg1na",
			"testicle",
			"test1cle",
			"masturbate",
			"cunt",
			"blowjob",
			"bl0wj0b",
			"bl0wjob",
			"faggot",
			"fgg0t",
			"fagg0t",
			"lesbian",
			"lesb1an",
			"hore",
			"whore",
			"cock",
			"c0ck",
			"xxx",
			"porn",
			"p0rn",
			"nigger",
			"n1gger",
			"vag1na",
			"bastard",
			"bstard",
			"bstrd",
			"nigger",
			"n1gger",
			"n1gg3r",
			"bastard",
			"b@stard",
			"b@st@rd",
			"asshole"
		});
		this.username = string.Empty;
		// listcount starts at -1.
		this.listcount = -1;
		this.mainwidth = 266;
		this.mainheight = 346f;
		this.fieldwidth = 240;
		this.botarray = new Array();
		this.disablebotsonce = true;
		this.origwep1 = string.Empty;
		this.origlev1 = string.Empty;
		this.origwep2 = string.Empty;
		this.origlev2 = string.Empty;
		this.shadowColor = new Color(0.1f, 0.1f, 0.1f, 1f);
	}
	/// <summary>
	/// Runs once before any instance exists; Awake sets the weapon names again on every scene load,
	/// so these defaults matter only before the first Awake.
	/// </summary>
	static ChatScript()
	{
		ChatScript.primaryweapon = "rocket";
		ChatScript.secondaryweapon = "laser";
		ChatScript.levels = new string[4];
		// Initial value; changeWeapons overwrites it with 45 for each pickup.
		ChatScript.waitTime = 30f;
		ChatScript.isCar = true;
	}
	/// <summary>
	/// Maps each letter a..j to the digit 0..9 and drops every other character; for example "cfa"
	/// gives "250", and an empty string gives an empty string. It is used to read
	/// CalculateHealth.goldearned as a number.
	/// </summary>
	public virtual string returnGold(string g)
	{
		string text = g;
		string text2 = string.Empty;
		for (int i = 0; i < text.Length; i++)
		{
			if (text.Substring(i, 1) == "a")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "0");
			}
			if (text.Substring(i, 1) == "b")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "1");
			}
			if (text.Substring(i, 1) == "c")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "2");
			}
			if (text.Substring(i, 1) == "d")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "3");
			}
			if (text.Substring(i, 1) == "e")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "4");
			}
			if (text.Substring(i, 1) == "f")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "5");
			}
			if (text.Substring(i, 1) == "g")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "6");
			}
			if (text.Substring(i, 1) == "h")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "7");
			}
			if (text.Substring(i, 1) == "i")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "8");
			}
			if (text.Substring(i, 1) == "j")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "9");
			}
		}
		return text2;
	}
	/// <summary>
	/// Reverse of returnGold: each digit 0..9 becomes a..j and other characters are dropped, so
	/// "275" becomes "chf". With no digits the loop never appends, and the method returns null
	/// instead of an empty string.
	/// </summary>
	public virtual string returnGoldEncrypted(string g)
	{
		string text = g;
		string text2 = null;
		for (int i = 0; i < text.Length; i++)
		{
			if (text.Substring(i, 1) == "0")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "a");
			}
			if (text.Substring(i, 1) == "1")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "b");
			}
			if (text.Substring(i, 1) == "2")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "c");
			}
			if (text.Substring(i, 1) == "3")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "d");
			}
			if (text.Substring(i, 1) == "4")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "e");
			}
			if (text.Substring(i, 1) == "5")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "f");
			}
			if (text.Substring(i, 1) == "6")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "g");
			}
			if (text.Substring(i, 1) == "7")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "h");
			}
			if (text.Substring(i, 1) == "8")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "i");
			}
			if (text.Substring(i, 1) == "9")
			{
				text2 = (string)RuntimeServices.op_Addition(text2, "j");
			}
		}
		return text2;
	}
	/// <summary>
	/// The bonus needs the named user to be this player, b to be true, the shop to be enabled and
	/// the flag to be clear. The flag then takes b, so further true calls pay nothing until a false
	/// call clears it for the next round.
	/// </summary>
	[RPC]
	public virtual void gotKill(bool b, string user, PhotonMessageInfo info)
	{
		bool value = true;
		if (user == AuthGameObject.username && !this.firstRoundKill && b == value && AuthGameObject.shop)
		{
			GameObject.Find("/AuthGameObject").SendMessage("displayAlert", "Round Bonus: First kill of the round (+25 credits)");
			// Worked example: goldearned "ce" decodes to "24", 24 + 25 = 49, and the next line
			// stores "ej".
			CalculateHealth.goldearned = (UnityBuiltins.parseInt(this.returnGold(CalculateHealth.goldearned)) + 25).ToString();
			CalculateHealth.goldearned = this.returnGoldEncrypted(CalculateHealth.goldearned);
		}
		this.firstRoundKill = b;
	}
	/// <summary>
	/// Pays 30 credits with no shop check. The message reads "in server" for Deathmatch, Freeplay
	/// and Survival, and "on team" for any other game type.
	/// </summary>
	public virtual void gotTop()
	{
		GameObject.Find("/AuthGameObject").SendMessage("displayAlert", (string)RuntimeServices.op_Addition((string)RuntimeServices.op_Addition("Round Bonus: Top player ", (!(AuthGameObject.gametype == "Deathmatch") && !(AuthGameObject.gametype == "Freeplay") && !(AuthGameObject.gametype == "Survival")) ? "on team" : "in server"), " (+30 credits)"));
		CalculateHealth.goldearned = (UnityBuiltins.parseInt(this.returnGold(CalculateHealth.goldearned)) + 30).ToString();
		CalculateHealth.goldearned = this.returnGoldEncrypted(CalculateHealth.goldearned);
	}
	/// <summary>
	/// Waits four seconds, during which pressing "3" cancels the swap. Then it clears all eight
	/// armor flags and sets the one for i between 1 and 5; any other i leaves every armor flag
	/// false. Finally it reruns Start on the car's first five armor scripts and recalculates the
	/// car's mass.
	/// </summary>
	public virtual IEnumerator changeArmor(int i)
	{
		float timer = 4f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			// A cancel also clears isPickingUpTemp, the flag that changeWeapons raises.
			if (Input.GetKeyDown("3"))
			{
				ChatScript.isPickingUpTemp = false;
				yield break;
			}
			yield return null;
		}
		ChatScript.hasarmor1 = false;
		ChatScript.hasarmor2 = false;
		ChatScript.hasarmor3 = false;
		ChatScript.hasarmor4 = false;
		ChatScript.hasarmor5 = false;
		ChatScript.hasarmor6 = false;
		ChatScript.hasarmor7 = false;
		ChatScript.hasarmor8 = false;
		if (i == 1)
		{
			ChatScript.hasarmor1 = true;
		}
		if (i == 2)
		{
			ChatScript.hasarmor2 = true;
		}
		if (i == 3)
		{
			ChatScript.hasarmor3 = true;
		}
		if (i == 4)
		{
			ChatScript.hasarmor4 = true;
		}
		if (i == 5)
		{
			ChatScript.hasarmor5 = true;
		}
		// Indexes 0 to 4 are used, so armorScripts needs at least five entries.
		for (int j = 0; j < 5; j++)
		{
			UnityRuntimeServices.Invoke(((PlayerCar_Script)SpawningScript.playertransCar.GetComponent(typeof(PlayerCar_Script))).armorScripts[j], "Start", new object[0], typeof(MonoBehaviour));
		}
		((PlayerCar_Script)SpawningScript.playertransCar.GetComponent(typeof(PlayerCar_Script))).recalculateMass();
	}
	/// <summary>
	/// s has the form "name|slot", and s must contain a '|' or the [1] index throws. Slot "1"
	/// replaces the primary weapon; any other slot value replaces the secondary. Example:
	/// "minigun|1" sets primaryweapon to minigun, levels[0] to "1" and rocketammoleft to 150.
	/// </summary>
	public virtual IEnumerator changeWeapons(string s)
	{
		ChatScript.isPickingUpTemp = true;
		float timer = 4f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (Input.GetKeyDown("3"))
			{
				ChatScript.isPickingUpTemp = false;
				yield break;
			}
			// One frame per pass; the four-second wait is measured by Time.deltaTime.
			yield return null;
		}
		ChatScript.isPickingUpTemp = false;
		if (s.Split(new char[] { '|' })[1] == "1")
		{
			ChatScript.primaryweapon = s.Split(new char[] { '|' })[0];
			ChatScript.levels[0] = "1";
			if (AuthGameObject.gametype != "Survival")
			{
				ChatScript.dropWepState = 1;
			}
			// FireGun.guntype "rocket" goes with slot 1 and "laser" with slot 2 throughout this
			// method; when the affected slot is in hand, ToggleGuns is asked to refresh.
			if (FireGun.guntype == "rocket")
			{
				ToggleGuns.forceRefresh = true;
			}
			// Starting ammo per weapon: rocket 6, launcher 3, emplauncher 3, flamethrower 500,
			// minigun 150, laser 25, missile 4, railgun, grappling and lasercannon 1, shotgun 12.
			// An unknown name leaves the ammo unchanged. The same table appears four times in this
			// method, so any change must be made in all four.
			if (ChatScript.primaryweapon == "rocket")
			{
				FireGun.rocketammoleft = 6f;
			}
			if (ChatScript.primaryweapon == "launcher")
			{
				FireGun.rocketammoleft = 3f;
			}
			if (ChatScript.primaryweapon == "emplauncher")
			{
				FireGun.rocketammoleft = 3f;
			}
			if (ChatScript.primaryweapon == "flamethrower")
			{
				FireGun.rocketammoleft = 500f;
			}
			if (ChatScript.primaryweapon == "minigun")
			{
				FireGun.rocketammoleft = 150f;
			}
			if (ChatScript.primaryweapon == "laser")
			{
				FireGun.rocketammoleft = 25f;
			}
			if (ChatScript.primaryweapon == "missile")
			{
				FireGun.rocketammoleft = 4f;
			}
			if (ChatScript.primaryweapon == "railgun")
			{
				FireGun.rocketammoleft = 1f;
			}
			if (ChatScript.primaryweapon == "grappling")
			{
				FireGun.rocketammoleft = 1f;
			}
			if (ChatScript.primaryweapon == "lasercannon")
			{
				FireGun.rocketammoleft = 1f;
			}
			if (ChatScript.primaryweapon == "shotgun")
			{
				FireGun.rocketammoleft = 12f;
			}
		}
		else
		{
			ChatScript.secondaryweapon = s.Split(new char[] { '|' })[0];
			ChatScript.levels[1] = "1";
			if (AuthGameObject.gametype != "Survival")
			{
				ChatScript.dropWepState = 2;
			}
			if (FireGun.guntype == "laser")
			{
				ToggleGuns.forceRefresh = true;
			}
			if (ChatScript.secondaryweapon == "rocket")
			{
				FireGun.laserammoleft = 6f;
			}
			if (ChatScript.secondaryweapon == "launcher")
			{
				FireGun.laserammoleft = 3f;
			}
			if (ChatScript.secondaryweapon == "emplauncher")
			{
				FireGun.laserammoleft = 3f;
			}
			if (ChatScript.secondaryweapon == "flamethrower")
			{
				FireGun.laserammoleft = 500f;
			}
			if (ChatScript.secondaryweapon == "minigun")
			{
				FireGun.laserammoleft = 150f;
			}
			if (ChatScript.secondaryweapon == "laser")
			{
				FireGun.laserammoleft = 25f;
			}
			if (ChatScript.secondaryweapon == "missile")
			{
				FireGun.laserammoleft = 4f;
			}
			if (ChatScript.secondaryweapon == "railgun")
			{
				FireGun.laserammoleft = 1f;
			}
			if (ChatScript.secondaryweapon == "grappling")
			{
				FireGun.laserammoleft = 1f;
			}
			if (ChatScript.secondaryweapon == "lasercannon")
			{
				FireGun.laserammoleft = 1f;
			}
			if (ChatScript.secondaryweapon == "shotgun")
			{
				FireGun.laserammoleft = 12f;
			}
		}
		// In Survival the picked-up weapon stays. In other modes it lasts 45 seconds, and the wait
		// ends early when EndofRound.alphastat becomes nonzero or the player dies.
		if (AuthGameObject.gametype != "Survival")
		{
			ChatScript.waitTime = 45f;
			while (ChatScript.waitTime > 0f && EndofRound.alphastat == 0 && !HealthBar.isdead)
			{
				ChatScript.waitTime -= Time.deltaTime;
				yield return null;
			}
			GameObject.Find("/GUI/SubMessage").SendMessage("setMessage4", "Unequipping picked-up weapon...");
			ChatScript.dropWepState = 0;
			// Firing is stopped only when the slot that is about to be swapped back is the one in
			// hand.
			if (FireGun.guntype == "rocket" && s.Split(new char[] { '|' })[1] == "1")
			{
				FireGun.stopfiring = true;
			}
			if (FireGun.guntype == "laser" && s.Split(new char[] { '|' })[1] == "2")
			{
				FireGun.stopfiring = true;
			}
			// A frame passes after stopfiring is set and before the original weapon is restored.
			yield return null;
			if (s.Split(new char[] { '|' })[1] == "1")
			{
				// Restores the name and level captured at the end of Awake, not whatever the slot
				// held before the pickup.
				ChatScript.primaryweapon = this.origwep1;
				ChatScript.levels[0] = this.origlev1;
			}
			else
			{
				ChatScript.secondaryweapon = this.origwep2;
				ChatScript.levels[1] = this.origlev2;
			}
			if (FireGun.guntype == "rocket" && s.Split(new char[] { '|' })[1] == "1")
			{
				ToggleGuns.forceRefresh = true;
			}
			if (s.Split(new char[] { '|' })[1] == "1")
			{
				if (ChatScript.primaryweapon == "rocket")
				{
					FireGun.rocketammoleft = 6f;
				}
				if (ChatScript.primaryweapon == "launcher")
				{
					FireGun.rocketammoleft = 3f;
				}
				if (ChatScript.primaryweapon == "emplauncher")
				{
					FireGun.rocketammoleft = 3f;
				}
				if (ChatScript.primaryweapon == "flamethrower")
				{
					FireGun.rocketammoleft = 500f;
				}
				if (ChatScript.primaryweapon == "minigun")
				{
					FireGun.rocketammoleft = 150f;
				}
				if (ChatScript.primaryweapon == "laser")
				{
					FireGun.rocketammoleft = 25f;
				}
				if (ChatScript.primaryweapon == "missile")
				{
					FireGun.rocketammoleft = 4f;
				}
				if (ChatScript.primaryweapon == "railgun")
				{
					FireGun.rocketammoleft = 1f;
				}
				if (ChatScript.primaryweapon == "grappling")
				{
					FireGun.rocketammoleft = 1f;
				}
				if (ChatScript.primaryweapon == "lasercannon")
				{
					FireGun.rocketammoleft = 1f;
				}
				if (ChatScript.primaryweapon == "shotgun")
				{
					FireGun.rocketammoleft = 12f;
				}
			}
			if (FireGun.guntype == "laser" && s.Split(new char[] { '|' })[1] == "2")
			{
				ToggleGuns.forceRefresh = true;
			}
			if (s.Split(new char[] { '|' })[1] == "2")
			{
				if (ChatScript.secondaryweapon == "rocket")
				{
					FireGun.laserammoleft = 6f;
				}
				if (ChatScript.secondaryweapon == "launcher")
				{
					FireGun.laserammoleft = 3f;
				}
				if (ChatScript.secondaryweapon == "emplauncher")
				{
					FireGun.laserammoleft = 3f;
				}
				if (ChatScript.secondaryweapon == "flamethrower")
				{
					FireGun.laserammoleft = 500f;
				}
				if (ChatScript.secondaryweapon == "minigun")
				{
					FireGun.laserammoleft = 150f;
				}
				if (ChatScript.secondaryweapon == "laser")
				{
					FireGun.laserammoleft = 25f;
				}
				if (ChatScript.secondaryweapon == "missile")
				{
					FireGun.laserammoleft = 4f;
				}
				if (ChatScript.secondaryweapon == "railgun")
				{
					FireGun.laserammoleft = 1f;
				}
				if (ChatScript.secondaryweapon == "grappling")
				{
					FireGun.laserammoleft = 1f;
				}
				if (ChatScript.secondaryweapon == "lasercannon")
				{
					FireGun.laserammoleft = 1f;
				}
				if (ChatScript.secondaryweapon == "shotgun")
				{
					FireGun.laserammoleft = 12f;
				}
			}
		}
	}
	/// <summary>
	/// Accepted only when fromModerator approves the sender; sets the flag on this client.
	/// </summary>
	[RPC]
	public virtual void toggleDebug(bool t, PhotonMessageInfo info)
	{
		if (!this.fromModerator(info)) return;
		ChatScript.debugMissiles = t;
	}
	[RPC]
	public virtual void netDebug(string s)
	{
		Debug.Log(s);
	}
	/// <summary>
	/// The order matters: statics are reset first, then defaults are set, then the inventory
	/// overrides them, and the loadout is captured last. inventory[2] is split on '#': field 1 is
	/// the primary item id, field 2 the secondary, field 3 an "armor-paint" pair, field 4 a gadget
	/// id and field 6 the vehicle id.
	/// </summary>
	public virtual void Awake()
	{
		// Keeps key presses reaching Input while the text field has focus, so Update can still see
		// Return during typing.
		Input.eatKeyPressOnTextFieldFocus = false;
		ChatScript.isDisconnecting = false;
		// Removes every "*" and then appends exactly one, so "Name**" becomes "Name*";
		// fromModerator strips it again before comparing.
		PhotonNetwork.playerName = PhotonNetwork.playerName.Replace("*", string.Empty);
		PhotonNetwork.playerName = (string)RuntimeServices.op_Addition(PhotonNetwork.playerName, "*");
		this.username = AuthGameObject.username;
		ChatScript.debugMissiles = false;
		ChatScript.nicehud = false;
		ChatScript.isCar = true;
		ChatScript.isPickingUpTemp = false;
		ChatScript.alpha = 0f;
		ChatScript.hide = false;
		ChatScript.minimized = false;
		ChatScript.unreadstat = 0;
		ChatScript.dropWepState = 0;
		// Seeds the list with a system line; its "2" style code is appended on the next line to
		// keep both lists the same length.
		this.chatlist.Add("Tip: You can hide this entire sidebar by clicking the \"x\" button at the upper left.");
		this.secchatlist.Add("2");
		this.relist = true;
		base.StartCoroutine_Auto(this.scrollchange());
		ChatScript.hasarmor1 = false;
		ChatScript.hasarmor2 = false;
		ChatScript.hasarmor3 = false;
		ChatScript.hasarmor4 = false;
		ChatScript.hasarmor5 = false;
		ChatScript.hasarmor6 = false;
		ChatScript.hasarmor7 = false;
		ChatScript.hasarmor8 = false;
		ChatScript.hasgold = false;
		ChatScript.hasplatinum = false;
		ChatScript.hasfiber = false;
		ChatScript.hascrystal = false;
		ChatScript.hascamo = false;
		ChatScript.hasrust = false;
		ChatScript.hasneon = false;
		ChatScript.hasaqua = false;
		ChatScript.hasmelee = false;
		ChatScript.hasghost = false;
		ChatScript.hasgrib = false;
		ChatScript.hasrrib = false;
		ChatScript.hasrainbow = false;
		ChatScript.hasrapidfire = false;
		ChatScript.hasoffroad = false;
		ChatScript.hasglider = false;
		ChatScript.hasshield = false;
		ChatScript.hasboost = false;
		ChatScript.hasgtrcar = false;
		ChatScript.hasinvinc = false;
		ChatScript.vehicleType = 0;
		ChatScript.primaryweapon = "rocket";
		ChatScript.secondaryweapon = "laser";
		ChatScript.levels[0] = "1";
		ChatScript.levels[1] = "1";
		ChatScript.levels[2] = "1";
		ChatScript.levels[3] = "1";
		// Vehicle ids 50, 37 and 52 give types 1, 2 and 3; anything else leaves 0. Vehicle and
		// gadget are read whatever the shop or mode, and inventory[2] needs at least seven '#'
		// fields.
		if (AuthGameObject.inventory[2].Split(new char[] { '#' })[6] == "50")
		{
			ChatScript.vehicleType = 1;
		}
		if (AuthGameObject.inventory[2].Split(new char[] { '#' })[6] == "37")
		{
			ChatScript.vehicleType = 2;
		}
		if (AuthGameObject.inventory[2].Split(new char[] { '#' })[6] == "52")
		{
			ChatScript.vehicleType = 3;
		}
		if (AuthGameObject.inventory[2].Split(new char[] { '#' })[4] == "25")
		{
			ChatScript.hasshield = true;
		}
		if (AuthGameObject.inventory[2].Split(new char[] { '#' })[4] == "36")
		{
			ChatScript.hasboost = true;
		}
		if (AuthGameObject.inventory[2].Split(new char[] { '#' })[4] == "40")
		{
			ChatScript.hasinvinc = true;
		}
		// Weapons, armor, paints and levels come from the inventory only when the shop is on and
		// the mode is not Survival; otherwise the player keeps rocket, laser and level "1"
		// everywhere.
		if (AuthGameObject.shop && AuthGameObject.gametype != "Survival")
		{
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "4")
			{
				ChatScript.primaryweapon = "launcher";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "5")
			{
				ChatScript.primaryweapon = "flamethrower";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "6")
			{
				ChatScript.primaryweapon = "minigun";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "7")
			{
				ChatScript.primaryweapon = "laser";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "18")
			{
				ChatScript.primaryweapon = "missile";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "30")
			{
				ChatScript.primaryweapon = "emplauncher";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "31")
			{
				ChatScript.primaryweapon = "railgun";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "33")
			{
				ChatScript.primaryweapon = "lasercannon";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "35")
			{
				ChatScript.primaryweapon = "grappling";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[1] == "51")
			{
				ChatScript.primaryweapon = "shotgun";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "3")
			{
				ChatScript.secondaryweapon = "rocket";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "4")
			{
				ChatScript.secondaryweapon = "launcher";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "5")
			{
				ChatScript.secondaryweapon = "flamethrower";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "6")
			{
				ChatScript.secondaryweapon = "minigun";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "18")
			{
				ChatScript.secondaryweapon = "missile";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "30")
			{
				ChatScript.secondaryweapon = "emplauncher";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "31")
			{
				ChatScript.secondaryweapon = "railgun";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "33")
			{
				ChatScript.secondaryweapon = "lasercannon";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "35")
			{
				ChatScript.secondaryweapon = "grappling";
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[2] == "51")
			{
				ChatScript.secondaryweapon = "shotgun";
			}
			// Field 3 must contain a '-', since index [1] of the split is read further down.
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "14")
			{
				ChatScript.hasarmor1 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "15")
			{
				ChatScript.hasarmor2 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "16")
			{
				ChatScript.hasarmor3 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "17")
			{
				ChatScript.hasarmor4 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "27")
			{
				ChatScript.hasarmor5 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "28")
			{
				ChatScript.hasarmor6 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "39")
			{
				ChatScript.hasarmor7 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[0] == "41")
			{
				ChatScript.hasarmor8 = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "19")
			{
				ChatScript.hasgold = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "20")
			{
				ChatScript.hasplatinum = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "21")
			{
				ChatScript.hasfiber = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "22")
			{
				ChatScript.hascrystal = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "23")
			{
				ChatScript.hascamo = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "24")
			{
				ChatScript.hasrust = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "32")
			{
				ChatScript.hasneon = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "34")
			{
				ChatScript.hasaqua = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "26")
			{
				ChatScript.hasmelee = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "38")
			{
				ChatScript.hasghost = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "42")
			{
				ChatScript.hasgrib = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "43")
			{
				ChatScript.hasrrib = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "44")
			{
				ChatScript.hasrainbow = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "46")
			{
				ChatScript.hasrapidfire = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "47")
			{
				ChatScript.hasoffroad = true;
			}
			if (AuthGameObject.inventory[2].Split(new char[] { '#' })[3].Split(new char[] { '-' })[1] == "48")
			{
				ChatScript.hasglider = true;
			}
			// For fields 1 to 4, the id before any '-' indexes inventory to fetch a level.
			// Example: field 1 "6" sets levels[0] to inventory[6]. A field of "false" keeps the
			// default "1".
			for (int i = 1; i < 5; i++)
			{
				string text = AuthGameObject.inventory[2].Split(new char[] { '#' })[i];
				if (AuthGameObject.inventory[2].Split(new char[] { '#' })[i].Contains("-"))
				{
					text = AuthGameObject.inventory[2].Split(new char[] { '#' })[i].Split(new char[] { '-' })[0];
				}
				if (text != "false")
				{
					ChatScript.levels[i - 1] = AuthGameObject.inventory[UnityBuiltins.parseInt(text)];
				}
			}
		}
		// Captured after the inventory overrides, so a pickup later restores the equipped loadout.
		this.origwep1 = ChatScript.primaryweapon;
		this.origlev1 = ChatScript.levels[0];
		this.origwep2 = ChatScript.secondaryweapon;
		this.origlev2 = ChatScript.levels[1];
	}
	/// <summary>
	/// Adds a system line on this client only, with no network traffic.
	/// </summary>
	public virtual void OutsideSystemNoRPC(string message)
	{
		this.chatlist.Add(message);
		this.secchatlist.Add("2");
		this.relist = true;
		base.StartCoroutine_Auto(this.scrollchange());
	}
	/// <summary>
	/// Adds the line locally and sends it to the other clients through sendsystem, where it also
	/// counts as unread.
	/// </summary>
	public virtual void OutsideSystem(string message)
	{
		this.chatlist.Add(message);
		this.secchatlist.Add("2");
		this.relist = true;
		((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("sendsystem", PhotonTargets.Others, new object[]
		{
			message
		});
		base.StartCoroutine_Auto(this.scrollchange());
	}
	/// <summary>
	/// Expected to be "red" or "blue". teammessage filters on it, and sendline maps "blue" to t = 1
	/// and every other value to 0.
	/// </summary>
	public virtual void ownteam(string t)
	{
		this.team = t;
	}
	/// <summary>
	/// Skipped while another collapse or expand is animating. Control returns to the player at
	/// once, and the height shrinks by a factor of 5*deltaTime each frame; at 60 fps, 346 * 0.917^n
	/// falls below 30 after about 28 frames, roughly half a second.
	/// </summary>
	public virtual IEnumerator collapse()
	{
		if (!this.isanimating)
		{
			this.isanimating = true;
			this.chatfield = "(Press enter to chat)";
			this.spawnpoint.gameObject.SendMessage("chatsetcontrol", true);
			ChatScript.chatting = false;
			this.showbutton = true;
			while (this.mainheight > 30f)
			{
				this.mainheight = Mathf.Lerp(this.mainheight, 0f, Time.deltaTime * 5f);
				yield return null;
			}
			this.forceunfocuschat = true;
			ChatScript.chatting = false;
			ChatScript.minimized = true;
			this.isanimating = false;
		}
	}
	/// <summary>
	/// The focus request is set even when the animation is skipped, and the height grows only if
	/// the chat was minimized. It stops at 345.9 so that Update's test of above 345 passes.
	/// </summary>
	public virtual IEnumerator expand()
	{
		this.forcefocuschat = true;
		if (!this.isanimating)
		{
			this.isanimating = true;
			if (ChatScript.minimized)
			{
				ChatScript.minimized = false;
				this.showbutton = false;
				while (this.mainheight < 345.9f)
				{
					this.mainheight = Mathf.Lerp(this.mainheight, 346f, Time.deltaTime * 5f);
					yield return null;
				}
			}
			this.isanimating = false;
		}
	}
	/// <summary>
	/// Lerps with a factor of deltaTime, so the slide is slow. The loop ends when hide turns false,
	/// which lets unhide take over.
	/// </summary>
	public virtual IEnumerator slidehide()
	{
		while (this.xval > -299.9f && ChatScript.hide)
		{
			this.xval = Mathf.Lerp(this.xval, -300f, Time.deltaTime);
			yield return null;
		}
	}
	public virtual IEnumerator unhide()
	{
		while (this.xval < -0.1f && !ChatScript.hide)
		{
			this.xval = Mathf.Lerp(this.xval, 0f, Time.deltaTime);
			yield return null;
		}
	}
	/// <summary>
	/// Slides in seven times faster than unhide, and starts showChatForce once, when xval passes
	/// -2, so the chat opens as the slide ends. If the sidebar is already on screen it opens right
	/// away.
	/// </summary>
	public virtual IEnumerator unhideAndExpand()
	{
		if (this.xval < -0.1f)
		{
			bool once = false;
			while (this.xval < -0.1f)
			{
				this.xval = Mathf.Lerp(this.xval, 0f, Time.deltaTime * 7f);
				if (this.xval > -2f && !once)
				{
					once = true;
					base.StartCoroutine_Auto(this.showChatForce());
				}
				yield return null;
			}
		}
		else
		{
			base.StartCoroutine_Auto(this.showChatForce());
		}
	}
	/// <summary>
	/// Unlike expand, this ignores isanimating and minimized; it only hides the button, requests
	/// focus and grows the height.
	/// </summary>
	public virtual IEnumerator showChatForce()
	{
		this.showbutton = false;
		this.forcefocuschat = true;
		while (this.mainheight < 345.9f)
		{
			this.mainheight = Mathf.Lerp(this.mainheight, 346f, Time.deltaTime * 5f);
			yield return null;
		}
	}
	/// <summary>
	/// isDisconnecting separates a deliberate leave from an unexpected drop. Only the unexpected
	/// case marks wasdc, fades, detaches the camera and loads the Menu scene.
	/// </summary>
	public virtual void OnLeftRoom()
	{
		if (!ChatScript.isDisconnecting)
		{
			Debug.LogError("Got OnLeftRoom callback; bailed from server!");
			AuthGameObject.wasdc = true;
			FadeSceneTransition.isfadingout = true;
			this.mainCamNoParent();
			Application.LoadLevel("Menu");
		}
	}
	public virtual void OnDisconnectedFromPhoton()
	{
		if (!ChatScript.isDisconnecting)
		{
			Debug.LogError("Got OnDisconnectedFromPhoton callback; bailed from server!");
			AuthGameObject.wasdc = true;
			FadeSceneTransition.isfadingout = true;
			this.mainCamNoParent();
			Application.LoadLevel("Menu");
		}
	}
	public virtual void OnJoinedLobby()
	{
		Debug.LogError("We joine the lobby while in the game (what in the world...)");
	}
	/// <summary>
	/// Hit-test note: Input.mousePosition counts from the bottom, while the GUI group sits 100 px
	/// from the top. With Screen.height 768 and the compact height, the rect covers y 563 to 668,
	/// which is the group's on-screen span, and x 18 to 284.
	/// </summary>
	public virtual void Update()
	{
		bool value = true;
		if (this.mainheight > 345f)
		{
			if (new Rect(18f, (float)Screen.height - 100f - ((ChatScript.alpha <= 0.5f) ? 105f : 346f), 266f, (float)((ChatScript.alpha <= 0.5f) ? 105 : 346)).Contains(Input.mousePosition) && Input.GetButtonDown("Fire1") || ChatScript.chatting)
			{
				if (!ChatScript.chatting)
				{
					this.forcefocuschat = true;
				}
				if (ChatScript.alpha < 1f)
				{
					// Fades at 4 per second, so a full fade takes a quarter second.
					ChatScript.alpha += 4f * Time.deltaTime;
					if (ChatScript.alpha > 1f)
					{
						ChatScript.alpha = 1f;
					}
				}
				else
				{
					if (ChatScript.alpha != 1f)
					{
						this.scrollpos.y = 1000000f;
					}
					ChatScript.alpha = 1f;
				}
			}
			else if (!new Rect(18f, (float)Screen.height - 100f - ((ChatScript.alpha <= 0.5f) ? 105f : 346f), 266f, (float)((ChatScript.alpha <= 0.5f) ? 105 : 346)).Contains(Input.mousePosition))
			{
				if (ChatScript.alpha > 0f)
				{
					// Holds the scroll at the bottom while the sidebar fades back to its compact
					// view.
					this.scrollpos.y = 1000000f;
					ChatScript.alpha -= 4f * Time.deltaTime;
					if (ChatScript.alpha < 0f)
					{
						ChatScript.alpha = 0f;
					}
				}
				else
				{
					ChatScript.alpha = 0f;
				}
			}
		}
		// While minimized, moving the mouse right of x 266 or more than 458 px below the top
		// slides the sidebar away, and moving it into the top-left 35 x 150 px corner brings it
		// back.
		if (ChatScript.minimized == value)
		{
			if (Input.mousePosition.x > 266f || Input.mousePosition.y < (float)Screen.height - 458f)
			{
				ChatScript.hide = true;
				base.StartCoroutine_Auto(this.slidehide());
			}
			if (Input.mousePosition.x < 35f && Input.mousePosition.y > (float)Screen.height - 150f)
			{
				ChatScript.hide = false;
				base.StartCoroutine_Auto(this.unhide());
			}
		}
		else
		{
			// With the chat open, everything counts as read.
			this.unread = 0;
		}
		// Return while minimized clears hide and minimized, then slides in and opens the field.
		if (Input.GetKeyDown(KeyCode.Return) && ChatScript.minimized)
		{
			ChatScript.hide = false;
			ChatScript.minimized = false;
			base.StartCoroutine_Auto(this.unhideAndExpand());
		}
		else if (Input.GetKeyDown(KeyCode.Return))
		{
			// The chat key opens the field; pressed again it sends what was typed.
			if (ChatScript.chatting)
				this.sendline();
			else
				this.forcefocuschat = true;
		}
		// On the master client, when a player joins, all Bot-tagged objects and the spawner are
		// turned off. The flag is rearmed on every frame the condition is false, so this runs once
		// for each stretch in which the condition holds.
		if (RefreshMasterServer.personjoined && PhotonNetwork.isMasterClient && this.disablebotsonce)
		{
			this.disablebotsonce = false;
			this.bspawner.active = false;
			GameObject[] array = GameObject.FindGameObjectsWithTag("Bot");
			this.botarray.Clear();
			int i = 0;
			GameObject[] array2 = array;
			for (int length = array2.Length; i < length; i++)
			{
				this.botarray.Add(array2[i]);
				array2[i].SetActiveRecursively(false);
			}
		}
		else
		{
			this.disablebotsonce = true;
		}
		ChatScript.unreadstat = this.unread;
	}
	/// <summary>
	/// Both branches set the same rate of 15.
	/// </summary>
	public virtual void Start()
	{
		if (PhotonNetwork.isMasterClient && AuthGameObject.isAIserver)
		{
			PhotonNetwork.sendRate = 15;
			PhotonNetwork.sendRateOnSerialize = 15;
		}
		else
		{
			PhotonNetwork.sendRate = 15;
			PhotonNetwork.sendRateOnSerialize = 15;
		}
	}
	/// <summary>
	/// Replies only to the asker, sending this client's current send rate.
	/// </summary>
	[RPC]
	public virtual void getSendrate(PhotonMessageInfo info)
	{
		((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("adjustSendrate", info.sender, new object[]
		{
			UnityBuiltins.parseInt(PhotonNetwork.sendRate)
		});
	}
	/// <summary>
	/// Accepted from a moderator or from the master client; sets both send rates and records the
	/// value in sentRate.
	/// </summary>
	[RPC]
	public virtual void adjustSendrate(int i, PhotonMessageInfo info)
	{
		if (!this.fromModerator(info) && !info.sender.Equals(PhotonNetwork.masterClient)) return;
		PhotonNetwork.sendRate = i;
		PhotonNetwork.sendRateOnSerialize = i;
		this.sentRate = i;
	}
	/// <summary>
	/// Moderator only. A client that is not the master announces its own eviction, removes its
	/// buffered RPCs and networked objects, and leaves the room; the master only leaves. Both then
	/// load the Menu scene.
	/// </summary>
	[RPC]
	public virtual void evictAll(PhotonMessageInfo info)
	{
		if (!this.fromModerator(info)) return;
		if (!PhotonNetwork.isMasterClient)
		{
			AuthGameObject.wasevicted = true;
			string message = (string)RuntimeServices.op_Addition(AuthGameObject.username, " was evicted from the server.");
			base.gameObject.SendMessage("OutsideSystem", message);
			FadeSceneTransition.isfadingout = true;
			PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
			PhotonNetwork.LeaveRoom();
		}
		else
		{
			PhotonNetwork.LeaveRoom();
		}
		Application.LoadLevel("Menu");
	}
	/// <summary>
	/// After 0.2 s, resets the field only if it is empty or still shows the placeholder, so a
	/// half-typed line survives.
	/// </summary>
	public virtual IEnumerator endOfRoundExit()
	{
		yield return new WaitForSeconds(0.2f);
		string text = this.chatfield.Replace(" ", string.Empty);
		if (text == string.Empty || text == "(Pressentertochat)")
		{
			this.resetchat = true;
		}
		yield break;
	}
	/// <summary>
	/// Waits one frame so the new line is part of the content, then jumps; a value far beyond any
	/// content height pins the view at the bottom.
	/// </summary>
	public virtual IEnumerator scrollchange()
	{
		yield return null;
		this.scrollpos.y = 1000000f;
		yield break;
	}
	/// <summary>
	/// "on" reactivates the stored bots, empties the list, re-enables the spawner and calls
	/// chatSpawnBots with -1; "off" deactivates every Bot-tagged object. Any other value does
	/// nothing.
	/// </summary>
	public virtual void botcon(string tchat)
	{
		if (tchat == "on")
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.botarray);
			while (enumerator.MoveNext())
			{
				GameObject gameObject = (GameObject)enumerator.Current;
				gameObject.SetActiveRecursively(true);
			}
			this.botarray.Clear();
			this.bspawner.active = true;
			this.bspawner.SendMessage("chatSpawnBots", -1);
			base.gameObject.SendMessage("OutsideSystem", "All killer drones re-enabled.");
		}
		if (tchat == "off")
		{
			this.bspawner.active = false;
			GameObject[] array2 = GameObject.FindGameObjectsWithTag("Bot");
			this.botarray.Clear();
			int i = 0;
			GameObject[] array3 = array2;
			for (int length = array3.Length; i < length; i++)
			{
				this.botarray.Add(array3[i]);
				array3[i].SetActiveRecursively(false);
			}
			base.gameObject.SendMessage("OutsideSystem", "All killer drones disabled.");
		}
	}
	/// <summary>
	/// Broadcast to all clients; only the client whose username equals user shows the line. The
	/// [mod] prefix depends on the text before the first ':', which sendline fills with the
	/// sender's username.
	/// </summary>
	[RPC]
	public virtual IEnumerator privatemessage(string user, string input, int t)
	{
		if (AuthGameObject.username == user)
		{
			string sender = input.Split(new char[] { ':' })[0];
			if (sender == "ModAlpha" || sender == "modbravo" || sender == "modcharlie" || sender == "ModDelta" || sender == "Modbravo" || sender == "ModEcho")
			{
				input = (string)RuntimeServices.op_Addition("[mod] ", input);
			}
			this.chatlist.Add((string)RuntimeServices.op_Addition("(private) ", input));
			// t = 1 (blue) gets the normal style "0"; any other t gets redother "3".
			if (t == 1)
			{
				this.secchatlist.Add("0");
			}
			else
			{
				this.secchatlist.Add("3");
			}
			this.unread++;
			yield return null;
			this.scrollpos.y = 1000000f;
		}
	}
	/// <summary>
	/// Team 0 lines appear only on red clients and team 1 lines only on blue clients.
	/// </summary>
	[RPC]
	public virtual IEnumerator teammessage(string input, int t)
	{
		string sender = input.Split(new char[] { ':' })[0];
		if (sender == "ModAlpha" || sender == "modbravo" || sender == "modcharlie" || sender == "ModDelta" || sender == "Modbravo" || sender == "ModEcho")
		{
			input = (string)RuntimeServices.op_Addition("[mod] ", input);
		}
		if (t == 0 && this.team == "red")
		{
			this.secchatlist.Add("3");
			this.chatlist.Add(input);
		}
		if (t == 1 && this.team == "blue")
		{
			this.secchatlist.Add("0");
			this.chatlist.Add(input);
		}
		this.unread++;
		yield return null;
		this.scrollpos.y = 1000000f;
	}
	[RPC]
	public virtual void bannedCallback(string user)
	{
		// Keeps a comma-separated list: the first name is stored alone, and later names are
		// appended after a comma.
		RefreshMasterServer.bannedList = ((!(RefreshMasterServer.bannedList == string.Empty)) ? ((string)RuntimeServices.op_Addition(RefreshMasterServer.bannedList, (string)RuntimeServices.op_Addition(",", user))) : user);
	}
	[RPC]
	public virtual void returnedIP(string n)
	{
		this.OutsideSystemNoRPC(n);
	}
	/// <summary>
	/// Only the named player answers, and only when a moderator asked; the reply goes to the asker
	/// alone.
	/// </summary>
	[RPC]
	public virtual void checknameIP(string n, PhotonMessageInfo info)
	{
		if (AuthGameObject.username == n && this.fromModerator(info))
		{
			((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("returnedIP", info.sender, new object[]
			{
				(string)RuntimeServices.op_Addition((string)RuntimeServices.op_Addition((string)RuntimeServices.op_Addition("IP for player ", AuthGameObject.username), " is: "), AuthGameObject.myIP)
			});
		}
	}
	/// <summary>
	/// Each accepted call flips the mute, so a second /mute for the same name unmutes.
	/// </summary>
	[RPC]
	public virtual void checknameMute(string n, PhotonMessageInfo info)
	{
		if (AuthGameObject.username == n && this.fromModerator(info))
		{
			this.OutsideSystem((string)RuntimeServices.op_Addition(AuthGameObject.username, " was muted by a moderator."));
			this.isMuted = !this.isMuted;
		}
	}
	/// <summary>
	/// After a quarter second, the named player announces the ban, sends its name to every other
	/// client through bannedCallback, removes its network traces and returns to the menu.
	/// </summary>
	[RPC]
	public virtual IEnumerator checknameBan(string n, PhotonMessageInfo info)
	{
		yield return new WaitForSeconds(0.25f);
		if (AuthGameObject.username == n && this.fromModerator(info))
		{
			AuthGameObject.wasevicted = true;
			string message = (string)RuntimeServices.op_Addition(AuthGameObject.username, " was banned from the server.");
			base.gameObject.SendMessage("OutsideSystem", message);
			((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("bannedCallback", PhotonTargets.Others, new object[]
			{
				AuthGameObject.username
			});
			FadeSceneTransition.isfadingout = true;
			PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
			this.mainCamNoParent();
			PhotonNetwork.LeaveRoom();
			Application.LoadLevel("Menu");
		}
	}
	/// <summary>
	/// Eviction of a single player. It is accepted from the master client, a moderator, or when
	/// this client is connected to a dedicated server.
	/// </summary>
	[RPC]
	public virtual IEnumerator checkname(string n, PhotonMessageInfo info)
	{
		yield return new WaitForSeconds(0.25f);
		if (AuthGameObject.username == n && (info.sender.Equals(PhotonNetwork.masterClient) || MasterServerScript.connectedToDed || this.fromModerator(info)))
		{
			AuthGameObject.wasevicted = true;
			string message = (string)RuntimeServices.op_Addition(AuthGameObject.username, " was evicted from the server.");
			base.gameObject.SendMessage("OutsideSystem", message);
			FadeSceneTransition.isfadingout = true;
			PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
			this.mainCamNoParent();
			PhotonNetwork.LeaveRoom();
			Application.LoadLevel("Menu");
		}
	}
	// The moderators' commands are obeyed only when a moderator sent them: the sender's player name is
	// the username with a "*".
	public virtual bool fromModerator(PhotonMessageInfo info)
	{
		string sender = info.sender.name.Replace("*", string.Empty);
		return sender == "ModAlpha" || sender == "modbravo" || sender == "modcharlie" || sender == "ModDelta" || sender == "Modbravo" || sender == "ModEcho";
	}
	/// <summary>
	/// Red AI lines go out as team 0 and blue ones as team 1, to all clients, through sendchat.
	/// </summary>
	public virtual void aiSpeakingred(string input)
	{
		((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("sendchat", PhotonTargets.All, new object[]
		{
			input,
			0
		});
	}
	public virtual void aiSpeakingblue(string input)
	{
		((PhotonView)base.gameObject.GetComponent(typeof(PhotonView))).RPC("sendchat", PhotonTargets.All, new object[]
		{
			input,
			1
		});
	}
	[RPC]
	public virtual IEnumerator sendchat(string input, int t)
	{
		string sender = input.Split(new char[] { ':' })[0];
		if (sender == "ModAlpha" || sender == "modbravo" || sender == "modcharlie" || sender == "ModDelta" || sender == "Modbravo" || sender == "ModEcho")
		{
			input = (string)RuntimeServices.op_Addition("[mod] ", input);
		}
		this.chatlist.Add(input);
		if (t == 1)
		{
			this.secchatlist.Add("0");
		}
		else
		{
			this.secchatlist.Add("3");
		}
		this.unread++;
		yield return null;
		this.scrollpos.y = 1000000f;
	}
	[RPC]
	public virtual IEnumerator sendsystem(string input)
	{
		this.chatlist.Add(input);
		this.secchatlist.Add("2");
		this.unread++;
		yield return null;
		this.scrollpos.y = 1000000f;
	}
	// The sidebar at the upper left: the list kept above (system lines and each team's colour), the field and the
	// "x" that folds it away. Idle, it shows the last lines; with the mouse on it or while typing it opens fully.
	public virtual void OnGUI()
	{
		// Published before the hideGUI check, so other scripts get the values even while the GUI
		// is hidden.
		ChatScript.pubheight = this.mainheight;
		ChatScript.pubalpha = (!ChatScript.minimized) ? 1f : 0f;
		if (AudioController.hideGUI)
		{
			return;
		}
		if (this.showbutton && GUI.Button(new Rect(this.xval + 18f, 100f, 30f, 30f), this.unread.ToString(), this.colbutton))
		{
			base.StartCoroutine_Auto(this.expand());
		}
		// The drawn height is the smaller of the animated height and the alpha-chosen size; with
		// mainheight 346 and alpha 0.3, h is 105.
		float h = Mathf.Min(this.mainheight, (ChatScript.alpha <= 0.5f) ? 105f : 346f);
		GUI.BeginGroup(new Rect(this.xval + 18f, 100f, (float)this.mainwidth, h));
		Color color = GUI.color;
		color.a = ChatScript.alpha;
		GUI.color = color;
		GUI.Box(new Rect(0f, 0f, (float)this.mainwidth, h), string.Empty, this.chatskin);
		if (GUI.Button(new Rect(2f, 2f, 14f, 14f), "x", this.minbutton))
		{
			base.StartCoroutine_Auto(this.collapse());
		}
		// The background follows alpha, but the lines and the field are drawn fully opaque.
		color.a = 1f;
		GUI.color = color;
		GUI.skin = this.scrollstyle;
		// Each line is 20 px tall, so 30 lines make 600 px of content inside a view h - 48 px
		// tall.
		this.scrollpos = GUI.BeginScrollView(new Rect(5f, 18f, 256f, h - 48f), this.scrollpos, new Rect(0f, 0f, 240f, (float)this.chatlist.length * 20f));
		for (int i = 0; i < this.chatlist.length; i++)
		{
			string kind = (string)this.secchatlist[i];
			GUI.Label(new Rect(0f, (float)i * 20f, 240f, 20f), (string)this.chatlist[i], (kind == "2") ? this.systext : ((kind == "3") ? this.redother : this.chattext));
		}
		GUI.EndScrollView();
		// The name must match the one GUI.FocusControl uses below.
		GUI.SetNextControlName("chatfield");
		this.chatfield = GUI.TextField(new Rect(5f, h - 27f, (float)this.fieldwidth, 22f), this.chatfield);
		GUI.EndGroup();
		// Taking focus starts chatting: the placeholder is cleared and player control is switched
		// off.
		if (this.forcefocuschat)
		{
			this.forcefocuschat = false;
			GUI.FocusControl("chatfield");
			if (!ChatScript.chatting)
			{
				ChatScript.chatting = true;
				this.chatfield = string.Empty;
				this.spawnpoint.gameObject.SendMessage("chatsetcontrol", false);
			}
		}
		// Restores the placeholder and drops focus, giving control back only if the player was
		// chatting.
		if (this.resetchat)
		{
			this.resetchat = false;
			this.chatfield = "(Press enter to chat)";
			if (ChatScript.chatting)
			{
				this.spawnpoint.gameObject.SendMessage("chatsetcontrol", true);
			}
			ChatScript.chatting = false;
			this.forceunfocuschat = true;
		}
		if (this.forceunfocuschat)
		{
			this.forceunfocuschat = false;
			GUI.FocusControl(string.Empty);
		}
	}
	// A typed line: SubChatGUI's commands, a moderator's commands, then a team, private or public line with the
	// player's name (swear words starred). An empty line is not sent. The field closes after.
	public virtual void sendline()
	{
		string text = this.chatfield;
		// Censoring happens before the command split, while the empty check below reads the
		// uncensored chatfield.
		foreach (string swear in this.swearlist)
		{
			text = text.Replace(swear, new string('*', swear.Length));
		}
		// Splits at the first space only: "/ban Name extra" gives w[0] "/ban" and rest "Name
		// extra".
		string[] w = text.Split(new char[] { ' ' }, 2);
		string rest = (w.Length <= 1) ? string.Empty : w[1];
		// Moderator rights here depend on this client's own username; receivers check the sender
		// again through fromModerator.
		bool mod = this.username == "ModAlpha" || this.username == "modbravo" || this.username == "modcharlie" || this.username == "ModDelta" || this.username == "Modbravo" || this.username == "ModEcho";
		int t = (this.team == "blue") ? 1 : 0;
		PhotonView view = (PhotonView)base.gameObject.GetComponent(typeof(PhotonView));
		string compact = this.chatfield.Replace(" ", string.Empty);
		if (compact == string.Empty || compact == "(Pressentertochat)")
		{
			this.resetchat = true;
			return;
		}
		// The whole censored line must be exactly "/r" or "respawn".
		if (text == "/r" || text == "respawn")
		{
			this.spawnpoint.gameObject.SendMessage("Respawn", 5f);
		}
		else if (w[0] == "/e" && (PhotonNetwork.isMasterClient || MasterServerScript.connectedToDed || mod))
		{
			view.RPC("checkname", PhotonTargets.All, new object[] { rest });
		}
		else if (w[0] == "/bots")
		{
			if (PhotonNetwork.isMasterClient)
			{
				this.bspawner.SendMessage("chatSpawnBots", UnityBuiltins.parseInt(rest));
			}
		}
		else if (mod && w[0] == "/ban")
		{
			view.RPC("checknameBan", PhotonTargets.All, new object[] { rest });
		}
		else if (mod && w[0] == "/mute")
		{
			view.RPC("checknameMute", PhotonTargets.All, new object[] { rest });
		}
		else if (mod && w[0] == "/ip")
		{
			view.RPC("checknameIP", PhotonTargets.All, new object[] { rest });
		}
		else if (mod && w[0] == "/evictall")
		{
			// Sent to the others only, so the moderator who issues it stays in the room.
			view.RPC("evictAll", PhotonTargets.Others, new object[0]);
		}
		else if (mod && w[0] == "/debug")
		{
			// Debug is turned on only when the argument is exactly "on"; any other argument turns
			// it off.
			view.RPC("toggleDebug", PhotonTargets.All, new object[] { rest == "on" });
		}
		else if (mod && w[0] == "/sendrate")
		{
			view.RPC("adjustSendrate", PhotonTargets.All, new object[] { UnityBuiltins.parseInt(rest) });
		}
		else if (!this.isMuted)
		{
			if (w[0] == "/t")
			{
				view.RPC("teammessage", PhotonTargets.All, new object[] { this.username + ": " + rest, t });
			}
			else if (w[0].StartsWith("/") && rest != string.Empty)
			{
				view.RPC("privatemessage", PhotonTargets.All, new object[] { w[0].Substring(1), this.username + ": " + rest, t });
			}
			else
			{
				// Public lines carry the whole censored text, including a lone slash word that had
				// no text after it.
				view.RPC("sendchat", PhotonTargets.All, new object[] { this.username + ": " + text, t });
			}
		}
		// The field closes after every non-empty line, including commands and lines dropped while
		// muted.
		this.resetchat = true;
	}
	/// <summary>
	/// Detaches the main camera from its parent before the scene changes.
	/// </summary>
	public virtual void mainCamNoParent()
	{
		Camera.main.transform.parent = null;
	}
}
