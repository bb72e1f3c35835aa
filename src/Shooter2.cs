/*
 * Defines a stationary enemy that turns to face the player and fires a three-bullet volley that
 * way. Update sets direction from the player's X before handing off to base.Update, and FireWeapon
 * reads that direction to pick the muzzle side. The constructor sets the stats, and
 * BoundingRectangle raises the hit box 20 units above the origin-based position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace ThatOrangeGuy
{
    class Shooter2 : Enemy
    {
        public Shooter2(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 10;
            MaxHp = HP;
            Damage = 20;
            IsShooting = true;
            TimeBetweenShots = 2500;
            IsMoving = false;
        }

        #region Properties      

        public override Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X);
                left += localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 20);
                top += localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        #endregion

        public override void Update(GameTime gameTime)
        {
            // When the player's X equals this enemy's X, neither branch runs, so the previous
            // facing is kept.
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

        public override void FireWeapon()
        {
            int bulletCount = 3;

            int count = 0;
            Bullet[] current = new Bullet[bulletCount];
            // Gathers the first three idle bullets from the pool. If fewer than three are free,
            // the whole volley is skipped.
            for (int i = 0; i < bullets.Length; i++)
            {
                Bullet bullet = bullets[i];
                if (!bullet.Alive)
                {
                    current[count] = bullet;
                    count++;
                }
                if (count == bulletCount)
                {
                    break;
                }
            }
            if (count == bulletCount)
            {
                // The spawn X is Position.X minus half the frame width, plus 20 facing left or
                // plus 80 facing right. The three bullets sit 5, 45 and 25 units above the
                // half-height mark and travel at bulletSpeed+2, +1 and -2. With bulletSpeed 5, for
                // example, they move at 7, 6 and 3, so the stacked shots spread apart as they fly.
                if (direction == FaceDirection.Left)
                {
                    current.ElementAt(0).Alive = true;
                    current.ElementAt(0).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 20, Position.Y - (sprite.Animation.FrameHeight / 2) - 5);
                    current.ElementAt(0).Target = new Vector2(-1, 0f) * (bulletSpeed + 2);

                    current.ElementAt(1).Alive = true;
                    current.ElementAt(1).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 20, Position.Y - (sprite.Animation.FrameHeight / 2) - 45);
                    current.ElementAt(1).Target = new Vector2(-1, 0f) * (bulletSpeed + 1);

                    current.ElementAt(2).Alive = true;
                    current.ElementAt(2).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 20, Position.Y - (sprite.Animation.FrameHeight / 2) - 25);
                    current.ElementAt(2).Target = new Vector2(-1, 0f) * (bulletSpeed - 2);
                }
                else if (direction == FaceDirection.Right)
                {
                    current.ElementAt(0).Alive = true;
                    current.ElementAt(0).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 80, Position.Y - (sprite.Animation.FrameHeight / 2) - 5);
                    current.ElementAt(0).Target = new Vector2(1, 0f) * (bulletSpeed + 2);

                    current.ElementAt(1).Alive = true;
                    current.ElementAt(1).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 80, Position.Y - (sprite.Animation.FrameHeight / 2) - 45);
                    current.ElementAt(1).Target = new Vector2(1, 0f) * (bulletSpeed + 1);

                    current.ElementAt(2).Alive = true;
                    current.ElementAt(2).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 80, Position.Y - (sprite.Animation.FrameHeight / 2) - 25);
                    current.ElementAt(2).Target = new Vector2(1, 0f) * (bulletSpeed - 2);
                }
                // One sound per volley, played only when three idle bullets were found.
                PlayerState.PlaySound(SoundList.bullet);
            }

        }
    }
}
