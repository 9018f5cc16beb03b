/*
 * Synchronizes one float over Photon, picked by sType: local y position, local y rotation or local
 * x rotation. The owner rounds the value to one decimal and sends it; receivers write it back into
 * only that component of the local transform, leaving the other components as they are.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializeOnlyRotValue : Photon.MonoBehaviour
{
    public string sType;
    public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // This stays 0 and is still sent when sType matches none of the three strings.
        float syncVal = (float) 0;
        if (stream.isWriting)
        {
            if (sType == "pos y")
            {
                // Rounds to tenths: 3.14159 times 10 is 31.4159, which rounds to 31, then 3.1.
                syncVal = (Mathf.Round(transform.localPosition.y * 10) / 10);
            }
            if (sType == "rot y")
            {
                syncVal = (Mathf.Round(transform.localRotation.eulerAngles.y * 10) / 10);
            }
            if (sType == "rot x")
            {
                syncVal = (Mathf.Round(transform.localRotation.eulerAngles.x * 10) / 10);
            }
            stream.SendNext(syncVal);
        }
        else
        {
            // Exactly one value is read per call, matching the single SendNext on the writing
            // side.
            syncVal = System.Convert.ToSingle(stream.ReceiveNext());
            if (sType == "pos y")
            {
                Vector3 temp = transform.localPosition;
                temp.y = syncVal;
                transform.localPosition = temp;
            }
            if (sType == "rot y")
            {
                Quaternion rT = transform.localRotation;
                Vector3 rE = rT.eulerAngles;
                rE.y = syncVal;
                rT.eulerAngles = rE;
                transform.localRotation = rT;
            }
            if (sType == "rot x")
            {
                Quaternion rT = transform.localRotation;
                Vector3 rE = rT.eulerAngles;
                rE.x = syncVal;
                rT.eulerAngles = rE;
                transform.localRotation = rT;
            }
        }
    }
}
