/*
 * Defines a stationary enemy that faces the player and fires single bullets in bursts.
 * AttackWithWeapon keeps its own countdown in StateInterval and a burst counter in currentState,
 * firing five shots 100 apart and then pausing 3000. UpdateWeapon is called on each call while
 * shooting and alive. Update keeps direction pointed at the player, and both FireWeapon and
 * BoundingRectangle read it.
 */
using System;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    class Shooter3 : Enemy
    {
        /// <summary>
        /// Burst counter running from 0 to 4; it returns to 0 after the fifth shot of a burst.
        /// </summary>
        public int currentState;
        /// <summary>
        /// Counted down by ElapsedGameTime.TotalMilliseconds. Starting at 3000 means the first
        /// burst waits that long.
        /// </summary>
        public float StateInterval = 3000f;
        public Shooter3(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 5;
            MaxHp = HP;
            Damage = 18;
            IsShooting = true;
            TimeBetweenShots = 3000;
            IsMoving = false;
        }

        #region Properties      

        public override Rectangle BoundingRectangle
        {
            get
            {
                // The hit box shifts with facing: 20 units left of the origin-based X when facing
                // left, 35 to the right otherwise, and 10 units lower in both cases.
                if (direction.Equals(FaceDirection.Left))
                {
                    int left = (int)Math.Round(Position.X - sprite.Origin.X - 20);
                    left += localBounds.X;
                    int top = (int)Math.Round(Position.Y - sprite.Origin.Y + 10);
                    top += localBounds.Y;
                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                }
                else
                {
                    int left = (int)Math.Round(Position.X - sprite.Origin.X + 35);
                    left += localBounds.X;
                    int top = (int)Math.Round(Position.Y - sprite.Origin.Y + 10);
                    top += localBounds.Y;
                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                }
            }
        }
        #endregion

        public override void Update(GameTime gameTime)
        {
            if (Level.Player.Position.X < Position.X)
            {
                direction = FaceDirection.Left;
            }
            else if (Level.Player.Position.X > Position.X)
            {
                direction = FaceDirection.Right;
            }
            base.Update(gameTime);            
        }

        public override void AttackWithWeapon(GameTime gameTime)
        {
            if (IsShooting && IsAlive)
            {

                // Traced from the start: 3000 counts down, then shots fire at currentState 0, 1, 2
                // and 3 with 100 between each. The fifth fires at currentState 4 and the wait goes
                // back to 3000. The interval is assigned rather than added to, so any time past
                // zero is dropped.
                if (StateInterval > 0)
                {
                    StateInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                }
                else if (StateInterval <= 0)
                {
                    if (currentState < 4)
                    {
                        FireWeapon();
                        StateInterval = 100;
                        currentState++;
                    }
                    else if (currentState >= 4)
                    {
                        FireWeapon();
                        StateInterval = 3000;
                        currentState = 0;
                    }
                }
                UpdateWeapon(gameTime);
            }
        }

        public override void FireWeapon()
        {
            // Arms only the first idle bullet found, then returns. If the pool has none free, no
            // shot and no sound happen.
            for (int i = 0; i < this.bullets.Length; i++)
            {
                Bullet bullet = bullets[i];
                if (!bullet.Alive)
                {
                    bullet.Alive = true;

                    if (direction.Equals(FaceDirection.Left))
                    {
                        bullet.Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 5, Position.Y - (sprite.Animation.FrameHeight / 2));
                        bullet.Target = new Vector2(-1, 0f) * bulletSpeed;
                    }
                    else if (direction.Equals(FaceDirection.Right))
                    {
                        bullet.Position = new Vector2(Position.X + 54, Position.Y - (sprite.Animation.FrameHeight / 2));
                        bullet.Target = new Vector2(1, 0f) * bulletSpeed;
                    }
                    PlayerState.PlaySound(SoundList.bullet);
                    return;
                }
            }
        }

    }
}
