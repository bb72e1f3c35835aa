/*
 * A game object that starts alive and is tagged with the cloud category, keeping the base class's
 * speed and behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;  

namespace ThatOrangeGuy
{
    class JumpMessage: GameObject
    {
        public JumpMessage(Level lvl, Texture2D texture)
                : base(lvl, texture) {
                    Alive = true;
                    CommonGameObjectName = CommonGameObject.cloud;
        }
    }
}
