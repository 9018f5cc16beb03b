// Stand-in for the network level-loading script of Unity's networking examples: the maps' SpawningScript holds it.
using UnityEngine;

public class LoadNetworkLevel : MonoBehaviour
{
    // Joining a game room pauses Photon's message queue and sending on group 0 until the level is loaded; this
    // script sits in the loaded level, so it lets both run again, as the example's loader does.
    void Awake()
    {
        PhotonNetwork.isMessageQueueRunning = true;
        PhotonNetwork.SetSendingEnabled(0, true);
    }
}
