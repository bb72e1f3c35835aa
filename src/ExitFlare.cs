/*
 * A stationary game object tagged with the belt category, the same one LeftBelt and RightBelt use,
 * with everything else inherited from GameObject.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace ThatOrangeGuy
{
    class ExitFlare : GameObject
    {
        public ExitFlare(Level lvl, Texture2D texture)
            : base(lvl, texture) {
                Speed = 0;
                CommonGameObjectName = CommonGameObject.belt;
        }
    }
}
