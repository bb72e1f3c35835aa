/*
 * Defines a one-hit flying enemy that slides left by a fixed step each update and is marked dead
 * once it is fully past the left edge. It builds on Boss with state changes, path following and
 * shooting switched off. While it is not alive, it plays the death sound and a random smoke puff,
 * then hands on to Boss.Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace ThatOrangeGuy
{
    class Flyer1 : Boss
    {
        /// <summary>
        /// Counts the first five updates; from the sixth update on, AdvanceBeyondLeftSide is set.
        /// </summary>
        int count;
        public Flyer1(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            Speed = 8;
            HP = 1;
            Damage = 10;
            MaxHp = 1;
            IsChangingStates = false;
            IsFollowingPath = false;
            IsShooting = false;
            CommonGameObjectName = CommonGameObject.fly;
        }
        public override void Update(GameTime gameTime)
        {
            //if the flyer is alive then move it to the left
            if (count < 5)
            {
                count++;
            }
            else
            {
                AdvanceBeyondLeftSide = true;
            }
            if (Alive)
            {
                // Moves 8 units left per update at this Speed, not scaled by time.
                Sprite.Position += new Vector2(-1, 0) * Speed;
            }
            // Marked dead once its whole width is off the left edge: for a 64 unit wide sprite,
            // when X is -64 or less.
            if ((int)Position.X <= -Sprite.Width)
            {
                Alive = false;
            }
            if (!Alive)
            {
                PlayerState.enemyDeathSound.Play();
                // Next(0, 3) picks one of three smoke variants, placed one sprite width left of
                // the position and two sprite heights above it.
                int roll = PlayerState.rand.Next(0, 3);

                Vector2 smokePosition = new Vector2(Position.X - Sprite.Width, Position.Y - Sprite.Height * 2);
                if (roll == 0)
                    level.AddGfxEffect(smokePosition, GfxEffectType.smoke1);
                else if (roll == 1)
                    level.AddGfxEffect(smokePosition, GfxEffectType.smoke2);
                else if (roll == 2)
                    level.AddGfxEffect(smokePosition, GfxEffectType.smoke3);
            }
            base.Update(gameTime);
        }
    }
}
