/*
 * Defines an enemy that regains 1 HP every 5 seconds and throws a horizontal disc. All other
 * per-frame behavior comes from the base Update, which runs after the regen step.
 */
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy {
    class Frog1 : Enemy {

        /// <summary>
        /// Milliseconds until the next 1 HP heal; 0 at start, so the first Update heals at once.
        /// </summary>
        private float RegenInterval;

        public Frog1(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet) {
            
            HP = 10;
            MaxHp = HP;
            Damage = 16;
            IsShooting = false;
            MoveSpeed = 130f;
            IsFollower = true;
            IsDiscing = true;
            TimeBetweenShots = 2000;
            setBulletTint();
        }

        public override void Update(GameTime gameTime) {
            // Every 5000 ms this adds 1 HP, capped at MaxHp, and sets healthBar.Interval to 1000.
            // The frame that heals does not also subtract elapsed time.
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
            //fire a disc

            if (IsDiscing) {
                bool firedBeam = false;
                // Launches the first non-Alive bullet in the first maxBullets slots horizontally
                // at discSpeed. With none free, nothing fires and no sound plays.
                for (var index = 0; index < maxBullets && !firedBeam; index++) {
                    var b = bullets[index];
                    if (!b.Alive) {
                        b.Alive = true;
                        if (direction is FaceDirection.Left) {
                            b.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 , Position.Y - sprite.Animation.FrameHeight / 2 );
                            b.Target = new Vector2( -1, 0 ) * discSpeed;
                        } else if (direction is FaceDirection.Right) {
                            b.Position = new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 30, Position.Y - sprite.Animation.FrameHeight / 2 );
                            b.Target = new Vector2( 1, 0 ) * discSpeed;
                        }
                        firedBeam = true;
                        PlayerState.PlaySound(SoundList.bullet);
                    }
                }
            }
        }
    
    }
}
