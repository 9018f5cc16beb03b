// Stand-in for the Photon cloud and other clients (host-only; not PUN API): the Player and tests use these
// hooks to list other players' rooms, have remote players join or leave the current room, give scene
// PhotonViews their ids (the editor's part), read what was sent and show another client's copy of an object.
// PhotonNetwork.Instantiate loads prefabs through Resources.Load (UnityEngine.Hosting.HostResources.Register).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

public static class PhotonLoopback
{
    /// <summary>Lists a room of other players in the lobby; every custom property is listed. The first player is its master client.</summary>
    public static void AddRoom(string name, int maxPlayers, Hashtable customProperties, params string[] playerNames)
    {
        if (PhotonNetwork.FindRoom(name) != null) throw new ArgumentException("A room named " + name + " exists already.");
        string[] listed = customProperties == null ? new string[0] : customProperties.Keys.OfType<string>().ToArray();
        Room r = new Room(name, true, true, maxPlayers, customProperties, listed);
        foreach (string n in playerNames) r.players.Add(new PhotonPlayer(false, r.nextActorId++, n));
        if (r.players.Count > 0) r.masterId = r.players[0].ID;
        PhotonNetwork.rooms.Add(r);
    }

    /// <summary>A remote player joins the current room next frame (OnPhotonPlayerConnected).</summary>
    public static PhotonPlayer PlayerJoins(string name)
    {
        Room r = PhotonNetwork.room;
        if (r == null) throw new InvalidOperationException("Not in a room.");
        PhotonPlayer p = new PhotonPlayer(false, r.nextActorId++, name);
        PhotonNetwork.Later(() =>
        {
            if (PhotonNetwork.room != r) return;
            r.players.Add(p);
            PhotonNetwork.Broadcast("OnPhotonPlayerConnected", p);
        });
        return p;
    }

    /// <summary>A remote player leaves the current room next frame (OnPhotonPlayerDisconnected; OnMasterClientSwitched if it was the master).</summary>
    public static void PlayerLeaves(PhotonPlayer player)
    {
        Room r = PhotonNetwork.room;
        if (r == null) throw new InvalidOperationException("Not in a room.");
        if (player == null || player.isLocal) throw new ArgumentException("Only a remote player can leave this way.");
        PhotonNetwork.Later(() =>
        {
            if (PhotonNetwork.room != r || !r.players.Contains(player)) return;
            PhotonNetwork.Broadcast("OnPhotonPlayerDisconnected", player);
            PhotonNetwork.DestroyObjectsOf(player.ID);
            PhotonNetwork.RemoveRPCsOf(player);
            r.players.Remove(player);
            if (r.masterId != player.ID) return;
            r.masterId = r.players.Min(x => x.ID);
            PhotonNetwork.Broadcast("OnMasterClientSwitched", PhotonNetwork.FindPlayer(r.masterId));
        });
    }

    /// <summary>Gives every scene PhotonView still at viewID 0 a free scene id (1..999), as the editor does.</summary>
    public static void AssignSceneViewIDs()
    {
        List<PhotonView> all = new List<PhotonView>();
        foreach (GameObject go in Host.SceneObjects()) all.AddRange(go.GetComponents(typeof(PhotonView)).Cast<PhotonView>());
        HashSet<int> used = new HashSet<int>(all.Select(v => v.viewID));
        int next = 1;
        foreach (PhotonView v in all)
        {
            if (v.viewID != 0) continue;
            while (used.Contains(next)) next++;
            if (next >= PhotonNetwork.MAX_VIEW_IDS) throw new InvalidOperationException("Out of scene view ids.");
            v.viewID = next;
            used.Add(next);
        }
    }

    /// <summary>A second client's object as this client shows it: prefab cloned at owned's place with owned's view ids given to
    /// owner (so not this client's), destroyed when owner leaves. Owned plays that object on owner's client: each time a view of
    /// owned serializes, the copy's matching view (in tree order) reads what it wrote, and their RPCs reach each other.</summary>
    public static GameObject RemoteCopy(GameObject owned, GameObject prefab, PhotonPlayer owner)
    {
        Component[] from = owned.GetComponentsInChildren(typeof(PhotonView), true), pvs = prefab.GetComponentsInChildren(typeof(PhotonView), true);
        int[] saved = pvs.Select(v => ((PhotonView)v).viewID).ToArray();
        for (int i = 0; i < pvs.Length; i++) ((PhotonView)pvs[i]).viewID = owner.ID * PhotonNetwork.MAX_VIEW_IDS + ((PhotonView)from[i]).viewID % PhotonNetwork.MAX_VIEW_IDS;
        GameObject copy;
        try { copy = (GameObject)UnityEngine.Object.Instantiate(prefab, owned.transform.position, owned.transform.rotation); }
        finally { for (int i = 0; i < pvs.Length; i++) ((PhotonView)pvs[i]).viewID = saved[i]; }
        Component[] copies = copy.GetComponentsInChildren(typeof(PhotonView), true);
        for (int i = 0; i < copies.Length; i++)
        {
            ((PhotonView)from[i]).remoteCopy = (PhotonView)copies[i];
            ((PhotonView)copies[i]).copyOf = (PhotonView)from[i];
        }
        PhotonNetwork.instantiated.Add(new KeyValuePair<GameObject, int>(copy, owner.ID));
        return copy;
    }

    /// <summary>The values the view's observed script wrote at its last OnPhotonSerializeView (null if none yet).</summary>
    public static object[] LastSerialized(PhotonView view) { return view.lastSerialized; }

    /// <summary>Back to a fresh cloud, as a new run of the game finds it: disconnected, no rooms, nothing queued.</summary>
    public static void Reset() { PhotonNetwork.Reset(); }

    /// <summary>The RPCs buffered on a view (method name and arguments), oldest first.</summary>
    public static KeyValuePair<string, object[]>[] BufferedRPCs(PhotonView view)
    {
        return view.buffered.Select(b => new KeyValuePair<string, object[]>(b.method, b.args)).ToArray();
    }
}
