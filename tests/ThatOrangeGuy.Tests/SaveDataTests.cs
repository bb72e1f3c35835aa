using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// Saved progress and the trial gate, through PlayerState.
    /// </summary>
    [Collection("Game")]
    public class SaveDataTests
    {
        [Fact]
        public void SavedFlagsComeBackAfterLoad()
        {
            PlayerState.EraseData();
            PlayerState.CompletedLevels[3] = 1;
            PlayerState.CompletedLevelsNoDeaths[3] = 1;
            PlayerState.CompletedLevelsCoins[7] = 1;
            PlayerState.SaveData();
            PlayerState.CompletedLevels[3] = 0;
            PlayerState.CompletedLevelsNoDeaths[3] = 0;
            PlayerState.CompletedLevelsCoins[7] = 0;

            PlayerState.LoadData();

            Assert.Equal(1, PlayerState.CompletedLevels[3]);
            Assert.Equal(1, PlayerState.CompletedLevelsNoDeaths[3]);
            Assert.Equal(1, PlayerState.CompletedLevelsCoins[7]);
            Assert.Equal(0, PlayerState.CompletedLevels[4]);
        }

        [Fact]
        public void EraseLeavesZerosAfterLoad()
        {
            PlayerState.CompletedLevels[0] = 1;
            PlayerState.CompletedLevelsCoins[0] = 1;
            PlayerState.SaveData();

            PlayerState.EraseData();
            PlayerState.LoadData();

            Assert.Equal(0, PlayerState.CompletedLevels[0]);
            Assert.Equal(0, PlayerState.CompletedLevelsCoins[0]);
        }

        [Fact]
        public void TrialGateOpensOnlyAfterUnlock()
        {
            Assert.False(PlayerState.CheckForUnlockedGame());
            Assert.True(Guide.IsTrialMode);

            PlayerState.UnlockGame();

            Assert.True(PlayerState.CheckForUnlockedGame());
            Assert.False(Guide.IsTrialMode);
        }
    }
}
