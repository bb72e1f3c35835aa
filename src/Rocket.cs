/*
 * A stationary rocket object whose collision box covers only part of its sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class Rocket: GameObject
    {
        public Rocket(Level lvl, Texture2D texture)
                : base(lvl, texture) {
                    Speed = 0;
                    CommonGameObjectName = CommonGameObject.rocket;
        }

        public override Rectangle BoundingBox
        {
            get
            {
                // The box is the lower-right quarter pushed 10 px down, so an 80x80 sprite at (0,
                // 0) gives (40, 50, 40, 40).
                return new Rectangle(Sprite.X + Sprite.Width / 2, Sprite.Y + Sprite.Height / 2 + 10, Sprite.Width / 2, Sprite.Height / 2);
            }
        }
    }
}
