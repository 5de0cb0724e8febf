// Stand-in for XNA 3.1: the small types of Microsoft.Xna.Framework.Net (see NetworkSession).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        PlayerMatch,
    }

    public enum SendDataOptions
    {
        ReliableInOrder = 3,
    }

    public class NetworkSessionProperties
    {
    }

    /// <summary>An open session found by NetworkSession.Find.</summary>
    public class AvailableNetworkSession
    {
        /// <summary>
        /// This holds only the shared Hub; XNA's AvailableNetworkSession also reports the host's
        /// gamertag and the gamer counts.
        /// </summary>
        internal readonly NetworkSession.Hub Hub;

        internal AvailableNetworkSession(NetworkSession.Hub hub)
        {
            Hub = hub;
        }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> list) : base(list)
        {
        }

        public void Dispose()
        {
        }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        internal GamerJoinedEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        internal GamerLeftEventArgs(NetworkGamer gamer)
        {
            Gamer = gamer;
        }

        public NetworkGamer Gamer { get; }
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
    }
}
