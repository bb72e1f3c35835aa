using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A background picture that scrolls slower than the level, repeated to fill the screen.
    /// </summary>
    class Layer
    {
        /// <summary>
        /// The background; the level disposes the first one.
        /// </summary>
        public Texture2D[] Textures { get; private set; }

        /// <summary>
        /// How far the background moves for each pixel the camera moves.
        /// </summary>
        public float ScrollRate { get; private set; }

        public Layer(ContentManager content, string basePath, float scrollRate)
        {
            Textures = new Texture2D[] { content.Load<Texture2D>(basePath) };
            ScrollRate = scrollRate;
        }

        public void Draw(SpriteBatch spriteBatch, float cameraPosition)
        {
            Draw(spriteBatch, cameraPosition, 0.0f);
        }

        /// <summary>
        /// Draws the background over the virtual screen, offset by the camera at the scroll rate.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, float cameraPosition, float cameraPositionYAxis)
        {
            Texture2D texture = Textures[0];
            int offsetX = Mod((int)(cameraPosition * ScrollRate), texture.Width);
            int offsetY = Mod((int)(cameraPositionYAxis * ScrollRate), texture.Height);

            for (int y = -offsetY; y < PlayerState.Original_Height_720; y += texture.Height)
            {
                for (int x = -offsetX; x < PlayerState.Original_Width_1280; x += texture.Width)
                {
                    spriteBatch.Draw(texture, new Vector2(x, y), Color.White);
                }
            }
        }

        private static int Mod(int value, int size)
        {
            return ((value % size) + size) % size;
        }
    }
}
