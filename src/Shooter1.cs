/*
 * Defines a stationary enemy that fires three bullets at once: one left, one right and one
 * straight up. The constructor sets its stats and turns shooting on and movement off.
 * BoundingRectangle lifts the hit box 10 units above the origin-based position. FireWeapon takes
 * three idle bullets from the inherited bullets pool and arms them together.
 */
using System;
using Microsoft.Xna.Framework;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class Shooter1 : Enemy
    {
        public Shooter1(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 5;
            MaxHp = HP;
            Damage = 10;
            IsShooting = true;
            TimeBetweenShots = 4000;
            IsMoving = false;
        }

        #region Properties      

        public override Rectangle BoundingRectangle
        {
            get
            {
                // The left edge is the position minus the sprite origin, plus the local bounds
                // offset. For example, Position (200,300), Origin (32,64) and localBounds at
                // (10,5) give left 178 and top 300-64-10+5 = 231.
                int left = (int)Math.Round(Position.X - sprite.Origin.X);
                left += localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 10);
                top += localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        #endregion

        public override void FireWeapon()
        {
            int bulletCount = 3;

            // Collects the first three bullets in the pool that are not alive. The volley is all
            // or nothing: if fewer than three are free, no bullet is armed and no sound plays.
            int count = 0;
            Bullet[] current = new Bullet[bulletCount];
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
                    current.ElementAt(0).Alive = true;
                    current.ElementAt(0).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2), Position.Y - (sprite.Animation.FrameHeight / 2) -6);
                    current.ElementAt(0).Target = new Vector2(-1, 0f) * bulletSpeed;

                    current.ElementAt(1).Alive = true;
                    current.ElementAt(1).Position = new Vector2(Position.X + (sprite.Animation.FrameWidth / 2), Position.Y - (sprite.Animation.FrameHeight / 2) - 6);
                    current.ElementAt(1).Target = new Vector2(1, 0f) * bulletSpeed;

                    current.ElementAt(2).Alive = true;
                    current.ElementAt(2).Position = new Vector2(Position.X, Position.Y - sprite.Animation.FrameHeight);
                    current.ElementAt(2).Target = new Vector2(0f, -1) * bulletSpeed;
                    PlayerState.PlaySound(SoundList.bullet);
                }                       
           
        }
    }
}
