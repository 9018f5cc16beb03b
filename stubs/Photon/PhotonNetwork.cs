// Stand-in for PUN 1.x's PhotonNetwork (with PhotonTargets, PeerState, ConnectionState): one client over an
// in-process loopback "cloud". Operations answer a frame later through a hidden DontDestroyOnLoad object
// (PhotonMono) whose Update dispatches the queued answers, as PUN's PhotonHandler does; callbacks are sent to
// every GameObject holding a script, as PUN does. RPCs reach this client only; nobody else exists unless the
// host adds remote players (PhotonLoopback).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Hosting;

/// <summary>
/// Connection and room operations check the peer state, move it to an in-between state and queue
/// the rest of their work with Later. Dispatch, run from PhotonHandler.Update, runs each queued
/// step once its frame has come, so a connect passes Connecting, Connected and JoinedLobby on
/// successive frames before each callback reaches scripts. Enter sets the current room and gives
/// the local player the room's next actor number, while LeftRoomCleanup and Reset clear the room
/// and set the ID back to -1. Unlike PUN, no server is contacted, and RPCs, instantiation and
/// serialization reach only this client and the remote copies PhotonLoopback sets up.
/// </summary>
public enum PhotonTargets { All = 0, Others = 1, MasterClient = 2, AllBuffered = 3, OthersBuffered = 4 }

public enum PeerState
{
    Uninitialized, PeerCreated, Connecting, Connected, JoinedLobby, ConnectingToGameserver, Joining, Joined,
    Leaving, DisconnectingFromGameserver, Disconnecting, Disconnected
}

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

public static class PhotonNetwork
{
    internal const int MAX_VIEW_IDS = 1000;

    static PeerState state = PeerState.PeerCreated;
    static readonly PhotonPlayer local = new PhotonPlayer(true, -1, "");
    static Room current;
    static int lastViewSubId;
    static double nextSerialize;
    static PhotonHandler handler;

    /// <summary>The rooms of the loopback cloud (made here or added by the host).</summary>
    internal static readonly List<Room> rooms = new List<Room>();
    /// <summary>Awake PhotonViews.</summary>
    internal static readonly List<PhotonView> views = new List<PhotonView>();
    internal static readonly List<KeyValuePair<GameObject, int>> instantiated = new List<KeyValuePair<GameObject, int>>();
    static readonly HashSet<int> blockedSendGroups = new HashSet<int>();
    static readonly HashSet<int> blockedReceiveGroups = new HashSet<int>();

    class Pending { public int due; public Action run; }
    static readonly List<Pending> queue = new List<Pending>();

    public static PeerState connectionStateDetailed { get { return state; } }
    public static ConnectionState connectionState
    {
        get
        {
            switch (state)
            {
                case PeerState.Uninitialized: case PeerState.PeerCreated: case PeerState.Disconnected: return ConnectionState.Disconnected;
                case PeerState.Connecting: return ConnectionState.Connecting;
                case PeerState.Disconnecting: return ConnectionState.Disconnecting;
                default: return ConnectionState.Connected;
            }
        }
    }
    static bool connected { get { return connectionState == ConnectionState.Connected; } }

    public static PhotonPlayer player { get { return local; } }
    public static PhotonPlayer[] playerList { get { return current == null ? new[] { local } : current.players.ToArray(); } }
    public static Room room { get { return current; } }
    public static bool isMasterClient { get { return current != null && current.masterId == local.ID; } }
    public static PhotonPlayer masterClient { get { return current == null ? null : FindPlayer(current.masterId); } }
    public static string playerName { get { return local.name; } set { local.name = value; } }
    /// <summary>"Server" time in seconds: the host's fixed-step clock, not scaled by Time.timeScale.</summary>
    public static double time { get { return Time.realtimeSinceStartup; } }
    /// <summary>
    /// This stub only stores sendRate and never reads it; in PUN it sets how many times per second
    /// outgoing messages are sent.
    /// </summary>
    public static int sendRate { get; set; } = 20;
    public static int sendRateOnSerialize { get; set; } = 10;
    /// <summary>While false, queued answers and events (callbacks, state changes) wait, as in PUN.</summary>
    public static bool isMessageQueueRunning { get; set; } = true;

