// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, the
// marketplace and the guide). Not a rebuild of Xbox LIVE: it signs in one local profile under the
// machine's user name, answers that the game is a trial (unpaid), and only prints the
// marketplace offer.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    public class SignedInGamer
    {
        private GamerPrivileges privileges = new GamerPrivileges();

        public string Gamertag
        {
            get { return Environment.UserName; }
        }

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }
    }

    public class SignedInGamerCollection
    {
        private SignedInGamer[] gamers = new SignedInGamer[4];

        public SignedInGamer this[PlayerIndex index]
        {
            get { return gamers[(int)index]; }
            internal set { gamers[(int)index] = value; }
        }
    }

    public abstract class Gamer
    {
        private static SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    public static class Guide
    {
        private static bool bTrialMode = true;

        /// <summary>
        /// Always a trial: nothing here can be bought. Only a test's own call sets it.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return bTrialMode; }
            set { bTrialMode = value; }
        }

        /// <summary>
        /// No guide is ever open over the game.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Signs in the one local profile on PlayerIndex.One.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            if (Gamer.SignedInGamers[PlayerIndex.One] == null)
            {
                Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer();
            }
        }

        /// <summary>
        /// Says that the offer was shown; nothing is bought, so the game stays in trial.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace offer shown for " + player + " (stand-in: nothing bought, still a trial)");
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            IAsyncResult result = new StorageSelectorResult(state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        private class StorageSelectorResult : IAsyncResult
        {
            private object state;

            public StorageSelectorResult(object state)
            {
                this.state = state;
            }

            public object AsyncState { get { return state; } }
            public System.Threading.WaitHandle AsyncWaitHandle { get { return new System.Threading.ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }
}
