// Stand-in for XNA 3.1: Guide. Shows nothing and is never visible; the storage device selector
// completes at once with a connected device. The game is a trial (unpaid) unless a test says otherwise.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>True (default): the game runs as a trial. Only tests may set this false.</summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        public static bool IsVisible { get { return false; } }
        public static NotificationPosition NotificationPosition { get; set; }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton,
            MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return Complete(null, callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Complete(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        static IAsyncResult Complete(object value, AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(value, state);
            if (callback != null) callback(result);
            return result;
        }

        /// <summary>An operation that finished when it began.</summary>
        sealed class CompletedResult : IAsyncResult
        {
            internal readonly object Value;
            readonly object state;
            WaitHandle handle;

            internal CompletedResult(object value, object state)
            {
                Value = value;
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public WaitHandle AsyncWaitHandle { get { return handle ?? (handle = new ManualResetEvent(true)); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public enum MessageBoxIcon
    {
        Warning,
    }

    public enum NotificationPosition
    {
        BottomRight,
    }
}
