using ThatOrangeGuy;

namespace PelvaDex
{
    /// <summary>
    /// Clear erases the saved progress; Back returns to the main menu.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        public OptionsMenuScreen()
        {
            AddEntry(PlayerState.menuClearButton, player => PlayerState.EraseData());
            AddEntry(PlayerState.menuBackButton, player => ExitScreen());
        }
    }
}
