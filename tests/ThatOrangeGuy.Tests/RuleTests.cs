/*
 * Checks damage and map-edge rules on a real Level loaded from "Levels/0.txt" on the game thread.
 * OnLevel builds a fresh level inside game.OnGame and disposes it in a finally block, so each test
 * starts clean and a failed assert still frees the level.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// The rules the levels rest on, run on a real Level inside the game.
    /// </summary>
    [Collection("Game")]
    public class RuleTests
    {
        private readonly GameFixture game;

        public RuleTests(GameFixture game)
        {
            this.game = game;
        }

        private void OnLevel(Action<Level> action)
        {
            game.OnGame(() =>
            {
                Level level = new Level(game.Game.Services, "Levels/0.txt", 0, PlayerIndex.One, game.Game);
                try
                {
                    action(level);
                }
                finally
                {
                    level.Dispose();
                }
            });
        }

        [Fact]
        public void AHitCostsHpOncePerInvulnerabilityNoneOnEnergyAndKillsAtZero()
        {
            OnLevel(level =>
            {
                Player player = level.Player;
                int hp = player.HP;

                level.GameObjectDamagePlayer(player, 20);
                // The second hit lands inside the invulnerability the first one started, so only
                // 20 HP is lost.
                level.GameObjectDamagePlayer(player, 20);
                Assert.Equal(hp - 20, player.HP);

                // The elapsed time is one millisecond past GetInvulTime, which ends the
                // invulnerability before the next hit.
                level.Update(new GameTime(TimeSpan.FromSeconds(10), TimeSpan.FromMilliseconds(player.GetInvulTime() + 1)));
                player.IsInvulOnEnergyOn = true;
                level.GameObjectDamagePlayer(player, 20);
                Assert.Equal(hp - 20, player.HP);

                player.IsInvulOnEnergyOn = false;
                // A hit of hp is more than the hp - 20 left, so the player dies.
                level.GameObjectDamagePlayer(player, hp);
                Assert.False(player.IsAlive);
            });
        }

        [Fact]
        public void TheMapCellsOutsideTheLevelAreWallsAtTheSidesAndOpenAboveAndBelow()
        {
            OnLevel(level =>
            {
                // Cells left of column 0 and at column Width read as walls, while rows above 0 and
                // at Height read as open.
                Assert.Equal(TileCollision.Impassable, level.GetCollision(-1, 5));
                Assert.Equal(TileCollision.Impassable, level.GetCollision(level.Width, 5));
                Assert.Equal(TileCollision.Passable, level.GetCollision(5, -1));
                Assert.Equal(TileCollision.Passable, level.GetCollision(5, level.Height));
                // These two cells are inside level 0, so their results depend on that file's
                // layout.
                Assert.Equal(TileCollision.Impassable, level.GetCollision(0, level.Height - 1));
                Assert.Equal(TileCollision.Passable, level.GetCollision(1, 1));
            });
        }
    }
}
