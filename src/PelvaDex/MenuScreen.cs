using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ThatOrangeGuy;

namespace PelvaDex
{
    /// <summary>
    /// A column of button textures, one of them chosen: Up and Down move the choice, select runs the
    /// chosen entry, cancel runs OnCancel.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        private readonly List<Texture2D> entryTextures = new List<Texture2D>();
        private readonly List<Action<PlayerIndex>> entryActions = new List<Action<PlayerIndex>>();
        private int selectedEntry;

        protected MenuScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Adds an entry drawn with the texture; the action gets the player who chose it.
        /// </summary>
        protected void AddEntry(Texture2D texture, Action<PlayerIndex> chosen)
        {
            entryTextures.Add(texture);
            entryActions.Add(chosen);
        }

        /// <summary>
        /// Runs when the menu is cancelled; closes it unless overridden.
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitScreen();
        }

        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            int move = (input.IsMenuDown(ControllingPlayer) ? 1 : 0) - (input.IsMenuUp(ControllingPlayer) ? 1 : 0);

            if (move != 0)
            {
                selectedEntry = (selectedEntry + move + entryTextures.Count) % entryTextures.Count;
                PlayerState.PlaySound(SoundList.menuselect);
            }

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                PlayerState.PlaySound(SoundList.menuchoose);
                entryActions[selectedEntry](playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer))
            {
                OnCancel();
            }
        }

        /// <summary>
        /// Draws the entries centred in the virtual 1280x720 screen; they slide in and out with the
        /// transition, and the chosen one is larger, untinted and pointed at.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = PlayerState.menuScreenSpriteBatch;
            float slide = TransitionPosition * TransitionPosition * 200;
            Vector2 centre = new Vector2(PlayerState.Original_Width_1280 / 2 - slide,
                                         PlayerState.Original_Height_720 / 2 - 60 * (entryTextures.Count - 1));

            spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, null,
                              Resolution.getTransformationMatrix());

            for (int i = 0; i < entryTextures.Count; i++)
            {
                Texture2D texture = entryTextures[i];
                bool selected = i == selectedEntry;
                Color color = (selected ? Color.White : Color.Gray) * (TransitionAlpha / 255f);
                Vector2 origin = new Vector2(texture.Width, texture.Height) / 2;

                spriteBatch.Draw(texture, centre, null, color, 0, origin, selected ? 1.2f : 1, SpriteEffects.None, 0);
                if (selected)
                {
                    Vector2 arrow = centre - new Vector2(texture.Width * 0.6f + 60, ScreenManager.Font.LineSpacing / 2);
                    spriteBatch.DrawString(ScreenManager.Font, ">", arrow, color);
                }
                centre.Y += 120;
            }

            spriteBatch.End();
        }
    }
}
