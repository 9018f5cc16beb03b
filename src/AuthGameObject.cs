/*
 * Keeps session-wide state in static fields (account name, room settings, inventory, achievement
 * flags, a console log buffer) and drives timed on-screen notices whose opacities OnGUI draws
 * every frame. grabAch loads achievement flags from a web endpoint. gotAch unlocks one
 * achievement, posts the full flag list, shows an alert, then requests a 50-credit top-up and
 * rewrites the letter-encoded credit field in inventory[2]. Update runs every frame: it counts
 * play time, shows evict or disconnect notices on the Menu scene, forwards world name and url
 * changes, and applies one scene-specific sky, fog, flare, water and rain setup per load.
 * stopsetting makes that setup run once; reaching Menu afterwards resets the room settings and
 * destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AuthGameObject : Photon.MonoBehaviour
{
	/// <summary>
	/// Account name sent with every achievement, stat and store request; a name containing "guest_"
	/// makes grabAch return without loading anything.
	/// </summary>
	[NonSerialized]
	public static string username = string.Empty;

	[NonSerialized]
	public static string hostusername = string.Empty;

	[NonSerialized]
	public static string whirldurl = string.Empty;

	[NonSerialized]
	public static string whirldmmurl = string.Empty;

	[NonSerialized]
	public static string whirldname = string.Empty;

	/// <summary>
	/// gotAch unlocks nothing while this is false.
	/// </summary>
	[NonSerialized]
	public static bool shop;

	[NonSerialized]
	public static bool shopfailed;

	/// <summary>
	/// Element 2 is a '#'-separated record whose field 0 holds the credit count with digits 0-9
	/// written as letters a-j; gotAch reads fields 1 to 6, so the record needs at least seven
	/// fields.
	/// </summary>
	[NonSerialized]
	public static string[] inventory;

	[NonSerialized]
	public static string[] rentarr;

	/// <summary>
	/// Set by WeatherIndex and setskybox, forced to 0 by delegate4 and by the Menu reset in Update.
	/// </summary>
	[NonSerialized]
	public static int weatherindex;

	[NonSerialized]
	public static bool nextGameJoinBot;

	[NonSerialized]
	public static int maxplayers;

	[NonSerialized]
	public static int timelimit;

	[NonSerialized]
	public static string gametype;

	public Material[] skyboxes;

	public Color[] fogcolors;

	public UnityScript.Lang.Array fogdensity = new UnityScript.Lang.Array(new object[]
	{
		0.0002f,
		0.0004f,
		0.0006f,
		0.0002f,
		0.0004f,
		0.0006f
	});

	public Flare[] flares;

	public Material[] skyboxes2;

	public Color[] fogcolors2;

	/// <summary>
	/// Per-index fog densities for delegate2, ten times those of fogdensity.
	/// </summary>
	public UnityScript.Lang.Array fogdensity2 = new UnityScript.Lang.Array(new object[]
	{
		0.002f,
		0.004f,
		0.006f,
		0.002f,
		0.004f,
		0.006f
	});

	public Flare[] flares2;

	public Material[] skyboxes3;

	public Color[] fogcolors3;

	/// <summary>
	/// Per-index fog densities for delegate3.
	/// </summary>
	public UnityScript.Lang.Array fogdensity3 = new UnityScript.Lang.Array(new object[]
	{
		0.0015f,
		0.001f,
		0.0025f,
		0.0035f,
		0.0035f,
		0.0035f
	});

	public Flare[] flares3;

	public Material[] skyboxes4;

	public Color[] fogcolors4;

	/// <summary>
	/// Per-index fog densities for delegate5.
	/// </summary>
	public UnityScript.Lang.Array fogdensity4 = new UnityScript.Lang.Array(new object[]
	{
		0.00035f,
		0.0005f,
		0.00055f,
		0.00035f,
		0.0008f,
		0.00085f
	});

	public Flare[] flares4;

	public Material[] skyboxes5;

	public Color[] fogcolors5;

	/// <summary>
	/// Per-index fog densities for delegate6.
	/// </summary>
	public UnityScript.Lang.Array fogdensity5 = new UnityScript.Lang.Array(new object[]
	{
		0.00035f,
		0.0015f,
		0.002f,
		0.00035f,
		0.0008f,
		0.00085f
	});

	public Flare[] flares5;

	/// <summary>
	/// Shared index into every per-scene sky, fog and flare array; values 4 and above switch on
	/// night water, and 2 or 5 keep the rain emitter.
	/// </summary>
	[NonSerialized]
	public static int skyboxindex;

	/// <summary>
	/// Becomes true once a scene's environment has been applied, which stops re-applying it and
	/// arms the Menu cleanup in Update.
	/// </summary>
	private bool stopsetting = false;

	/// <summary>
	/// Last world name and url forwarded to /WhirldIn, so Update sends a message only when the
	/// static value changes.
	/// </summary>
	private string cachename = string.Empty;

	private string cacheurl = string.Empty;

	[NonSerialized]
	public static bool ff = true;

	[NonSerialized]
	public static bool fpsenabled = true;

	[NonSerialized]
	public static bool isAIserver = false;

	[NonSerialized]
	public static bool cDam = true;

	/// <summary>
	/// The 30 most recent accepted log entries, newest at index 0; HandleLog shifts them and
	/// rebuilds finalOutput.
	/// </summary>
	[NonSerialized]
	public static string[] output = new string[30];

	/// <summary>
	/// Set outside this class; Update clears it on the Menu scene and starts the matching fade.
	/// </summary>
	[NonSerialized]
	public static bool wasevicted = false;

	[NonSerialized]
	public static bool wasdc = false;

	public GUIStyle evictStyle;

	public GUIStyle textStyle;

	/// <summary>
	/// Opacities of the evict, disconnect, fadeI and version notices, each moved between 0 and 1 by
	/// its own fade coroutine.
	/// </summary>
	private float alpha = 0.0f;

	private float alphadc = 0.0f;

	private float alphai = 0.0f;

	private float alphav = 0.0f;

	public GUIStyle logStyle;

	public GUISkin guiSkin;

	private string finalOutput = string.Empty;

	public Texture greyTex;

	private Vector2 scrollpos = default(Vector2);

	private bool showLog = false;

	private string lastLoadedLevel = string.Empty;

	public SpawningScript spwnsrc;

	public HeadlesssDedServer headless;

	public LoginWindow lwindow;

	public PreloaderExplosion pex;

	public EndofRound eor;

	/// <summary>
	/// Only startEvict changes these here: checkAgain is true between 5 and 8 seconds after it
	/// starts, then both flags end false.
	/// </summary>
	private bool gotError = false;

	private bool checkAgain = false;

	public string[] ach;

	public string[] achDesc;

	/// <summary>
	/// Static copies of the inspector arrays, set in Awake so other code can read them without an
	/// instance.
	/// </summary>
	[NonSerialized]
	public static string[] achStat;

	[NonSerialized]
	public static string[] achDescStat;

	public DontDestroyOnLoad ddol;

	public GUIStyle alertStyle;

	private float alertAlpha = 0.0f;

	private string alertText;

	/// <summary>
	/// One "0" or "1" string per achievement, in the same order as ach.
	/// </summary>
	[NonSerialized]
	public static UnityScript.Lang.Array achGot = new UnityScript.Lang.Array();

	[NonSerialized]
	public static UnityScript.Lang.Array friendsArr = new UnityScript.Lang.Array();

	/// <summary>
	/// Seconds of play accumulated by Update; wraps to 0 at 7200 and fires the "Two Hours"
	/// achievement.
	/// </summary>
	[NonSerialized]
	public static float timePlayed = 0.0f;

	private bool leftRoom = false;

	[NonSerialized]
	public static bool showTutorial = false;

	private float versionAlpha = 0.0f;

	[NonSerialized]
	public static string myIP = string.Empty;

	[NonSerialized]
	public static bool isBanned = false;

	public string[] tutorialList;

	private string gameModeText = string.Empty;

	public GUIStyle gameModeStyle;

	private float gametypealpha = 0.0f;

	/// <summary>
	/// Fades the game-mode label in at 4 units per second (about a quarter second from 0), holds it
	/// for 12 seconds, then fades it out the same way.
	/// </summary>
	public virtual IEnumerator fadeInGameMode(string s)
	{
		this.gameModeText = s;
		while (this.gametypealpha < 1f)
		{
			this.gametypealpha = Mathf.Min(1f, this.gametypealpha + Time.deltaTime * 4f);
			yield return null;
		}
		yield return new WaitForSeconds(12f);
		while (this.gametypealpha > 0f)
		{
			this.gametypealpha = Mathf.Max(0f, this.gametypealpha - Time.deltaTime * 4f);
			yield return null;
		}
		yield break;
	}

	public virtual void Awake()
	{
		// Publishes the inspector arrays statically; achGot is filled with "0" only when empty, so
		// flags loaded earlier survive a new instance.
		AuthGameObject.achStat = this.ach;
		AuthGameObject.achDescStat = this.achDesc;
		if (AuthGameObject.achGot.length == 0)
		{
			for (int i = 0; i < this.ach.Length; i++)
			{
				AuthGameObject.achGot.Add("0");
			}
		}
	}

	/// <summary>
	/// Shows an alert at full opacity for 8 seconds between quarter-second fades, then clears the
	/// text so OnGUI draws an empty label.
	/// </summary>
	public virtual IEnumerator displayAlert(string m)
	{
		this.alertText = m;
		while (this.alertAlpha < 1f)
		{
			this.alertAlpha += 4f * Time.deltaTime;
			if (!(this.alertAlpha <= 1f))
			{
				this.alertAlpha = 1f;
			}
			yield return null;
		}
		yield return new WaitForSeconds(8f);
		while (this.alertAlpha > 0f)
		{
			this.alertAlpha -= 4f * Time.deltaTime;
			if (!(this.alertAlpha >= 0f))
			{
				this.alertAlpha = 0f;
			}
			yield return null;
		}
		this.alertText = string.Empty;
		yield break;
	}

	/// <summary>
	/// The loop stops at the position of eventID in ach; that position is used for achGot, ach and
	/// achDesc alike.
	/// </summary>
	public virtual IEnumerator gotAch(string eventID)
	{
		int index = 0;
		while (index < this.ach.Length && this.ach[index] != eventID)
		{
			index++;
		}
		// Returns without network work when the shop is off or the achievement is already
		// unlocked.
		if (!AuthGameObject.shop || object.Equals(AuthGameObject.achGot[index], "1"))
		{
			yield break;
		}
		AuthGameObject.achGot[index] = "1";
		string data = string.Empty;
		// Joins every flag with '|' in ach order, e.g. "0","1","0" becomes "0|1|0", so the server
		// receives the whole list, not just the new flag.
		foreach (object entry in AuthGameObject.achGot)
		{
			data = data + ((data != string.Empty) ? "|" : string.Empty) + (string)entry;
		}
		WWWForm form = new WWWForm();
		form.AddField("username", AuthGameObject.username);
		// The key is a hash of the account name joined with a shared value held by
		// DontDestroyOnLoad.
		form.AddField("key", Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		form.AddField("data", data);
		WWW www = new WWW("http://203.0.113.10/achInterface.php", form);
		yield return www;
		// Retries once when the first response errored or lacked "Done"; the second result is not
		// retried.
		if (www.error != null || !www.text.Contains("Done"))
		{
			www = new WWW("http://203.0.113.10/achInterface.php", form);
			yield return www;
		}
		Debug.Log(www.text);
		// The alert and the credit request happen only after the server confirmed the save with
		// "Done".
		if (!www.text.Contains("Done"))
		{
			yield break;
		}
		this.alertText = this.ach[index] + " - " + this.achDesc[index] + " (+50 credits)";
		while (this.alertAlpha < 1f)
		{
			this.alertAlpha += 4f * Time.deltaTime;
			if (!(this.alertAlpha <= 1f))
			{
				this.alertAlpha = 1f;
			}
			yield return null;
		}
		yield return new WaitForSeconds(8f);
		while (this.alertAlpha > 0f)
		{
			this.alertAlpha -= 4f * Time.deltaTime;
			if (!(this.alertAlpha >= 0f))
			{
				this.alertAlpha = 0f;
			}
			yield return null;
		}
		this.alertText = string.Empty;
		// A second key is fetched here; hashing its text with the shared value authorizes the
		// addcreds request below.
		WWW keyRequest = new WWW("http://203.0.113.10/serverKeyGen.php?username=" + Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		yield return keyRequest;
		// The old record is split before the update so the rebuilt record keeps fields 1 to 4 and
		// 6, with field 5 replaced by LoginWindow.curday.
		string[] parts = AuthGameObject.inventory[2].Split(new char[]
		{
			"#"[0]
		});
		WWW store = new WWW("http://203.0.113.10/storeInterface.php?username=" + AuthGameObject.username + "&request=addcreds" + "&serverkey=" + Md5Sum.chq(keyRequest.text + global::DontDestroyOnLoad.hitcollider) + "&changeto=" + "50");
		yield return store;
		if (string.IsNullOrEmpty(store.error) && store.text.Contains("updated"))
		{
			// The new total is the decoded credits plus 50, e.g. field "bce" decodes to "124",
			// becomes 174 and is stored as "bhe" after the loop below.
			AuthGameObject.inventory[2] = (UnityScript.Lang.UnityBuiltins.parseInt(this.returnGold()) + 50).ToString() + "#" + parts[1] + "#" + parts[2] + "#" + parts[3] + "#" + parts[4] + "#" + LoginWindow.curday + "#" + parts[6];
			string encoded = string.Empty;
			string[] fields = AuthGameObject.inventory[2].Split(new char[]
			{
				"#"[0]
			});
			// Maps each digit 0-9 to the letters a-j; any other character, such as a minus sign,
			// produces no output.
			for (int i = 0; i < fields[0].Length; i++)
			{
				if (fields[0].Substring(i, 1) == "0")
				{
					encoded += "a";
				}
				if (fields[0].Substring(i, 1) == "1")
				{
					encoded += "b";
				}
				if (fields[0].Substring(i, 1) == "2")
				{
					encoded += "c";
				}
				if (fields[0].Substring(i, 1) == "3")
				{
					encoded += "d";
				}
				if (fields[0].Substring(i, 1) == "4")
				{
					encoded += "e";
				}
				if (fields[0].Substring(i, 1) == "5")
				{
					encoded += "f";
				}
				if (fields[0].Substring(i, 1) == "6")
				{
					encoded += "g";
				}
				if (fields[0].Substring(i, 1) == "7")
				{
					encoded += "h";
				}
				if (fields[0].Substring(i, 1) == "8")
				{
					encoded += "i";
				}
				if (fields[0].Substring(i, 1) == "9")
				{
					encoded += "j";
				}
			}
			fields[0] = encoded;
			AuthGameObject.inventory[2] = string.Join("#", fields);
		}
		yield break;
	}

	/// <summary>
	/// Decodes field 0 of inventory[2] from letters a-j back to digits; characters outside a-j are
	/// skipped, so "bxc" returns "12".
	/// </summary>
	public virtual string returnGold()
	{
		string text = AuthGameObject.inventory[2].Split(new char[]
		{
			"#"[0]
		})[0];
		string text2 = string.Empty;
		for (int i = 0; i < text.Length; i++)
		{
			if (text.Substring(i, 1) == "a")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "0");
			}
			if (text.Substring(i, 1) == "b")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "1");
			}
			if (text.Substring(i, 1) == "c")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "2");
			}
			if (text.Substring(i, 1) == "d")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "3");
			}
			if (text.Substring(i, 1) == "e")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "4");
			}
			if (text.Substring(i, 1) == "f")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "5");
			}
			if (text.Substring(i, 1) == "g")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "6");
			}
			if (text.Substring(i, 1) == "h")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "7");
			}
			if (text.Substring(i, 1) == "i")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "8");
			}
			if (text.Substring(i, 1) == "j")
			{
				text2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(text2, "9");
			}
		}
		return text2;
	}

	/// <summary>
	/// Shows the version notice with quarter-second fades and a 4-second hold.
	/// </summary>
	public virtual IEnumerator fadeV()
	{
		while (this.alphav < 1f)
		{
			this.alphav = Mathf.Min(1f, this.alphav + 4f * Time.deltaTime);
			yield return null;
		}
		yield return new WaitForSeconds(4f);
		while (this.alphav > 0f)
		{
			this.alphav = Mathf.Max(0f, this.alphav - 4f * Time.deltaTime);
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Same fade timing as fadeV, applied to alphai.
	/// </summary>
	public virtual IEnumerator fadeI()
	{
		while (this.alphai < 1f)
		{
			this.alphai = Mathf.Min(1f, this.alphai + 4f * Time.deltaTime);
			yield return null;
		}
		yield return new WaitForSeconds(4f);
		while (this.alphai > 0f)
		{
			this.alphai = Mathf.Max(0f, this.alphai - 4f * Time.deltaTime);
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// t picks the request: 0 add, 1 average, 2 most, 3 least; any other t sends an empty request
	/// name.
	/// </summary>
	public virtual IEnumerator sendStat(string sName, float sAmount, int t)
	{
		string statType = string.Empty;
		if (t == 0)
		{
			statType = "addStat";
		}
		else if (t == 1)
		{
			statType = "avgStat";
		}
		else if (t == 2)
		{
			statType = "mostStat";
		}
		else if (t == 3)
		{
			statType = "leastStat";
		}
		// The random number (0 to 99998) is sent in the clear and hashed with the shared value, so
		// each request carries a different key; the response is never inspected.
		int randomnumber = UnityEngine.Random.Range(0, 99999);
		WWW stat = new WWW(string.Concat(new object[]
		{
			"http://203.0.113.10/rankingsManager.php?request=",
			statType,
			"&key=",
			Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber),
			"&random=",
			randomnumber,
			"&user=",
			AuthGameObject.username,
			"&stat=",
			sName,
			"&num=",
			sAmount
		}));
		yield return stat;
		yield break;
	}

	/// <summary>
	/// Integer version of sendStat, building the same request.
	/// </summary>
	public virtual IEnumerator sendStat(string sName, int sAmount, int t)
	{
		string statType = string.Empty;
		if (t == 0)
		{
			statType = "addStat";
		}
		else if (t == 1)
		{
			statType = "avgStat";
		}
		else if (t == 2)
		{
			statType = "mostStat";
		}
		else if (t == 3)
		{
			statType = "leastStat";
		}
		int randomnumber = UnityEngine.Random.Range(0, 99999);
		WWW stat = new WWW(string.Concat(new object[]
		{
			"http://203.0.113.10/rankingsManager.php?request=",
			statType,
			"&key=",
			Md5Sum.chq(global::DontDestroyOnLoad.hitcollider + randomnumber),
			"&random=",
			randomnumber,
			"&user=",
			AuthGameObject.username,
			"&stat=",
			sName,
			"&num=",
			sAmount
		}));
		yield return stat;
		yield break;
	}

	public virtual void Gametype(string s)
	{
		AuthGameObject.gametype = s;
	}

	public virtual void FF(bool b)
	{
		AuthGameObject.ff = b;
	}

	public virtual void FPSen(bool b)
	{
		AuthGameObject.fpsenabled = b;
	}

	public virtual void WeatherIndex(int t)
	{
		AuthGameObject.weatherindex = t;
	}

	/// <summary>
	/// Turns a label like "8 players" into 8: removing " player" leaves "8s", then every 's' is
	/// removed.
	/// </summary>
	public virtual void Maxplayers(string s)
	{
		AuthGameObject.maxplayers = UnityScript.Lang.UnityBuiltins.parseInt(s.Replace(" player", string.Empty).Replace("s", string.Empty));
	}

	/// <summary>
	/// Turns a label like "10 minutes" into 10.
	/// </summary>
	public virtual void Timelimit(string s)
	{
		AuthGameObject.timelimit = UnityScript.Lang.UnityBuiltins.parseInt(s.Replace(" minutes", string.Empty));
	}

	/// <summary>
	/// Keeps this component across scene loads, then routes every log message through HandleLog
	/// before the tutorial coroutine starts.
	/// </summary>
	public virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
		Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
		this.StartCoroutine_Auto(this.startTutorial());
	}

	/// <summary>
	/// Waits one frame before reading username, then replaces achGot only when the response has no
	/// error and contains '|'.
	/// </summary>
	public virtual IEnumerator grabAch()
	{
		yield return null;
		if (AuthGameObject.username.Contains("guest_"))
		{
			yield break;
		}
		WWWForm form = new WWWForm();
		form.AddField("username", AuthGameObject.username);
		form.AddField("key", Md5Sum.chq(AuthGameObject.username + global::DontDestroyOnLoad.hitcollider));
		WWW www = new WWW("http://203.0.113.10/achInterface.php", form);
		yield return www;
		if (www.error == null && www.text != string.Empty && www.text.Contains("|"))
		{
			AuthGameObject.achGot.Clear();
			string[] entries = www.text.Split(new char[]
			{
				"|"[0]
			});
			for (int i = 0; i < this.ach.Length; i++)
			{
				if (i < entries.Length)
				{
					// A "Done" entry is skipped rather than stored, and positions past the end of
					// the response are filled with "0".
					if (entries[i] != "Done")
					{
						AuthGameObject.achGot.Add(entries[i]);
					}
				}
				else
				{
					AuthGameObject.achGot.Add("0");
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Waits until SpawningScript.team2 is set, then 5 more seconds; the PlayerPrefs key makes the
	/// tutorial run at most once per install.
	/// </summary>
	public virtual IEnumerator startTutorial()
	{
		while (SpawningScript.team2 == string.Empty)
		{
			yield return null;
		}
		yield return new WaitForSeconds(5f);
		if (PlayerPrefs.HasKey("tutorial"))
		{
			yield break;
		}
		PlayerPrefs.SetInt("tutorial", 0);
		bool isNewPlayer = true;
		int index = 0;
		foreach (object entry in AuthGameObject.achGot)
		{
			// A player counts as new unless an achievement other than those at indices 0 and 2 is
			// unlocked.
			if ((string)entry == "1" && index != 0 && index != 2)
			{
				isNewPlayer = false;
			}
			index++;
		}
		if (isNewPlayer)
		{
			int step = 0;
			// Shows each tutorial message in turn, 10.5 seconds apart.
			while (step < this.tutorialList.Length)
			{
				GameObject.Find("/GUI/SubMessage").SendMessage("setMessageTut", this.tutorialList[step]);
				step++;
				yield return new WaitForSeconds(10.5f);
			}
		}
		yield break;
	}

	public virtual void HandleLog(string logString, string stackTrace, LogType type)
	{
		// Drops warnings, empty messages and two frequent messages so they do not push useful
		// entries out of the 30-slot buffer.
		if (type != LogType.Warning && logString != string.Empty && !logString.Contains("controls when doing KeyDown") && !logString.Contains("Sent RPC call 'updateStates' to all connected clients"))
		{
			int i = 29;
			// Shifts each entry one slot toward the end, discarding the entry at index 29, so the
			// new entry can go at index 0.
			while (i > 0)
			{
				AuthGameObject.output[i] = AuthGameObject.output[i - 1];
				i--;
			}
			// Appends the stack trace, when present, indented and in parentheses, followed by a
			// blank line.
			AuthGameObject.output[0] = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(logString, "\n"), (!(stackTrace != string.Empty)) ? "\n\n" : Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("\t\t\t\t(", stackTrace), ")\n\n"));
			this.finalOutput = string.Empty;
			i = 0;
			while (i < 30)
			{
				this.finalOutput = Boo.Lang.Runtime.RuntimeServices.op_Addition(this.finalOutput, AuthGameObject.output[i]);
				i++;
			}
		}
	}

	/// <summary>
	/// Opens a 3-second window, 5 seconds after starting, during which checkAgain is true;
	/// afterward both flags are false.
	/// </summary>
	public virtual IEnumerator startEvict()
	{
		yield return new WaitForSeconds(5f);
		this.checkAgain = true;
		yield return new WaitForSeconds(3f);
		this.checkAgain = false;
		this.gotError = false;
		yield break;
	}

	/// <summary>
	/// Keeps both indices equal, so the scene setup uses the same value the weather index holds.
	/// </summary>
	public virtual void setskybox(int i)
	{
		AuthGameObject.skyboxindex = i;
		AuthGameObject.weatherindex = i;
	}

	public virtual IEnumerator fadeDC()
	{
		// Logged as an error, so HandleLog also stores it in the on-screen log buffer.
		Debug.LogError("We lost connection to the server (showed the player the disconnect message)");
		while (this.alphadc < 1f)
		{
			this.alphadc += 4f * Time.deltaTime;
			yield return null;
		}
		// The loop can overshoot past 1, so the value is clamped before the 8.5-second hold; the
		// same applies to 0 after fading out.
		this.alphadc = 1f;
		yield return new WaitForSeconds(8.5f);
		while (this.alphadc > 0f)
		{
			this.alphadc -= 4f * Time.deltaTime;
			yield return null;
		}
		this.alphadc = 0f;
		yield break;
	}

	/// <summary>
	/// Same timing as fadeDC, applied to the eviction notice.
	/// </summary>
	public virtual IEnumerator fadeEvict()
	{
		while (this.alpha < 1f)
		{
			this.alpha += 4f * Time.deltaTime;
			yield return null;
		}
		this.alpha = 1f;
		yield return new WaitForSeconds(8.5f);
		while (this.alpha > 0f)
		{
			this.alpha -= 4f * Time.deltaTime;
			yield return null;
		}
		this.alpha = 0f;
		yield break;
	}

	public virtual void startGameAPI()
	{
	}

	public virtual IEnumerator endGameAPI(int reasonId)
	{
		WWWForm wwwform = new WWWForm();
		wwwform.AddField("action", "endGame");
		wwwform.AddField("auditId", PreloaderExplosion.auditId);
		wwwform.AddField("hashKey", PreloaderExplosion.hashKey);
		// Winner and loser ids swap on wonGame: when it is true, myId is the winner and otherId
		// the loser.
		wwwform.AddField("loserId", (!PreloaderExplosion.wonGame) ? PreloaderExplosion.myId : PreloaderExplosion.otherId);
		wwwform.AddField("winnerId", (!PreloaderExplosion.wonGame) ? PreloaderExplosion.otherId : PreloaderExplosion.myId);
		wwwform.AddField("reasonId", reasonId);
		Debug.Log(string.Concat(new object[]
		{
			"Sending endGame call to server with fields: auditId=",
			PreloaderExplosion.auditId,
			" loserId=",
			(!PreloaderExplosion.wonGame) ? PreloaderExplosion.myId : PreloaderExplosion.otherId,
			" winnerId=",
			(!PreloaderExplosion.wonGame) ? PreloaderExplosion.otherId : PreloaderExplosion.myId,
			" reasonId=",
			reasonId
		}));
		WWW www = new WWW("http://gamerelay.example/relayService/relay", wwwform);
		yield return www;
		Debug.Log("Recieved text from request: " + www.text);
		// Success requires the exact body "1" and no transport error; either outcome is only
		// logged.
		if (www.text == "1" && string.IsNullOrEmpty(www.error))
		{
			Debug.Log("endGame API message successfully sent to server!");
		}
		else
		{
			Debug.Log("API message failed!");
		}
		yield break;
	}

	public virtual void Update()
	{
		AuthGameObject.timePlayed += Time.deltaTime;
		// After two hours of play, e.g. 7200.01 seconds, the counter restarts at 0 and the
		// achievement coroutine starts.
		if (AuthGameObject.timePlayed >= 7200f)
		{
			AuthGameObject.timePlayed = 0f;
			this.StartCoroutine_Auto(this.gotAch("Two Hours"));
		}
		// On a headless host every enabled camera is switched off each frame, which also catches
		// cameras created later.
		if (HeadlesssDedServer.isServerHost)
		{
			int i = 0;
			Camera[] allCameras = Camera.allCameras;
			for (int length = allCameras.Length; i < length; i++)
			{
				if (allCameras[i].enabled)
				{
					allCameras[i].enabled = false;
				}
			}
		}
		// Records the most recent level that is neither Menu nor Forge.
		if (Application.loadedLevelName != "Menu" && Application.loadedLevelName != "Forge" && Application.loadedLevelName != this.lastLoadedLevel)
		{
			this.lastLoadedLevel = Application.loadedLevelName;
		}
		if (Application.loadedLevelName == "Menu" && AuthGameObject.wasevicted)
		{
			AuthGameObject.wasevicted = false;
			this.StartCoroutine_Auto(this.fadeEvict());
		}
		if (Application.loadedLevelName == "Menu" && AuthGameObject.wasdc)
		{
			AuthGameObject.wasdc = false;
			this.StartCoroutine_Auto(this.fadeDC());
		}
		// Once on Menu with no disconnect flag, leftRoom is set so this log line prints only once
		// per instance.
		if (Application.loadedLevelName == "Menu" && (!AuthGameObject.wasdc && !this.leftRoom))
		{
			this.leftRoom = true;
			Debug.Log("Left room normally!");
		}
		if (AuthGameObject.whirldname != this.cachename)
		{
			GameObject.Find("/WhirldIn").SendMessage("setwname", AuthGameObject.whirldname);
			this.cachename = AuthGameObject.whirldname;
		}
		if (AuthGameObject.whirldmmurl != this.cacheurl)
		{
			GameObject.Find("/WhirldIn").SendMessage("setwurl", AuthGameObject.whirldmmurl);
			this.cacheurl = AuthGameObject.whirldmmurl;
		}
		// Each scene name selects its own environment setup; each delegate sets stopsetting, so
		// only the first matching frame applies it.
		if (!this.stopsetting)
		{
			if (Application.loadedLevelName == "MainScene")
			{
				this.@delegate();
			}
			if (Application.loadedLevelName == "NuclearSilo")
			{
				this.delegate2();
			}
			if (Application.loadedLevelName == "NewIsland")
			{
				this.delegate3();
			}
			if (Application.loadedLevelName == "CCWhirldScene" || Application.loadedLevelName == "Forge_Scene")
			{
				this.delegate4();
			}
			if (Application.loadedLevelName == "ChokePoint")
			{
				this.delegate5();
			}
			if (Application.loadedLevelName == "Sanctum")
			{
				this.delegate6();
			}
		}
		else if (Application.loadedLevelName == "Menu")
		{
			// Reached only after a setup ran, so returning to Menu resets the room settings to
			// defaults and removes this persistent object.
			AuthGameObject.weatherindex = 0;
			AuthGameObject.maxplayers = 0;
			AuthGameObject.timelimit = 5;
			AuthGameObject.gametype = string.Empty;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Applies sky, fog and sun flare for skyboxindex; indices 4 and 5 switch to night water, and
	/// the rain object is kept emitting only for 2 and 5, otherwise destroyed.
	/// </summary>
	public virtual void @delegate()
	{
		this.stopsetting = true;
		RenderSettings.skybox = this.skyboxes[AuthGameObject.skyboxindex];
		RenderSettings.fogColor = this.fogcolors[AuthGameObject.skyboxindex];
		RenderSettings.fogDensity = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.fogdensity[AuthGameObject.skyboxindex]);
		GameObject gameObject = GameObject.Find("LightSources/Sun");
		gameObject.light.flare = this.flares[AuthGameObject.skyboxindex];
		GameObject gameObject2;
		if (AuthGameObject.skyboxindex >= 4)
		{
			gameObject2 = GameObject.Find("Water/NightWater");
			gameObject2.SetActiveRecursively(true);
			gameObject2 = GameObject.Find("Water/Daylight Water");
			gameObject2.active = false;
			gameObject2 = GameObject.Find("Water/Daylight Water1");
			gameObject2.active = false;
		}
		GameObject gameObject3 = GameObject.Find("/Main Camera/Rain");
		if (AuthGameObject.skyboxindex == 2 || AuthGameObject.skyboxindex == 5)
		{
			gameObject3.particleEmitter.emit = true;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject3);
		}
	}

	public virtual void delegate2()
	{
		this.stopsetting = true;
		RenderSettings.skybox = this.skyboxes2[AuthGameObject.skyboxindex];
		RenderSettings.fogColor = this.fogcolors2[AuthGameObject.skyboxindex];
		RenderSettings.fogDensity = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.fogdensity2[AuthGameObject.skyboxindex]);
		GameObject gameObject = GameObject.Find("LightSources/Sun");
		gameObject.light.flare = this.flares2[AuthGameObject.skyboxindex];
		GameObject gameObject2 = GameObject.Find("/Main Camera/Rain");
		if (AuthGameObject.skyboxindex == 2 || AuthGameObject.skyboxindex == 5)
		{
			gameObject2.particleEmitter.emit = true;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject2);
		}
	}

	public virtual void delegate3()
	{
		this.stopsetting = true;
		RenderSettings.skybox = this.skyboxes3[AuthGameObject.skyboxindex];
		RenderSettings.fogColor = this.fogcolors3[AuthGameObject.skyboxindex];
		RenderSettings.fogDensity = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.fogdensity3[AuthGameObject.skyboxindex]);
		GameObject gameObject = GameObject.Find("LightSources/Sun");
		gameObject.light.flare = this.flares3[AuthGameObject.skyboxindex];
		GameObject gameObject2 = GameObject.Find("Water/NightWater");
		if (AuthGameObject.skyboxindex >= 4)
		{
			gameObject2.SetActiveRecursively(true);
			gameObject2 = GameObject.Find("Water/Daylight Water");
			gameObject2.active = false;
			gameObject2 = GameObject.Find("Water/Daylight Water1");
			gameObject2.active = false;
		}
		else
		{
			gameObject2.SetActiveRecursively(false);
		}
		GameObject gameObject3 = GameObject.Find("/Main Camera/Rain");
		if (AuthGameObject.skyboxindex == 2 || AuthGameObject.skyboxindex == 5)
		{
			gameObject3.particleEmitter.emit = true;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject3);
		}
	}

	/// <summary>
	/// Leaves the sky untouched, forces weather to 0 and removes the rain object.
	/// </summary>
	public virtual void delegate4()
	{
		this.stopsetting = true;
		AuthGameObject.weatherindex = 0;
		GameObject gameObject = GameObject.Find("/Main Camera/Rain");
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Same steps as delegate3 using the fourth array set.
	/// </summary>
	public virtual void delegate5()
	{
		this.stopsetting = true;
		RenderSettings.skybox = this.skyboxes4[AuthGameObject.skyboxindex];
		RenderSettings.fogColor = this.fogcolors4[AuthGameObject.skyboxindex];
		RenderSettings.fogDensity = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.fogdensity4[AuthGameObject.skyboxindex]);
		GameObject gameObject = GameObject.Find("LightSources/Sun");
		gameObject.light.flare = this.flares4[AuthGameObject.skyboxindex];
		GameObject gameObject2 = GameObject.Find("Water/NightWater");
		if (AuthGameObject.skyboxindex >= 4)
		{
			gameObject2.SetActiveRecursively(true);
			gameObject2 = GameObject.Find("Water/Daylight Water");
			gameObject2.active = false;
			gameObject2 = GameObject.Find("Water/Daylight Water1");
			gameObject2.active = false;
		}
		else
		{
			gameObject2.SetActiveRecursively(false);
		}
		GameObject gameObject3 = GameObject.Find("/Main Camera/Rain");
		if (AuthGameObject.skyboxindex == 2 || AuthGameObject.skyboxindex == 5)
		{
			gameObject3.particleEmitter.emit = true;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject3);
		}
	}

	/// <summary>
	/// Same steps as delegate3 using skyboxes5, fogcolors5 and fogdensity5, with the flare taken
	/// from flares4.
	/// </summary>
	public virtual void delegate6()
	{
		this.stopsetting = true;
		RenderSettings.skybox = this.skyboxes5[AuthGameObject.skyboxindex];
		RenderSettings.fogColor = this.fogcolors5[AuthGameObject.skyboxindex];
		RenderSettings.fogDensity = Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.fogdensity5[AuthGameObject.skyboxindex]);
		GameObject gameObject = GameObject.Find("LightSources/Sun");
		gameObject.light.flare = this.flares4[AuthGameObject.skyboxindex];
		GameObject gameObject2 = GameObject.Find("Water/NightWater");
		if (AuthGameObject.skyboxindex >= 4)
		{
			gameObject2.SetActiveRecursively(true);
			gameObject2 = GameObject.Find("Water/Daylight Water");
			gameObject2.active = false;
			gameObject2 = GameObject.Find("Water/Daylight Water1");
			gameObject2.active = false;
		}
		else
		{
			gameObject2.SetActiveRecursively(false);
		}
		GameObject gameObject3 = GameObject.Find("/Main Camera/Rain");
		if (AuthGameObject.skyboxindex == 2 || AuthGameObject.skyboxindex == 5)
		{
			gameObject3.particleEmitter.emit = true;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject3);
		}
	}

	/// <summary>
	/// Every label is drawn every frame, and visibility comes only from GUI.color alpha; the evict
	/// and disconnect labels share one rectangle, and each label is 500 pixels wide, centered
	/// horizontally.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.depth = -2;
		GUI.color = new Color(1f, 1f, 1f, this.alertAlpha);
		GUI.Label(new Rect((float)(Screen.width / 2 - 250), 60f, 500f, 30f), this.alertText, this.alertStyle);
		GUI.color = new Color(1f, 1f, 1f, this.alpha);
		GUI.Label(new Rect((float)(Screen.width / 2 - 250), 100f, 500f, 30f), "You were evicted from the server.", this.evictStyle);
		GUI.color = new Color(1f, 1f, 1f, this.alphadc);
		GUI.Label(new Rect((float)(Screen.width / 2 - 250), 100f, 500f, 30f), "We lost connection to the server.", this.evictStyle);
		GUI.color = new Color(1f, 1f, 1f, this.alphav);
		GUI.Label(new Rect((float)(Screen.width / 2 - 250), 140f, 500f, 30f), "A newer version of the game is out! Refresh the page to update.", this.textStyle);
		GUI.color = new Color(1f, 1f, 1f, this.gametypealpha);
		GUI.Label(new Rect((float)(Screen.width / 2 - 250), 180f, 500f, 30f), this.gameModeText, this.gameModeStyle);
	}

	public virtual void Main()
	{
	}
}
