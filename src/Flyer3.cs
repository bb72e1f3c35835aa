/*
 * Defines a faster, tougher shooting enemy that turns toward the player, runs a one-second cycle
 * of backing off and then darting forward horizontally, makes tile-checked moves and fires a
 * three-bullet downward spread. Update sets facing, then handles the cycle, the tile-checked step
 * and the invulnerability countdown. It finishes with the base AttackWithWeapon and updateOnFire.
 * FireWeapon draws bullets from the inherited bullets array.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy {
    class Flyer3 : Enemy {
        /// <summary>
        /// Milliseconds left in the cycle; 0 at start, so the first Update sets it to 1000.
        /// </summary>
        private float JumpInterval;
        /// <summary>
        /// Back-off step factor: 6 px × 0.1 is 0.6 px per Update while retreating.
        /// </summary>
        private float moveDelay = 0.1f;

        public Flyer3(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet) {

            HP = 16;
            MaxHp = HP;
            Damage = 15;
            MoveSpeed = 140f;
            IsShooting = true;
            TimeBetweenShots = 2000f;
        }

        /// <summary>
        /// Either facing yields the same rectangle: Position minus Origin, lifted 10 px, offset by
        /// localBounds.
        /// </summary>
        public override Rectangle BoundingRectangle {
            get {
                if (direction == FaceDirection.Left) {
                    int left = (int) Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                    int top = (int) Math.Round(Position.Y - sprite.Origin.Y - 10) + localBounds.Y;
                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                } else {
                    int left = (int) Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                    int top = (int) Math.Round(Position.Y - sprite.Origin.Y - 10) + localBounds.Y;
                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                }
            }
        }

        public override void Update(GameTime gameTime) {
            // Facing changes only when the player is more than 20 px to either side; within that
            // band the previous facing stays.
            if (Level.Player.Position.X < Position.X - 20) {
                direction = FaceDirection.Left;
            } else if (Level.Player.Position.X > Position.X + 20) {
                direction = FaceDirection.Right;
            }

            float deltaTime = (float) gameTime.ElapsedGameTime.TotalSeconds;

            // The facing update above still runs for a dead enemy; the rest does not.
            if (!IsAlive) {
                return;
            }

            // Counting down from 1000 ms: it waits above 750, drifts 0.6 px per Update away from
            // the player down to 500, then darts 6 px per Update toward the player until 0, and
            // resets. Each step is per call rather than per elapsed time.
            if (JumpInterval > 750f) {
                //do nothing but wait to shoot
            } else if (JumpInterval > 500f) {
                if (direction == FaceDirection.Right) {
                    position = Position + new Vector2( -6, 0 ) * moveDelay;
                } else if (direction == FaceDirection.Left) {
                    position = Position + new Vector2( 6, 0 ) * moveDelay;
                }
            } else if (JumpInterval > 0 ) {
                if (direction == FaceDirection.Right) {
                    position = Position + new Vector2(6, 0);
                } else if (direction == FaceDirection.Left ) {
                    position = Position + new Vector2(-6, 0);
                }

            } else if (JumpInterval <= 0) {
                JumpInterval = 1000;
            }

            // Runs after the branch, so the reset frame ends just under 1000 and falls in the
            // waiting band.
            JumpInterval -= (float) gameTime.ElapsedGameTime.TotalMilliseconds;

            // Half the bounds width (integer division) ahead in the facing direction gives the
            // probe X. tileX subtracts the facing value, so tileX + direction below lands back on
            // the probe's tile.
            float x = Position.X + localBounds.Width / 2 * (int) direction;
            int tileX = (int) Math.Floor(x / Tile.Width) - (int) direction;
            int tileY = (int) Math.Floor(Position.Y / Tile.Height);

            // waitTime counts seconds down to 0 and blocks tile-checked moves until it ends.
            if (waitTime > 0) {
                waitTime = Math.Max(0, waitTime - (float) gameTime.ElapsedGameTime.TotalSeconds);
            } else {
                // No move if the tile ahead one row up is Impassable or the tile ahead at its row
                // is Passable. Otherwise, when not invulnerable, it moves MoveSpeed × deltaTime,
                // about 140 × 0.016 ≈ 2.2 px.
                if (
                    Level.GetCollision(tileX + (int) direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int) direction, tileY) == TileCollision.Passable) {
                } else if (InvulnerabilityInterval <= 0f) {
                    Vector2 change = new Vector2((int)direction * MoveSpeed * deltaTime, 0);

                    position = position + change;
                }
            }
            // Counted in milliseconds, so it may finish a little below zero.
            if (InvulnerabilityInterval > 0f) {
                InvulnerabilityInterval -= (float) gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            healthBar.Update(gameTime);

            AttackWithWeapon(gameTime);
            updateOnFire(gameTime);
        }

        /// <summary>
        /// Needs three non-Alive bullets, collected in pool order; if fewer exist, none launch and
        /// no sound plays.
        /// </summary>
        public override void FireWeapon() {
            int countNeeded = 3;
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
                // Facing left sends two bullets down-left and one straight down; facing right
                // sends two down-right and one straight down. Each bullet spawns at its own fixed
                // offset from Position adjusted by half the frame size.
                if (direction == FaceDirection.Left) {
                    freeBullets.ElementAt(0).Alive = true;
                    freeBullets.ElementAt(0).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2, Position.Y - sprite.Animation.FrameHeight / 2 + 10f);
                    freeBullets.ElementAt(0).Target = new Vector2(-1, 1) * bulletSpeed;

                    freeBullets.ElementAt( 1 ).Alive = true;
                    freeBullets.ElementAt( 1 ).Position = new Vector2( Position.X + sprite.Animation.FrameWidth / 2 - 60, Position.Y - sprite.Animation.FrameHeight / 2 + 35f );
                    freeBullets.ElementAt( 1 ).Target = new Vector2( -1, 1 ) * bulletSpeed;

                    freeBullets.ElementAt( 2 ).Alive = true;
                    freeBullets.ElementAt( 2 ).Position = new Vector2( Position.X + sprite.Animation.FrameWidth / 2 - 100, Position.Y - sprite.Animation.FrameHeight / 2 + 65f );
                    freeBullets.ElementAt( 2 ).Target = new Vector2( 0, 1) * bulletSpeed;
                } else if (direction == FaceDirection.Right) {
                    freeBullets.ElementAt( 0 ).Alive = true;
                    freeBullets.ElementAt( 0 ).Position = new Vector2( Position.X - sprite.Animation.FrameWidth / 2 + 35, Position.Y - sprite.Animation.FrameHeight / 2 + 25f );
                    freeBullets.ElementAt( 0 ).Target =  new Vector2( 1, 1 ) * bulletSpeed;

                    freeBullets.ElementAt( 1 ).Alive = true;
                    freeBullets.ElementAt( 1 ).Position = new Vector2( Position.X + sprite.Animation.FrameWidth / 2 - 20, Position.Y - sprite.Animation.FrameHeight / 2 + 15f );
                    freeBullets.ElementAt( 1 ).Target =  new Vector2( 1, 1 ) * bulletSpeed;

                    freeBullets.ElementAt( 2 ).Alive = true;
                    freeBullets.ElementAt( 2 ).Position = new Vector2( Position.X + sprite.Animation.FrameWidth / 2 - 85, Position.Y - sprite.Animation.FrameHeight / 2 + 65f );
                    freeBullets.ElementAt( 2 ).Target =  new Vector2( 0, 1 ) * bulletSpeed;
                }

                PlayerState.PlaySound(SoundList.bullet);
            }
        }
    
    }
}
