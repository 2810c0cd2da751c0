// Stand-in for the XNA Game Studio 3.1 framework, not the real one: sign-in and billing. It
// signs in local gamers on request, always answers that the game is a trial, buys nothing and
// prints each dialog as a "guide:" line (see README.md).
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum NotificationPosition
    {
        TopCenter
    }

    public enum MessageBoxIcon
    {
        None,
        Error
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; internal set; }
    }

    /// <summary>
    /// Profiles here have no picture.
    /// </summary>
    public class GamerProfile
    {
        public Texture2D GamerPicture
        {
            get { return null; }
        }
    }

    public abstract class Gamer
    {
        public string Gamertag { get; protected set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return SignedInGamer.Collection; }
        }
    }

    public class SignedInEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }

        internal SignedInEventArgs(SignedInGamer gamer)
        {
            Gamer = gamer;
        }
    }

    public class SignedOutEventArgs : EventArgs
    {
        public SignedInGamer Gamer { get; private set; }
    }

    public class SignedInGamerCollection
    {
        internal SignedInGamer[] Gamers = new SignedInGamer[4];

        /// <summary>
        /// The gamer signed in on the pad, or null.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return Gamers[(int)index]; }
        }
    }

    public class SignedInGamer : Gamer
    {
        internal static SignedInGamerCollection Collection = new SignedInGamerCollection();

        public static event EventHandler<SignedInEventArgs> SignedIn;
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPrivileges Privileges { get; private set; }

        internal SignedInGamer(PlayerIndex index)
        {
            PlayerIndex = index;
            Gamertag = "Gamer" + ((int)index + 1);
            Privileges = new GamerPrivileges();
            Privileges.AllowPurchaseContent = true;
        }

        public GamerProfile GetProfile()
        {
            return new GamerProfile();
        }

        /// <summary>
        /// Nobody signed in, and nobody listening from an earlier game.
        /// </summary>
        internal static void Reset()
        {
            Collection = new SignedInGamerCollection();
            SignedIn = null;
            SignedOut = null;
        }

        internal static void SignIn(PlayerIndex index)
        {
            SignedInGamer gamer = new SignedInGamer(index);
            Collection.Gamers[(int)index] = gamer;
            Guide.Say(gamer.Gamertag + " signed in on pad " + index);
            if (SignedIn != null)
                SignedIn(null, new SignedInEventArgs(gamer));
        }
    }

    /// <summary>
    /// Every dialog finishes at once, so the guide is never visible.
    /// </summary>
    public static class Guide
    {
        private static bool _SimulateTrialMode = true;

        public static NotificationPosition NotificationPosition { get; set; }

        /// <summary>
        /// Billing always answers unpaid. Only a test's own call of SimulateTrialMode = false
        /// turns trial mode off.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return _SimulateTrialMode; }
        }

        public static bool SimulateTrialMode
        {
            get { return _SimulateTrialMode; }
            set { _SimulateTrialMode = value; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        internal static void Say(string text)
        {
            Console.Out.WriteLine("guide: " + text);
            Console.Out.Flush();
        }

        /// <summary>
        /// Signs in a gamer on each connected pad that has none, lowest pad first, up to the
        /// number of panes.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Say("sign-in shown with " + paneCount + (paneCount == 1 ? " pane" : " panes"));
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four && paneCount > 0; index++)
            {
                if (GamePad.GetState(index).IsConnected && Gamer.SignedInGamers[index] == null)
                {
                    SignedInGamer.SignIn(index);
                    paneCount--;
                }
            }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Say("marketplace shown for pad " + player + ", nothing bought");
        }

        public static void ShowParty(PlayerIndex player)
        {
            Say("party shown for pad " + player);
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Say("message box for pad " + player + ": " + title + ": " + text);
            return Finish(callback, state, null);
        }

        /// <summary>
        /// Picks the one storage device and calls back at once.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            return Finish(callback, state, new StorageDevice());
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((FinishedDialog)result).Result;
        }

        static IAsyncResult Finish(AsyncCallback callback, object state, object result)
        {
            FinishedDialog dialog = new FinishedDialog(state, result);
            if (callback != null)
                callback(dialog);
            return dialog;
        }

        class FinishedDialog : IAsyncResult
        {
            public object Result { get; private set; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }

            public FinishedDialog(object state, object result)
            {
                AsyncState = state;
                Result = result;
            }
        }
    }
}
