/*
 * Checks PlayerState persistence and the trial gate on the game thread. The first test sets flags,
 * saves them, clears them in memory and loads them again, so only stored data can pass its
 * asserts. The second test snapshots the stored unlock value and GameUnlockedOnDisk, then restores
 * both in a finally block so later tests still see a locked game.
 */
using Microsoft.Xna.Framework.GamerServices;
using Ouya.Console.Api;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// Saved progress and the trial gate, through PlayerState.
    /// </summary>
    [Collection("Game")]
    public class SaveDataTests
    {
        private readonly GameFixture game;

        public SaveDataTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void SavedFlagsComeBackAfterLoad()
        {
            game.OnGame(() =>
            {
                // Erasing first keeps earlier saves out and makes index 4 a known zero.
                PlayerState.EraseData();
                PlayerState.CompletedLevels[3] = 1;
                PlayerState.CompletedLevelsNoDeaths[3] = 1;
                PlayerState.CompletedLevelsCoins[7] = 1;
                PlayerState.SaveData();
                // Clearing the flags in memory means the asserts can pass only through LoadData.
                PlayerState.CompletedLevels[3] = 0;
                PlayerState.CompletedLevelsNoDeaths[3] = 0;
                PlayerState.CompletedLevelsCoins[7] = 0;

                PlayerState.LoadData();

                Assert.Equal(1, PlayerState.CompletedLevels[3]);
                Assert.Equal(1, PlayerState.CompletedLevelsNoDeaths[3]);
                Assert.Equal(1, PlayerState.CompletedLevelsCoins[7]);
                Assert.Equal(0, PlayerState.CompletedLevels[4]);
            });
        }

        [Fact]
        public void TrialGateOpensOnlyAfterUnlock()
        {
            // Within one update, and put back before it ends, so no screen sees the game bought.
            game.OnGame(() =>
            {
                // The stored value under Enc_N is read before UnlockGame writes it, so the finally
                // block can put it back.
                string stored = OuyaFacade.Instance.GetGameData(PlayerState.Enc_N);
                bool onDisk = PlayerState.GameUnlockedOnDisk;
                try
                {
                    // The test expects the game to start locked and in trial mode.
                    Assert.False(PlayerState.CheckForUnlockedGame());
                    Assert.True(Guide.IsTrialMode);

                    PlayerState.UnlockGame();

                    Assert.True(PlayerState.CheckForUnlockedGame());
                    Assert.False(Guide.IsTrialMode);
                }
                finally
                {
                    OuyaFacade.Instance.PutGameData(PlayerState.Enc_N, stored);
                    // Re-running the check after restoring the data makes the gate follow the
                    // restored value again.
                    PlayerState.CheckForUnlockedGame();
                    PlayerState.GameUnlockedOnDisk = onDisk;
                }
            });
        }
    }
}
