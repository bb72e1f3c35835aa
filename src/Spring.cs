/*
 * A spring pad that replaces the player collision handling: touching its top strip shows the touch
 * animation, launches the player and plays the trampoline sound once per contact.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
               
namespace ThatOrangeGuy
{
    class Spring : GameObject
    {
        Rectangle box;
        bool didTouch;

        public Spring(Level lvl, Texture2D texture)
            : base(lvl, texture) {
                Speed = 0;
                CommonGameObjectName = CommonGameObject.spring;
                didTouch = false;
        }

        // we only need to change the behavior code
        public override void HandlePlayerCollisions(GameTime gameTime)
        {
            // Only the top quarter counts, inset 10 px on each side, so a 60x40 sprite at (100,
            // 100) gives (110, 100, 40, 10).
            box = new Rectangle(
                Sprite.X + 10,
                Sprite.Y,
                Sprite.Width - 20,
                Sprite.Height / 4);
            if (level.Player.BoundingRectangle.Intersects(box))
            {
                Sprite.CurrentAnimation = PlayerState.StrTouch;
                // SpringJump is called on every update in which the player overlaps, while
                // didTouch limits the sound to the first frame of each contact.
                level.Player.SpringJump(gameTime);
				if (!didTouch) {
					didTouch = true;
					PlayerState.PlaySound (SoundList.trampoline);
				}
            }
            else
			{
                Sprite.CurrentAnimation = PlayerState.StrDefault;
				// Resetting here lets the next landing play the sound again.
				didTouch = false;
			}
        }
    }
}
