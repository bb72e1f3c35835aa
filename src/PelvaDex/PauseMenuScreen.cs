using ThatOrangeGuy;

namespace PelvaDex
{
    /// <summary>
    /// The pause menu over the map or a level: Resume, Map (only in a level: back to the world map)
    /// and Quit (to the main menu).
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        /// <param name="mapIsShowing">True when it pauses the map, false when it pauses a level.</param>
        public PauseMenuScreen(bool mapIsShowing)
        {
            IsPopup = true;

            AddEntry(PlayerState.menuResumeButton, player => ExitScreen());
            if (!mapIsShowing)
            {
                AddEntry(PlayerState.menuMapButton,
                         player => LoadingScreen.Load(ScreenManager, true, ControllingPlayer, new GameplayScreen()));
            }
            AddEntry(PlayerState.menuQuitButton,
                     player => LoadingScreen.Load(ScreenManager, false, null, new MainMenuScreen()));
        }

        /// <summary>
        /// Darkens the paused screen below the menu.
        /// </summary>
        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            base.Draw(gameTime);
        }
    }
}
