/*
 * Defines a heavy enemy that stays a chosen horizontal distance to the right of the player, bobs
 * vertically on a 15-second cycle, and attacks with a horizontal beam plus a four-way diagonal
 * burst. Update sets facing, picks the distance once and snaps X when the player gets too close.
 * It then advances the bob cycle, counts down invulnerability and calls the base AttackWithWeapon
 * and updateOnFire. Its Update makes no tile collision checks.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy {
    class FlyingShark : Enemy {

        /// <summary>
        /// Milliseconds left in the 15 s bob cycle; 0 at start, so the first Update resets it.
        /// </summary>
        private float JumpInterval;
        /// <summary>
        /// Created anew on each GetDistance call.
        /// </summary>
        private Random dist;
        /// <summary>
        /// Vertical step in px per Update; integer division halves it to 1 in the slow phases.
        /// </summary>
        private int travelSpeed = 2;
        /// <summary>
        /// 700 marks that no distance has been chosen yet; none of GetDistance's choices is 700.
        /// </summary>
        private int distanceFromPlayer = 700;


        public FlyingShark(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet) {

            HP = 500;
            MaxHp = HP;
            Damage = 15;
            MoveSpeed = 100f;
            MaxWaitTime = 0.1f;
            IsShooting = true;
            IsBeaming = true;
            // Scales the burst bullets' diagonal targets; the beam uses beamSpeed instead.
            bulletSpeed = 1.5f;
            setBulletTint();
        }

        /// <summary>
        /// Box starts at Position minus Origin plus localBounds, with 15 px trimmed off the bottom.
        /// </summary>
        public override Rectangle BoundingRectangle {
            get {
                int left = (int) Math.Round( Position.X - sprite.Origin.X ) + localBounds.X;
                int top = (int) Math.Round( Position.Y - sprite.Origin.Y ) + localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height - 15);
            }
        }

        /// <summary>
        /// Next(0, 4) returns 0 to 3, and each value maps to one distance: 550, 710, 875 or 980 px.
        /// </summary>
        public void GetDistance() {
            dist = new Random();
            var num = dist.Next( 0, 4 );
            if (num == 0) {
                distanceFromPlayer = 550;
            } else if (num == 1) {
                distanceFromPlayer = 710;
            } else if (num == 2) {
                distanceFromPlayer = 875;
            } else if (num == 3) {
                distanceFromPlayer = 980;
            }

        }

        public override void Update(GameTime gameTime) {

            if (Level.Player.Position.X < Position.X) {
                direction = FaceDirection.Left;
            } else if (Level.Player.Position.X > Position.X) {
                direction = FaceDirection.Right;
            }

            // Runs only while the 700 marker remains, so in this code each shark picks its
            // distance once.
            if (distanceFromPlayer == 700) {
                GetDistance();
            }

            // Keeps the shark at least distanceFromPlayer px right of the player: with 875 and the
            // player at X 1000, any shark X below 1875 snaps to 1875. A player on the shark's
            // right gives a negative gap and also triggers the snap.
            if (Position.X - Level.Player.Position.X < distanceFromPlayer) {
                position = new Vector2(Level.Player.Position.X + distanceFromPlayer, Position.Y);
            }

            // Counting down from 15000 ms: rise 2 px per Update to 12500, sink 2 px to 10000, sink
            // 1 px to 7500, hold to 5000, rise 1 px to 2500, hold to 0, then reset. At 60 updates
            // per second, each 2.5 s phase is 150 calls, giving -300, +300, +150 and -150 px,
            // which cancel.
            if (JumpInterval > 15000f) {
                //do nothing but wait to shoot
            } else if (JumpInterval > 12500f) {
                position = Position + new Vector2( 0, -travelSpeed );
            } else if (JumpInterval > 10000f) {
                position = Position + new Vector2( 0, travelSpeed );
            } else if (JumpInterval > 7500f) {
                position = Position + new Vector2( 0, travelSpeed / 2 );
            } else if (JumpInterval > 5000f) {
                //do nothing but wait to shoot
            } else if (JumpInterval > 2500f) {
                position = Position + new Vector2( 0, -travelSpeed / 2 );
            } else if (JumpInterval > 0) {
                position = Position + new Vector2(0, 0);
            } else if (JumpInterval <= 0) {
                JumpInterval = 15000;
            }

            // Applied after the branch, so the reset frame lands just under 15000 and starts in
            // the 2 px rising phase.
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (InvulnerabilityInterval > 0) {
                InvulnerabilityInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            healthBar.Update(gameTime);

            AttackWithWeapon(gameTime);
            updateOnFire(gameTime);
        }

        /// <summary>
        /// Fires two volleys in one call, beam first and then burst. The beam's bullet is set Alive
        /// before the burst scan, so the burst never reuses it.
        /// </summary>
        public override void FireWeapon() {
            //fire a beam

            if (IsBeaming) {
                bool firedBeam = false;
                // Takes the first non-Alive bullet among the first maxBullets and launches it
                // horizontally at beamSpeed from a facing-specific muzzle offset. If no bullet is
                // free, there is no beam and no sound.
                for (var index = 0; index < maxBullets && !firedBeam; index++) {
                    var b = bullets[index];
                    if (!b.Alive) {
                        b.Alive = true;
                        if (direction is FaceDirection.Left) {
                            b.Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 20f, Position.Y - sprite.Animation.FrameHeight / 2 + 40f );
                            b.Target = new Vector2( -1, 0 ) * beamSpeed;
                        } else if (direction is FaceDirection.Right) {
                            b.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 122f, Position.Y - sprite.Animation.FrameHeight / 2 + 40f);
                            b.Target = new Vector2( 1, 0 ) * beamSpeed;
                        }
                        firedBeam = true;
                        PlayerState.PlaySound(SoundList.bullet);
                    }
                }
            }

            if (IsShooting) {
                // The burst needs four free bullets, and with fewer none launch. All four
                // diagonals are used whichever way it faces; only the spawn offsets change with
                // facing.
                int countNeeded = 4;
                var count = 0;           

                Bullet[] freeBullets = new Bullet[countNeeded];
                for (var index = 0; index < bullets.Length; index++) {
                    var b = bullets[index];
                    if (!b.Alive) {
                        freeBullets[count] = b;
                        count++;
                    }
                    if (count == countNeeded) {
                        break;
                    }
                }

                if (count == countNeeded) {
                    if (direction == FaceDirection.Left) {
                        freeBullets.ElementAt(0).Alive = true;
                        freeBullets.ElementAt(0).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 20f, Position.Y - sprite.Animation.FrameHeight / 2 - 5f);
                        freeBullets.ElementAt(0).Target =  new Vector2( -1, -1 ) * bulletSpeed;

                        freeBullets.ElementAt( 1 ).Alive = true;
                        freeBullets.ElementAt( 1 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 42f, Position.Y - sprite.Animation.FrameHeight / 2 + 48f );
                        freeBullets.ElementAt( 1 ).Target =  new Vector2( -1, 1 ) * bulletSpeed;

                        freeBullets.ElementAt( 2 ).Alive = true;
                        freeBullets.ElementAt( 2 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 100, Position.Y - sprite.Animation.FrameHeight / 2 - 15f );
                        freeBullets.ElementAt( 2 ).Target = new Vector2( 1, -1 ) * bulletSpeed;

                        freeBullets.ElementAt( 3 ).Alive = true;
                        freeBullets.ElementAt( 3 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 108, Position.Y - sprite.Animation.FrameHeight / 2 + 48f );
                        freeBullets.ElementAt( 3 ).Target = new Vector2( 1, 1 ) * bulletSpeed;
                    } else if (direction == FaceDirection.Right) {
                        freeBullets.ElementAt( 0 ).Alive = true;
                        freeBullets.ElementAt( 0 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 85f, Position.Y - sprite.Animation.FrameHeight / 2 - 20);
                        freeBullets.ElementAt( 0 ).Target =  new Vector2( -1, -1 ) * bulletSpeed;

                        freeBullets.ElementAt( 1 ).Alive = true;
                        freeBullets.ElementAt( 1 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 78f, Position.Y - sprite.Animation.FrameHeight / 2 + 50f );
                        freeBullets.ElementAt( 1 ).Target =  new Vector2( -1, 1 ) * bulletSpeed;

                        freeBullets.ElementAt( 2 ).Alive = true;
                        freeBullets.ElementAt( 2 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 165, Position.Y - sprite.Animation.FrameHeight / 2 - 10f );
                        freeBullets.ElementAt( 2 ).Target = new Vector2( 1, -1 ) * bulletSpeed;

                        freeBullets.ElementAt( 3 ).Alive = true;
                        freeBullets.ElementAt( 3 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 150, Position.Y - sprite.Animation.FrameHeight / 2 + 48f );
                        freeBullets.ElementAt( 3 ).Target =  new Vector2( 1, 1 ) * bulletSpeed;
                    }

                    // A second bullet sound plays when both the beam and the burst fire in the
                    // same call.
                    PlayerState.PlaySound(SoundList.bullet);
                }
            }
        }
    
    }
}
