using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// The shipped level files, loaded by the real Level class.
    /// </summary>
    [Collection("Game")]
    public class LevelFileTests
    {
        private readonly GameFixture game;

        public LevelFileTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void EveryLevelFileLoads()
        {
            List<string> failures = game.OnGame(() =>
            {
                List<string> failed = new List<string>();
                for (int index = 0; index <= 50; index++)
                {
                    string path = index < 50 ? string.Format("Levels/{0}.txt", index) : "Levels/trial.txt";
                    try
                    {
                        Level level = new Level(game.Game.Services, path, index < 50 ? index : 12, PlayerIndex.One, game.Game);
                        Assert.NotNull(level.Player);
                        level.Dispose();
                    }
                    catch (System.Exception e)
                    {
                        failed.Add(path + ": " + e);
                    }
                }
                return failed;
            });

            Assert.Empty(failures);
        }
    }
}
