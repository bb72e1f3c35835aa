using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// Named animations cut from one sprite sheet. Each animation is a row of equal frames laid
    /// left to right; the first one added is current, and one that names a next animation hands
    /// over to it when it ends (otherwise it loops).
    /// </summary>
    class SpriteAnimation
    {
        /// <summary>
        /// One animation: its first frame on the sheet, the frame count, seconds per frame and
        /// the animation that follows it (null to loop).
        /// </summary>
        class Clip
        {
            public Rectangle First;
            public int Frames;
            public float FrameLength;
            public string Next;
        }

        Texture2D texture;
        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        Clip clip;
        string currentAnimation;
        int frame;
        float frameTimer;

        /// <summary>
        /// Top-left corner of the drawn frame, in world space.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// Colour the frame is multiplied by when drawn.
        /// </summary>
        public Color Tint { get; set; } = Color.White;

        /// <summary>
        /// False holds the current frame.
        /// </summary>
        public bool IsAnimating { get; set; } = true;

        public int X { get { return (int)Position.X; } }
        public int Y { get { return (int)Position.Y; } }
        public int Width { get { return clip == null ? 0 : clip.First.Width; } }
        public int Height { get { return clip == null ? 0 : clip.First.Height; } }

        /// <summary>
        /// The frame being shown, as a rectangle on the sheet.
        /// </summary>
        public Rectangle FrameRectangle
        {
            get { return new Rectangle(clip.First.X + frame * clip.First.Width, clip.First.Y, clip.First.Width, clip.First.Height); }
        }

        /// <summary>
        /// Name of the playing animation. Naming another one switches to it from its first frame;
        /// naming the playing one changes nothing.
        /// </summary>
        public string CurrentAnimation
        {
            get { return currentAnimation; }
            set
            {
                if (value == currentAnimation)
                {
                    return;
                }
                currentAnimation = value;
                clip = clips[value];
                frame = 0;
                frameTimer = 0;
            }
        }

        public SpriteAnimation(Texture2D texture)
        {
            this.texture = texture;
        }

        /// <summary>
        /// Adds a looping animation of <paramref name="frames"/> frames of width x height, the
        /// first at (x, y), each shown for <paramref name="frameLength"/> seconds.
        /// </summary>
        public void AddAnimation(string name, int x, int y, int width, int height, int frames, float frameLength)
        {
            AddAnimation(name, x, y, width, height, frames, frameLength, null);
        }

        /// <summary>
        /// Adds an animation that goes on to <paramref name="nextAnimation"/> after its last frame.
        /// </summary>
        public void AddAnimation(string name, int x, int y, int width, int height, int frames, float frameLength, string nextAnimation)
        {
            clips[name] = new Clip
            {
                First = new Rectangle(x, y, width, height),
                Frames = frames,
                FrameLength = frameLength,
                Next = nextAnimation
            };
            if (currentAnimation == null)
            {
                CurrentAnimation = name;
            }
        }

        /// <summary>
        /// Advances the frame time; past the last frame, moves to the next animation or loops.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!IsAnimating || clip == null)
            {
                return;
            }
            frameTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            while (frameTimer >= clip.FrameLength)
            {
                frameTimer -= clip.FrameLength;
                frame++;
                if (frame >= clip.Frames)
                {
                    frame = 0;
                    if (clip.Next != null)
                    {
                        float rest = frameTimer;
                        CurrentAnimation = clip.Next;
                        frameTimer = rest;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the current frame at Position with the tint, inside the caller's batch.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(texture, Position, FrameRectangle, Tint);
        }

        public void Dispose()
        {
            texture.Dispose();
        }
    }
}
