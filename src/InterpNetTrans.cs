/*
 * Synchronizes a networked object's position and rotation over Photon. The owner writes its
 * position, its rotation and, if syncX is set, one rotation component of syncObj on each
 * serialization tick. Other clients store what they receive in a ten-entry history, newest first.
 * On non-owners, FixedUpdate takes the newest stored state that is older than a playback delay and
 * moves the rigidbody or transform toward a point between that state and the next newer one. Each
 * received packet re-estimates the delay from packet spacing, and Update and FixedUpdate track the
 * time since the last packet to set networkStatus.
 */
using UnityEngine;

[System.Serializable]
public class InterpNetTrans : Photon.MonoBehaviour
{

    private Vector3 p;
    private Quaternion r;
    /// <summary>
    /// History of received states with index 0 the newest; each packet shifts every entry one step
    /// older, so after ten packets the oldest is dropped.
    /// </summary>
    private BState[] buffer = new BState[10];
    /// <summary>
    /// Smoothed number of FixedUpdate steps between packets, kept at least as large as the most
    /// recent count.
    /// </summary>
    public double smoothedPacketTime = 6;
    private int frameCounter = 1;
    private float smoothExtrapAmount = 50;
    /// <summary>
    /// Playback delay in seconds; FixedUpdate only follows states whose local arrival time is older
    /// than Time.time minus this value.
    /// </summary>
    private double smoothedInterpTime = 0.08f;
    private Vector3 smoothedVel;
    private int syncMethod;
    private float syncCounter;
    private double lerpTime;
    private double lerpTimeCounter;
    private double rCounter;
    private double smoothedNetworkTime;
    private double lastNetTime;
    private double smoothedDeltaNetTime;
    private double deltaCounter = 1;
    private bool isRigidbody;
    /// <summary>
    /// Holds one received sample: pos, rot and the sender timestamp ntime, the local position and
    /// rotation at arrival (cpos, crot), and the local arrival time ltime.
    /// </summary>
    [System.Serializable]
    public class BState
    {
        public Vector3 pos;
        public Quaternion rot;
        public float ntime;
        public Vector3 cpos;
        public Quaternion crot;
        public float ltime;

