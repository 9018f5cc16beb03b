/*
 * Loads a world from a delimited text description into the scene and shows a five-star rating box
 * for it. The master client sends the static worldData string to the other clients over buffered
 * RPCs in pieces of up to about 1024 characters. The other clients rebuild the string through
 * setWD and setWD2, and setWD2 clears worldDataLoading. Start then splits the text on '$' into a
 * header, a list of transforms and a parallel list of object kinds, and instantiates one object
 * per entry. getRating and setRating query a rating web service and store the formatted reply in
 * curRating, which OnGUI draws.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CWFLoader : Photon.MonoBehaviour
{
	
	/// <summary>
	/// Static, so it is shared by every instance and survives scene loads; receiving clients append
	/// to whatever it already holds.
	/// </summary>
	[NonSerialized]
	public static string worldData = string.Empty;
	
	[NonSerialized]
	public static string worldURL = string.Empty;
	
	public GameObject[] items;
	
	public Texture[] planeTex;
	
	/// <summary>
	/// A type rather than an instance; the gamenamestring property is written and read on it
	/// through runtime reflection.
	/// </summary>
	public Type mserver;
	
	public SpawningScript spwnsrc;
	
	/// <summary>
	/// Set true in Awake and cleared only at the very end of Start.
	/// </summary>
	[NonSerialized]
	public static bool isLoading = true;
	
	public Transform statparent;
	
	public GUIStyle boxStyle;
	
	public GUIStyle starButton;
	
	public Color highlight;
	
	private String curRating;
	
	/// <summary>
	/// Last star count chosen locally; 0 means none chosen, so OnGUI highlights no star.
	/// </summary>
	private int myRating;
	
	/// <summary>
	/// Non-master clients wait in Start until this is cleared, and only setWD2 clears it.
	/// </summary>
	private bool worldDataLoading;
	
	/// <summary>
	/// Maps a ".obj" kind entry to the first GameObject built from it, so that later entries with
	/// the same text are cloned instead of loaded again.
	/// </summary>
	private Hashtable meshCache;

	public CWFLoader()
	{
		mserver = typeof(MasterServerScript);
		curRating = "(Loading...)";
		worldDataLoading = true;
	}

	/// <summary>
	/// Sends the world URL first, then worldData in order as setWD pieces ending with one setWD2.
	/// For a length of 2500 it sends [0,1024) and [1024,2048), then 452 characters via setWD2. An
	/// empty string still sends an empty setWD2, so receivers always see completion.
	/// </summary>
	public virtual void setUpData()
	{
		int num = 0;
		((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("setWorldURL", PhotonTargets.OthersBuffered, new object[] { worldURL });
		while (num > -1)
		{
			// The guard is strict against Length-1, so a length of 2049 sends one 1024 piece and
			// then a final piece of 1025.
			if (num + 1024 < worldData.Length - 1)
			{
				((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("setWD", PhotonTargets.OthersBuffered, new object[] { worldData.Substring(num, 1024) });
				num += 1024;
				continue;
			}
			((PhotonView)gameObject.GetComponent(typeof(PhotonView))).RPC("setWD2", PhotonTargets.OthersBuffered, new object[] { worldData.Substring(num, worldData.Length - num) });
			break;
		}
	}

	[RPC]
	public virtual void setWorldURL(String w)
	{
		worldURL = w;
		// Only URLs on the rating host's worlds folder get a rating lookup; other clients fetch it
		// here because Awake fetches only on the master.
		if (w.Contains("http://203.0.113.10/"))
		{
			StartCoroutine(getRating(worldURL));
		}
	}

	[RPC]
	public virtual void setWD(String d)
	{
		// Pieces must arrive in the order they were sent, because each one is appended to the end.
		worldData = RuntimeServices.op_Addition(worldData, d);
	}

	[RPC]
	public virtual void setWD2(String d)
	{
		worldData = RuntimeServices.op_Addition(worldData, d);
		worldDataLoading = false;
	}

	public virtual void Awake()
	{
		if (PhotonNetwork.isMasterClient)
		{
			StartCoroutine(getRating(worldURL));
		}
		isLoading = true;
	}

	public virtual System.Collections.IEnumerator getRating(String w)
	{
		// The fname parameter is the world URL with the worlds-folder prefix removed, which leaves
		// just the file name.
		global::UnityEngine.WWW www = new global::UnityEngine.WWW(RuntimeServices.op_Addition("http://203.0.113.10/worldRating.php?query=returnRating&fname=", w.Replace("http://203.0.113.10/Worlds/", string.Empty)));
		yield return www;
		// Expects "R=<value>|..." and rounds the first field to one decimal: "R=3.666|12" gives
		// 36.66, which rounds to 37 and shows as "(Rated 3.7/5)".
		if (string.IsNullOrEmpty(www.error) && www.text != string.Empty && www.text.Contains("R="))
		{
			curRating = RuntimeServices.op_Addition(RuntimeServices.op_Addition("(Rated ", (Mathf.Round(global::UnityScript.Lang.UnityBuiltins.parseFloat(www.text.Replace("R=", string.Empty).Split(new[] { char.Parse("|") })[0]) * (float)10) / (float)10).ToString()), "/5)");
		}
		else
		{
			curRating = "(No rating)";
		}
	}

	/// <summary>
	/// Stores the choice before the request so the stars highlight at once, then shows the average
	/// from the reply in the same format as getRating.
	/// </summary>
	public virtual System.Collections.IEnumerator setRating(int i)
	{
		myRating = i;
		global::UnityEngine.WWW www = new global::UnityEngine.WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("http://203.0.113.10/worldRating.php?fname=", worldURL.Replace("http://203.0.113.10/Worlds/", string.Empty)), "&rating="), myRating.ToString()));
		yield return www;
		if (string.IsNullOrEmpty(www.error) && www.text != string.Empty && www.text.Contains("R="))
		{
			curRating = RuntimeServices.op_Addition(RuntimeServices.op_Addition("(Rated ", (Mathf.Round(global::UnityScript.Lang.UnityBuiltins.parseFloat(www.text.Replace("R=", string.Empty).Split(new[] { char.Parse("|") })[0]) * (float)10) / (float)10).ToString()), "/5)");
		}
		else
		{
			// A failed or unrecognized reply shows "(Loading...)", not "(No rating)" as in
			// getRating.
			curRating = "(Loading...)";
		}
	}

	public virtual void OnGUI()
	{
		// The box appears only once a world URL is known.
		if (worldURL != string.Empty)
		{
			// A 150x75 box 10 px from the right edge with its bottom 200 px above the screen
			// bottom; on 1920x1080 its top-left corner is at (1760, 805).
			GUI.BeginGroup(new global::UnityEngine.Rect((float)(Screen.width - 10 - 150), (float)(Screen.height - 200 - 75), (float)150, (float)75));
			GUI.Box(new global::UnityEngine.Rect((float)0, (float)0, (float)150, (float)75), RuntimeServices.op_Addition("Rate World\n", curRating), boxStyle);
			
			int num = 0;
			while (num < 5)
			{
				// Star k (1-based) is tinted when k <= myRating, so myRating 3 tints the first
				// three stars.
				if (num + 1 <= myRating)
				{
					GUI.color = highlight;
				}
				else
				{
					GUI.color = Color.white;
				}
				// 15-px-wide buttons placed every 17 px leave 2-px gaps: x = 32, 49, 66, 83, 100.
				if (GUI.Button(new global::UnityEngine.Rect((float)(32 + num * 17), (float)42, (float)15, (float)14), string.Empty, starButton))
				{
					StartCoroutine(setRating(num + 1));
				}
				num++;
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Waits five frames before the master sends data, then has non-masters wait for the final
	/// piece; the master parses its own worldData without waiting.
	/// </summary>
	public virtual System.Collections.IEnumerator Start()
	{
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		if (PhotonNetwork.isMasterClient)
		{
			setUpData();
		}
		while (worldDataLoading && !PhotonNetwork.isMasterClient)
		{
			yield return null;
		}
		yield return null;
		yield return null;

		// chunks[0] is the header, chunks[1] holds '*'-separated transforms and chunks[2] holds
		// comma-separated kinds, one kind per transform.
		String[] chunks = worldData.Split(new[] { char.Parse("$") });

		// Header fields split on '*' are: URL-escaped game name, ground texture index, blue spawn,
		// red spawn. An out-of-range index leaves the current texture.
		int planeIndex = global::UnityScript.Lang.UnityBuiltins.parseInt(chunks[0].Split(new[] { char.Parse("*") })[1]);
		if (planeIndex >= 0 && planeIndex < planeTex.Length)
		{
			GameObject.Find("/Plane").renderer.material.SetTexture("_MainTex", planeTex[planeIndex]);
		}
		// The name is unescaped and the "[Get]" marker is removed before it is stored.
		RuntimeServices.SetProperty(mserver, "gamenamestring", WWW.UnEscapeURL(chunks[0].Split(new[] { char.Parse("*") })[0]).Replace("[Get]", string.Empty));

		String bluespawn = chunks[0].Split(new[] { char.Parse("*") })[2];
		String redspawn = chunks[0].Split(new[] { char.Parse("*") })[3];

		// A spawn field is "x,y,z#rx,ry,rz", a position and then Euler angles in degrees.
		GameObject.Find("/BlueSpawn").transform.position = new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(bluespawn.Split(new[] { char.Parse("#") })[0].Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(bluespawn.Split(new[] { char.Parse("#") })[0].Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(bluespawn.Split(new[] { char.Parse("#") })[0].Split(new[] { char.Parse(",") })[2]));
		Vector3 Blrot = new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(bluespawn.Split(new[] { char.Parse("#") })[1].Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(bluespawn.Split(new[] { char.Parse("#") })[1].Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(bluespawn.Split(new[] { char.Parse("#") })[1].Split(new[] { char.Parse(",") })[2]));
		// Quaternion is a struct, so the rotation is copied, changed and written back; setting
		// eulerAngles on the property directly would only change a temporary copy.
		Quaternion blueRotation = GameObject.Find("/BlueSpawn").transform.rotation;
		blueRotation.eulerAngles = Blrot;
		GameObject.Find("/BlueSpawn").transform.rotation = blueRotation;

		GameObject.Find("/RedSpawn").transform.position = new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(redspawn.Split(new[] { char.Parse("#") })[0].Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(redspawn.Split(new[] { char.Parse("#") })[0].Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(redspawn.Split(new[] { char.Parse("#") })[0].Split(new[] { char.Parse(",") })[2]));
		Vector3 Rerot = new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(redspawn.Split(new[] { char.Parse("#") })[1].Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(redspawn.Split(new[] { char.Parse("#") })[1].Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(redspawn.Split(new[] { char.Parse("#") })[1].Split(new[] { char.Parse(",") })[2]));
		Quaternion redRotation = GameObject.Find("/RedSpawn").transform.rotation;
		redRotation.eulerAngles = Rerot;
		GameObject.Find("/RedSpawn").transform.rotation = redRotation;

		// Puts the camera 55 units straight above the red spawn, looking at it; a spawn at
		// (10,2,-5) gives a camera at (10,57,-5).
		Camera.main.transform.position = GameObject.Find("/RedSpawn").transform.position;
		Vector3 cameraPosition = Camera.main.transform.position;
		cameraPosition.y = Camera.main.transform.position.y + 55;
		Camera.main.transform.position = cameraPosition;
		Camera.main.transform.LookAt(GameObject.Find("/RedSpawn").transform);
		GameObject.Find("/BotSpectator").transform.position = GameObject.Find("/BlueSpawn").transform.position;
		GameObject.Find("/BotSpectator").transform.rotation = GameObject.Find("/BlueSpawn").transform.rotation;

		// counter indexes chunks[2] and num indexes the transforms; both advance for every entry,
		// including skipped ones, so the two lists stay aligned.
		int counter = 0;
		int num = 0;
		String[] array = chunks[1].Split(new[] { char.Parse("*") });
		int num2 = array.Length;
		GameObject gameObject;
		while (num < num2)
		{
			// Each transform entry is "px,py,pz#rx,ry,rz#sx,sy,sz".
			String pos = array[num].Split(new[] { char.Parse("#") })[0];
			String rot = array[num].Split(new[] { char.Parse("#") })[1];
			String scale = array[num].Split(new[] { char.Parse("#") })[2];
			// A kind containing ".obj" is a model path, one containing "T_R" carries terrain data,
			// and any other is "index" or "index-color".
			if (chunks[2].Split(new[] { char.Parse(",") })[counter].Contains(".obj"))
			{
				if (!meshCache.ContainsKey(chunks[2].Split(new[] { char.Parse(",") })[counter]))
				{
					gameObject = (GameObject)Instantiate(items[10], new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[2])), Quaternion.Euler(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[2]))));
					gameObject.transform.localScale = new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[2]));
					OBJ component = (OBJ)gameObject.GetComponent(typeof(OBJ));
					component.objPath = RuntimeServices.op_Addition("http://", chunks[2].Split(new[] { char.Parse(",") })[counter]);
					while (!gameObject.GetComponent(typeof(Collider)))
					{
						yield return null;
					}
					meshCache.Add(chunks[2].Split(new[] { char.Parse(",") })[counter], gameObject);
				}
				else
				{
					// Later occurrences clone the cached object and only apply their own position,
					// rotation and scale.
					gameObject = (GameObject)Instantiate((UnityEngine.Object)meshCache[chunks[2].Split(new[] { char.Parse(",") })[counter]], new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[2])), Quaternion.Euler(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[2]))));
					gameObject.transform.localScale = new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[2]));
				}
			}
			else if (chunks[2].Split(new[] { char.Parse(",") })[counter].Contains("T_R"))
			{
				// Terrain uses items[0] with no scale from the entry; the kind text minus "T_R" is
				// handed over as importData before import mode is set.
				gameObject = (GameObject)Instantiate(items[0], new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[2])), Quaternion.Euler(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[2]))));
				((TerrainDeform)gameObject.gameObject.GetComponent(typeof(TerrainDeform))).importData = chunks[2].Split(new[] { char.Parse(",") })[counter].Replace("T_R", string.Empty);
				((TerrainDeform)gameObject.gameObject.GetComponent(typeof(TerrainDeform))).setMode("import");
			}
			else
			{
				// The number before '-' is shifted by one, so "4-2" picks items[5] and "-1" picks
				// items[0]. Out-of-range kinds are skipped, and the every-fifth-entry yield is
				// skipped along with them.
				int itemIndex = global::UnityScript.Lang.UnityBuiltins.parseInt(chunks[2].Split(new[] { char.Parse(",") })[counter].Split(new[] { char.Parse("-") })[0]) + 1;
				if (itemIndex < 0 || itemIndex >= items.Length)
				{
					counter++;
					num++;
					continue;
				}
				gameObject = (GameObject)Instantiate(items[itemIndex], new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[2])), Quaternion.Euler(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[2]))));
				gameObject.transform.localScale = new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(scale.Split(new[] { char.Parse(",") })[2]));
			}
			// Unity appends "(Clone)" to instantiated names; canisters get the plain prefab name
			// back.
			if (gameObject.name == "CanisterPrefab(Clone)")
			{
				gameObject.name = "CanisterPrefab";
			}
			// The local cloak copy is always destroyed. Only the master recreates it, through
			// SpawningScript with pickup type 1 and without the entry's scale. Health pickups
			// below do the same with type 0.
			if (gameObject.name == "CloakPickupPrefab(Clone)")
			{
				if (!PhotonNetwork.isMasterClient)
				{
					Destroy(gameObject);
				}
				else
				{
					Destroy(gameObject);
					gameObject = ((SpawningScript)GameObject.Find("/Spawn Point").GetComponent(typeof(SpawningScript))).customPickupInstantiate(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[2])), Quaternion.Euler(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[2]))), 1);
				}
			}
			if (gameObject.name == "HealthPickup Prefab(Clone)")
			{
				if (!PhotonNetwork.isMasterClient)
				{
					Destroy(gameObject);
				}
				else
				{
					Destroy(gameObject);
					gameObject = ((SpawningScript)GameObject.Find("/Spawn Point").GetComponent(typeof(SpawningScript))).customPickupInstantiate(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(pos.Split(new[] { char.Parse(",") })[2])), Quaternion.Euler(new global::UnityEngine.Vector3(global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[0]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[1]), global::UnityScript.Lang.UnityBuiltins.parseFloat(rot.Split(new[] { char.Parse(",") })[2]))), 0);
				}
			}
			if (gameObject.name == "ForgeCubePrimative(Clone)")
			{
				// Sends the number after '-' as the colour, or 6 when there is none ("3-4" sends
				// 4, "3" sends 6). Parenting under statparent puts the cube under the
				// CombineChildren added at the end.
				gameObject.SendMessage("setInitColor", (!chunks[2].Split(new[] { char.Parse(",") })[counter].Contains("-")) ? 6 : global::UnityScript.Lang.UnityBuiltins.parseInt(chunks[2].Split(new[] { char.Parse(",") })[counter].Split(new[] { char.Parse("-") })[1]));
				gameObject.transform.parent = statparent;
			}
			counter++;
			// Yields a frame after every fifth processed entry, spreading large worlds over many
			// frames.
			if (counter % 5 == 0)
			{
				yield return null;
			}
			num++;
		}
		yield return null;

		// CombineChildren is added only after every cube has been parented, so it sees the full
		// set.
		Destroy(Camera.main.GetComponent("ForgeCubePrimativeTile"));
		statparent.gameObject.AddComponent("CombineChildren");
		GameObject.Find("/GUI/Chat").SendMessage("OutsideSystemNoRPC", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", "Welcome to ", global::UnityScript.Lang.UnityRuntimeServices.GetProperty(mserver, "gamenamestring")), (!(worldURL != string.Empty)) ? string.Empty : RuntimeServices.op_Addition(RuntimeServices.op_Addition(" created by ", worldURL.Replace("http://203.0.113.10/Worlds/", string.Empty).Split(new[] { char.Parse("_") })[0]), " ")), "!"), (!(worldURL != string.Empty)) ? string.Empty : RuntimeServices.op_Addition("\n\n", worldURL)));
		isLoading = false;
	}

	/// <summary>
	/// Start's ".obj" branch reads and fills meshCache, so this must have run before Start reaches
	/// it.
	/// </summary>
	public virtual void Main()
	{
		meshCache = new Hashtable();
	}
}