    // ---------- connection ----------
    public static void ConnectUsingSettings(string gameVersion)
    {
        if (connectionState != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return;
        }
        // The gameVersion argument is ignored and no server settings are read; PUN connects with
        // its PhotonServerSettings and keeps clients of different game versions apart.
        state = PeerState.Connecting;
        Later(() =>
        {
            state = PeerState.Connected;
            Broadcast("OnConnectedToPhoton");
            Later(() => { state = PeerState.JoinedLobby; Broadcast("OnJoinedLobby"); });
        });
    }

    public static void Disconnect()
    {
        if (connectionState == ConnectionState.Disconnected) return;
        queue.Clear();
        state = PeerState.Disconnecting;
        Later(() =>
        {
            bool wasInRoom = current != null;
            if (wasInRoom) LeftRoomCleanup();
            state = PeerState.Disconnected;
            if (wasInRoom) Broadcast("OnLeftRoom");
            Broadcast("OnDisconnectedFromPhoton");
        });
    }

    // ---------- rooms ----------
    public static RoomInfo[] GetRoomList()
    {
        if (!connected) return new RoomInfo[0];
        // Each call builds new snapshots from the shared rooms list, so player counts are current
        // at the moment of the call; PUN instead returns the list the lobby last received from the
        // server.
        return rooms.Where(r => r.visible).Select(r => new RoomInfo(r)).ToArray();
    }

    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
    {
        CreateRoom(roomName, isVisible, isOpen, maxPlayers, null, null);
    }

    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        if (!InLobby("CreateRoom")) return;
        string name = string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName;
        Later(() =>
        {
            if (state != PeerState.JoinedLobby || FindRoom(name) != null) { Broadcast("OnPhotonCreateRoomFailed"); return; }
            Room r = new Room(name, isVisible, isOpen, maxPlayers, customRoomProperties, propsToListInLobby);
            rooms.Add(r);
            state = PeerState.ConnectingToGameserver;
            Later(() =>
            {
                Enter(r);
                Broadcast("OnCreatedRoom");
                Broadcast("OnJoinedRoom");
            });
        });
    }

    public static void JoinRoom(string roomName)
    {
        if (!InLobby("JoinRoom")) return;
        Later(() =>
        {
            Room r = FindRoom(roomName);
            if (state != PeerState.JoinedLobby || r == null || !r.open || r.Full) { Broadcast("OnPhotonJoinRoomFailed"); return; }
            state = PeerState.ConnectingToGameserver;
            Later(() =>
            {
                if (!rooms.Contains(r) || !r.open || r.Full) { state = PeerState.JoinedLobby; Broadcast("OnPhotonJoinRoomFailed"); return; }
                Enter(r);
                Broadcast("OnJoinedRoom");
            });
        });
    }

    public static void LeaveRoom()
    {
        if (current == null)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state);
            return;
        }
        if (state == PeerState.Leaving) return;
        state = PeerState.Leaving;
        Later(() =>
        {
            LeftRoomCleanup();
            state = PeerState.DisconnectingFromGameserver;
            Broadcast("OnLeftRoom");
            Later(() => { state = PeerState.JoinedLobby; Broadcast("OnJoinedLobby"); });
        });
    }

    static bool InLobby(string operation)
    {
        if (state == PeerState.JoinedLobby) return true;
        Debug.LogError("PhotonNetwork." + operation + "() failed. Client is not in the lobby (connectionStateDetailed: " + state + "). Wait for OnJoinedLobby.");
        return false;
    }

    internal static Room FindRoom(string name) { return rooms.FirstOrDefault(r => r.name == name); }

    static void Enter(Room r)
    {
        local.ChangeID(r.nextActorId++);
        r.players.Add(local);
        if (FindPlayerIn(r, r.masterId) == null) r.masterId = local.ID;
        current = r;
        lastViewSubId = 0;
        state = PeerState.Joined;
    }

    // What leaving a room clears: the room, groups, buffered RPCs and everything PhotonNetwork.Instantiate made.
    static void LeftRoomCleanup()
    {
        Room r = current;
        r.players.Remove(local);
        if (r.players.Count == 0) rooms.Remove(r);
        else if (r.masterId == local.ID) r.masterId = r.players.Min(p => p.ID);
        current = null;
        local.ChangeID(-1);
        blockedSendGroups.Clear();
        blockedReceiveGroups.Clear();
        foreach (PhotonView v in views) v.buffered.Clear();
        foreach (KeyValuePair<GameObject, int> e in instantiated) if (e.Key != null) UnityEngine.Object.Destroy(e.Key);
        instantiated.Clear();
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (id == local.ID) return local;
        return current == null ? null : FindPlayerIn(current, id);
    }

    static PhotonPlayer FindPlayerIn(Room r, int id) { return r.players.FirstOrDefault(p => p.ID == id); }

    // ---------- views, RPCs, instantiation ----------
    public static PhotonViewID AllocateViewID()
    {
        int offset = local.ID * MAX_VIEW_IDS;
        for (int i = 1; i < MAX_VIEW_IDS; i++)
        {
            int sub = (lastViewSubId + i) % MAX_VIEW_IDS;
            if (sub == 0) continue;
            int id = offset + sub;
            if (views.Any(v => v.viewID == id)) continue;
            lastViewSubId = sub;
            return new PhotonViewID(id);
        }
        throw new InvalidOperationException("AllocateViewID() failed. User " + local.ID + " is out of subIds, as all viewIDs are used.");
    }

    /// <summary>
    /// Unlike PUN, no instantiation event is sent or buffered for other clients, so the new object
    /// exists on this client only.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        if (current == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + state);
            return null;
        }
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        Component[] pvs = prefab.GetComponentsInChildren(typeof(PhotonView), true);
        if (pvs.Length == 0)
        {
            Debug.LogError("Failed to Instantiate prefab:" + prefabName + ". Prefab must have a PhotonView component.");
            return null;
        }
        // As PUN: the ids are set on the prefab while it is cloned, so the clone's Awake already sees them.
        int[] savedIds = new int[pvs.Length], savedGroups = new int[pvs.Length];
        for (int i = 0; i < pvs.Length; i++)
        {
            PhotonView pv = (PhotonView)pvs[i];
            savedIds[i] = pv.viewID; savedGroups[i] = pv.group;
            pv.viewID = AllocateViewID();
            pv.group = group;
        }
        GameObject go;
        try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
        finally
        {
            for (int i = 0; i < pvs.Length; i++) { ((PhotonView)pvs[i]).viewID = savedIds[i]; ((PhotonView)pvs[i]).group = savedGroups[i]; }
        }
        instantiated.Add(new KeyValuePair<GameObject, int>(go, local.ID));
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) return;
        foreach (PhotonView v in targetGo.GetComponentsInChildren(typeof(PhotonView), true)) v.buffered.Clear();
        instantiated.RemoveAll(e => ReferenceEquals(e.Key, targetGo));
        UnityEngine.Object.Destroy(targetGo);
    }

    public static void DestroyPlayerObjects(PhotonPlayer targetPlayer)
    {
        if (targetPlayer == null) { Debug.LogError("DestroyPlayerObjects() failed, cause parameter 'targetPlayer' was null."); return; }
        if (!targetPlayer.isLocal && !isMasterClient) { Debug.LogError("Couldn't destroy objects for player \"" + targetPlayer + "\" as we are not the masterclient."); return; }
        DestroyObjectsOf(targetPlayer.ID);
    }

    internal static void DestroyObjectsOf(int actorId)
    {
        foreach (KeyValuePair<GameObject, int> e in instantiated.Where(e => e.Value == actorId).ToArray())
        {
            if (e.Key != null) Destroy(e.Key);
            instantiated.Remove(e);
        }
    }

    public static void RemoveRPCs(PhotonView targetPhotonView)
    {
        if (!Usable() || targetPhotonView == null) return;
        targetPhotonView.buffered.Clear();
    }

    public static void RemoveRPCs(PhotonPlayer targetPlayer)
    {
        if (!Usable() || targetPlayer == null) return;
        if (!targetPlayer.isLocal && !isMasterClient) { Debug.LogError("Error; Only the MasterClient can call RemoveRPCs for other players."); return; }
        RemoveRPCsOf(targetPlayer);
    }

    internal static void RemoveRPCsOf(PhotonPlayer sender)
    {
        foreach (PhotonView v in views) v.buffered.RemoveAll(b => b.sender.Equals(sender));
    }

    /// <summary>Blocks (false) or allows sending views' RPCs and serialization of a group to others.</summary>
    public static void SetSendingEnabled(int group, bool enabled)
    {
        if (enabled) blockedSendGroups.Remove(group); else blockedSendGroups.Add(group);
    }

    /// <summary>Blocks (false) or allows what remote copies (PhotonLoopback.RemoteCopy) of a group receive from their views.</summary>
    public static void SetReceivingEnabled(int group, bool enabled)
    {
        if (enabled) blockedReceiveGroups.Remove(group); else blockedReceiveGroups.Add(group);
    }

    static bool Usable()
    {
        if (connected) return true;
        Debug.LogError("Cannot send messages when not connected; Either connect to Photon OR use offline mode!");
        return false;
    }

    internal static void RPC(PhotonView view, string methodName, PhotonTargets target, PhotonPlayer targetPlayer, object[] parameters)
    {
        if (!Usable()) return;
        if (current == null) { Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped."); return; }
        if (view.viewID < 1) Debug.LogError("Illegal view ID:" + view.viewID + " method: " + methodName + " GO:" + view.gameObject.name);
        bool here;
        if (targetPlayer != null) here = targetPlayer.isLocal;
        else
        {
            // A blocked sending group keeps the RPC from leaving this client (so it isn't buffered); it still runs
            // here: the game blocks group 0 on joining a game room and never unblocks it on the way in.
            if ((target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered) && !blockedSendGroups.Contains(view.group))
                view.buffered.Add(new PhotonView.BufferedRpc { method = methodName, args = (object[])parameters.Clone(), sender = local });
            here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.MasterClient && isMasterClient;
        }
        if (here) ExecuteRpc(view, methodName, parameters, local);
        // PhotonLoopback.RemoteCopy: a view and its copy are one view on two clients (the view on the copy's owner's,
        // the copy on this one); an RPC on either also runs on the other when it would reach that client.
        PhotonView twin = view.remoteCopy != null ? view.remoteCopy : view.copyOf;
        if (twin == null) return;
        PhotonPlayer there = twin == view.remoteCopy ? local : view.owner, from = twin == view.remoteCopy ? twin.owner : local;
        if (targetPlayer != null ? targetPlayer.Equals(there) : target != PhotonTargets.MasterClient || current.masterId == there.ID)
            ExecuteRpc(twin, methodName, parameters, from);
    }

    // Runs the [RPC] methods of that name on every script of the view's GameObject whose parameters fit the
    // arguments, with a PhotonMessageInfo appended when the method takes one last.
    static void ExecuteRpc(PhotonView view, string methodName, object[] args, PhotonPlayer sender)
    {
        if (view == null) return;
        PhotonMessageInfo info = new PhotonMessageInfo(sender, time);
        bool named = false;
        int receivers = 0;
        foreach (UnityEngine.MonoBehaviour mb in view.GetComponents(typeof(UnityEngine.MonoBehaviour)))
        {
            foreach (MethodInfo m in Host.Find(mb.GetType(), methodName))
            {
                if (!Attribute.IsDefined(m, typeof(UnityEngine.RPC), true)) continue;
                named = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] call;
                if (ps.Length == args.Length && Fits(ps, args)) call = (object[])args.Clone();
                else if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo) && Fits(ps, args))
                {
                    call = new object[args.Length + 1];
                    args.CopyTo(call, 0);
                    call[args.Length] = info;
                }
                else continue;
                if (mb == null) break;
                receivers++;
                Host.Call(mb, m, call);
            }
        }
        string argText = string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name));
        if (!named)
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + argText);
        else if (receivers == 0)
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + argText);
    }

    static bool Fits(ParameterInfo[] ps, object[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            Type t = ps[i].ParameterType;
            if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i])) return false;
        }
        return true;
    }

    /// <summary>A fresh cloud and client (PhotonLoopback.Reset): not connected, no rooms, nothing queued.</summary>
    internal static void Reset()
    {
        state = PeerState.PeerCreated;
        current = null;
        local.ChangeID(-1);
        rooms.Clear();
        queue.Clear();
        instantiated.Clear();
        blockedSendGroups.Clear();
        blockedReceiveGroups.Clear();
        isMessageQueueRunning = true;
    }

    // ---------- the handler's part ----------
    static void EnsureHandler()
    {
        if (handler != null) return;
        GameObject go = new GameObject("PhotonMono");
        go.hideFlags = HideFlags.HideInHierarchy;
        handler = (PhotonHandler)go.AddComponent(typeof(PhotonHandler));
        UnityEngine.Object.DontDestroyOnLoad(go);
    }

    /// <summary>Queues an answer or event for the next frame (or after the ones already queued).</summary>
    internal static void Later(Action run)
    {
        EnsureHandler();
        int due = Host.FrameCount + 1;
        if (queue.Count > 0) due = Math.Max(due, queue[queue.Count - 1].due);
        queue.Add(new Pending { due = due, run = run });
    }

    internal static void Dispatch()
    {
        while (queue.Count > 0 && isMessageQueueRunning && queue[0].due <= Host.FrameCount)
        {
            Pending p = queue[0];
            queue.RemoveAt(0);
            p.run();
        }
    }

    /// <summary>Sends a callback to every GameObject holding a script, as PUN's SendMonoMessage does.</summary>
    internal static void Broadcast(string methodName, params object[] args)
    {
        HashSet<GameObject> seen = new HashSet<GameObject>();
        foreach (UnityEngine.MonoBehaviour mb in (UnityEngine.MonoBehaviour[])UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
        {
            GameObject go = mb.gameObject;
            if (go == null || !seen.Add(go)) continue;
            if (args.Length == 1) go.SendMessage(methodName, args[0], SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
        }
    }

    // As PUN: views this client owns call OnPhotonSerializeView at sendRateOnSerialize, and only while someone
    // else is in the room to receive it. The written values stay on the view (PhotonLoopback.LastSerialized).
    internal static void RunViewUpdate()
    {
        if (current == null || current.players.Count <= 1) return;
        if (time + 1e-6 < nextSerialize) return;
        nextSerialize = time + 1.0 / Math.Max(1, sendRateOnSerialize);
        foreach (PhotonView v in views.ToArray())
        {
            if (v == null || v.synchronization == ViewSynchronization.Off || !v.isMine) continue;
            if (!v.gameObject.activeInHierarchy || blockedSendGroups.Contains(v.group)) continue;
            PhotonStream stream = new PhotonStream(true, null);
            if (!Serialize(v.observed, stream, local)) continue;
            v.lastSerialized = stream.ToArray();
            // The copy's client (PhotonLoopback.RemoteCopy) reads it through the copy's observed component.
            PhotonView copy = v.remoteCopy;
            if (copy != null && !blockedReceiveGroups.Contains(copy.group)) Serialize(copy.observed, new PhotonStream(false, v.lastSerialized), copy.owner);
        }
    }

    // The observed script's OnPhotonSerializeView; an observed Rigidbody writes or takes its velocity and angular
    // velocity, as PUN does. False when the observed component serializes nothing.
    static bool Serialize(Component observed, PhotonStream stream, PhotonPlayer sender)
    {
        Rigidbody body = observed as Rigidbody;
        if (body != null)
        {
            if (stream.isWriting) { stream.SendNext(body.velocity); stream.SendNext(body.angularVelocity); }
            else { body.velocity = (Vector3)stream.ReceiveNext(); body.angularVelocity = (Vector3)stream.ReceiveNext(); }
            return true;
        }
        UnityEngine.MonoBehaviour mb = observed as UnityEngine.MonoBehaviour;
        MethodInfo m = mb == null ? null : SerializeMethod(mb.GetType());
        if (m == null) return false;
        PhotonMessageInfo info = new PhotonMessageInfo(sender, time);
        Host.Call(mb, m, m.GetParameters().Length == 2 ? new object[] { stream, info } : new object[] { stream });
        return true;
    }

    static MethodInfo SerializeMethod(Type type)
    {
        MethodInfo[] ms = Host.Find(type, "OnPhotonSerializeView");
        foreach (MethodInfo m in ms)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 2 && ps[0].ParameterType == typeof(PhotonStream) && ps[1].ParameterType == typeof(PhotonMessageInfo)) return m;
        }
        foreach (MethodInfo m in ms)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && ps[0].ParameterType == typeof(PhotonStream)) return m;
        }
        return null;
    }
}

/// <summary>PUN's PhotonHandler: dispatches the loopback's queued answers and runs view serialization each frame.</summary>
sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.Dispatch();
        PhotonNetwork.RunViewUpdate();
    }
}
