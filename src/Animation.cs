using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A strip of square frames laid out left to right in one texture.
    /// </summary>
    class Animation
    {
        /// <summary>
        /// The strip of frames.
        /// </summary>
        public Texture2D Texture { get; private set; }

        /// <summary>
        /// Seconds each frame is shown.
        /// </summary>
        public float FrameTime { get; private set; }

        /// <summary>
        /// True to start again after the last frame, false to hold the last frame.
        /// </summary>
        public bool IsLooping { get; private set; }

        /// <summary>
        /// The number of frames in the strip.
        /// </summary>
        public int FrameCount
        {
            get { return Texture.Width / FrameWidth; }
        }

        /// <summary>
        /// The width of a frame; frames are square.
        /// </summary>
        public int FrameWidth
        {
            get { return Texture.Height; }
        }

        /// <summary>
        /// The height of a frame, the height of the texture.
        /// </summary>
        public int FrameHeight
        {
            get { return Texture.Height; }
        }

        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            Texture = texture;
            FrameTime = frameTime;
            IsLooping = isLooping;
        }
    }
}