        public BState(Vector3 pos, Quaternion rot, float ntime, Vector3 cpos, Quaternion crot)
        {
            this.pos = pos;
            this.rot = rot;
            this.ntime = ntime;
            this.cpos = cpos;
            this.crot = crot;
            this.ltime = Time.time;
        }
    }
    public Transform syncObj;
    public bool syncX;
    private float syncRot;
    private float timeSinceLastUpdate;
    public string networkStatus = string.Empty;
    int updateInterval = 5;
    float calcFPS = 60f;
    float accum = 0;
    int frames = 0;
    float timeleft;
    public void Start()
    {
        // Seeds the receive clock, so the first packet's gap is measured from startup.
        rCounter = PhotonNetwork.time;
        if (gameObject.GetComponent(typeof(Rigidbody)))
            isRigidbody = true;
    }
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Only syncMethod 0 is handled; with any other value nothing is sent or read.
        if (syncMethod == 0)
        {
            if (stream.isWriting)
            {
                p = isRigidbody ? rigidbody.position : transform.position;
                r = isRigidbody ? rigidbody.rotation : transform.rotation;
                stream.SendNext(p);
                stream.SendNext(r);
                // syncX must match on both ends, because this float is written after position and
                // rotation and must be read back in that same order.
                if (syncX)
                {
                    syncRot = syncObj.localRotation.x;
                    stream.SendNext(syncRot);
                }
            }
            else if (!photonView.isMine)
            {
                //Read it from the stream
                p = (Vector3)stream.ReceiveNext();
                r = (Quaternion)stream.ReceiveNext();

                BState bufferPoint = new BState(p, r, (float)info.timestamp, isRigidbody ? rigidbody.position : transform.position, isRigidbody ? rigidbody.rotation : transform.rotation);
                if (rCounter == 0)
                    rCounter = PhotonNetwork.time;

                // Target delay is the packet gap times 2.5, eased 15% per packet. With packets 0.1
                // s apart the target is 0.25, so a delay of 0.08 becomes 0.08 + 0.15 × 0.17 ≈
                // 0.1055.
                smoothedInterpTime = Mathf.Lerp((float)smoothedInterpTime, (float)((PhotonNetwork.time - rCounter) * 2.5f), 0.15f);
                rCounter = PhotonNetwork.time;
                timeSinceLastUpdate = 0;
                
                // Copies from the end downward so each entry moves one slot older before index 0
                // is overwritten.
                for (int i = buffer.Length - 1; i > 0; i--)
                {
                    buffer[i] = buffer[i - 1];
                }
                
                buffer[0] = bufferPoint;
                if (buffer[1] != null)
                {
                    
                    // Blends 35% toward the step count since the previous packet, and Max keeps
                    // the result at least that count. For example, 6 and 10 give a lerp of 7.4 and
                    // a final value of 10.
                    smoothedPacketTime = Mathf.Max(frameCounter, Mathf.Lerp((float)smoothedPacketTime, frameCounter, 0.35f));
                    lerpTime = (buffer[0].ntime - buffer[1].ntime);
                    lerpTimeCounter = lerpTime;
                    frameCounter = 1;
                }
                
                // This float is read last, matching its third place in the stream as written.
                if (syncX)
                {
                    syncRot = (float)stream.ReceiveNext();
                    Quaternion temp = syncObj.localRotation;
                    temp.x = syncRot;
                    syncObj.localRotation = temp;
                }
            }
        }
    }
    
    public void Update()
    {
        if (!photonView.isMine)
        {
            timeSinceLastUpdate += Time.deltaTime;
            timeleft -= Time.deltaTime;
            // Adds up per-frame rates scaled by timeScale; every updateInterval seconds the sum is
            // divided by the frame count to give calcFPS.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;
            if (timeleft <= 0.0)
            {
                this.calcFPS = accum / frames;
                timeleft = updateInterval;
                accum = 0.0f;
                frames = 0;
            }
        }
    }

    public void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            // Seconds since the last packet: 1 or more reads as buffering, above 0.5 and below 1
            // as delayed, and anything less clears the status.
            if (timeSinceLastUpdate >= 1f)
                networkStatus = "(Buffering Position)";
            else if (timeSinceLastUpdate > 0.5f && timeSinceLastUpdate < 1f)
                networkStatus = "(Delayed)";
            else
                networkStatus = string.Empty;
            frameCounter++;
            
            lerpTimeCounter -= Time.deltaTime;
            //Interpolation
            for (int i = 0; i < buffer.Length; i++)
            {
                if (buffer[i] != null)
                {
                    // Scans from newest to oldest and uses only the first state that arrived
                    // before the delayed playback time; the break ends the scan.
                    if (buffer[i].ltime < (Time.time - smoothedInterpTime))
                    {
                        
                        float t = Mathf.Min(1, (float)(frameCounter / smoothedPacketTime));
                        // x is how far the playback time lies from state i toward the newer state
                        // i-1. With arrivals at 10.0 and 10.1 and playback at 10.05, x is 0.5.
                        // When i is 0, both ends are buffer[0], so the target is that state.
                        float x = (float)(((Time.time - smoothedInterpTime) - buffer[i].ltime) / (buffer[Mathf.Max(0, i - 1)].ltime - buffer[i].ltime));
                        
                        Vector3 dif = (buffer[Mathf.Max(0, i - 1)].pos - buffer[i].pos);
                        if (isRigidbody)
                        {
                            // Moves toward the blended target by smoothExtrapAmount × deltaTime
                            // per step; with 50 and a 0.02 s step that is 1, so the object lands
                            // on the target.
                            rigidbody.position = Vector3.Lerp(rigidbody.position, Vector3.Lerp(buffer[i].pos, buffer[Mathf.Max(0, i - 1)].pos, x), smoothExtrapAmount * Time.deltaTime);
                            rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, Quaternion.Slerp(buffer[i].rot, buffer[Mathf.Max(0, i - 1)].rot, x), smoothExtrapAmount * Time.deltaTime);
                        }
                        else
                        {
                            transform.position = Vector3.Lerp(transform.position, Vector3.Lerp(buffer[i].pos, buffer[Mathf.Max(0, i - 1)].pos, x), smoothExtrapAmount * Time.deltaTime);
                            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Slerp(buffer[i].rot, buffer[Mathf.Max(0, i - 1)].rot, x), smoothExtrapAmount * Time.deltaTime);
                        }

                        // Clears velocities on a non-kinematic body so physics does not carry it
                        // away from the network position between steps.
                        if (isRigidbody && !rigidbody.isKinematic)
                        {
                            rigidbody.velocity = Vector3.zero;
                            rigidbody.angularVelocity = Vector3.zero;
                        }
                        break;
                    }
                }
            }
        }
    }
}
