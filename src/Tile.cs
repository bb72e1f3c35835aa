using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// One cell of the level grid: its texture and how it collides.
    /// </summary>
    struct Tile
    {
        public const int Width = 64;
        public const int Height = 64;
        public const int Center = Width / 2;

        public static readonly Vector2 Size = new Vector2(Width, Height);

        /// <summary>
        /// The texture drawn for this cell, or null for an empty cell.
        /// </summary>
        public Texture2D Texture { get; }

        /// <summary>
        /// How the player, enemies and shots collide with this cell.
        /// </summary>
        public TileCollision Collision { get; }

        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
        }

        /// <summary>
        /// Nothing to release: the level's ContentManager owns and unloads the texture.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
