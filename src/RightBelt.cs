/*
 * A stationary game object tagged with the belt category, set up exactly like LeftBelt.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class RightBelt : GameObject
    {
        public RightBelt(Level lvl, Texture2D texture)
            : base(lvl, texture) {
                Speed = 0;
                CommonGameObjectName = CommonGameObject.belt;
        }
    }
}
