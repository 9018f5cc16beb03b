// Stand-in for PUN 1.x's PhotonView, PhotonViewID, Photon.MonoBehaviour, PhotonStream and PhotonMessageInfo.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent(typeof(PhotonView)) as PhotonView; } }
    }
}

public enum ViewSynchronization { Off = 0, ReliableDeltaCompressed = 1, Unreliable = 2 }

public class PhotonView : Photon.MonoBehaviour
{
    [SerializeField] int viewIdField;
    [SerializeField] internal int group;
    public Component observed;
    public ViewSynchronization synchronization;

    internal struct BufferedRpc { public string method; public object[] args; public PhotonPlayer sender; }
    [NonSerialized] internal readonly List<BufferedRpc> buffered = new List<BufferedRpc>();
    [NonSerialized] internal object[] lastSerialized;
    // PhotonLoopback.RemoteCopy: this view's copy as this client shows it, or the view this copy is fed by.
    [NonSerialized] internal PhotonView remoteCopy, copyOf;

    /// <summary>The view's id: owner's actor number * 1000 + a number; 1..999 are scene views. Takes a PhotonViewID too.</summary>
    public int viewID { get { return viewIdField; } set { viewIdField = value; } }
    internal int ownerId { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }

    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); } }
    public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, target, null, parameters ?? new object[0]);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        if (targetPlayer == null) { Debug.LogError("Error; Sending RPC to player null! Aborted \"" + methodName + "\""); return; }
        PhotonNetwork.RPC(this, methodName, PhotonTargets.Others, targetPlayer, parameters ?? new object[0]);
    }

    /// <summary>
    /// Every view joins PhotonNetwork's list on Awake here, even one still at viewID 0, and setting
    /// viewID later lists nothing more. PUN registers a view with the network only once it holds a
    /// nonzero id.
    /// </summary>
    void Awake() { PhotonNetwork.views.Add(this); }
    void OnDestroy() { PhotonNetwork.views.Remove(this); }

    public override string ToString()
    {
        return string.Format("View ({0}){1} on {2}", viewIdField, ownerId == 0 ? " scene" : "", gameObject != null ? gameObject.name : "GO==null");
    }
}

/// <summary>The old PUN view id object: AllocateViewID returns one; PhotonView.viewID takes it.</summary>
public class PhotonViewID
{
    readonly int id;
    internal PhotonViewID(int id) { this.id = id; }

    public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(id / PhotonNetwork.MAX_VIEW_IDS); } }
    public static implicit operator int(PhotonViewID viewId) { return viewId == null ? 0 : viewId.id; }
    public override string ToString() { return "ViewID " + id; }
}

public class PhotonMessageInfo
{
    readonly double time;
    public PhotonPlayer sender;

    internal PhotonMessageInfo(PhotonPlayer sender, double timestamp)
    {
        this.sender = sender;
        time = timestamp;
    }

    public double timestamp { get { return time; } }
}

/// <summary>What OnPhotonSerializeView writes (SendNext) or reads (ReceiveNext), in order.</summary>
public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int currentItem;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public bool isReading { get { return !write; } }

    public void SendNext(object obj)
    {
        if (!write) { Debug.LogError("Error: you cannot write/send to a stream that is being read!"); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write) { Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
        return data[currentItem++];
    }

    internal object[] ToArray() { return data.ToArray(); }

    void SerializeValue<T>(ref T value)
    {
        if (write) data.Add(value);
        else if (currentItem < data.Count) value = (T)data[currentItem++];
    }

    public void Serialize(ref int value) { SerializeValue(ref value); }
    public void Serialize(ref Vector3 value) { SerializeValue(ref value); }
    public void Serialize(ref Quaternion value) { SerializeValue(ref value); }
}
