/*
 * Defines a fast walking enemy whose FireWeapon arms one horizontal bullet from the inherited
 * pool, aimed in its facing direction.
 */
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    class Walker5 : Enemy
    {
        public Walker5(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 10;
            MaxHp = HP;
            Damage = 35;
            MoveSpeed = 170f;
            MaxWaitTime = 0.2f;
        }

        public override void FireWeapon()
        {
            // Takes the first idle bullet and returns at once. The spawn X is Position.X minus
            // half the frame width, plus 30 facing left or plus 50 facing right, at 15 units above
            // half-height. If no bullet is idle, nothing happens.
            for (int i = 0; i < this.bullets.Length; i++)
            {
                Bullet bullet = bullets[i];
                if (!bullet.Alive)
                {
                    bullet.Alive = true;
                    if (direction.Equals(FaceDirection.Left))
                    {
                        bullet.Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 30, Position.Y - (sprite.Animation.FrameHeight / 2) - 15);
                        bullet.Target = new Vector2(-1, 0f) * bulletSpeed;
                    }
                    else if (direction.Equals(FaceDirection.Right))
                    {
                        bullet.Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 50, Position.Y - (sprite.Animation.FrameHeight / 2) - 15);
                        bullet.Target = new Vector2(1, 0f) * bulletSpeed;
                    }
                    return;
                }
            }
        }

    }
}
