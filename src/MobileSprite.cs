using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// An animated sprite. Position is the top-left corner of the current frame, shared with
    /// Sprite.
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
        /// A shot's per-frame velocity; a boss keeps its spawn point here.
        /// </summary>
        public Vector2 Target { get; set; }

        /// <summary>
        /// Pixels moved per update, for objects that move themselves.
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
        /// Advances the animation.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            Sprite.Update(gameTime);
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
