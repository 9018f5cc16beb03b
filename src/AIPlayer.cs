/*
 * Holds an AI player's names, location, player cap, game type, URL and average XP in public
 * serializable fields, which the constructor fills straight from its arguments.
 */
using UnityEngine;

[System.Serializable]
public class AIPlayer {
	public string ainame;
	public string ainame2;
	public string ainame3;
	public string location;
	public int maxplayers;
	public string gametype;
	public string whirldurl;
	public int avgXP;
	
	public AIPlayer(string ainame, string location, int maxplayers, string ainame2, string ainame3, string gametype, string whirldurl, object avgXP) {
		this.ainame = ainame;
		this.ainame2 = ainame2;
		this.ainame3 = ainame3;
		this.location = location;
		this.maxplayers = maxplayers;
		this.gametype = gametype;
		this.whirldurl = whirldurl;
		// Convert.ToInt32 turns a null into 0 and parses numeric strings, but throws on
		// non-numeric text or values outside the int range.
		this.avgXP = System.Convert.ToInt32(avgXP);
	}
}
