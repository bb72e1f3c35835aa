using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class Coin : GameObject
    {
        /// <summary>
        /// Ensures the grab effects and coinGrabbed run only once per coin.
        /// </summary>
        private bool grabbed;   // dictates when the object was grabed
        private float opacity;  // used to fizzle out and disappear
        
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="lvl">Level object being passed in</param>
        public Coin(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            Speed = 0;

            CommonGameObjectName = CommonGameObject.coin;

            grabbed = false;
            opacity = 1.0f;
        }

        /// <summary>
        /// Hijak the bounding box for tighter collision checks with the player
        /// </summary>
        public override Rectangle BoundingBox
        {
            get
            {
                // Only the top-left quarter of the sprite counts for pickup.
                return new Rectangle(
                    Sprite.X,
                    Sprite.Y,
                    Sprite.Width/2,
                    Sprite.Height/2);
            }
        }
        
        public override void HandlePlayerCollisions(GameTime gameTime)
        {
            if (!grabbed)
            {
                if (level.Player.BoundingRectangle.Intersects(BoundingBox) && Alive == true)
                {
                    grabbed = true;

                    level.coinGrabbed();

                    level.AddGfxEffect(new Vector2(Sprite.Position.X - 15, Sprite.Position.Y - 30), GfxEffectType.smoke4);

                    PlayerState.PlaySound(SoundList.coin);
                }
            }
            else if (grabbed && Alive == true)
            {
                // After the grab the coin rises 15 px per call while fading by 0.02 per call.
                // Starting from 1.0, it is removed after about 50 calls.
                Sprite.Position = new Vector2(Sprite.Position.X, Sprite.Position.Y - 15);

                if (opacity >= 0f)
                {
                    opacity -= 2f * 0.01f;
                }
                else
                {
                    opacity = 0f;

                    Alive = false;      // remove the coin from the level
                    Sprite.IsAnimating = false;
                }
            }
        }              
    }
}
