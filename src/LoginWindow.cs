using UnityEngine;
using System.Collections;

/// <summary>
/// The menu's login panel (object "/LoginWindow", with "MasterServer" as a child): slides with
/// offset, fades with pubalpha, and holds the logged-in username, the day number and the daily
/// credit bonus flag.
/// </summary>
[System.Serializable]
public class LoginWindow : Photon.MonoBehaviour
{
	public static string username = string.Empty;
	public static string curday = string.Empty;
	public static bool dailygold;
	public static float offset;
	public static float pubalpha;

	public GUIStyle windowstyle;		//GUI stuff
	public GUIStyle textstyle;
	public GUIStyle buttonstyle;
	public ShopGUI shopgui;		//the store's field names (dbindex) and its credits encoding
	private string password = string.Empty;
	private string error = string.Empty;
	private bool islogging;
	private bool reloading;

	public virtual void Start()
	{
		// Day of the year as text, for example "45"; the shop writes it as field 5 of inventory[2]
		// on every change.
		curday = System.DateTime.Now.DayOfYear.ToString();
		if(AuthGameObject.username == string.Empty)
			StartCoroutine(fadein());
		else		//back from a game the player is still logged in: on to the server list
			GameObject.FindWithTag("MainCamera").SendMessage("goToServerList");
	}

	public virtual void OnGUI()
	{
		if(pubalpha > 0)
		{
			GUI.depth = 1;
			Color cl = GUI.color;
			cl.a = pubalpha;
			GUI.color = cl;
			// A 300x180 panel centred on screen; offset shifts it vertically for the slide.
			GUI.BeginGroup(new Rect(Screen.width/2-150, Screen.height/2-90+offset, 300, 180));
			GUI.Box(new Rect(0,0,300,180), "Login", windowstyle);
			// The fields and buttons stay disabled while a login request runs, so it can't be sent
			// twice.
			GUI.enabled = !islogging;
			GUI.SetNextControlName("logusername");
			username = GUI.TextField(new Rect(25,35,250,22), username, 20);
			password = GUI.PasswordField(new Rect(25,65,250,22), password, "*"[0]);
			GUI.Label(new Rect(25,92,250,22), error, textstyle);
			if(GUI.Button(new Rect(25,125,120,30), "Login", buttonstyle))
				StartCoroutine(login());
			if(GUI.Button(new Rect(155,125,120,30), "Play as Guest", buttonstyle))
				guest();
			GUI.enabled = true;
			GUI.EndGroup();
		}
	}

	public virtual IEnumerator login()
	{
		// A username of only spaces counts as empty.
		if(username.Replace(" ","") == "" || password == "")
		{
			error = "Please enter your username and password.";
			yield break;
		}
		islogging = true;
		error = "Logging in...";
		WWWForm form = new WWWForm();
		form.AddField("username",username);
		form.AddField("password",password);
		WWW www = new WWW("http://203.0.113.10/login.php",form);
		yield return www;
		islogging = false;
		// A reply of "0" means the credentials were rejected; a transport error gets its own
		// message.
		if(!string.IsNullOrEmpty(www.error) || www.text == "0")
		{
			error = string.IsNullOrEmpty(www.error) ? "Wrong username or password." : "Could not reach the login server.";
			yield break;
		}
		string[] lines = www.text.Split("\n"[0]);		//days since the last login, then field|value|rental days
		emptyInventory();
		for(int i = 1; i < lines.Length; i++)
		{
			string[] field = lines[i].Split("|"[0]);
			// Fields not listed in the shop's dbindex are skipped.
			int index = System.Array.IndexOf(shopgui.dbindex, field[0]);
			if(index >= 0)
			{
				AuthGameObject.inventory[index] = field[1];
				AuthGameObject.rentarr[index] = field[2];
			}
		}
		// The balance in field 0 is re-encoded with the a-j letters, and everything from the first
		// '#' on is kept. This needs inventory[2] to contain a '#'.
		AuthGameObject.inventory[2] = shopgui.returnGoldEncrypted()+AuthGameObject.inventory[2].Substring(AuthGameObject.inventory[2].IndexOf("#"));
		dailygold = lines[0] != "0";		//first login today: the server has paid the daily credits
		enter(true);
	}

	public virtual void guest()		//guests play without the shop
	{
		// Random.Range's int maximum is exclusive, so the number runs from 10000 to 99998.
		username = "guest_"+Random.Range(10000,99999).ToString();
		emptyInventory();
		// Guest record: "a" is 0 credits and field 5 is today.
		AuthGameObject.inventory[2] = "a#false#false#false-false#false#"+curday+"#false";
		enter(false);
	}

	public virtual void emptyInventory()
	{
		AuthGameObject.inventory = new string[shopgui.dbindex.Length];
		AuthGameObject.rentarr = new string[shopgui.dbindex.Length];
		for(int i = 0; i < shopgui.dbindex.Length; i++)
		{
			AuthGameObject.inventory[i] = "false";
			AuthGameObject.rentarr[i] = "0";
		}
	}

	public virtual void enter(bool shop)
	{
		error = string.Empty;
		AuthGameObject.username = username;
		AuthGameObject.shop = shop;
		PhotonNetwork.playerName = username;
		StartCoroutine(fadeOut());
	}

	public virtual IEnumerator fadein()
	{
		while(pubalpha < 1)
		{
			pubalpha = Mathf.Min(1, pubalpha + 4*Time.deltaTime);
			yield return null;
		}
	}

	public virtual IEnumerator fadeOut()		//the panel fades out and the camera goes on to the server list
	{
		if(pubalpha == 0 && AuthGameObject.shop && !reloading)		//"Reload Store" (AdjustCamDistance.backToMenuReload): the account's store fields afresh first
		{
			// This flag stops the recursion. The nested login ends in enter, which calls fadeOut
			// again; with reloading set, that call falls through to the fade, which ends at once
			// because pubalpha is 0.
			reloading = true;
			yield return StartCoroutine(login());
			reloading = false;
			yield break;
		}
		while(pubalpha > 0)
		{
			pubalpha = Mathf.Max(0, pubalpha - 4*Time.deltaTime);
			yield return null;
		}
		enabled = false;
		GameObject.FindWithTag("MainCamera").SendMessage("goToServerList");		//by tag: a dedicated host turns the cameras off
	}
}
