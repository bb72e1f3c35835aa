/*
 * Defines a shooting enemy that turns toward the player, runs a one-second cycle of backing off
 * and then advancing horizontally, makes tile-checked moves and fires a three-bullet downward
 * spread. Update handles facing first and then the cycle, the tile-checked step and the
 * invulnerability countdown. It ends with the base class's AttackWithWeapon and updateOnFire.
 * FireWeapon takes its bullets from the bullets array inherited from Enemy.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy {
    class Flyer2 : Enemy {
        /// <summary>
        /// Milliseconds left in the current back-off and advance cycle. It starts at 0, so the
        /// first Update resets it to 1000.
        /// </summary>
        private float JumpInterval;
        /// <summary>
        /// Scales the back-off step: 3 px times 0.5 gives 1.5 px per Update while retreating.
        /// </summary>
        private float moveDelay = 0.5f;

        public Flyer2(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet) {

            HP = 12;
            MaxHp = HP;
            Damage = 10;
            MoveSpeed = 100f;
            IsShooting = true;
            TimeBetweenShots = 3000;
            IsMoving = false;
        }

        /// <summary>
        /// Both facings give the same box: the sprite's top-left from Position minus Origin, raised
        /// another 10 px, then offset by localBounds.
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
            // A 20 px dead zone keeps the current facing while the player is nearly level
            // horizontally, so facing does not flip back and forth near the player.
            if (Level.Player.Position.X < Position.X - 20) {
                direction = FaceDirection.Left;
            } else if (Level.Player.Position.X > Position.X + 20) {
                direction = FaceDirection.Right;
            }

            float deltaTime = (float) gameTime.ElapsedGameTime.TotalSeconds;

            // Facing is updated above even for a dead enemy; everything below is skipped once
            // IsAlive is false.
            if (!IsAlive) {
                return;
            }

            // The cycle counts down from 1000 ms. Above 750 it waits. From 750 to 500 it drifts
            // 1.5 px per Update away from the player, since Right steps toward -X. From 500 to 0
            // it moves 3 px per Update toward the player, then resets. These steps are per call,
            // not scaled by elapsed time.
            if (JumpInterval > 750f) {
                //do nothing but wait to shoot
            } else if (JumpInterval > 500f) {
                if (direction == FaceDirection.Right) {
                    position = Position + new Vector2( -3, 0 ) * moveDelay;
                } else if (direction == FaceDirection.Left) {
                    position = Position + new Vector2( 3, 0 ) * moveDelay;
                }
            } else if (JumpInterval > 0 ) {
                if (direction == FaceDirection.Right) {
                    position = Position + new Vector2(3, 0);
                } else if (direction == FaceDirection.Left ) {
                    position = Position + new Vector2(-3, 0);
                }

            } else if (JumpInterval <= 0) {
                JumpInterval = 1000;
            }

            // Subtracted after the branch, so the reset tick already uses up its frame: 1000 minus
            // 16 ms leaves 984, inside the waiting band.
            JumpInterval -= (float) gameTime.ElapsedGameTime.TotalMilliseconds;

            // The probe point lies half the bounds width (integer division) ahead of Position,
            // scaled by the facing's integer value. tileX backs off by that same value, so tileX +
            // direction below is the tile containing the probe point.
            float x = Position.X + localBounds.Width / 2 * (int) direction;
            int tileX = (int) Math.Floor(x / Tile.Width) - (int) direction;
            int tileY = (int) Math.Floor(Position.Y / Tile.Height);

            // waitTime is in seconds and floors at 0; while it runs, no tile-checked move happens.
            if (waitTime > 0) {
                waitTime = Math.Max(0, waitTime - (float) gameTime.ElapsedGameTime.TotalSeconds);
            } else {
                // Holds still when the tile ahead one row up is Impassable or the tile ahead on
                // its own row is Passable. Otherwise, if not invulnerable, it moves MoveSpeed
                // times deltaTime, e.g. 100 × 0.016 s ≈ 1.6 px along the facing.
                if (
                    Level.GetCollision(tileX + (int) direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int) direction, tileY) == TileCollision.Passable) {
                } else if (InvulnerabilityInterval <= 0f) {
                    Vector2 change = new Vector2((int)direction * MoveSpeed * deltaTime, 0);

                    position = position + change;
                }
            }
            // Counted in milliseconds, unlike waitTime, so it can end slightly below zero.
            if (InvulnerabilityInterval > 0f) {
                InvulnerabilityInterval -= (float) gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            healthBar.Update(gameTime);

            AttackWithWeapon(gameTime);
            updateOnFire(gameTime);
        }

        /// <summary>
        /// Fires only when three non-Alive bullets are found; the scan stops once three are
        /// collected. With fewer, nothing launches and no sound plays.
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
                // Facing left, two bullets angle down-left and one drops straight down, each
                // placed at fixed pixel offsets from Position adjusted by half the frame size.
                // Facing right mirrors the angles with its own offsets.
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
