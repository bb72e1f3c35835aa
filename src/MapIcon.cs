/*
 * Loads the green, red and yellow level marker textures once from the given content manager and
 * holds them for callers to draw. Dispose releases all three, so they must not be drawn
 * afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ThatOrangeGuy
{
    class MapIcon
    {
        public Texture2D green;
        public Texture2D red;
        public Texture2D yellow;

        public MapIcon(ContentManager Content)
        {
            green = Content.Load<Texture2D>("Sprites\\levelgreen");
            red = Content.Load<Texture2D>("Sprites\\levelred");
            yellow = Content.Load<Texture2D>("Sprites\\levelyellow");
        }

        public void Dispose()
        {
            green.Dispose();
            red.Dispose();
            yellow.Dispose();
        }
    }
}
