/*
 * Lets the host toggle bots with the b key and shows the matching prompt at the top center of the
 * screen. The prompt and the toggle work only for the master client or a dedicated connection,
 * only while personjoined is false and only while team2 is non-empty. Each toggle swaps
 * buttonstatus between two strings and sends "botcon" with "off" or "on" to chatobj.
 */
using UnityEngine;

[System.Serializable]
public class DisableBots : Photon.MonoBehaviour
{
    public GUIStyle buttonstyle;
    public GUIStyle boxstyle;
    /// <summary>
    /// This text also serves as the toggle state, because Update compares against the exact string,
    /// so every copy must change together.
    /// </summary>
    private string buttonstatus = "Press [b]\nTo Turn Bots Off";
    public GameObject chatobj;
    public RefreshMasterServer refreshsrc;
    public SpawningScript spwnsrc;
    public PlayerCar_Script playercar;
    public AudioController acon;
    public MasterServerScript mserver;

    public virtual void OnGUI()
    {
        if (!AudioController.hideGUI)
        {
            if (!RefreshMasterServer.personjoined)
            {
                if (PhotonNetwork.isMasterClient || MasterServerScript.connectedToDed)
                {
                    if (SpawningScript.team2 != string.Empty)
                    {
                        GUI.depth = -3;
                        // The group starts 10 pixels above the screen and is 70 high, so the
                        // 88-pixel box is cut off at both top and bottom.
                        GUI.BeginGroup(new Rect((float)((Screen.width / 2) - 108), -10f, 300f, 70f));
                        GUI.Box(new Rect(0f, 0f, 216f, 88f), this.buttonstatus, this.boxstyle);
                        GUI.EndGroup();
                    }
                }
            }
            if (RefreshMasterServer.personjoined)
            {
                if (PhotonNetwork.isMasterClient || MasterServerScript.connectedToDed)
                {
                    // After someone joins, the text resets to the "On" prompt, although the box is
                    // no longer drawn in that state.
                    this.buttonstatus = "Press [b]\nTo Turn Bots On";
                }
            }
        }
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown("b"))
        {
            if (!RefreshMasterServer.personjoined)
            {
                if (PhotonNetwork.isMasterClient || MasterServerScript.connectedToDed)
                {
                    if (SpawningScript.team2 != string.Empty)
                    {
                        // The key is ignored while player control is disabled.
                        if (PlayerCar_Script.controlenabled)
                        {
                            if (this.buttonstatus == "Press [b]\nTo Turn Bots Off")
                            {
                                this.buttonstatus = "Press [b]\nTo Turn Bots On";
                                this.chatobj.SendMessage("botcon", "off");
                            }
                            else
                            {
                                this.buttonstatus = "Press [b]\nTo Turn Bots Off";
                                this.chatobj.SendMessage("botcon", "on");
                            }
                        }
                    }
                }
            }
        }
    }
}
