/*
 * Holds static state shared across the game: the running MainGame, screen size, the chosen seed
 * and skill, random sources, the sound bank, and the gamer and storage handles. It also provides a
 * circle overlap test.
 */
namespace Globoid
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Storage;

    public class GameHelper
    {
        public const int FirstColumn = 256;
        public const int SecondColumn = 512;
        public const int ThirdColumn = 768;
        public const int FourthColumn = 1024;

        public static MainGame Game { get; set; }

        public static Highscore HighScore = new Highscore();

        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;

        /// <summary>
        /// OptionsMenu keeps this between 1 and 10.
        /// </summary>
        public static int Seed = 1;
        /// <summary>
        /// OptionsMenu keeps this between 1 and 3 and shows 1, 2 and 3 as easy, normal and hard.
        /// </summary>
        public static int Skill = 2;

        /// <summary>
        /// Its fixed seed of 1 makes it produce the same sequence on every run, unlike the unseeded
        /// random below.
        /// </summary>
        public static Random colorRandom = new Random(1);
        public static Random random = new Random();

        public static SoundBank soundBank;

        public static float MoveAmount;
        public static float MinMoveAmount;
        public static float MaxMoveAmount;

        public static bool ShowPath;
        public static bool NeedsPlayer = true;

        public static SignedInGamer gamer;
        public static StorageDevice device;
        public static PlayerIndex PlayerIndex = PlayerIndex.One;

        /// <summary>
        /// The widths are diameters, so the centre distance is compared with the sum of the radii.
        /// Example: a=(0,0), b=(3,4), widths 4 and 6 give distance 5 against (4+6)/2=5, which is
        /// false, so circles that only touch do not count.
        /// </summary>
        public static bool CirclesIntersect(Vector2 a, Vector2 b, float width1, float width2) 
        {
            float distanceSquared = ((b.X - a.X) * (b.X - a.X)) + ((b.Y - a.Y) * (b.Y - a.Y));
            float distance = (float)Math.Sqrt(distanceSquared);

            return distance < (width1 + width2) / 2;
        }
    }
}
