/*
 * Shows a centred, fading "Connecting To Server" box whose message and colour follow a join
 * attempt. Update starts the fade-in once MasterServerScript.conobj turns true. Photon callbacks
 * then set a success or failure message and start fadeOut. fakeConnect plays the same sequence on
 * a timer. fadeOut ends by resetting every flag and the default message, then sends setconobj
 * false to msc so another attempt can start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConnectionObject: Photon.MonoBehaviour {

	public GUIStyle backgroundimage;
	public GUIStyle txtstyle;
	private float alpha;
	/// <summary>
	/// The status text doubles as state: OnGUI picks the label colour by exact string match, so any
	/// edited message must be edited in OnGUI too.
	/// </summary>
	private string status="Attempting to connect to the player's server. This might take a moment.";
	public Color normcolor;
	public Color warningcolor;
	public Color goodcolor;
	public Color badcolor;
	public GameObject msc;
	public MasterServerScript mscsrc;
	private bool fadeonce;
	private bool fadeoutonce = false;
	private float timeout = 10;
	/// <summary>
	/// Copied from alpha every Update so other scripts can read the box's fade level.
	/// </summary>
	public static float pubalpha;
	private bool succon;
	private bool firstattempt = false;
	private bool isconnecting;
	private bool isconnectingtoai;

	void OnGUI()
		{
		GUI.depth = 0;
			Color cl = GUI.color;
        	cl.a = alpha;GUI.color = cl;
			GUI.BeginGroup(new Rect(Screen.width/2-144, Screen.height/2-50, 288,100));
				GUI.Box(new Rect(0,0,288,100), "Connecting To Server", backgroundimage);
				// Messages that match none of these checks, such as the re-attempt text, keep the
				// colour set above.
				if(status == "Attempting to connect to the player's server. This might take a moment.")GUI.color = normcolor;
				if(status == "Connection failed! The server is probably full.")GUI.color = badcolor;
				if(status == "Successfully connected! Joining the game...") GUI.color = goodcolor;
				Color clo = GUI.color;
        		// Reapplies the fade alpha, because the palette colours carry their own alpha.
        		clo.a = alpha;GUI.color = clo;
				GUI.Label(new Rect(14, 45, 260, 25), status, txtstyle);
			GUI.EndGroup();
		}
		
		/// <summary>
		/// Runs the connect-then-success display for t seconds without any network call.
		/// </summary>
		public IEnumerator fakeConnect(float t){
		isconnectingtoai = true;
		status="Attempting to connect to the player's server. This might take a moment.";
		StartCoroutine(fadein());
		yield return new WaitForSeconds(t);
		status="Successfully connected! Joining the game...";
		StartCoroutine(fadeOut());
		isconnectingtoai = false;
	}
	
	void Update () {
	bool trueyup = true;
	pubalpha = alpha;
	// fadeonce latches so fadein starts once per request; fadeOut clears it.
	if (MasterServerScript.conobj == trueyup  && fadeonce == false){
	fadeonce = true; 
	StartCoroutine(fadein());
	}
	}
	
	void OnPhotonJoinRoomFailed(){
		status="Connection failed! The server is probably full.";
		StartCoroutine(fadeOut());
	}
	
	void Awake () {
	fadeonce = false;
	alpha = 0;

	}

	
	/// <summary>
	/// The first failure shows a retry message and restores the 10-second timeout; a second failure
	/// shows the final message and fades out.
	/// </summary>
	void OnFailedToConnect_OBSELETE(){
		
		if (firstattempt == false){//re-attempt the connection again, sometimes there happens to be something interferring with it
		firstattempt = true;
		status = "Re-attempting to connect to the player's server. This might take a moment.";
	    timeout = 10;
		}else{
		status = "Connection failed. Please turn off your NAT firewall or try another server.";
		StartCoroutine(fadeOut());
		}
	}
			
	void OnJoinedRoom(){
		// Joining the room named "chatRoom2" is not treated as a game connection, so the box stays
		// up.
		if (PhotonNetwork.room.name != "chatRoom2"){
			succon = true;
			status = "Successfully connected! Joining the game...";
			StartCoroutine(fadeOut());
		}
	
	}
	
	public IEnumerator fadein()
    {
        while(alpha < 1)
        {
            // At 2 per second, a fade from 0 takes about half a second.
            alpha += 2*Time.deltaTime;
            yield return null;
        }
        alpha = 1;
    }

    public IEnumerator fadeOut()
    {
    // Holds the result on screen for 2 seconds before fading.
    yield return new WaitForSeconds(2);
        while(alpha > 0)
        {
            alpha -= 2*Time.deltaTime;
            yield return null;
        }
        alpha = 0; fadeonce = false;fadeoutonce = false; timeout = 10; succon = false; firstattempt = false;
        status = "Attempting to connect to the player's server. This might take a moment.";
        msc.SendMessage("setconobj", false);
        
    }
}
