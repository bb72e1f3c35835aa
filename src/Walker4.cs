/*
 * Defines a hopping walker that faces the player and walks only where the ground ahead allows.
 * Update runs base.Update first and then overwrites direction. It applies a hop step from the
 * JumpInterval countdown, probes the tiles ahead before walking, and ticks its own invulnerability
 * and health bar timers.
 */
using System;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    class Walker4 : Enemy
    {       
        /// <summary>
        /// Hop phase timer. It starts at 0, so the first live Update resets it to 1000.
        /// </summary>
        private float JumpInterval;
        public Walker4(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 8;
            MaxHp = HP;
            Damage = 41;
            MoveSpeed = 100f;
            MaxWaitTime = 0.1f;
        }

        #region Properties      

        public override Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X);
                left += localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 15);
                top += localBounds.Y;
                // The box is 15 units above the origin-based position and 10 units taller than the
                // local bounds.
                return new Rectangle(left, top, localBounds.Width, localBounds.Height+10);
            }
        }
        #endregion

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (Level.Player.Position.X < Position.X)
            {
                direction = FaceDirection.Left;
            }
            else if (Level.Player.Position.X > Position.X)
            {
                direction = FaceDirection.Right;
            }
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (!IsAlive)
            {
                return;
            }
            // Each 1000 cycle has four quarters: above 750 the walker moves up 3, above 500 it
            // moves 3 toward the player, above 250 it moves down 3, and above 0 it moves 3 back.
            // The steps are applied per call and are not scaled by elapsed time.
            if (JumpInterval > 750)
            {
                position = Position + new Vector2(0, -3);
            }
            else if (JumpInterval > 500)
            {
                if (direction == FaceDirection.Left)
                {
                    position = Position + new Vector2(-3, 0);
                }
                else if (direction == FaceDirection.Right)
                {
                    position = Position + new Vector2(3, 0);
                }
            }
            else if (JumpInterval > 250)
            {
                position = Position + new Vector2(0, 3);
            }
            else if (JumpInterval > 0)
            {
                if (direction == FaceDirection.Left)
                {
                    position = Position + new Vector2(3, 0);
                }
                else if (direction == FaceDirection.Right)
                {
                    position = Position + new Vector2(-3, 0);
                }
            }
            else if (JumpInterval <= 0)
            {
                JumpInterval = 1000;
            }
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            // posX is shifted by half the bounds width times direction's integer value, and tileX
            // steps back so that tileX + direction is the column probed. With that value at 1, X
            // 100, width 40 and Tile.Width 32: posX is 120, tileX is 2, and column 3 is tested.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);
            if (waitTime > 0)
            {
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {

                }
            }
            else
            {

                // The walker stays put if the tile ahead one row up is impassable or the tile
                // ahead on its own row is passable. Otherwise it walks, but only while not
                // invulnerable.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable || Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {

                }
                else if (InvulnerabilityInterval <= 0)
                {
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    position = position + velocity;
                }
            }

            if (InvulnerabilityInterval > 0)
            {
                InvulnerabilityInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            healthBar.Update(gameTime);
        }
    }
}
