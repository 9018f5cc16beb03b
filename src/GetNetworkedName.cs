/*
 * Spreads the owning player's username as this object's name. The owner sets it locally and sends
 * returnname to all. Other clients wait two frames, then send secgetname every three seconds until
 * the name stops being a default. A master client asks the owner; every other client asks the
 * master client.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GetNetworkedName : Photon.MonoBehaviour
{
    public AuthGameObject authobj;
    public HeadlesssDedServer headless;
    public MasterServerScript mserver;

    public virtual IEnumerator Start()
    {
        if (photonView.isMine)
        {
            returnname(AuthGameObject.username);
            gameObject.GetComponent<PhotonView>().RPC("returnname", PhotonTargets.All, AuthGameObject.username);
        }
        else
        {
            yield return null;
            yield return null;
            while (gameObject.name == "PlayerName" || gameObject.name == "PlayerName (Idle)")
            {
                if (PhotonNetwork.isMasterClient)
                {
                    gameObject.GetComponent<PhotonView>().RPC("secgetname", photonView.owner);
                }
                else
                {
                    gameObject.GetComponent<PhotonView>().RPC("secgetname", PhotonTargets.MasterClient);
                }
                yield return new WaitForSeconds(3f);
            }
        }
    }

    [RPC]
    public virtual void returnname(string u)
    {
        gameObject.name = u;
    }

    [RPC]
    public virtual void secgetname(PhotonMessageInfo info)
    {
        // Answers only the sender with this copy's current name, which may still be a default; the
        // asker then keeps polling.
        gameObject.GetComponent<PhotonView>().RPC("returnname", info.sender, gameObject.name);
    }
}
