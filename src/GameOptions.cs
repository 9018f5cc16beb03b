/*
 * Shows a centred hosting dialog where the player picks a game type, a player count and a time
 * limit from three Popup.List dropdowns. The picks are then forwarded by SendMessage to authobj,
 * and a server can be started through masterserver. Start first downloads a world list with
 * retries and fills list9 and mmarr from it. It then starts fadein, which calls setuplist to build
 * the dropdown arrays from the current map name before raising alpha. OnGUI indexes list, list2
 * and list3 on every pass. fadeOut hides the object once alpha reaches zero, and World Options
 * hands control to the worldoptions object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityScript.Lang;

[Serializable]
public class GameOptions : MonoBehaviour
{
	public GUIStyle windowstyle;

	public GUIStyle labelstyle;

	public GUIStyle checkboxstyle;

	public GUIStyle buttonskin;

	public AuthGameObject authgameobj;

	public GameObject authobj;

	private bool showList;

	private int listEntry;

	private GUIContent[] list;

	private bool showList2;

	private int listEntry2;

	private GUIContent[] list2;

	private bool showList3;

	private int listEntry3;

	private GUIContent[] list3;

	public MasterServerScript mserver;

	public GameObject masterserver;

	public GUIStyle listStyle;

	public GUIStyle buttonStyle;

	public GUIStyle boxStyle;

	public GameObject worldoptions;

	private float alpha;

	private bool toggleImg1;

	[NonSerialized]
	public static string[] worldarr;

	private UnityScript.Lang.Array mmarr = new UnityScript.Lang.Array();

	private bool failed2load;

	private string wurl = string.Empty;

	private bool showList9;

	private int listEntry9;

	private GUIContent[] list9;

	public GUIStyle listStyle9;

	public GameOptions()
	{
	}

	public virtual System.Collections.IEnumerator Start()
	{
		// Clearing the three static world fields makes setuplist and OnGUI fall back to the
		// map-name checks until whirldurl is set again.
		AuthGameObject.whirldurl = string.Empty;
		AuthGameObject.whirldname = string.Empty;
		AuthGameObject.whirldmmurl = string.Empty;
		WWW www = new WWW("http://files.example/WhirldList.txt");
		yield return www;
		int attempts = 0;
		// A non-null error triggers up to three more requests, so at most four downloads happen;
		// after that the text is used whatever it holds.
		while (www.error != null && attempts < 3)
		{
			www = new WWW("http://files.example/WhirldList.txt");
			yield return www;
			attempts++;
		}
		// A body containing "<" is treated as an error page rather than a list, so only the
		// one-entry "Failed to Load" list is built.
		if (!www.text.Contains("<"))
		{
			// Each line must look like "name | x | y": the part before the first " | " becomes the
			// label and the third field goes into mmarr. Blank lines are dropped; any other line
			// without " | " makes Substring throw.
			worldarr = www.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			list9 = new GUIContent[worldarr.Length];
			int index = 0;
			foreach (string line in worldarr)
			{
				list9[index] = new GUIContent(line.Substring(0, line.IndexOf(" | ")));
				string[] parts = line.Replace(" | ", "|").Split("|"[0]);
				// list9 and mmarr both grow once per line, so a world's label and its mmarr entry
				// share the same index.
				mmarr.Add(parts[2]);
				index++;
			}
		}
		else
		{
			list = new GUIContent[1];
			list[0] = new GUIContent("Failed to Load");
			failed2load = true;
		}
		// fadein calls setuplist, so the dropdown arrays are built only after the download has
		// finished or failed.
		StartCoroutine(fadein());
	}

	/// <summary>
	/// Each map check is a separate if, so a later match replaces an earlier list2; a non-empty
	/// whirldurl is checked last and therefore wins over any map name.
	/// </summary>
	public virtual void setuplist()
	{
		if (MasterServerScript.gamenamestring.Contains("Battle Island"))
		{
			list = new GUIContent[2];
			list[0] = new GUIContent("Team Death-Match");
			list[1] = new GUIContent("Capture the Flag");
		}
		else
		{
			list = new GUIContent[1];
			list[0] = new GUIContent("Team Death-Match");
			// With a single entry, 0 is the only valid index, so a stale selection from a longer
			// list is reset here.
			listEntry = 0;
		}
		if (MasterServerScript.gamenamestring.Contains("Battle Island"))
		{
			list2 = new GUIContent[3];
			list2[0] = new GUIContent("6 players");
			list2[1] = new GUIContent("8 players");
			list2[2] = new GUIContent("10 players");
		}
		if (MasterServerScript.gamenamestring.Contains("Abandoned Silos"))
		{
			list2 = new GUIContent[2];
			list2[0] = new GUIContent("2 players");
			list2[1] = new GUIContent("4 players");
			// This list has only two entries, so the index is reset to stay inside it.
			listEntry2 = 0;
		}
		if (MasterServerScript.gamenamestring.Contains("Unity Island"))
		{
			list2 = new GUIContent[3];
			list2[0] = new GUIContent("4 players");
			list2[1] = new GUIContent("6 players");
			list2[2] = new GUIContent("8 players");
		}
		if (MasterServerScript.gamenamestring.Contains("Chokepoint"))
		{
			list2 = new GUIContent[3];
			list2[0] = new GUIContent("4 players");
			list2[1] = new GUIContent("6 players");
			list2[2] = new GUIContent("8 players");
		}
		if (AuthGameObject.whirldurl != string.Empty)
		{
			list2 = new GUIContent[3];
			list2[0] = new GUIContent("4 players");
			list2[1] = new GUIContent("6 players");
			list2[2] = new GUIContent("8 players");
		}
		list3 = new GUIContent[3];
		list3[0] = new GUIContent("10 minutes");
		list3[1] = new GUIContent("15 minutes");
		list3[2] = new GUIContent("20 minutes");
		// Sets all four padding sides of the dropdown list style to 4 pixels.
		listStyle.padding.left = listStyle.padding.right = listStyle.padding.top = listStyle.padding.bottom = 4;
	}

	public virtual System.Collections.IEnumerator fadein()
	{
		setuplist();
		// At 4 per second alpha climbs from 0 to 1 in about a quarter second; it is then clamped
		// to exactly 1 after the last step overshoots.
		while (alpha < 1f)
		{
			alpha += 4 * Time.deltaTime;
			yield return null;
		}
		alpha = 1f;
	}

	public virtual System.Collections.IEnumerator fadeOut()
	{
		while (alpha > 0)
		{
			alpha -= 4 * Time.deltaTime;
			yield return null;
		}
		alpha = 0;
		// Deactivating the object stops OnGUI, so the dialog vanishes once it is fully faded.
		gameObject.active = false;
	}

	public virtual void OnGUI()
	{
		GUI.depth = 0;
		string gameType;
		// GUI.color's alpha applies to every control drawn after it, so the whole window fades
		// together.
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		// These defaults are what gets shown and sent while the selection equals the map's
		// default. For example, on "Unity Island" with "4 players" selected, maxPlayers stays "4
		// players"; picking "8 players" replaces it.
		gameType = "Team Death-Match";
		string maxPlayers = null;
		string timeLimit = "5 minutes";
		string defaultPlayers = null;
		if (MasterServerScript.gamenamestring.Contains("Battle Island"))
		{
			maxPlayers = "6 players";
			defaultPlayers = "6 players";
		}
		if (MasterServerScript.gamenamestring.Contains("Abandoned Silos"))
		{
			maxPlayers = "2 players";
			defaultPlayers = "2 players";
		}
		if (MasterServerScript.gamenamestring.Contains("Unity Island"))
		{
			maxPlayers = "4 players";
			defaultPlayers = "4 players";
		}
		if (MasterServerScript.gamenamestring.Contains("Chokepoint"))
		{
			maxPlayers = "4 players";
			defaultPlayers = "4 players";
		}
		if (AuthGameObject.whirldurl != string.Empty)
		{
			maxPlayers = "4 players";
			defaultPlayers = "4 players";
		}
		if (list[listEntry].text != "Team Death-Match")
		{
			gameType = list[listEntry].text;
		}
		if (list2[listEntry2].text != defaultPlayers)
		{
			maxPlayers = list2[listEntry2].text;
		}
		// list3 as built by setuplist has no "5 minutes" entry, so the selected list3 text always
		// replaces the default.
		if (list3[listEntry3].text != "5 minutes")
		{
			timeLimit = list3[listEntry3].text;
		}
		// A 350×250 group centred on screen; every rect inside is relative to its top-left corner.
		GUI.BeginGroup(new Rect(Screen.width / 2 - 175, Screen.height / 2 - 110, 350, 250));
		GUI.SetNextControlName("dropdown2");
		GUI.Box(new Rect(0, 0, 350, 220), "Game Options", windowstyle);
		// SendMessage calls receivers immediately, so the three settings are stored on authobj
		// before remotestartserver is sent; a custom world is then loaded through the WhirldIn
		// object.
		if (GUI.Button(new Rect(230, 170, 90, 25), "Start Server", buttonskin))
		{
			authobj.SendMessage("Gametype", gameType);
			authobj.SendMessage("Maxplayers", maxPlayers);
			authobj.SendMessage("Timelimit", timeLimit);
			masterserver.SendMessage("remotestartserver");
			if (AuthGameObject.whirldurl != string.Empty)
			{
				GameObject.Find("WhirldIn").SendMessage("Load", AuthGameObject.whirldurl);
			}
			StartCoroutine(fadeOut());
		}
		// Close stores the same settings but starts no server.
		if (GUI.Button(new Rect(30, 170, 90, 25), "Close", buttonskin))
		{
			authobj.SendMessage("Gametype", gameType);
			authobj.SendMessage("Maxplayers", maxPlayers);
			authobj.SendMessage("Timelimit", timeLimit);
			StartCoroutine(fadeOut());
		}
		// The World Options button is drawn disabled while curworld is 5; GUI.enabled is restored
		// afterwards so the later controls stay usable.
		if (MasterServerScript.curworld == 5)
		{
			GUI.enabled = false;
		}
		else
		{
			GUI.enabled = true;
		}
		if (GUI.Button(new Rect(130, 170, 90, 25), "World Options", buttonskin))
		{
			worldoptions.active = true;
			worldoptions.SendMessage("fadein");
			StartCoroutine(fadeOut());
		}
		GUI.enabled = true;
		GUI.Label(new Rect(25, 25, 300, 60), "You can change the game type, maximum players, and the time limit for the server you are about to host.", labelstyle);
		GUI.Label(new Rect(56, 130, 85, 20), "Time Limit:", labelstyle);
		// Popup.List updates showList3 and listEntry3 through ref; its return value is unused, and
		// the new choice is read on the next OnGUI pass.
		if (Popup.List(new Rect(150, 131, 150, 20), ref showList3, ref listEntry3, new GUIContent(timeLimit), list3, buttonStyle, boxStyle, listStyle))
		{
		}
		GUI.Label(new Rect(51, 105, 85, 20), "Max Players:", labelstyle);
		if (Popup.List(new Rect(150, 106, 150, 20), ref showList2, ref listEntry2, new GUIContent(maxPlayers), list2, buttonStyle, boxStyle, listStyle))
		{
		}
		GUI.Label(new Rect(60, 80, 70, 20), "Game Type:", labelstyle);
		if (Popup.List(new Rect(150, 81, 150, 20), ref showList, ref listEntry, new GUIContent(gameType), list, buttonStyle, boxStyle, listStyle))
		{
		}
		GUI.EndGroup();
	}
}
