// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (the Xbox LIVE guide), which MonoGame lacks.
// There is no sign-in, marketplace or guide overlay here: nobody is signed in and the game stays in trial.
namespace Microsoft.Xna.Framework.GamerServices
{
    using System;

    public static partial class Guide
    {
        private static bool isTrialMode = true;

        public static bool IsTrialMode
        {
            get { return isTrialMode; }
            internal set { isTrialMode = value; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new GamerPrivilegeException();
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }
    }

    public class GamerPrivilegeException : Exception
    {
    }

    public class Gamer
    {
        public static readonly SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; set; }
    }

    public class SignedInGamer : Gamer
    {
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }
}
