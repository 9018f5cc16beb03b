/*
 * Tags the object by Photon ownership: TagIfTrue when this client owns its PhotonView, otherwise
 * TagIfFalse.
 */
using System;
using UnityEngine;

[RequireComponent(typeof (PhotonView))]
[Serializable]
public class SetTagBasedOnNV : Photon.MonoBehaviour
{
    public string TagIfTrue;
    public string TagIfFalse;
    public bool clearTagOnLoad;
    public virtual void Awake()
    {
        // Awake runs before Start, so the object stays untagged until Start picks the final tag.
        if (clearTagOnLoad)
        {
            gameObject.tag = "Untagged";
        }
    }

    public virtual void Start()
    {
        if (photonView.isMine)
        {
            gameObject.tag = TagIfTrue;
        }
        else
        {
            gameObject.tag = TagIfFalse;
        }
    }
}
