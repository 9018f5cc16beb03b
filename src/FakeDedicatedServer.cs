/*
 * Stores fields for connection, spawning, fading and server setup; the shown code only sets their
 * starting values (timer 5, counter 2, try count 1) and creates the network type table in Main.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FakeDedicatedServer : Photon.MonoBehaviour
{

	private PhotonPlayer heir;
	private string hname;
	private bool chosenone;
	private bool origconnected;

	public GameObject refobj;
	private GameObject[] carobj;
	public AuthGameObject authobj;

	public MasterServerScript gname;
	public RefreshMasterServer refreshmserver;
	public SpawningScript spwnsrc;
	public WorldWindow worldwindowsrc;
	public TestConnection testcon;

	public FadeSceneTransition fadestrans;
	public GameObject spawnobj;
	public GameObject authgameobj;
	public PreloaderExplosion pex;
	private float counter;
	private bool tryonce;
	private float timer;
	private int trycount;
	public GUIStyle txtstyle;
	public GUIStyle wbox;
	public GUIStyle wsym;
	private bool warning;
	private float GUIalpha;
	
	//Maximum amount of players allowed on each server
	private int maxplayers;
	private float int2float;
	private string servername;

	private bool sayonce = false;
	/// <summary>
	/// Static, so every instance shares one spawn position and rotation.
	/// </summary>
	[NonSerialized]
	public static Vector3 spos;
	[NonSerialized]
	public static Quaternion srot;
	
	private int fails;
	private Hashtable networkTypes;
	public FakeDedicatedServer()
	{
		this.timer = 5f;
		this.counter = 2f;
		this.trycount = 1;
	}
	
	public virtual void Main()
	{
		// Until Main runs, networkTypes stays null.
		this.networkTypes = new Hashtable();
	}
	
}
