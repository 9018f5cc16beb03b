/*
 * Serializable per-player record holding a Photon player, name, kill and death counts, team and AI
 * flag, all set by its one constructor.
 */
using UnityEngine;

[System.Serializable]

public class NetPlayer

{
	public PhotonPlayer nplayer;
	
	public string username;
	
	public int kills;
	
	public int deaths;
	
	public string team = "None";
	
	public bool isAI = false;
	
	public NetPlayer(PhotonPlayer nplayer, string username, int kills, int deaths, string team, bool isAI)
	{
	
		this.nplayer = nplayer;
		
		this.username = username;
		
		this.kills = kills;
		
		this.deaths = deaths;
		
		this.team = team;
		
		this.isAI = isAI;
		
		
	}

}
