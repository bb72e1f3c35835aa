/*
 * Drives a dragon boss that holds a chosen horizontal gap to the right of the player, bobs up and
 * down on a repeating timer, and fires a forward beam plus a four-bullet spread. Update picks the
 * gap once through GetDistance and snaps X to keep it. It then steps the vertical pattern, counts
 * down invulnerability, updates the health bar and calls AttackWithWeapon. FireWeapon draws both
 * the beam and the spread from the shared bullets array by claiming entries whose Alive flag is
 * false.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ThatOrangeGuy
{
    // A dragon boss that keeps its distance from the player and fires a beam and bullet spreads.
    class Dragon1 : Enemy
    {
        /// <summary>
        /// Countdown in milliseconds for the vertical pattern. It starts at zero, so the first
        /// Update refills it to 18000 before any movement happens.
        /// </summary>
        private float JumpInterval;
        private Random dist;
        /// <summary>
        /// Pixels moved vertically per frame, not per second, so the height covered in one phase
        /// depends on the frame rate.
        /// </summary>
        private int travelSpeed = 2;
        /// <summary>
        /// 700 serves as an unset marker. Update calls GetDistance while the gap equals 700, and
        /// GetDistance only assigns 550, 710, 875 or 980, so the pick happens once.
        /// </summary>
        private int distanceFromPlayer = 700;
        public Dragon1(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 300;
            MaxHp = HP;
            Damage = 15;
            MoveSpeed = 300;
            MaxWaitTime = 0.1f;
            IsShooting = true;
            IsBeaming = true;
            bulletSpeed = 1.5f;
            setBulletTint();
        }

        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public override Rectangle BoundingRectangle
        {
            get
            {
                // Places the box at Position minus the sprite origin plus localBounds, raised 30
                // pixels. Example: Position (500,400), Origin (64,128) and localBounds at (10,5)
                // give left 446 and top 247.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) +
                    localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 30) +
                    localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public void GetDistance()
        {
            dist = new Random();
            // Next(0, 4) returns 0 to 3, so exactly one branch below runs and the gap never stays
            // at 700.
            int distChooser = dist.Next(0, 4);
            if (distChooser == 0)
            {
                distanceFromPlayer = 550;
            }
            else if (distChooser == 1)
            {
                distanceFromPlayer = 710;
            }
            else if (distChooser == 2)
            {
                distanceFromPlayer = 875;
            }
            else if (distChooser == 3)
            {
                distanceFromPlayer = 980;
            }
        }

        /// <summary>
        /// Update the Dragon Boss.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Turns to face the player. When both X values are equal neither branch runs and the
            // last facing is kept. FireWeapon reads this facing to pick its offsets and
            // directions.
            if (Level.Player.Position.X < Position.X)
            {
                direction = FaceDirection.Left;
            }
            else if (Level.Player.Position.X > Position.X)
            {
                direction = FaceDirection.Right;
            }

            if (distanceFromPlayer == 700)
            {
                GetDistance();
            }

            // If the gap is smaller than distanceFromPlayer, or the player has moved past to the
            // right, X is snapped to player X plus the gap. A larger gap is left alone. Example:
            // player at 100, dragon at 500, gap 550 gives 400 < 550, so X becomes 650.
            if (Position.X - Level.Player.Position.X < distanceFromPlayer)
            {
                position = new Vector2(Level.Player.Position.X + distanceFromPlayer, Position.Y);
            }

            // The 18000 ms cycle holds still for 3000 ms, then runs six 2500 ms phases: up, down,
            // up, up at half speed, down, down at half speed. At 60 frames per second a full phase
            // moves about 300 px and a half one 150 px, so the dragon ends at its starting height.
            if (JumpInterval > 15000)
            {
                
            }
            else if (JumpInterval > 12500)
            {
                position = Position + new Vector2(0, -travelSpeed);
            }
            else if (JumpInterval > 10000)
            {
                position = Position + new Vector2(0, travelSpeed);
            }
            else if (JumpInterval > 7500)
            {
                position = Position + new Vector2(0, -travelSpeed);
            }
            else if (JumpInterval > 5000)
            {
                position = Position + new Vector2(0, -travelSpeed * .5f);
            }
            else if (JumpInterval > 2500)
            {
                position = Position + new Vector2(0, travelSpeed);
            }
            else if (JumpInterval > 0)
            {
                position = Position + new Vector2(0, travelSpeed * .5f);
            }
            else if (JumpInterval <= 0)
            {
                // The refill frame moves nothing. The subtraction just after still applies, so the
                // next frame starts just under 18000.
                JumpInterval = 18000;
            }
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            // Update does not call base.Update, so the invulnerability countdown, health bar,
            // attack and updateOnFire are all advanced here. The invulnerability timer only counts
            // down while it is positive.
            if (InvulnerabilityInterval > 0)
            {
                InvulnerabilityInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            healthBar.Update(gameTime);
            AttackWithWeapon(gameTime);
            updateOnFire(gameTime);
        }




        /// <summary>
        /// Fires the weapon and creates a bullet that shoots with the same velocity.
        /// </summary>
        public override void FireWeapon()
        {
            // Takes the first free bullet among the first maxBullets and places it at a
            // facing-dependent offset from Position minus half the frame size. It is aimed
            // straight along X at beamSpeed. When no bullet is free, no beam fires and no sound
            // plays.
            if (IsBeaming) //Use the first free bullet as the beam.
            {
                bool beamCreated = false;
                // beamCreated ends the loop after one claim, so at most one beam is fired per
                // call.
                for (int i = 0; i < maxBullets && !beamCreated; i++){

                    Bullet newBullet = bullets[i];
                    if (!newBullet.Alive)
                    {
                        newBullet.Alive = true;
                        if (direction.Equals(FaceDirection.Left))
                        {
                            //Offsetted for left.
                            newBullet.Position = new Vector2(Position.X -
                                                        sprite.Animation.FrameWidth / 2 + 40, Position.Y -
                                                        sprite.Animation.FrameHeight / 2 - 20);
                            newBullet.Target = new Vector2(-1, 0) * beamSpeed;
                        }
                        else if (direction.Equals(FaceDirection.Right))
                        {
                            //Offsetted for right.
                            newBullet.Position = new Vector2(Position.X -
                                                        sprite.Animation.FrameWidth / 2 + 122, Position.Y -
                                                        sprite.Animation.FrameHeight / 2 + 40);
                            newBullet.Target = new Vector2(1, 0) * beamSpeed;
                        }
                        beamCreated = true;
                        PlayerState.PlaySound(SoundList.bullet);
                        
                    }
                }
            }
            // The spread needs four free bullets at once. The beam bullet is already Alive, so it
            // is never picked again here. If fewer than four are free, nothing is fired and no
            // sound plays.
            if (IsShooting)
            {
                int numOfBullets = 4;
                int bulletNumber = 0;
                Bullet[] newBullets = new Bullet[numOfBullets];
                // Scans the whole array, not just maxBullets, collecting free bullets in index
                // order and stopping at the fourth.
                for (int i = 0; i < bullets.Length; i++)
                {
                    Bullet newBullet = bullets[i];
                    if (!newBullet.Alive)
                    {
                        newBullets[bulletNumber] = newBullet;
                        bulletNumber++;
                    }
                    if (bulletNumber == numOfBullets)
                    {
                        break;
                    }
                }
                if (bulletNumber == numOfBullets)
                {
                    // Facing left, three bullets go down-left and one goes down-right. With
                    // bulletSpeed 1.5 the factors are 3, 1.5, 1.5 and 3.5.
                    if (direction == FaceDirection.Left)
                    {
                        //down and to the left, fast
                        newBullets.ElementAt(0).Alive = true;
                        newBullets.ElementAt(0).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 25, Position.Y -
                                                sprite.Animation.FrameHeight / 2 + 25);
                        newBullets.ElementAt(0).Target = new Vector2(-1, 1) * (bulletSpeed * 2);
                        //down and to the left
                        newBullets.ElementAt(1).Alive = true;
                        newBullets.ElementAt(1).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 25, Position.Y -
                                                sprite.Animation.FrameHeight / 2 + 25);
                        newBullets.ElementAt(1).Target = new Vector2(-1, 1) * bulletSpeed;
                        //down and to the left
                        newBullets.ElementAt(2).Alive = true;
                        newBullets.ElementAt(2).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 95, Position.Y -
                                                sprite.Animation.FrameHeight / 2 - 38);
                        newBullets.ElementAt(2).Target = new Vector2(-1, 1) * bulletSpeed;
                        //down and to the right
                        newBullets.ElementAt(3).Alive = true;
                        newBullets.ElementAt(3).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 75, Position.Y -
                                                sprite.Animation.FrameHeight / 2 + 70);
                        newBullets.ElementAt(3).Target = new Vector2(1, 1) * (bulletSpeed + 2);
                    }

                    else if (direction == FaceDirection.Right)
                    {
                        //up and to the left
                        newBullets.ElementAt(0).Alive = true;
                        // Facing right, the four bullets go out on all four diagonals, each scaled
                        // by bulletSpeed alone.
                        newBullets.ElementAt(0).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 85, Position.Y -
                                                sprite.Animation.FrameHeight / 2 - 20);
                        newBullets.ElementAt(0).Target = new Vector2(-1, -1) * (bulletSpeed);
                        //down and to the left
                        newBullets.ElementAt(1).Alive = true;
                        newBullets.ElementAt(1).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 78, Position.Y -
                                                sprite.Animation.FrameHeight / 2 + 50);
                        newBullets.ElementAt(1).Target = new Vector2(-1, 1) * (bulletSpeed);
                        //up and to the right
                        newBullets.ElementAt(2).Alive = true;
                        newBullets.ElementAt(2).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 165, Position.Y -
                                                sprite.Animation.FrameHeight / 2 - 10);
                        newBullets.ElementAt(2).Target = new Vector2(1, -1) * (bulletSpeed);
                        //down and to the right
                        newBullets.ElementAt(3).Alive = true;
                        newBullets.ElementAt(3).Position = new Vector2(Position.X -
                                                    sprite.Animation.FrameWidth / 2 + 150, Position.Y -
                                                sprite.Animation.FrameHeight / 2 + 48);
                        newBullets.ElementAt(3).Target = new Vector2(1, 1) * (bulletSpeed);
                    }
                    // One sound plays for the whole spread, and only when all four bullets were
                    // claimed.
                    PlayerState.PlaySound(SoundList.bullet);
                }
            }
        }
    }
}
