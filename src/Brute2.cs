using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A brute boss that follows the player.
    /// </summary>
    class Brute2 : Enemy
    {
        /// <summary>
        /// Countdown in milliseconds that drives the walk/run cycle. It starts at 0, so the first
        /// Update resets it to 8000.
        /// </summary>
        private float JumpInterval;
        /// <summary>
        /// Constructs a new Brute. Brute two has higher HP and damage than Brute One.
        /// </summary>
        public Brute2(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 25; 
            MaxHp = HP;
            Damage = 70;
            IsShooting = false;
            TimeBetweenShots = 1000;
            IsFollower = true;
        }
        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                // The box is inset 15 pixels on the left and is 30 narrower, so 15 is trimmed from
                // each side of the sprite bounds.
                int left = (int)Math.Round(Position.X - sprite.Origin.X + 15) +
                    localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) +
                    localBounds.Y;

                return new Rectangle(left, top, localBounds.Width - 30, localBounds.Height);
            }
        }

        /// <summary>
        /// Update the Bruteman.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Of each 8000 ms cycle, the first 3000 ms (8000 down to 5000) use the running speed
            // and the remaining 5000 ms use the walking speed.
            if (JumpInterval > 5000)
            {
                MoveSpeed = 280;
            }
            else if (JumpInterval > 0)
            {
                MoveSpeed = 150;
            }
            else if (JumpInterval <= 0)
            {  
                // MoveSpeed is not set on the frame that resets the countdown, so the previous
                // speed carries over for that one frame.
                JumpInterval = 8000;
            }
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            base.Update(gameTime);
        }
    }
}
