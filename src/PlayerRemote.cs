using Ionic.Zlib;
using UnityEngine;

[System.Serializable]
public class State
{
	public Vector3 pos;
	public Quaternion rot;
	public float ntime;
	public Vector3 cpos;
	public Quaternion crot;
	public float ltime;

	public State( Vector3 pos, Quaternion rot, float ntime, Vector3 cpos, Quaternion crot )
	{
		this.pos = pos;
		this.rot = rot;			
		this.ntime = ntime;
		this.cpos = cpos;
		this.crot = crot;
		this.ltime = Time.time;
	}
}

[System.Serializable]
public class PlayerRemote : Photon.MonoBehaviour
{
/*
	Field/local variable hierarchy:
	Remote Buffer stuff -> Buffer/State arrays -> Smoothing/lerping -> Extrapolation -> Lerp Update 
*/

	Vector3 p;
	Quaternion r;
	
	State[] buffer = new State[10]; //State of 10 should be fine to buffer quite well, but let's make it an instance var in case someone wants to shorten it up to save some CPU time
	public double smoothedPacketTime=6f; //NetUpdate smoothing (for more consistent float picking)
	int frameCounter=1; //Amount of frames between each net update (should be set to 1, otherwise we're going to get problems with time desync issues - you don't want this to be non-one anyway though)
	
	public float smoothExtrapAmount=12.5f; //How much Slerping/Lerping vs how much round robin velocity extrapolation do we do?
	Vector3 smoothedVel; //Smoothed velocity vector (general applicive use for other scripts as a substitute for velocity getter)
	public Transform posY; //These public vars make it EXTREMELY easy to modify and manage a player's actions over network!
	public Transform rotY;
	public Transform rotX;
	float pY; //General placeholder array for network player position + rotation Y/X (int packed into stream)
	float rY; //for wheels
	float rX;
	
	public WheelCollider[] wheelCols = new WheelCollider[4]; //WheelColliders
	public GameObject[] wheelMeshes = new GameObject[4]; //Matching wheel meshes (1:1 index)
	Behaviour[] wheelScripts = new Behaviour[4]; //For aligning wheel meshes
	int wRPM; //Rounded average wheel RPM (int packed)
	
	public GameObject healthObj;
	int health;
	
	//RPC or Automatic Sync?
	int syncMethod=0; //Send data directly? (manual method 1)
	float syncCounter;

	AuthGameObject authobj; //Authoritative GameObject to authorize switching
	MasterServerScript mserver; //Master Server management object

	//Lerping
	double lerpTime; //Current lerp time (for more accurate extrapolation)
	double lerpTimeCounter; //Same as above but the counter for it (counts down)
	double rCounter; //Used to count how much time is between two received packets (in seconds)
	double smoothedInterpTime = 0.08f; //Smoothed out interp time counter
	double smoothedNetworkTime; //Slerped version of current network time (used to predict best interpolation point when connection is terrible; this automatically begins at allowing only 1 packet in the buffer assuming worst-case scenario)
	double lastNetTime; //Last RPC-determined current network time (used with smoothedNetworTime)
	double smoothedDeltaNetTime; //Alternative interp method (unused)
	double deltaCounter=1; //Same as this.deltaCounter (unused)
	
	float timeSinceLastUpdate; //Time since last network packet
	
	//Self-explanatory
	public string networkStatus=string.Empty;
	int updateInterval = 5; //FPS interval
	float calcFPS=60; //FPS holder
	float accum = 0.0f; ///More FPS tracking
	int frames = 0; //More FPS tracking
	float timeleft; //Time left to count FPS

	/// <summary>
	/// Switches this view from automatic serialization to the stateUpdate RPC path; afterwards
	/// OnPhotonSerializeView does nothing.
	/// </summary>
	[RPC]
	public virtual void setRPCSync()
	{
		photonView.synchronization = ViewSynchronization.Off;
		syncMethod=1;
	}

	public virtual void Start ()
	{
		//First, check if we own these in multiplayer. It's useless to have colliders clogging performance on other clients -- it causes conflict & heavier resource consumption.
		if (!photonView.isMine)
		{
			foreach(WheelCollider c in wheelCols)
			{
				c.gameObject.active=false;
			}
		}
		
		//Populate wheel scripts mesh script components (internal gameplay)
		for(int i=0;i<4;i++)
		{
			// Assumes four wheel meshes, each carrying a WheelAlignment_Script, matching the four
			// colliders by index.
			wheelScripts[i]=(WheelAlignment_Script)wheelMeshes[i].GetComponent(typeof(WheelAlignment_Script));
		}
	}
	
