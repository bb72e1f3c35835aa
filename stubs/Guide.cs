// Stand-in for the console store's trial flag (Microsoft.Xna.Framework.GamerServices.Guide), which
// MonoGame does not have. It answers unpaid: the game starts in trial, and only the game's own
// PlayerState.UnlockGame / CheckForUnlockedGame, or a test's own call, change the flag.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The store's trial flag.
    /// </summary>
    static class Guide
    {
        /// <summary>
        /// True while the game runs as the trial (unpaid).
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;
    }
}
