/*
 * Plays a sprite-sheet animation as an XNA drawable component. The sheet is cut into a grid of
 * width×height frames, Update steps through them row by row using a per-frame millisecond delay,
 * and Draw copies the current cell to Position. The texture is either passed to the second
 * constructor or loaded later by SetContent from texturePath. One of these must run before Update
 * or Draw, since each builds frameInfo. Play, Pause and Stop only toggle paused, which Update and
 * the override Draw both check.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    public class AnimationComponent : DrawableGameComponent
    {
        public int FrameDelay;
        private SpriteBatch spriteBatch;
        public Texture2D texture;
        public string texturePath;
        public int width;   // Frame width of a single animation slot
        public int height;  // Frame height of a single animation slot
        /// <summary>
        /// Per-frame delays in milliseconds, indexed [row][column]; every entry starts as
        /// FrameDelay, so timing is uniform unless entries are changed afterwards.
        /// </summary>
        public int[][] frameInfo;
        public int frameX;  // animation slot index
        public int frameY;  // animation slot index
        private TimeSpan lastGameTime;
        public bool paused;

        public Vector2 Position = Vector2.Zero;

        public bool IsMovingUp;
        public int MoveDistance;

        public float scale;

        public bool Loop = false;

        public AnimationComponent(Game game, string textureName, int frameWidth, int frameHeight)
            : base(game)
        {
            paused = true;
            FrameDelay = 66;
            this.width = frameWidth;
            this.height = frameHeight;
            this.texturePath = textureName;
            this.IsMovingUp = false;
            this.MoveDistance = 0;
            this.scale = 1f;                      
        }

        public AnimationComponent(Game game, Texture2D textureImage, int frameWidth, int frameHeight, int frameDelay)
            : base(game)
        {
            paused = true;
            this.FrameDelay = frameDelay;
            this.IsMovingUp = false;
            this.MoveDistance = 0;
            this.scale = 1f;

            width = frameWidth;
            height = frameHeight;

            texture = textureImage;
            spriteBatch = PlayerState.spriteBatch;

            // Integer division drops partial frames: a 256×128 sheet with 64×64 frames gives 2
            // rows of 4 columns.
            int rows = texture.Height / height;
            int columns = texture.Width / width;

            frameInfo = new int[rows][];
            for (int row = 0; row < rows; ++row)
            {
                frameInfo[row] = new int[columns];
                for (int i = 0; i < columns; ++i)
                {
                    frameInfo[row][i] = FrameDelay;
                }
            }
        }

        public void Play()
        {
            // Only a paused animation restarts from the first frame; calling Play while it is
            // already running keeps the current frame.
            if (this.paused)
            {
                this.frameX = this.frameY = 0;
            }
            this.paused = false;
        }

        public void Pause()
        {
            this.paused = true;
        }

        public void Stop()
        {
            this.paused = true;
        }

        public void SetContent()
        {
            spriteBatch = PlayerState.spriteBatch;
            texture = Game.Content.Load<Texture2D>(texturePath);

            int rows = texture.Height / height;
            int columns = texture.Width / width;

            frameInfo = new int[rows][];
            for (int row = 0; row < rows; ++row)
            {
                frameInfo[row] = new int[columns];
                for (int i = 0; i < columns; ++i)
                {
                    frameInfo[row][i] = FrameDelay;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (!this.paused)
            {
                int delay = frameInfo[frameY][frameX];
                // lastGameTime only moves when a frame advances, so the first Update after a long
                // pause can advance at once.
                if ((gameTime.TotalGameTime - lastGameTime).TotalMilliseconds > delay)
                {
                    if (++frameX >= frameInfo[frameY].Length)
                    {
                        // Past the last column of the last row without Loop, the animation pauses
                        // and steps frameX back so it rests on the final frame; with 2×4 frames it
                        // stops at (3, 1). Otherwise it moves to the next row, wrapping modulo the
                        // row count.
                        if (frameY + 1 == frameInfo.Length && !Loop)
                        {
                            this.paused = true;
                            this.frameX--;
                        }
                        else
                        {
                            frameY = ++frameY % frameInfo.Length;
                            frameX = 0;
                        }
                    }
                    lastGameTime = gameTime.TotalGameTime;
                }

                // Offsets Y by MoveDistance on every unpaused Update; in XNA screen space a
                // negative value moves the sprite up.
                if (IsMovingUp)
                    Position = new Vector2(Position.X, Position.Y + MoveDistance);
            }
        }

        /// <summary>
        /// Draw the Animation
        /// </summary>
        public override void Draw(GameTime gameTime )
        {
            if (!this.paused)
            {
                // Assumes the shared batch is already between Begin and End; a paused animation,
                // including a finished non-looping one, is not drawn here.
                this.spriteBatch.Draw(texture, Position,
                    new Rectangle(this.frameX * this.width, frameY * this.height,
                    this.width, this.height), Color.White);
            }
        }

        /// <summary>
        /// Draw the Animation
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draws whether or not the animation is paused, and applies scale; frame (2, 1) with
            // 64×64 frames reads the source cell at (128, 64).
            spriteBatch.Draw(texture, Position,
                new Rectangle(this.frameX * this.width, frameY * this.height,
                this.width, this.height), Color.White, 
                0f,
                Vector2.Zero,
                scale, 
                SpriteEffects.None,
                0f);
        }
    }
}
