/*
 * A crack tile at a fixed position in a level that loads its texture from the level's content,
 * draws it centred on that position, and exposes a tile-sized bounding rectangle around the same
 * point for callers to test collisions against.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace ThatOrangeGuy
{
    class VanishingTile
    {
        Texture2D texture;
        Vector2 origin;
        Vector2 basePosition;
        Level level;
        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get { return basePosition; }
        }

        /// <summary>
        /// The size comes from Tile.Width and Tile.Height rather than the texture, and the top sits
        /// one pixel higher than Position.Y minus Tile.Center.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                return new Rectangle(
                    (int)Position.X - Tile.Center,
                    (int)Position.Y - Tile.Center - 1,
                    Tile.Width,
                    Tile.Height);
            }
        }

        public VanishingTile(Level level, Vector2 position)
        {
            this.level = level;
            this.basePosition = position;
            texture = Level.Content.Load<Texture2D>("Tiles/CrackTile");
            // Using the texture centre as the origin makes Position the drawn centre rather than
            // the top-left corner.
            origin = new Vector2(texture.Width / 2.0f, texture.Height / 2.0f);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, null, Color.White, 0.0f, origin, 1.0f,
                SpriteEffects.None, 0.0f);
        }

        public void Dispose()
        {
            texture.Dispose();
        }
    }
}
