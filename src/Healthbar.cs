/*
 * Draws a small enemy health bar above the enemy while a millisecond countdown, Interval, is
 * positive or while isOnFire is set. Update copies HP and MaxHp and tracks the enemy's position,
 * and Draw renders the empty texture with the filled one on top, both at half their texture width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class Healthbar
    {
        public Texture2D healthFilled;
        public Texture2D healthEmpty;
        public float Interval;
        Enemy enemy;
        public int Hp;
        public int MaxHp;
        Vector2 position;
        public bool isOnFire;

        public Healthbar(Level level, Enemy enemy)
        {
            this.healthFilled = level.Content.Load<Texture2D>("Sprites\\healthfilled");
            this.healthEmpty = level.Content.Load<Texture2D>("Sprites\\healthempty");
            this.enemy = enemy;
            this.isOnFire = false;
        }

        public void Update(GameTime gameTime)
        {
            // While isOnFire holds, Interval keeps falling and can go far below zero, so once the
            // fire ends the bar stays hidden until Interval is set again.
            if (Interval > 0 || isOnFire)
            {
                Interval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                Hp = enemy.HP;
                MaxHp = enemy.MaxHp;
            }
            position = enemy.position;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Interval > 0 || isOnFire)
            {
                if (enemy.IsAlive)
                {
                    spriteBatch.Draw(healthEmpty, new Rectangle((int)position.X - healthEmpty.Width / 4, (int)position.Y - enemy.sprite.Animation.FrameHeight, healthEmpty.Width/2, healthEmpty.Height), Color.White); //background
                    // The left edge sits a quarter of the texture width left of the position,
                    // which centres the half-width bar; a 100 px texture at 3 of 4 HP fills 37 px
                    // (50 * 0.75, truncated).
                    spriteBatch.Draw(healthFilled, new Rectangle((int)position.X - healthFilled.Width / 4, (int)position.Y - enemy.sprite.Animation.FrameHeight, (int)(healthFilled.Width/2 * ((double)Hp / MaxHp)), healthEmpty.Height), Color.White);
                }
            }
        }

        public void Dispose()
        {
            this.healthFilled.Dispose();
            this.healthEmpty.Dispose();
        }
    }
}
