/*
 * Places a stationary tutorial marker in a level: a GameObject built with Speed 0, Alive set and
 * CommonGameObjectName set to tutorial, adding no behaviour beyond what the base constructor sets
 * up.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ThatOrangeGuy
{
    class TutorialObj : GameObject
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="lvl">Level object being passed in</param>
        public TutorialObj(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            Alive = true ;

            Speed = 0;

            CommonGameObjectName = CommonGameObject.tutorial;
        }       
    }
}
