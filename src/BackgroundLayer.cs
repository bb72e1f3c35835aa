/*
 * Chooses background visuals for a level: a fixed clear colour, and a background asset name picked
 * by the world the level number belongs to, with trial-mode overrides.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace ThatOrangeGuy
{
    class BackgroundLayer
    {
        public BackgroundLayer()
        {
        }


        /// <summary>
        /// The level is ignored, so every level gets CornflowerBlue.
        /// </summary>
        public static Color GetBackColor(int level)
        {
            return Color.CornflowerBlue;
        }

        /// <summary>
        /// The layer argument is unused. The trial check runs first, so in trial mode a level at or
        /// above TrialHighestLevel gets darkforest regardless of its world. A level in no world
        /// gets Blank.
        /// </summary>
        public static string GetLayer(int level, int layer)
        {
            if (Guide.IsTrialMode && level >= PlayerState.TrialHighestLevel)
            {
                return "Backgrounds/darkforest";
            }
            if (Ground.IsWorld1(level))
            {
                return "Backgrounds/forest";
            }
            else if (Ground.IsWorld2(level))
            {
                return "Backgrounds/desert";
            }
            else if (Ground.IsWorld3(level))
            {
                return "Backgrounds/pyramid";
            }
            else if (Ground.IsWorld4(level))
            {
                return "Backgrounds/castle";
            }
            else if (Ground.IsWorld5(level))
            {
                return "Backgrounds/darkforest";
            }
            else
            {
                return "Backgrounds/Blank";
            }
        }
    }
}
