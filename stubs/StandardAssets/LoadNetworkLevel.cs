// Stand-in for the network level-loading script of Unity's networking examples: the maps' SpawningScript holds it.
using UnityEngine;

public class LoadNetworkLevel : MonoBehaviour
{
    // Joining a game room pauses Photon's message queue until the level is loaded; this script sits in the loaded
    // level, so it lets the queue run again, as PUN asks.
    void Awake() { PhotonNetwork.isMessageQueueRunning = true; }
}
