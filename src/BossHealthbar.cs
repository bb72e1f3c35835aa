/*
 * Draws a boss health bar 30 px above the boss sprite's position while a millisecond countdown,
 * Interval, stays positive and the boss is alive. Callers set Interval; Update counts it down and
 * copies the boss's HP and MaxHp, and Draw sizes the filled texture from those copies and draws it
 * over the empty background.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class BossHealthbar
    {
        public Texture2D healthFilled;
        public Texture2D healthEmpty;
        public float Interval;
        Boss enemy;
        /// <summary>
        /// These are refreshed only while Interval is positive, so they can lag behind the boss
        /// once the countdown ends.
        /// </summary>
        public int Hp;
        public int MaxHp;

        public BossHealthbar(Level level, Boss enemy)
        {
            this.healthFilled = level.Content.Load<Texture2D>("Sprites\\bosshealthfilled");
            this.healthEmpty = level.Content.Load<Texture2D>("Sprites\\bosshealthempty");
            this.enemy = enemy;
        }

        public void Update(GameTime gameTime)
        {
            if (Interval > 0)
            {
                Interval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                Hp = enemy.HP;
                MaxHp = enemy.MaxHp;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Interval > 0 && enemy.Alive)
            {
                spriteBatch.Draw(healthEmpty, new Rectangle((int)enemy.Sprite.Position.X, (int)enemy.Sprite.Position.Y - 30, healthEmpty.Width, healthEmpty.Height), Color.White); //background
                // The fill ratio is computed in double, so a 200 px texture at 30 of 120 HP draws
                // a 50 px fill.
                spriteBatch.Draw(healthFilled, new Rectangle((int)enemy.Sprite.Position.X, (int)enemy.Sprite.Position.Y - 30, (int)(healthFilled.Width * ((double)Hp / MaxHp)), healthFilled.Height), Color.White);
            }
        }

        /// <summary>
        /// The caller picks the vertical offset, and passing -30 matches the other overload.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int offsetY)
        {
            if (Interval > 0 && enemy.Alive)
            {
                spriteBatch.Draw(healthEmpty, new Rectangle((int)enemy.Sprite.Position.X, (int)enemy.Sprite.Position.Y + offsetY, healthEmpty.Width, healthEmpty.Height), Color.White); //background
                spriteBatch.Draw(healthFilled, new Rectangle((int)enemy.Sprite.Position.X, (int)enemy.Sprite.Position.Y + offsetY, (int)(healthFilled.Width * ((double)Hp / MaxHp)), healthFilled.Height), Color.White);
            }
        }

        public void Dispose()
        {
            this.healthFilled.Dispose();
            this.healthEmpty.Dispose();
        }
    }
}
