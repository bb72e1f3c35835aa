using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// Plays an Animation, advancing its frames as it is drawn.
    /// </summary>
    struct AnimationPlayer
    {
        /// <summary>
        /// How long a hit shows, in seconds.
        /// </summary>
        private const float HitFlashTime = 0.15f;

        private int frameIndex;
        private float time;
        private float hitTime;

        /// <summary>
        /// The animation that is playing.
        /// </summary>
        public Animation Animation { get; private set; }

        /// <summary>
        /// The bottom centre of a frame, where the position of the player or an enemy stands.
        /// </summary>
        public Vector2 Origin
        {
            get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); }
        }

        /// <summary>
        /// Starts an animation from its first frame, unless it is already playing.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            if (Animation == animation)
                return;

            Animation = animation;
            frameIndex = 0;
            time = 0.0f;
        }

        /// <summary>
        /// Shows a short hit flash in the next draws.
        /// </summary>
        public void Hit()
        {
            hitTime = HitFlashTime;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            Draw(gameTime, spriteBatch, position, spriteEffects, Color.White);
        }

        /// <summary>
        /// Advances the frame by the elapsed time and draws it at the position, tinted.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects, Color color)
        {
            if (Animation == null)
                throw new NotSupportedException("No animation is currently playing.");

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            time += elapsed;
            while (time > Animation.FrameTime)
            {
                time -= Animation.FrameTime;
                if (Animation.IsLooping)
                    frameIndex = (frameIndex + 1) % Animation.FrameCount;
                else
                    frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
            }

            if (hitTime > 0.0f)
            {
                hitTime -= elapsed;
                color = Color.Red;
            }

            Rectangle source = new Rectangle(frameIndex * Animation.FrameWidth, 0, Animation.FrameWidth, Animation.FrameHeight);
            spriteBatch.Draw(Animation.Texture, position, source, color, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);
        }
    }
}
