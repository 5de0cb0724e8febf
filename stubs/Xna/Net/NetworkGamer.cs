// Stand-in for XNA 3.1: the gamers of a network session (see NetworkSession).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(string gamertag, bool isHost, bool isLocal) : base(gamertag)
        {
            IsHost = isHost;
            IsLocal = isLocal;
        }

        public bool IsHost { get; }
        public bool IsLocal { get; }
    }

    /// <summary>The gamer of this console in a session.</summary>
    public class LocalNetworkGamer : NetworkGamer
    {
        readonly NetworkSession session;
        /// <summary>Received packets with the sender as this console sees it; guarded by NetworkSession.Gate.</summary>
        internal readonly Queue<KeyValuePair<byte[], NetworkGamer>> Inbox = new Queue<KeyValuePair<byte[], NetworkGamer>>();

        internal LocalNetworkGamer(NetworkSession session, string gamertag, bool isHost) : base(gamertag, isHost, true)
        {
            this.session = session;
        }

        public bool IsDataAvailable
        {
            get { lock (NetworkSession.Gate) return Inbox.Count > 0; }
        }

        /// <summary>Sends what the writer holds to every other gamer of the session and empties the writer.</summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            byte[] packet = data.TakeBytes();
            lock (NetworkSession.Gate) session.Send(packet);
        }

        /// <summary>Loads the oldest received packet into the reader; returns its length in bytes.</summary>
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<byte[], NetworkGamer> packet;
            lock (NetworkSession.Gate) packet = Inbox.Dequeue();
            data.Load(packet.Key);
            sender = packet.Value;
            return packet.Key.Length;
        }
    }

    public class GamerCollection<T> : ReadOnlyCollection<T> where T : NetworkGamer
    {
        internal GamerCollection(IList<T> list) : base(list)
        {
        }
    }
}
