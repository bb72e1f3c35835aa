using ThatOrangeGuy;

namespace PelvaDex
{
    /// <summary>
    /// The first screen: Play opens the world map, Options the options menu, Exit ends the program.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        public MainMenuScreen()
        {
            AddEntry(PlayerState.menuPlayButton,
                     player => LoadingScreen.Load(ScreenManager, true, player, new GameplayScreen()));
            AddEntry(PlayerState.menuOptionsButton,
                     player => ScreenManager.AddScreen(new OptionsMenuScreen(), player));
            AddEntry(PlayerState.menuExitButton, player => ScreenManager.Game.Exit());
        }

        /// <summary>
        /// The main menu stays; Exit is the way out.
        /// </summary>
        protected override void OnCancel()
        {
        }
    }
}
