using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// An animated sprite that can walk toward a target point. Position is the top-left corner of
    /// the current frame, shared with Sprite.
    /// </summary>
    class MobileSprite
    {
        public SpriteAnimation Sprite { get; }

        public Vector2 Position
        {
            get { return Sprite.Position; }
            set { Sprite.Position = value; }
        }

        /// <summary>
        /// Point the sprite moves toward while IsMoving. Shots that move themselves use it as
        /// their per-frame velocity instead.
        /// </summary>
        public Vector2 Target { get; set; }

        /// <summary>
        /// Pixels moved toward Target per update.
        /// </summary>
        public float Speed { get; set; }

        public bool IsMoving { get; set; }

        public MobileSprite(Texture2D texture)
        {
            Sprite = new SpriteAnimation(texture);
        }

        /// <summary>
        /// The rectangle of the current frame in world space.
        /// </summary>
        public virtual Rectangle BoundingBox
        {
            get { return new Rectangle(Sprite.X, Sprite.Y, Sprite.Width, Sprite.Height); }
        }

        /// <summary>
        /// Advances the animation and, while IsMoving, steps Speed pixels toward Target without
        /// passing it.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            Sprite.Update(gameTime);
            if (IsMoving)
            {
                Vector2 delta = Target - Position;
                if (delta.Length() <= Speed)
                {
                    Position = Target;
                }
                else
                {
                    delta.Normalize();
                    Position += delta * Speed;
                }
            }
        }

        /// <summary>
        /// Draws the current frame inside the caller's already begun batch.
        /// </summary>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            Sprite.Draw(spriteBatch);
        }

        public virtual void Dispose()
        {
            Sprite.Dispose();
        }
    }
}
