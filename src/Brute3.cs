/*
 * Defines a melee boss that chases the player and never shoots. Its Update sets a move speed from
 * a countdown timer that refills to 8000 ms whenever it runs out, then hands the rest of the frame
 * to the inherited enemy update.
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
    /// <summary>
    /// A brute boss that follows the player.
    /// </summary>
    class Brute3 : Enemy
    {
        private float JumpInterval;
        /// <summary>
        /// Constructs a new Brute. Brute three doesn't shoot.
        /// </summary>
        public Brute3(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 15; 
            MaxHp = HP;
            Damage = 40;
            IsShooting = false;
            TimeBetweenShots = 1000;
            IsFollower = true;
        }

        /// <summary>
        /// Update the Brute3.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The countdown starts at zero, so the first frame lands in the last branch and
            // refills it. MoveSpeed is only set by this code from the following frame on.
            if (JumpInterval > 8000)
            {
                MoveSpeed = 240;
            }
            else if (JumpInterval > 0)
            {
                MoveSpeed = 120;
            }
            else if (JumpInterval <= 0)
            {
                JumpInterval = 8000;
            }
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            base.Update(gameTime);
        }
    }
}
