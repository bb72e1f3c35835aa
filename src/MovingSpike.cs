/*
 * A spike that bobs vertically on a 5000 ms cycle and checks player contact on each update, using
 * the same shrunken collision box as IdleSpike.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;


namespace ThatOrangeGuy
{
    class MovingSpike : GameObject
    {
        public MovingSpike(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            Speed = 0;
            CommonGameObjectName = CommonGameObject.spike;
        }
        public override Rectangle BoundingBox
        {
            get
            {
                return new Rectangle(Sprite.X + 15, Sprite.Y + 10, (Sprite.Width / 2) - 10, (Sprite.Height / 2) - 10);
            }
        }
        /// <summary>
        /// Holds the milliseconds left in the current cycle; it starts at 0, so the first Update
        /// only restarts the cycle.
        /// </summary>
        float JumpInterval;
        private float travelSpeed = 1;

        /// <summary>
        /// Movement is counted per update, not per millisecond, so at 60 updates a second each 2500
        /// ms half moves about 150 px, first down (positive Y) and then back up.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (JumpInterval > 2500)
            {
                Position = Position + new Vector2(0, travelSpeed);
            }
            else if (JumpInterval > 0)
            {
                Position = Position + new Vector2(0, -travelSpeed);
            }
            else if (JumpInterval <= 0)
            {
                JumpInterval = 5000;
            }

            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            
            HandlePlayerCollisions(gameTime);
        }
    }
}
