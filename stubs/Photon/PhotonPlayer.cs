// Stand-in for PUN 1.x's PhotonPlayer, RoomInfo and Room: players and rooms of the in-process loopback "cloud".
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PhotonPlayer
{
    readonly bool local;
    int actorId;
    string nameField;

    internal PhotonPlayer(bool isLocal, int actorId, string name)
    {
        local = isLocal;
        this.actorId = actorId;
        nameField = name ?? "";
    }

    /// <summary>Actor number in the current room; -1 for the local player outside rooms.</summary>
    public int ID { get { return actorId; } }
    public string name { get { return nameField; } set { nameField = value ?? ""; } }
    public bool isLocal { get { return local; } }

    internal void ChangeID(int id) { actorId = id; }

    // As PUN: players are equal when their actor numbers are.
    public override bool Equals(object p) { PhotonPlayer pp = p as PhotonPlayer; return pp != null && pp.actorId == actorId; }
    public override int GetHashCode() { return actorId; }
    public override string ToString() { return string.Format("#{0:00} '{1}'", actorId, nameField); }
}

/// <summary>A room as the lobby lists it: a snapshot holding only the properties listed in the lobby.</summary>
public class RoomInfo
{
    internal string nameField;
    internal int maxPlayersField;
    internal bool open = true, visible = true;
    internal Hashtable properties = new Hashtable();
    int listedCount;

    public string name { get { return nameField; } }
    public int playerCount { get { return CountPlayers(); } }
    public int maxPlayers { get { return maxPlayersField; } }
    public Hashtable customProperties { get { return properties; } }

    internal virtual int CountPlayers() { return listedCount; }
    internal RoomInfo() { }
    internal RoomInfo(Room room)
    {
        nameField = room.nameField;
        maxPlayersField = room.maxPlayersField;
        open = room.open;
        visible = room.visible;
        listedCount = room.players.Count;
        foreach (DictionaryEntry e in room.properties)
            if (room.lobbyProperties.Contains(e.Key as string)) properties[e.Key] = e.Value;
    }
}

/// <summary>A room of the loopback cloud, with its players; PhotonNetwork.room is the one joined.</summary>
public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal string[] lobbyProperties = new string[0];
    internal int masterId;
    internal int nextActorId = 1;

    internal Room(string name, bool isVisible, bool isOpen, int maxPlayers, Hashtable props, string[] listedInLobby)
    {
        nameField = name;
        visible = isVisible;
        open = isOpen;
        maxPlayersField = maxPlayers;
        if (props != null) SetCustomProperties(props);
        if (listedInLobby != null) lobbyProperties = listedInLobby.ToArray();
    }

    internal override int CountPlayers() { return players.Count; }

    /// <summary>Merges string-keyed properties into the room's; a null value removes the key.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        foreach (DictionaryEntry e in propertiesToSet)
        {
            if (!(e.Key is string)) continue;
            if (e.Value == null) properties.Remove(e.Key); else properties[e.Key] = e.Value;
        }
    }

    internal bool Full { get { return maxPlayersField > 0 && players.Count >= maxPlayersField; } }
}
