// Stand-in for the engine's built-in networking (Network, NetworkView, NetworkPlayer, RPCs): real TCP
// on this machine. Calls travel by method name with their int/float/string arguments, one text line
// each; a background thread reads them and the main loop runs them (Engine.Post) on the components of
// the receiving side's NetworkView objects. Callbacks (OnServerInitialized, OnConnectedToServer, ...)
// go to every active object, as the engine sends them.
// One process is one peer, as in the engine; the tests, which want a server and a client in one
// process, give each side its own NetworkPeer (see NetworkPeer.current).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

    public enum NetworkDisconnection { LostConnection, Disconnected }

    public enum NetworkConnectionError { NoError, ConnectionFailed, TooManyConnectedPlayers, CreateSocketOrThreadFailure, NATTargetNotConnected }

    public enum RPCMode { Server }

    /// <summary>Marks a method that other peers may call through NetworkView.RPC.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute { }

    /// <summary>A peer of the session: the server is player 0, clients are numbered from 1 as they join.</summary>
    public struct NetworkPlayer
    {
        internal int index;
        string playerGuid, address;
        int playerPort;

        internal NetworkPlayer(int index, string guid, string ipAddress, int port)
        {
            this.index = index;
            playerGuid = guid;
            address = ipAddress;
            playerPort = port;
        }

        public string guid { get { return playerGuid; } }
        public string ipAddress { get { return address; } }
        public int port { get { return playerPort; } }
        // No NAT facilitator here: the address seen from outside is the local one.
        public string externalIP { get { return address; } }
        public int externalPort { get { return playerPort; } }

        public override string ToString() { return index.ToString(CultureInfo.InvariantCulture); }
    }

    public struct NetworkMessageInfo
    {
        NetworkPlayer from;
        internal NetworkMessageInfo(NetworkPlayer sender) { from = sender; }
        public NetworkPlayer sender { get { return from; } }
    }

    public static class Network
    {
        public static NetworkPeerType peerType { get { return NetworkPeer.current.peerType; } }
        public static NetworkPlayer player { get { return NetworkPeer.current.player; } }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            return NetworkPeer.current.InitializeServer(connections, listenPort);
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            return NetworkPeer.current.Connect(IP, remotePort);
        }

        /// <summary>NAT punch-through needs the engine's facilitator, which is not here: the attempt fails.</summary>
        public static NetworkConnectionError Connect(string GUID)
        {
            NetworkPeer peer = NetworkPeer.current;
            Engine.Post(() => peer.Notify("OnFailedToConnect", NetworkConnectionError.NATTargetNotConnected));
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect() { NetworkPeer.current.Disconnect(); }

        /// <summary>Drops the calls buffered from that player; no call is sent buffered here, so none are kept.</summary>
        public static void RemoveRPCs(NetworkPlayer playerToRemove) { }

        /// <summary>Destroys the objects that player made with Network.Instantiate; nothing is made that way here.</summary>
        public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy) { }
    }

    public sealed class NetworkView : Behaviour
    {
        // The side this view belongs to: the peer that was current when it was made.
        internal NetworkPeer peer = NetworkPeer.current;

        public void RPC(string name, RPCMode mode, params object[] args) { peer.Send(name, mode, null, args); }

        public void RPC(string name, NetworkPlayer target, params object[] args) { peer.Send(name, null, target, args); }
    }

    /// <summary>
    /// Not the engine's: the host's handle on one side of a session. The Network statics act on
    /// NetworkPeer.current (one peer per process by default); a NetworkView belongs to the peer that
    /// was current when it was made and receives only that peer's calls. While a peer delivers a call
    /// or a callback it is the current one, so the code it runs answers through the same side.
    /// </summary>
    public sealed class NetworkPeer
    {
        static readonly List<NetworkPeer> all = new List<NetworkPeer>();
        static NetworkPeer currentPeer = new NetworkPeer();

        public static NetworkPeer current
        {
            get { return currentPeer; }
            set { currentPeer = value; }
        }

        /// <summary>Closes every peer without callbacks and makes a fresh one current (between tests).</summary>
        public static void CloseAll()
        {
            NetworkPeer[] peers;
            lock (all) peers = all.ToArray();
            foreach (NetworkPeer p in peers) p.Close();
            lock (all) all.Clear();
            currentPeer = new NetworkPeer();
        }

        internal NetworkPeerType peerType = NetworkPeerType.Disconnected;
        internal NetworkPlayer player;

        TcpListener listener;
        int maxConnections;
        int nextIndex;
        readonly List<Connection> clients = new List<Connection>();
        Connection server;

        public NetworkPeer()
        {
            lock (all) all.Add(this);
        }

        class Connection
        {
            public TcpClient socket;
            public StreamWriter writer;
            public NetworkPlayer player;
            public volatile bool closed;

            public void Write(params string[] fields)
            {
                string line = string.Join("\t", fields.Select(Escape)) + "\n";
                lock (this)
                {
                    try { writer.Write(line); writer.Flush(); }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { }
                }
            }

            public void Close()
            {
                closed = true;
                socket.Close();
            }
        }

        internal NetworkConnectionError InitializeServer(int connections, int listenPort)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, listenPort);
            try { l.Start(); }
            catch (SocketException e)
            {
                Debug.LogError("Failed to initialize network interface. " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            listener = l;
            maxConnections = connections;
            nextIndex = 1;
            player = new NetworkPlayer(0, NewGuid(), IPAddress.Loopback.ToString(), ((IPEndPoint)l.LocalEndpoint).Port);
            peerType = NetworkPeerType.Server;
            new Thread(() => AcceptLoop(l)) { IsBackground = true, Name = "Network accept" }.Start();
            Engine.Post(() => { if (listener == l) Notify("OnServerInitialized"); });
            return NetworkConnectionError.NoError;
        }

        void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient socket;
                try { socket = l.AcceptTcpClient(); }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                Start(new Connection { socket = socket });
            }
        }

        internal NetworkConnectionError Connect(string ip, int port)
        {
            peerType = NetworkPeerType.Connecting;
            var conn = new Connection { socket = new TcpClient() };
            server = conn;
            // Only this machine is reachable: any other address fails as an unreachable one does.
            bool here = IPAddress.TryParse(ip, out IPAddress address) && IPAddress.IsLoopback(address);
            new Thread(() =>
            {
                try
                {
                    if (!here) throw new SocketException((int)SocketError.HostUnreachable);
                    conn.socket.Connect(address, port);
                    Start(conn);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    Engine.Post(() => Failed(conn, NetworkConnectionError.ConnectionFailed));
                    return;
                }
                conn.Write("HELLO", NewGuid());
            }) { IsBackground = true, Name = "Network connect" }.Start();
            return NetworkConnectionError.NoError;
        }

        void Start(Connection conn)
        {
            NetworkStream stream = conn.socket.GetStream();
            conn.writer = new StreamWriter(stream, new UTF8Encoding(false));
            var reader = new StreamReader(stream, new UTF8Encoding(false));
            new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] fields = line.Split('\t').Select(Unescape).ToArray();
                        Engine.Post(() => { if (!conn.closed) Receive(conn, fields); });
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
                Engine.Post(() => { if (!conn.closed) Lost(conn); });
            }) { IsBackground = true, Name = "Network read" }.Start();
        }

        void Receive(Connection conn, string[] f)
        {
            switch (f[0])
            {
                case "HELLO": // a client joins the server
                    if (listener == null)
                    {
                        conn.Close();
                        return;
                    }
                    if (clients.Count >= maxConnections)
                    {
                        conn.Write("FULL");
                        conn.Close();
                        return;
                    }
                    var remote = (IPEndPoint)conn.socket.Client.RemoteEndPoint;
                    conn.player = new NetworkPlayer(nextIndex++, f[1], remote.Address.ToString(), remote.Port);
                    clients.Add(conn);
                    conn.Write(new[] { "WELCOME" }.Concat(Fields(conn.player)).Concat(Fields(player)).ToArray());
                    Notify("OnPlayerConnected", conn.player);
                    break;
                case "WELCOME": // the server took this client
                    player = ParsePlayer(f, 1);
                    conn.player = ParsePlayer(f, 5);
                    peerType = NetworkPeerType.Client;
                    Notify("OnConnectedToServer");
                    break;
                case "FULL":
                    Failed(conn, NetworkConnectionError.TooManyConnectedPlayers);
                    break;
                case "RPC": // RPC mode(S: the server, P: one player) target sender(4 fields) name args...
                    NetworkPlayer sender = peerType == NetworkPeerType.Server ? conn.player : ParsePlayer(f, 3);
                    object[] args = f.Skip(8).Select(ParseArg).ToArray();
                    string mode = f[1];
                    int target = int.Parse(f[2], CultureInfo.InvariantCulture);
                    if (peerType == NetworkPeerType.Server && mode == "P")
                        foreach (Connection c in clients.ToArray())
                            if (c != conn && c.player.index == target) c.Write(RpcLine(mode, target, sender, f[7], args));
                    if (peerType != NetworkPeerType.Server || mode != "P" || target == 0) Invoke(f[7], args, sender);
                    break;
            }
        }

        void Failed(Connection conn, NetworkConnectionError error)
        {
            if (conn != server) return;
            conn.Close();
            server = null;
            peerType = NetworkPeerType.Disconnected;
            Notify("OnFailedToConnect", error);
        }

        void Lost(Connection conn)
        {
            if (clients.Remove(conn))
            {
                conn.Close();
                Notify("OnPlayerDisconnected", conn.player);
            }
            else if (conn == server)
            {
                if (peerType == NetworkPeerType.Connecting)
                {
                    Failed(conn, NetworkConnectionError.ConnectionFailed);
                    return;
                }
                conn.Close();
                server = null;
                peerType = NetworkPeerType.Disconnected;
                Notify("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
            }
        }

        internal void Disconnect()
        {
            if (peerType == NetworkPeerType.Disconnected) return;
            Close();
            Notify("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
        }

        void Close()
        {
            if (listener != null) listener.Stop();
            listener = null;
            foreach (Connection c in clients) c.Close();
            clients.Clear();
            if (server != null) server.Close();
            server = null;
            peerType = NetworkPeerType.Disconnected;
        }

        /// <summary>Sends a call to the server (mode Server), or to one player when mode is null.</summary>
        internal void Send(string name, RPCMode? mode, NetworkPlayer? target, object[] args)
        {
            bool isServer = peerType == NetworkPeerType.Server;
            bool connected = isServer || peerType == NetworkPeerType.Client;
            bool local = (mode == RPCMode.Server && isServer) || (target.HasValue && target.Value.index == player.index && connected);
            string code = mode == RPCMode.Server ? "S" : "P";
            int to = target.HasValue ? target.Value.index : -1;
            if (!connected)
                Debug.LogError("Can't send RPC function since no connection was started");
            else if (isServer)
            {
                foreach (Connection c in clients.ToArray())
                    if (!mode.HasValue && c.player.index == to)
                        c.Write(RpcLine(code, to, player, name, args));
            }
            else if (!local)
                server.Write(RpcLine(code, to, player, name, args));
            if (local) Invoke(name, args, player);
        }

        /// <summary>Runs the call on every component, of this peer's NetworkView objects, that has a method of that name.</summary>
        void Invoke(string name, object[] args, NetworkPlayer sender)
        {
            bool found = false;
            foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)).Cast<NetworkView>().Where(v => v.peer == this))
                foreach (Component c in view.GetComponents<Component>())
                {
                    MethodInfo m = Engine.FindMethod(c.GetType(), name);
                    if (m == null) continue;
                    found = true;
                    ParameterInfo[] ps = m.GetParameters();
                    bool withInfo = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo);
                    if (ps.Length != args.Length + (withInfo ? 1 : 0))
                    {
                        Debug.LogError("RPC call failed because the function '" + name + "' does not take " + args.Length + " parameters");
                        continue;
                    }
                    object[] pass = ps.Select((p, i) => i < args.Length ? Engine.Convert(args[i], p.ParameterType) : new NetworkMessageInfo(sender)).ToArray();
                    Within(() => m.Invoke(c, pass));
                }
            if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to a NetworkView");
        }

        /// <summary>
        /// Sends one of the engine's network callbacks to every active object, with this peer current;
        /// an object whose NetworkView belongs to another peer in this process is that peer's and is left out.
        /// </summary>
        internal void Notify(string method, params object[] args)
        {
            Within(() =>
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.activeInHierarchy && go.GetComponents<NetworkView>().All(v => v.peer == this))
                        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                            if (!mb.destroyed) Engine.Call(mb, method, args);
            });
        }

        void Within(Action action)
        {
            NetworkPeer before = currentPeer;
            currentPeer = this;
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            finally { currentPeer = before; }
        }

        // ---- the line format: tab-separated fields; arguments are i/f/s + value ----

        static string[] RpcLine(string mode, int target, NetworkPlayer sender, string name, object[] args)
        {
            return new[] { "RPC", mode, target.ToString(CultureInfo.InvariantCulture) }
                .Concat(Fields(sender)).Concat(new[] { name }).Concat(args.Select(FormatArg)).ToArray();
        }

        static string[] Fields(NetworkPlayer p)
        {
            return new[] { p.index.ToString(CultureInfo.InvariantCulture), p.guid, p.ipAddress, p.port.ToString(CultureInfo.InvariantCulture) };
        }

        static NetworkPlayer ParsePlayer(string[] f, int at)
        {
            return new NetworkPlayer(int.Parse(f[at], CultureInfo.InvariantCulture), f[at + 1], f[at + 2], int.Parse(f[at + 3], CultureInfo.InvariantCulture));
        }

        static string FormatArg(object arg)
        {
            switch (arg)
            {
                case int i: return "i" + i.ToString(CultureInfo.InvariantCulture);
                case float x: return "f" + x.ToString("R", CultureInfo.InvariantCulture);
                case string s: return "s" + s;
                default: throw new ArgumentException("RPC argument of type " + (arg == null ? "null" : arg.GetType().Name) + " is not supported");
            }
        }

        static object ParseArg(string field)
        {
            string v = field.Substring(1);
            switch (field[0])
            {
                case 'i': return int.Parse(v, CultureInfo.InvariantCulture);
                case 'f': return float.Parse(v, CultureInfo.InvariantCulture);
                default: return v;
            }
        }

        static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            var b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        static string NewGuid()
        {
            return BitConverter.ToUInt64(Guid.NewGuid().ToByteArray(), 0).ToString(CultureInfo.InvariantCulture);
        }
    }
}
