/*
 * A stationary spike whose collision box is smaller than its sprite.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;


namespace ThatOrangeGuy
{   
    class IdleSpike : GameObject
    {
        public IdleSpike(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            Speed = 0;
            CommonGameObjectName = CommonGameObject.spike;
        }

        public override Rectangle BoundingBox
        {
            get
            {
                // The box is inset from the sprite corner, so a 64x64 sprite at (100, 200) gives a
                // 22x22 box at (115, 210).
                return new Rectangle(Sprite.X + 15, Sprite.Y + 10, (Sprite.Width / 2) - 10, (Sprite.Height / 2) - 10);
            }
        }
    }
}
