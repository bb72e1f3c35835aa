using System.Linq;
using PelvaDex;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// The player's jobs, played through the real program with the controller stand-in.
    /// </summary>
    [Collection("Game")]
    public class PlayTests
    {
        private readonly GameFixture game;

        public PlayTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void PlayOpensTheWorldMap()
        {
            game.Top<MainMenuScreen>();
            game.Press("space");

            GameplayScreen map = game.Top<GameplayScreen>();

            game.WaitFor(() => GameFixture.Field<bool>(map, "MapSelectScreen") && map.IsActive);
            Assert.Equal(50, game.OnGame(() => map.NumberOfLevels));
        }
    }
}
