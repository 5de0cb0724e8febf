// Stand-in for XNA 3.1: NetworkSession, as a plain in-process system link. Sessions live in a static
// list of this process: Create opens one, Find lists the open ones, Join adds a gamer. Each console
// (each Create or Join) has its own NetworkSession object with its own view of the gamers. Changes made
// by other consoles (joins, leaves, the end of the session) reach a session on its next Update(), which
// then raises GamerJoined, GamerLeft and SessionEnded on the calling thread. Packets sent with
// LocalNetworkGamer.SendData are queued for every other gamer of the session. Thread-safe.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkSession : IDisposable
    {
        /// <summary>The gamertag of the local gamer of the next Create or Join (then reset to null).
        /// Null: the gamer signed in on pad One. Lets a test act as a second console.</summary>
        public static string NextGamertag;

        internal static readonly object Gate = new object();
        static readonly List<Hub> open = new List<Hub>();

        /// <summary>A session as all its consoles share it.</summary>
        internal sealed class Hub
        {
            internal NetworkSessionType Type;
            internal int MaxGamers;
            internal readonly List<NetworkSession> Members = new List<NetworkSession>();
        }

        readonly Hub hub;
        readonly LocalNetworkGamer local;
        readonly List<NetworkGamer> all = new List<NetworkGamer>();
        readonly List<LocalNetworkGamer> locals = new List<LocalNetworkGamer>();
        /// <summary>This console's gamer object for the local gamer of each other console.</summary>
        readonly Dictionary<NetworkSession, NetworkGamer> seen = new Dictionary<NetworkSession, NetworkGamer>();
        /// <summary>Changes and events waiting for this session's next Update.</summary>
        readonly Queue<Action> pending = new Queue<Action>();

        /// <summary>Called under Gate.</summary>
        NetworkSession(Hub hub, bool isHost)
        {
            this.hub = hub;
            string tag = NextGamertag ?? Gamer.SignedInGamers[PlayerIndex.One].Gamertag;
            NextGamertag = null;
            foreach (NetworkSession other in hub.Members)
            {
                NetworkGamer theirs = new NetworkGamer(other.local.Gamertag, other.local.IsHost, false);
                seen[other] = theirs;
                all.Add(theirs);
                pending.Enqueue(() => Raise(GamerJoined, new GamerJoinedEventArgs(theirs)));

                NetworkGamer mine = new NetworkGamer(tag, isHost, false);
                other.seen[this] = mine;
                other.pending.Enqueue(() =>
                {
                    other.all.Add(mine);
                    other.Raise(other.GamerJoined, new GamerJoinedEventArgs(mine));
                });
            }
            local = new LocalNetworkGamer(this, tag, isHost);
            all.Add(local);
            locals.Add(local);
            pending.Enqueue(() => Raise(GamerJoined, new GamerJoinedEventArgs(local)));
            hub.Members.Add(this);
            AllGamers = new GamerCollection<NetworkGamer>(all);
            LocalGamers = new GamerCollection<LocalNetworkGamer>(locals);
        }

        public GamerCollection<NetworkGamer> AllGamers { get; }
        public GamerCollection<LocalNetworkGamer> LocalGamers { get; }

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        /// <summary>Opens a new session with this console's gamer as host.</summary>
        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            lock (Gate)
            {
                Hub hub = new Hub { Type = sessionType, MaxGamers = maxGamers };
                open.Add(hub);
                return new NetworkSession(hub, true);
            }
        }

        /// <summary>The open sessions of that type that have room for another gamer.</summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers,
            NetworkSessionProperties searchProperties)
        {
            List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
            lock (Gate)
            {
                foreach (Hub hub in open)
                    if (hub.Type == sessionType && hub.Members.Count < hub.MaxGamers) found.Add(new AvailableNetworkSession(hub));
            }
            return new AvailableNetworkSessionCollection(found);
        }

        /// <summary>Joins a session found with Find.</summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            lock (Gate)
            {
                Hub hub = availableSession.Hub;
                if (!open.Contains(hub) || hub.Members.Count >= hub.MaxGamers)
                    throw new InvalidOperationException("The session is no longer available.");
                return new NetworkSession(hub, false);
            }
        }

        /// <summary>Applies what the other consoles did since the last Update and raises the events.</summary>
        public void Update()
        {
            while (true)
            {
                Action next;
                lock (Gate)
                {
                    if (pending.Count == 0) return;
                    next = pending.Dequeue();
                }
                next();
            }
        }

        /// <summary>Leaves the session. When the host leaves, the session ends for everyone.</summary>
        public void Dispose()
        {
            lock (Gate)
            {
                if (!hub.Members.Remove(this)) return;
                pending.Clear();
                local.Inbox.Clear();
                foreach (NetworkSession other in hub.Members)
                {
                    NetworkGamer gone = other.seen[this];
                    other.seen.Remove(this);
                    other.pending.Enqueue(() =>
                    {
                        other.all.Remove(gone);
                        other.Raise(other.GamerLeft, new GamerLeftEventArgs(gone));
                    });
                    if (local.IsHost)
                        other.pending.Enqueue(() => other.Raise(other.SessionEnded, new NetworkSessionEndedEventArgs()));
                }
                if (local.IsHost || hub.Members.Count == 0) open.Remove(hub);
            }
        }

        /// <summary>Queues a copy of the packet for the local gamer of every other console. Called under Gate.</summary>
        internal void Send(byte[] packet)
        {
            foreach (NetworkSession other in hub.Members)
                if (other != this) other.local.Inbox.Enqueue(new KeyValuePair<byte[], NetworkGamer>(packet, other.seen[this]));
        }

        void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null) handler(this, args);
        }
    }
}
