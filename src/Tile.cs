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
        public Texture2D Texture { get; private set; }

        /// <summary>
        /// How the player, enemies and shots collide with this cell.
        /// </summary>
        public TileCollision Collision { get; private set; }

        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
        }

        /// <summary>
        /// Lets go of the texture; the level's ContentManager owns and unloads it.
        /// </summary>
        public void Dispose()
        {
            Texture = null;
        }
    }
}
