/*
 * A stationary sheep object with a collision box near the bottom-left of its sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;     

namespace ThatOrangeGuy
{
    class Sheep : GameObject
    {
        public Sheep(Level lvl, Texture2D texture)
            : base(lvl, texture) {
                Speed = 0;
                CommonGameObjectName = CommonGameObject.sheep;
        }

        public override Rectangle BoundingBox
        {
            get
            {
                // The box starts 20 px above the sprite's bottom, so a 64x64 sprite at (0, 0)
                // gives (0, 44, 32, 32), reaching 12 px below the sprite.
                return new Rectangle(Sprite.X, Sprite.Y + Sprite.Height - 20, Sprite.Width / 2, Sprite.Height / 2);
            }
        }
    }
}
