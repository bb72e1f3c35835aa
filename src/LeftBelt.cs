/*
 * A stationary game object tagged with the belt category, with all other behaviour coming from
 * GameObject.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class LeftBelt : GameObject
    {
        public LeftBelt(Level lvl, Texture2D texture)
            : base(lvl, texture) {
                Speed = 0;
                CommonGameObjectName = CommonGameObject.belt;
        }
    }
}
