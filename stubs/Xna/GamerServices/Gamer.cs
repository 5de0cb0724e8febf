// Stand-in for XNA 3.1: gamers and profiles. One local profile is signed in on pad One (gamertag from
// the environment variable GAMERTAG, default "Player1"); it is not signed in to LIVE and has no friends.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Microsoft.Xna.Framework.GamerServices
{
    public abstract class Gamer
    {
        static SignedInGamerCollection signedInGamers;

        internal Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }

        public string Gamertag { get; }

        /// <summary>The profiles signed in on this console.</summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get
            {
                if (signedInGamers == null)
                {
                    string tag = Environment.GetEnvironmentVariable("GAMERTAG");
                    if (string.IsNullOrEmpty(tag)) tag = "Player1";
                    signedInGamers = new SignedInGamerCollection(new List<SignedInGamer> { new SignedInGamer(tag, PlayerIndex.One) });
                }
                return signedInGamers;
            }
        }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag, PlayerIndex playerIndex) : base(gamertag)
        {
            PlayerIndex = playerIndex;
        }

        internal PlayerIndex PlayerIndex { get; }
        public bool IsSignedInToLive { get { return false; } }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }

        public FriendCollection GetFriends()
        {
            return new FriendCollection(new List<FriendGamer>());
        }

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        /// <summary>Raises SignedIn for each signed-in profile (done once, when gamer services start).</summary>
        internal static void RaiseSignedIn()
        {
            EventHandler<SignedInEventArgs> handler = SignedIn;
            if (handler == null) return;
            foreach (SignedInGamer gamer in SignedInGamers) handler(null, new SignedInEventArgs(gamer));
        }
    }

    public class FriendGamer : Gamer
    {
        internal FriendGamer(string gamertag) : base(gamertag)
        {
        }
    }

    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> list) : base(list)
        {
        }

        /// <summary>The gamer signed in on that pad, or null.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                    if (gamer.PlayerIndex == index) return gamer;
                return null;
            }
        }
    }

    public class FriendCollection : ReadOnlyCollection<FriendGamer>
    {
        internal FriendCollection(IList<FriendGamer> list) : base(list)
        {
        }
    }

    public class GamerProfile
    {
        internal GamerProfile()
        {
            string name = CultureInfo.CurrentCulture.Name;
            Region = name.Length == 0 ? RegionInfo.CurrentRegion : new RegionInfo(name);
        }

        /// <summary>The region of the current culture (ToString gives the two-letter code, e.g. "JP").</summary>
        public RegionInfo Region { get; }
    }

    public class SignedInEventArgs : EventArgs
    {
        internal SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }

        public SignedInGamer Gamer { get; }
    }

    public class SignedOutEventArgs : EventArgs
    {
    }
}
