using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A hanging spike centred on Position. It starts to fall once the player walks under it and
    /// stops on the first solid tile; Level hurts the player by Damage on contact.
    /// </summary>
    class FallingObject
    {
        const float Gravity = 3500.0f;
        const float MaxFallSpeed = 900.0f;
        /// <summary>
        /// Tiles below the spike, and to either side of it, in which the player sets it off.
        /// </summary>
        const int TriggerDepth = 8;
        const int TriggerReach = 1;

        Texture2D texture;
        Level level;
        Vector2 position;
        bool isFalling;
        bool hasLanded;
        float fallSpeed;

        public int Damage = 30;

        public Vector2 Position
        {
            get { return position; }
        }

        public Rectangle BoundingBox
        {
            get
            {
                return new Rectangle((int)position.X - texture.Width / 2, (int)position.Y - texture.Height / 2,
                    texture.Width, texture.Height);
            }
        }

        /// <summary>
        /// The columns under the spike, from its bottom down TriggerDepth tiles.
        /// </summary>
        public Rectangle TriggerRectangle
        {
            get
            {
                Rectangle box = BoundingBox;
                return new Rectangle(box.Center.X - Tile.Width / 2 - TriggerReach * Tile.Width, box.Bottom,
                    (2 * TriggerReach + 1) * Tile.Width, TriggerDepth * Tile.Height);
            }
        }

        public FallingObject(Texture2D texture, Level level, Vector2 position)
        {
            this.texture = texture;
            this.level = level;
            this.position = position;
        }

        /// <summary>
        /// Starts the fall; calling it again while falling or after landing changes nothing.
        /// </summary>
        public void OnObjectFalling()
        {
            if (!hasLanded)
            {
                isFalling = true;
            }
        }

        /// <summary>
        /// While falling, speeds up under gravity and stops resting on the first impassable tile
        /// below.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!isFalling)
            {
                return;
            }
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            fallSpeed = MathHelper.Min(fallSpeed + Gravity * elapsed, MaxFallSpeed);
            position.Y += fallSpeed * elapsed;

            int bottom = BoundingBox.Bottom;
            int row = bottom / Tile.Height;
            if (bottom >= 0 && level.GetCollision((int)position.X / Tile.Width, row) == TileCollision.Impassable)
            {
                position.Y = row * Tile.Height - texture.Height / 2;
                isFalling = false;
                hasLanded = true;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, position, null, Color.White, 0.0f,
                new Vector2(texture.Width / 2.0f, texture.Height / 2.0f), 1.0f, SpriteEffects.None, 0.0f);
        }

        public void Dispose()
        {
            texture.Dispose();
        }
    }
}
