/*
 * Defines a faster enemy that regains 1 HP every 5 seconds, uses a shifted hit box and fires a
 * horizontal beam. The rest of its per-frame behavior comes from the base Update, called after the
 * regen step.
 */
using System;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy {
    class Frog2 : Enemy {

        /// <summary>
        /// Milliseconds until the next heal; 0 at start, so the first Update heals immediately.
        /// </summary>
        private float RegenInterval;

        public Frog2(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet) {
            
            HP = 15;
            MaxHp = HP;
            Damage = 22;
            IsShooting = false;
            MoveSpeed = 200f;
            IsFollower = true;
            IsBeaming = true;
            TimeBetweenShots = 1800;
            setBulletTint();
        }

        /// <summary>
        /// Box moves 10 px right and 5 px up from Position minus Origin before the localBounds
        /// offset.
        /// </summary>
        public override Rectangle BoundingRectangle {
            get {
                int left = (int) Math.Round( Position.X - sprite.Origin.X + 10 ) + localBounds.X;
                int top = (int) Math.Round( Position.Y - sprite.Origin.Y - 5) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public override void Update(GameTime gameTime) {
            // Heal tick: +1 HP capped at MaxHp, so 14 becomes 15 and 15 stays 15, and
            // healthBar.Interval becomes 1000. The countdown resumes on the next Update.
            if (RegenInterval <= 0) {
                RegenInterval = 5000;
                HP++;
                if (HP > MaxHp) {
                    HP = MaxHp;
                }
                healthBar.Interval = 1000;
            } else if (RegenInterval > 0) {
                RegenInterval -= (float) gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            base.Update( gameTime );
        }

        public override void FireWeapon() {
            //fire a beam

            if (IsBeaming) {
                bool firedBeam = false;
                // Fires one beam from the first non-Alive bullet within maxBullets at beamSpeed.
                // It spawns 7 px in from the frame's left edge when facing left and 30 px in from
                // the right edge when facing right, 3 px below the top.
                for (var index = 0; index < maxBullets && !firedBeam; index++) {
                    var b = bullets[index];
                    if (!b.Alive) {
                        b.Alive = true;
                        if (direction is FaceDirection.Left) {
                            b.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 7, Position.Y - sprite.Animation.FrameHeight / 2 + 3);
                            b.Target = new Vector2( -1, 0 ) * beamSpeed;
                        } else if (direction is FaceDirection.Right) {
                            b.Position = new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 30, Position.Y - sprite.Animation.FrameHeight / 2 + 3);
                            b.Target = new Vector2( 1, 0 ) * beamSpeed;
                        }
                        firedBeam = true;
                        PlayerState.PlaySound(SoundList.bullet);
                    }
                }
            }
        }
    
    }
}
