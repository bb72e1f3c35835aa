/*
 * A faster variant of MovingSpike that runs a 2500 ms cycle, moves 2 px per update, and goes up
 * first and then down, while checking player contact on each update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;


namespace ThatOrangeGuy
{
    class MovingSpikeFast : GameObject
    {
        public MovingSpikeFast(Level lvl, Texture2D texture)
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
        float JumpInterval;
        private float travelSpeed = 2;

        public override void Update(GameTime gameTime)
        {
            // Above 1250 ms the spike rises; at 60 updates a second each half covers about 150 px,
            // the same path length as MovingSpike in half the time.
            if (JumpInterval > 1250)
            {
                Position = Position + new Vector2(0, -travelSpeed);
            }
            else if (JumpInterval > 0)
            {
                Position = Position + new Vector2(0, travelSpeed);
            }
            else if (JumpInterval <= 0)
            {
                JumpInterval = 2500;
            }

            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            HandlePlayerCollisions(gameTime);
        }
    }
}
