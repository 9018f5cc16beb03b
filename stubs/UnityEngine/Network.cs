// Stand-in for Unity's legacy networking types (UnityEngine): HostData, MasterServer and the
// NetworkConnectionError / ConnectionTesterStatus enums. There is no network: the "master server" is
// this process, so the host list holds only the hosts this process registered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        InternalDirectConnectFailed = -5, EmptyConnectTarget = -4, IncorrectParameters = -3,
        CreateSocketOrThreadFailure = -2, AlreadyConnectedToAnotherServer = -1, NoError = 0,
        ConnectionFailed = 15, AlreadyConnectedToServer = 16, TooManyConnectedPlayers = 18,
        RSAPublicKeyMismatch = 21, ConnectionBanned = 22, InvalidPassword = 23,
        NATTargetNotConnected = 69, NATTargetConnectionLost = 71, NATPunchthroughFailed = 73
    }

    public enum ConnectionTesterStatus
    {
        Error = -2, Undetermined = -1, PrivateIPNoNATPunchthrough = 0, PrivateIPHasNATPunchThrough = 1,
        PublicIPIsConnectable = 2, PublicIPPortBlocked = 3, PublicIPNoServerStarted = 4,
        LimitedNATPunchthroughPortRestricted = 5, LimitedNATPunchthroughSymmetric = 6,
        NATpunchthroughFullCone = 7, NATpunchthroughAddressRestrictedCone = 8
    }

    public sealed class HostData
    {
        public string gameType = "";
        public string gameName = "";
        public int connectedPlayers;
        public int playerLimit;
        public string comment = "";
        public string guid = "";
    }

    public static class MasterServer
    {
        static readonly List<HostData> registered = new List<HostData>();
        static HostData[] received = new HostData[0];

        /// <summary>Registers this process as a host of gameTypeName (replacing its earlier registration).</summary>
        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            registered.Clear();
            registered.Add(new HostData { gameType = gameTypeName, gameName = gameName, comment = comment ?? "", connectedPlayers = 1, guid = Guid.NewGuid().ToString("N") });
        }

        public static void UnregisterHost() { registered.Clear(); }

        /// <summary>Fetches the hosts registered under gameTypeName; PollHostList returns them.</summary>
        public static void RequestHostList(string gameTypeName)
        {
            received = registered.FindAll(h => h.gameType == gameTypeName).ToArray();
        }

        public static HostData[] PollHostList() { return (HostData[])received.Clone(); }
        public static void ClearHostList() { received = new HostData[0]; }
    }
}
