using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A 64x64 platform centred on Position that glides back and forth horizontally, turning after
    /// Range pixels either side of its start or at a solid tile, and carries the player standing
    /// on it.
    /// </summary>
    class MovableTile
    {
        /// <summary>
        /// Pixels per second.
        /// </summary>
        const float Speed = 100f;
        /// <summary>
        /// Farthest the platform goes either side of where it was placed: two tiles.
        /// </summary>
        const float Range = 128f;

        Texture2D texture;
        Level level;
        Vector2 position;
        float startX;
        int direction = 1;

        public TileCollision Collision { get; }

        /// <summary>
        /// Set by the player each frame while he rests on the platform.
        /// </summary>
        public bool PlayerIsOn { get; set; }

        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// A 64x64 box centred on Position and raised 1 px, as VanishingTile's.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get { return new Rectangle((int)position.X - Tile.Center, (int)position.Y - Tile.Center - 1, Tile.Width, Tile.Height); }
        }

        public MovableTile(Level level, Vector2 position, TileCollision collision)
        {
            this.level = level;
            this.position = position;
            startX = position.X;
            Collision = collision;
            texture = level.Content.Load<Texture2D>("Tiles/Platform");
        }

        /// <summary>
        /// Moves the platform one step, turning instead when the step would leave its range or
        /// run its leading edge into an impassable tile; a rider moves with it.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float step = direction * Speed * (float)gameTime.ElapsedGameTime.TotalSeconds;
            float newX = position.X + step;
            int column = (int)Math.Floor((newX + direction * Tile.Center) / Tile.Width);
            int row = (int)Math.Floor(position.Y / Tile.Height);
            if (Math.Abs(newX - startX) > Range || level.GetCollision(column, row) == TileCollision.Impassable)
            {
                direction = -direction;
                return;
            }
            // The rider moves by the whole pixels the box moved, so he keeps his place on it
            // though the player's position is rounded each frame.
            int before = (int)position.X;
            position.X = newX;
            if (PlayerIsOn)
            {
                level.Player.Position += new Vector2((int)position.X - before, 0);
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
