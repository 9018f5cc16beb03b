// Stand-in for the NetworkRigidbody script of Unity's networking examples, as a Photon view observer: the
// owner writes its rigidbody's state (position, rotation, velocity, angular velocity) and the other copies
// take it on.
using UnityEngine;

public class NetworkRigidbody : MonoBehaviour
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        Rigidbody body = (Rigidbody)GetComponent(typeof(Rigidbody));
        if (stream.isWriting)
        {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(body != null ? body.velocity : Vector3.zero);
            stream.SendNext(body != null ? body.angularVelocity : Vector3.zero);
        }
        else
        {
            transform.position = (Vector3)stream.ReceiveNext();
            transform.rotation = (Quaternion)stream.ReceiveNext();
            Vector3 velocity = (Vector3)stream.ReceiveNext();
            Vector3 angularVelocity = (Vector3)stream.ReceiveNext();
            if (body != null)
            {
                body.velocity = velocity;
                body.angularVelocity = angularVelocity;
            }
        }
    }
}
