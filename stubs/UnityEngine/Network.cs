// The engine's plain stand-in (not Unity's code): legacy networking as in-process state; Host plays the remote peers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
    public enum RPCMode { Server, All, AllBuffered }
    public enum NetworkConnectionError { NoError, ConnectionFailed, EmptyConnectTarget }

    public struct NetworkPlayer
    {
        internal int id;
        internal string address;
        public string ipAddress { get { return address; } }
        public override string ToString() { return id.ToString(); }
    }

    public struct NetworkMessageInfo { }

    public static class Network
    {
        internal static readonly List<NetworkPlayer> peers = new List<NetworkPlayer>();
        internal static readonly Dictionary<int, int> pings = new Dictionary<int, int>();
        internal static string connectingTo;
        internal static int playerId;

        public static NetworkPeerType peerType { get; internal set; }
        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { return peerType == NetworkPeerType.Client; } }

        static readonly Lazy<string> localAddress = new Lazy<string>(() =>
        {
            IPAddress ip = null;
            try { ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork); }
            catch (SocketException) { }
            return (ip ?? IPAddress.Loopback).ToString();
        });

        /// <summary>This player, with this machine's address (looked up once).</summary>
        public static NetworkPlayer player { get { return new NetworkPlayer { id = playerId, address = localAddress.Value }; } }

        public static NetworkPlayer[] connections { get { return peers.ToArray(); } }

        public static int GetLastPing(NetworkPlayer p) { return pings.TryGetValue(p.id, out int ping) ? ping : 0; }

        /// <summary>
        /// connections, listenPort and useNat are ignored and no socket is opened, unlike Unity,
        /// which listens on that port for up to that many clients.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            peerType = NetworkPeerType.Server;
            playerId = 0;
            Host.SendAll("OnServerInitialized");
            return NetworkConnectionError.NoError;
        }

        /// <summary>Waits for the host to answer, as the server at that address would; no host is refused at once.</summary>
        public static NetworkConnectionError Connect(string ip, int remotePort)
        {
            if (string.IsNullOrEmpty(ip)) return NetworkConnectionError.EmptyConnectTarget;
            peerType = NetworkPeerType.Connecting;
            connectingTo = ip + ":" + remotePort;
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            if (peerType == NetworkPeerType.Disconnected) return;
            bool wasConnected = peerType != NetworkPeerType.Connecting;
            if (wasConnected) Host.SendAll("OnDisconnectedFromServer");
            peerType = NetworkPeerType.Disconnected;
            peers.Clear();
            connectingTo = null;
        }

        /// <summary>Spawns the prefab here, owned by this player.</summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            // group is ignored and the copy is made only here, unlike Unity, where
            // Network.Instantiate also spawns it on every connected peer.
            return Object.Instantiate(prefab, position, rotation);
        }
    }

    public class NetworkView : Behaviour
    {
        /// <summary>
        /// isMine can be set here and starts true; Unity's is read-only and follows who owns the
        /// view.
        /// </summary>
        public bool isMine { get; set; } = true;

        /// <summary>Runs the named [RPC] method here when the mode takes in this peer; remote peers are not here.</summary>
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
            if (here) Host.Send(gameObject, name, args);
        }
    }

    public class BitStream
    {
        readonly Queue<object> values = new Queue<object>();
        public bool isWriting { get; internal set; }

        public void Serialize(ref Vector3 value)
        {
            if (isWriting) values.Enqueue(value);
            else value = (Vector3)values.Dequeue();
        }

        public void Serialize(ref Quaternion value)
        {
            if (isWriting) values.Enqueue(value);
            else value = (Quaternion)values.Dequeue();
        }
    }
}
