/*
 * Builds every shipped level through the real Level constructor on the game thread, and checks
 * that malformed maps are refused with their messages. Failures are gathered into one list and
 * asserted once, so a single run names every file that does not load.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
                // Indexes 0 to 49 are the numbered files; 50 stands for trial.txt.
                for (int index = 0; index <= 50; index++)
                {
                    string path = index < 50 ? string.Format("Levels/{0}.txt", index) : "Levels/trial.txt";
                    try
                    {
                        // The trial file is built as station 12, the station the game loads it
                        // for. Each level is disposed at once.
                        new Level(game.Game.Services, path, index < 50 ? index : 12, PlayerIndex.One, game.Game).Dispose();
                    }
                    catch (Exception e)
                    {
                        failed.Add(path + ": " + e);
                    }
                }
                return failed;
            });

            Assert.Empty(failures);
        }

        [Fact]
        public void AMapWithoutAnExitOrWithLinesOfUnequalLengthIsRefusedWithItsMessage()
        {
            // The first map has no X and fails the exit check; the second has an exit but a
            // shorter second line.
            Assert.Equal("A level must have an exit.", Refusal("#1.#", "####"));
            Assert.Equal("The length of line 2 is different from all preceeding lines.", Refusal("#1X#", "###"));
        }

        /// <summary>
        /// The message a level file of these lines is refused with.
        /// </summary>
        private string Refusal(params string[] lines)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Content", "Levels", "refused.txt");
            File.WriteAllLines(path, lines);
            try
            {
                // ThrowsAny returns the exception, so only its message crosses back from the game
                // thread.
                return game.OnGame(() => Assert.ThrowsAny<Exception>(() =>
                    new Level(game.Game.Services, "Levels/refused.txt", 0, PlayerIndex.One, game.Game)).Message);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
