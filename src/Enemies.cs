/*
 * Defines the concrete enemy types, each a subclass of Enemy that sets its stats in the
 * constructor and overrides only a few hooks. The two wolves place a flame sprite beside
 * themselves based on the way they face. The zombies heal one HP on a fixed timer before handing
 * each frame to the base Update. Three zombies narrow their collision box, and the orb-firing
 * zombie reuses a fixed pool of bullets. All per-type state is a private field; health, direction,
 * sprite, flame, bullets and the health bar come from Enemy.
 */
#region Using

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace ThatOrangeGuy
{
    class Wolf1 : Enemy
    {
        #region Variables

        /// <summary>
        /// Last direction the flame animation was set for; it is compared against direction so the
        /// flame's animation is assigned once per turn instead of on every call.
        /// </summary>
        private FaceDirection prevDirection;
        #endregion
        
        public Wolf1(Level level, Vector2 position, string spriteSet)
            : base( level, position, spriteSet)
        {
            // Stats are set after the base constructor has run; MaxHp copies HP here, so HP must
            // be assigned first.
            HP = 6;
            MaxHp = HP;
            Damage = 27;
            IsShooting = false;
            TimeBetweenShots = 1000f;
            IsFlaming = true;
            MoveSpeed = 140f;
            prevDirection = FaceDirection.Other; // not left and not right, something to start with
        }

        /// <summary>
        /// Places the flame sprite beside the wolf on the side it faces. With FrameWidth 64 and
        /// FrameHeight 64, the flame sits 90 px left of Position.X when facing left or 62 px right
        /// of it when facing right, and 37 px above Position.Y in both cases. Any other direction
        /// leaves both the flame's animation and its position untouched.
        /// </summary>
        public override void GetFlamePosition()
        {
            if (direction.Equals(FaceDirection.Left))
            {
                // The first call after construction always passes this test, because prevDirection
                // starts as Other.
                if (prevDirection != direction)
                {
                    flame.Sprite.CurrentAnimation = PlayerState.StrLeft;
                    prevDirection = direction;
                }
                flame.Position = new Vector2(Position.X - sprite.Animation.FrameWidth - 26, Position.Y - sprite.Animation.FrameHeight / 2 - 5);
            }
            else if (direction.Equals(FaceDirection.Right))
            {
                if (prevDirection != direction)
                {
                    flame.Sprite.CurrentAnimation = PlayerState.StrDefault;
                    prevDirection = direction;
                }
                flame.Position = new Vector2(Position.X - sprite.Animation.FrameWidth + 126, Position.Y - sprite.Animation.FrameHeight / 2 - 5);
            }
        }
    }


    class Wolf2 : Enemy
    {
        #region Variables

        private FaceDirection prevDirection;
        #endregion

        /// <summary>
        /// Same flame setup as Wolf1 but tougher and a follower; MoveSpeed is not set here, so it
        /// keeps whatever value the base class gives it.
        /// </summary>
        public Wolf2(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 10;
            MaxHp = HP;
            Damage = 35;
            IsShooting = false;
            TimeBetweenShots = 1000f;
            IsFlaming = true;
            IsFollower = true;
            prevDirection = FaceDirection.Other; // not left and not right, something to start with
        }


        /// <summary>
        /// Identical to Wolf1.GetFlamePosition, so any change to the flame offsets has to be made
        /// in both classes.
        /// </summary>
        public override void GetFlamePosition()
        {
            if (direction.Equals(FaceDirection.Left))
            {
                if (prevDirection != direction)
                {
                    flame.Sprite.CurrentAnimation = PlayerState.StrLeft;
                    prevDirection = direction;
                }
                flame.Position = new Vector2(Position.X - sprite.Animation.FrameWidth - 26, Position.Y - sprite.Animation.FrameHeight / 2 - 5);
            }
            else if (direction.Equals(FaceDirection.Right))
            {
                if (prevDirection != direction)
                {
                    flame.Sprite.CurrentAnimation = PlayerState.StrDefault;
                    prevDirection = direction;
                }
                flame.Position = new Vector2(Position.X - sprite.Animation.FrameWidth + 126, Position.Y - sprite.Animation.FrameHeight / 2 - 5);
            }
        }
    }


    class Zombie1 : Enemy
    {
        #region Variables

        /// <summary>
        /// Milliseconds left until the next one-point heal. It starts at 0, so the first Update
        /// heals, clamped at MaxHp, and arms the 5000 ms timer.
        /// </summary>
        private float RegenInterval;

        #endregion

        public Zombie1(Level level,Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 20;
            MaxHp = HP;
            Damage = 13;
            IsShooting = false;
            MoveSpeed = 120f;
            IsFollower = true;
                
       }

        /// <summary>
        /// Regenerates before running the base update. Each frame subtracts the elapsed time. Once
        /// the counter is at or below zero, the next frame adds one HP, capped at MaxHp, and resets
        /// the counter to 5000 ms without carrying over the overshoot. A Zombie1 knocked down to 15
        /// of 20 HP is back to full after roughly 25 seconds.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (RegenInterval <= 0)
            {
                RegenInterval = 5000f;
                HP++;
                if (HP > MaxHp)
                {
                    HP = MaxHp;
                }
                healthBar.Interval = 1000f; // redraw health bar
            }
            else if (RegenInterval > 0)
            {
                RegenInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            
            // Process standard stuff
            base.Update(gameTime);
        }
    }

    class Zombie2 : Enemy
    {
        #region Variables

        /// <summary>
        /// Same regen countdown as Zombie1 but with a 7000 ms period, so it heals one HP about
        /// every seven seconds.
        /// </summary>
        private float RegenInterval;

        #endregion

        public Zombie2(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 13;
            MaxHp = HP;
            Damage = 25;
            IsShooting = false;
            MoveSpeed = 160f;
            IsFollower = true;

        }

        public override void Update(GameTime gameTime)
        {
            if (RegenInterval <= 0)
            {
                RegenInterval = 7000f;
                HP++;
                if (HP > MaxHp)
                {
                    HP = MaxHp;
                }
                healthBar.Interval = 1000f; // redraw health bar
            }
            else if (RegenInterval > 0)
            {
                RegenInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Process standard stuff
            base.Update(gameTime);
        }
    }

    class Zombie3 : Enemy
    {
        #region Variables

        private float RegenInterval;

        #endregion

        public Zombie3(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 16;
            MaxHp = HP;
            Damage = 38;
            IsShooting = false;
            MoveSpeed = 210f;
            IsFollower = true;

        }
        /// <summary>
        /// Collision box starts 10 px right of the sprite's local bounds and is 10 px narrower, so
        /// only the left edge moves and the right edge stays where the unshifted box would end.
        /// With Position.X 100, Origin.X 20, localBounds.X 0 and width 40, the box spans x 90 to
        /// 120 instead of 80 to 120.
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                // Math.Round runs before the int cast, so fractional positions snap to the nearest
                // pixel rather than being truncated.
                int left = (int)Math.Round(Position.X - sprite.Origin.X + 10) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width - 10, localBounds.Height);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (RegenInterval <= 0)
            {
                RegenInterval = 7000f;
                HP++;
                if (HP > MaxHp)
                {
                    HP = MaxHp;
                }
                healthBar.Interval = 1000f; // redraw health bar
            }
            else if (RegenInterval > 0)
            {
                RegenInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Process standard stuff
            base.Update(gameTime);
        }
    }


    class Zombie4 : Enemy
    {
        #region Variables

        private float RegenInterval;

        #endregion

        public Zombie4(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 18;
            MaxHp = HP;
            Damage = 55;
            IsShooting = false;
            MoveSpeed = 220f;
            IsFollower = true;
        }

        /// <summary>
        /// Same 10 px left-edge trim as Zombie3; the right edge is unchanged.
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X + 10) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width - 10, localBounds.Height);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (RegenInterval <= 0)
            {
                RegenInterval = 7000f;
                HP++;
                if (HP > MaxHp)
                {
                    HP = MaxHp;
                }
                healthBar.Interval = 1000f; // redraw health bar
            }
            else if (RegenInterval > 0)
            {
                RegenInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Process standard stuff
            base.Update(gameTime);
        }
    }


    class Zombie5 : Enemy
    {
        #region Variables

        private float RegenInterval;

        #endregion

        public Zombie5(Level level,Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 14;
            MaxHp = HP;
            Damage = 45;
            IsShooting = false;
            MoveSpeed = 180f;
            IsFollower = true;
        }

        /// <summary>
        /// Half the trim of Zombie3: the left edge is 5 px further right and the width 5 px
        /// smaller, leaving the right edge unchanged.
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X + 5) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width - 5, localBounds.Height);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (RegenInterval <= 0)
            {
                RegenInterval = 7000f;
                HP++;
                if (HP > MaxHp)
                {
                    HP = MaxHp;
                }
                healthBar.Interval = 1000f; // redraw health bar
            }
            else if (RegenInterval > 0)
            {
                RegenInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Process standard stuff

            base.Update(gameTime);
        }
    }


    class Zombie6 : Enemy
    {
        #region Variables

        private float RegenInterval;

        #endregion

        public Zombie6(Level level,Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            // Weak, slow orb shooter. With MaxHp 3, its regen of one HP every 7000 ms restores a
            // third of its health per tick.
            HP = 3;
            MaxHp = HP;
            Damage = 8;
            IsShooting = false;
            IsOrbing = true;
            MoveSpeed = 20f;
            IsFollower = true;
            TimeBetweenShots = 2000f;
            IsMoving = true;
            setBulletTint();
        }

        public override void Update(GameTime gameTime)
        {
            if (RegenInterval <= 0)
            {
                RegenInterval = 7000f;
                HP++;
                if (HP > MaxHp)
                {
                    HP = MaxHp;
                }
                healthBar.Interval = 1000f; // redraw health bar
            }
            else if (RegenInterval > 0)
            {
                RegenInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // Process standard stuff
            base.Update(gameTime);
            }

        /// <summary>
        /// Revives the first dead bullet in the pool, scanning indexes 0 to maxBullets - 1, and
        /// stops as soon as one is found. If every bullet is alive, nothing fires and no sound
        /// plays.
        /// </summary>
        public override void FireWeapon()
        {
            if (IsOrbing) // fire an orb
            {
                bool gunFired = false;
                for (int i = 0; (i < maxBullets) && !gunFired; i++) // fire only one time (do not spam)
                {
                    Bullet bullet = bullets[i];
                    if (!bullet.Alive)
                    {
                        bullet.Alive = true;
                        if (direction.Equals(FaceDirection.Left))
                        {
                            // Facing left, the orb starts half a frame right of Position.X, less
                            // 10. Facing right, it starts half a frame left of it, less 5. In both
                            // cases it starts half a frame height above Position.Y.
                            bullet.Position = new Vector2(
                                            Position.X
                                            + (sprite.Animation.FrameWidth / 2)
                                            - 10, //Left direction
                                            Position.Y
                                            - (sprite.Animation.FrameHeight / 2));
                            // Both directions give the same straight-up vector, (0, -1) scaled by
                            // orbSpeed, since negative Y points upward in screen coordinates.
                            bullet.Target = new Vector2(0.0f, -1.0f) * orbSpeed;
                        }
                        else if (direction.Equals(FaceDirection.Right))
                        {
                            bullet.Position = new Vector2(
                                            Position.X
                                            - (sprite.Animation.FrameWidth / 2)
                                            - 5, //Right direction
                                            Position.Y
                                            - (sprite.Animation.FrameHeight / 2));
                            bullet.Target = new Vector2(0.0f, -1.0f) * orbSpeed;
                        }
                        gunFired = true;

                        // The sound is inside the revival branch, so it plays once per orb
                        // actually launched.
                        PlayerState.PlaySound(SoundList.bullet);
                    }
                }
            }
        }
    }
}
