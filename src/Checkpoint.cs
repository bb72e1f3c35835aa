using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class Checkpoint : GameObject
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="level">Level object being passed in</param>
        public Checkpoint(Level level, Texture2D texture)
            : base(level, texture)
        {
            // Zero speed keeps the checkpoint in place.
            Speed = 0;

            CommonGameObjectName = CommonGameObject.checkpoint;

            Alive = true;
        }
    }
}