	//Traditional (unreliable) position/rotation send code via network
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (syncMethod==0)
		{
			if (stream.isWriting) //Local player -- send to all
			{
				p = rigidbody.position;
				r = rigidbody.rotation;
				pY = posY.localPosition.y;
				rY = rotY.localRotation.eulerAngles.y;
				rX = rotX.localRotation.eulerAngles.x;
				// Average of all four wheel RPMs, rounded; 100, 110, 120 and 130 give 115.
				wRPM=(int)Mathf.Round((wheelCols[0].rpm+wheelCols[1].rpm+wheelCols[2].rpm+wheelCols[3].rpm)/4);
				// The health value travels as the health object's name, so that name must parse as
				// an int or this throws.
				health = (int.Parse(healthObj.name));
				
				//Serialize it! (send to the network!)
				stream.SendNext(p);
				stream.SendNext(r);
				
				stream.SendNext(pY);
				stream.SendNext(rY);
				stream.SendNext(rX);
				
				stream.SendNext(wRPM);
				stream.SendNext(health);
			}
			else if (!photonView.isMine) //Remote player -- receive and update
			{
				//Deserialize the data (receive it from the network)
				p = (Vector3)stream.ReceiveNext();
				r = (Quaternion)stream.ReceiveNext();
				pY = (float)stream.ReceiveNext();
				rY = (float)stream.ReceiveNext();
				rX = (float)stream.ReceiveNext();
				wRPM = (int)stream.ReceiveNext();
				health = (int)stream.ReceiveNext();
				
				//Create a copy of ourselves for now...
				State stateA = new State( p, r, ((float)info.timestamp), this.rigidbody.position, this.rigidbody.rotation ); //Since ntime can overflow, it's better to use float
		
				//Interp time/server time stuff ONLY!
				if (rCounter == 0)
				{
					//Start off, reset it to whatever the !latest! timestamp is or it will screw up (because it multiplies -- 0 x tickspeed is useless)
					//Big mistake here to initially reset to timestamp.
					rCounter=PhotonNetwork.time;
				}
				// Blends 3.5% toward the packet gap times 2.5, so a steady 0.1s gap drifts the
				// interp delay toward 0.25s.
				smoothedInterpTime = Mathf.Lerp( (float)smoothedInterpTime, (float)((PhotonNetwork.time-rCounter)*2.5f), 0.035f);
				rCounter=PhotonNetwork.time; //Count
				
				//Track how much time has passed since it was last updated
				timeSinceLastUpdate = 0;
				
				//Dropdown through buffer (shift)
				for (int i = (buffer.Length-1); i > 0; i--)
				{
					buffer[i] = buffer[i-1];
				}
				
				//Store newest frame back to the top of our RB
				buffer[0] = stateA;

				//So we don't have to plague ourselves with redundancy... I thought this would be cool here...
				if (buffer[1] != null) //Only update timings if there is a previous frame already completed
				{
					// Stays at least frameCounter, which counts fixed steps since the last packet,
					// so a frameCounter/smoothedPacketTime ratio can't exceed 1.
					smoothedPacketTime = Mathf.Max( (float)this.frameCounter, Mathf.Lerp( (float)smoothedPacketTime, (float)this.frameCounter, 0.35f ) ); //To make it not go under 1... it already looks laggy at 1
					// Gap between the two newest sender timestamps, measured after the shift so
					// [0] is the newest.
					lerpTime = buffer[0].ntime-buffer[1].ntime;
					this.lerpTimeCounter = lerpTime;
					this.frameCounter=1; //Reset
				}
	
				//Apply position anywhere
				Vector3 localPos = posY.localPosition;
				localPos.y = pY;
				posY.localPosition = localPos;
				Quaternion localRotY = rotY.localRotation;
				Vector3 eulerY = localRotY.eulerAngles;
				eulerY.y = rY;
				localRotY.eulerAngles = eulerY;
				rotY.localRotation = localRotY;
				Quaternion localRotX = rotX.localRotation;
				Vector3 eulerX = localRotX.eulerAngles;
				eulerX.x = rX;
				localRotX.eulerAngles = eulerX;
				rotX.localRotation = localRotX;
				
				//Alter wheel RPMs (smoothing, client-side)
				for (int i=0;i<4;i++)
				{
					if(wheelScripts[i])
						((WheelAlignment_Script)wheelScripts[i]).theRPM=wRPM;
				}

				//Check health
				if (healthObj.name!=health.ToString())
					healthObj.name=health.ToString();
			}
		}
	}
	
	[RPC]
	public virtual void stateUpdate( Vector3 p, Quaternion r, float pY, float rY, float rX, int wRPM, PhotonMessageInfo info )
	{
		if (!photonView.isMine)
		{
			State stateA = new State( p, r, ((float)info.timestamp), this.rigidbody.position, this.rigidbody.rotation ); 
			
			//Interp time/server time stuff ONLY!
			if (rCounter == 0)
			{
				rCounter=PhotonNetwork.time;
			}
			smoothedInterpTime = Mathf.Lerp( (float)smoothedInterpTime, (float)(PhotonNetwork.time-rCounter), 0.15f);
			rCounter=PhotonNetwork.time; //Count
			
			//Dropdown through buffer (shift)
			State[] aBuffer = (State[])buffer.Clone();
			
			// Copies each state one slot deeper into the clone, so reads of buffer see the old
			// order until the swap.
			for (int i = 0; i < buffer.Length; i++)
			{
				if (buffer[i] != null)
				{
					if ((i+1) < buffer.Length) //Prevent out-of-bounds errors
						aBuffer[i+1] = buffer[i];
				}
			}
			
			aBuffer[0] = stateA;

			buffer = aBuffer;

			//So we don't have to plague ourselves with redundancy... I thought this would be cool here...
			if (buffer[1] != null) //Only update timings if there is a previous frame already completed
			{
				smoothedPacketTime = Mathf.Max( (float)this.frameCounter, Mathf.Lerp( (float)smoothedPacketTime, (float)this.frameCounter, 0.35f ) ); //To make it not go under 1... it already looks laggy at 1
				lerpTime = buffer[0].ntime-buffer[1].ntime;
				this.lerpTimeCounter = lerpTime;
				this.frameCounter=1; //Reset
			}

			//Apply position anywhere
			Vector3 localPos = posY.localPosition;
			localPos.y = pY;
			posY.localPosition = localPos;
			Quaternion localRotY = rotY.localRotation;
			Vector3 eulerY = localRotY.eulerAngles;
			eulerY.y = rY;
			localRotY.eulerAngles = eulerY;
			rotY.localRotation = localRotY;
			Quaternion localRotX = rotX.localRotation;
			Vector3 eulerX = localRotX.eulerAngles;
			eulerX.x = rX;
			localRotX.eulerAngles = eulerX;
			rotX.localRotation = localRotX;
			
			//Alter wheel RPMs (smoothing, client-side)
			foreach (GameObject obj in wheelMeshes)
			{
				((WheelAlignment_Script)obj.GetComponent("WheelAlignment_Script")).theRPM=wRPM;
			}
		}
	}
	
	public virtual void Update()
	{
		if (!photonView.isMine)
		{
			this.timeSinceLastUpdate+=Time.deltaTime;

			// Averages timeScale/deltaTime over updateInterval seconds, so 300 frames at 60 fps
			// give 60.
			this.timeleft -= Time.deltaTime;
			this.accum += Time.timeScale/Time.deltaTime;
			++this.frames;
		
			// Interval ended - update FPS and start new interval
			if( this.timeleft <= 0.0 )
			{
				this.calcFPS = this.accum/this.frames;
				this.timeleft = this.updateInterval;
				this.accum = 0.0f;
				this.frames = 0;
			}
			
		}
	}
	
	public virtual void FixedUpdate()
	{
		if (!photonView.isMine)
		{
			//Text status of packet update
			if (timeSinceLastUpdate>=1f)
			{
				this.networkStatus="(Buffering Position)";
			}
			else if (timeSinceLastUpdate>0.5f && timeSinceLastUpdate<1f)
			{
				this.networkStatus="(Delayed)";
			}
			else
			{
				this.networkStatus=string.Empty;
			}
			
			//Update frame counter and lerp times
			this.frameCounter++;
			this.lerpTimeCounter -= Time.deltaTime;
			
			//Interp!
			for (int i = 0; i < buffer.Length; i++)
			{
				//Only perform this if there is information in the buffer arrays, and if our photonView isn't null (which can cause errors and practically no effect)
				if (buffer[i] != null && !photonView.isMine)
				{
					//Great, the time is valid for picking up since the current time (Ex: > 5000 < 5035, depending on the time it was recorded)
					if (!(buffer[i].ltime >= (Time.time-this.smoothedInterpTime)))
					{
						//State A is at [i], and B is at [i-1]. [Ex: A is 3 >> B is 2 (closer to the end)]
						float t = Mathf.Min(1f, (float)((float)this.frameCounter / this.smoothedPacketTime));
						// Fraction of the way from state i to the newer one; at i=0 both are the
						// same state, so the divisor is zero.
						float t2 = (float)(( (Time.time-this.smoothedInterpTime) - buffer[i].ltime)/(buffer[Mathf.Max(0,i-1)].ltime-buffer[i].ltime));
						
						//Extrapolation (velocity-based)
						Vector3 lvel = buffer[Mathf.Max(0,i-1)].pos - buffer[i].pos;
						
						//Apply new updates
						rigidbody.position = Vector3.Lerp(rigidbody.position, Vector3.Lerp(buffer[i].pos, buffer[Mathf.Max(0,i-1)].pos, t2), this.smoothExtrapAmount*Time.deltaTime);
						rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, Quaternion.Slerp(buffer[i].rot, buffer[Mathf.Max(0,i-1)].rot, t2), this.smoothExtrapAmount*Time.deltaTime);
						
						// Clears physics motion so the rigidbody doesn't drift away from the
						// network-driven pose.
						if (!rigidbody.isKinematic)
						{
							rigidbody.velocity = Vector3.zero;
							rigidbody.angularVelocity = Vector3.zero;
						}
						
						// Only the newest qualifying pair is used each step.
						break;
					}
				}
			}
		}
	}
}
