using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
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

        /// <summary>
        /// Back to the main menu with the given stations beaten and the cursor on a station, then Play.
        /// </summary>
        private GameplayScreen OpenMap(int cursor, params int[] beaten)
        {
            game.OnGame(() =>
            {
                Guide.IsTrialMode = true;
                System.Array.Clear(PlayerState.CompletedLevels, 0, 50);
                foreach (int station in beaten)
                    PlayerState.CompletedLevels[station] = 1;
                PlayerState.LastLevel = cursor;
                LoadingScreen.Load(game.ScreenManager, false, null, new MainMenuScreen());
            });
            game.Top<MainMenuScreen>();
            game.Press("space");
            GameplayScreen map = game.Top<GameplayScreen>();
            game.WaitFor(() => map.IsActive && GameFixture.Field<bool>(map, "MapSelectScreen"));
            return map;
        }

        private Level PlayStation(GameplayScreen map)
        {
            game.Press("space");
            game.WaitFor(() => GameFixture.Field<Level>(map, "level") != null && !GameFixture.Field<bool>(map, "IsLoading"), 30);
            return GameFixture.Field<Level>(map, "level");
        }

        private static int Cursor(GameplayScreen map)
        {
            return GameFixture.Field<int>(map, "MapSelectCursorIndex");
        }

        [Fact]
        public void PlayOpensTheWorldMapOnTheLastStation()
        {
            GameplayScreen map = OpenMap(3, 0, 1, 2);

            Assert.Equal(3, game.OnGame(() => Cursor(map)));
            Assert.Equal(50, map.NumberOfLevels);
            Assert.Equal("Track6", game.OnGame(() => MediaPlayer.Queue.ActiveSong.Name));
        }

        [Fact]
        public void OptionsClearErasesTheSavedProgressAndBackReturns()
        {
            game.OnGame(() =>
            {
                PlayerState.CompletedLevels[5] = 1;
                PlayerState.SaveData();
                LoadingScreen.Load(game.ScreenManager, false, null, new MainMenuScreen());
            });
            game.Top<MainMenuScreen>();
            game.Press("Down");
            game.Press("space");
            game.Top<OptionsMenuScreen>();
            game.Press("space");
            game.OnGame(() => PlayerState.LoadData());
            Assert.Equal(0, PlayerState.CompletedLevels[5]);

            game.Press("Down");
            game.Press("space");
            game.Top<MainMenuScreen>();
        }

        [Fact]
        public void TheCursorMovesOnlyPastBeatenStationsAndALoadsTheStation()
        {
            GameplayScreen map = OpenMap(0);
            game.Press("Right");
            Assert.Equal(0, game.OnGame(() => Cursor(map)));

            map = OpenMap(0, 0);
            game.Press("Right");
            Assert.Equal(1, game.OnGame(() => Cursor(map)));

            Level level = PlayStation(map);
            Assert.Equal(1, level.CurrentLevel);
            Assert.Equal("Track1", game.OnGame(() => MediaPlayer.Queue.ActiveSong.Name));
        }

        [Fact]
        public void RunJumpShootBurnSprintAndShieldInALevel()
        {
            Level level = PlayStation(OpenMap(0));
            game.WaitFor(() => level.Player.isOnGround);
            Vector2 start = game.OnGame(() => level.Player.Position);

            game.Press("Right", 500);
            Assert.True(game.OnGame(() => level.Player.Position.X) > start.X + 64);

            game.Down("space");
            game.WaitFor(() => level.Player.Position.Y < start.Y - 32);
            game.Up("space");

            game.Press("c");
            Assert.Contains(game.OnGame(() => level.Player.bullets), bullet => bullet.Alive);

            game.Down("x");
            game.WaitFor(() => level.Player.meleeAttack.Alive);
            game.Up("x");

            game.Down("s");
            game.WaitFor(() => level.Player.IsRunningOnEnergy);
            game.Up("s");
            game.Down("a");
            game.WaitFor(() => level.Player.IsInvulOnEnergyOn);
            game.Up("a");
        }

        [Fact]
        public void TheRightStickLooksUpAndDownInALevelTallerThanTheScreen()
        {
            Level level = PlayStation(OpenMap(2, 0, 1));
            game.WaitFor(() => level.cameraPositionYAxis > 0);
            // Dropped from a tile above, so the player lands on the platform from above.
            game.OnGame(() => level.Player.Position = new Vector2(7 * Tile.Width, 13 * Tile.Height));
            game.WaitFor(() => level.Player.isOnGround && level.Player.Position.Y == 14 * Tile.Height);

            game.Down("i");
            game.WaitFor(() => level.cameraPositionYAxis >= 192);
            game.Up("i");
            game.Down("k");
            game.WaitFor(() => level.cameraPositionYAxis <= 64);
            game.Up("k");
        }

        [Fact]
        public void ADeadPlayerRespawnsOnAWhenTheSkullTrailReachesTheSpawnPoint()
        {
            Level level = PlayStation(OpenMap(0));
            Vector2 spawn = game.OnGame(() => level.Player.spawnPoint);

            game.OnGame(() => level.Player.Position = new Vector2(47 * Tile.Width + Tile.Width, 11 * Tile.Height));
            game.WaitFor(() => !level.Player.IsAlive);
            game.Press("space");
            game.WaitFor(() => level.Player.IsAlive);

            Assert.Equal(1, level.deathCount);
            Assert.Equal(spawn, game.OnGame(() => level.Player.Position));
        }

        [Fact]
        public void TheExitSavesTheStarsAndOpensTheNextStation()
        {
            GameplayScreen screen = OpenMap(0);
            Level level = PlayStation(screen);

            game.OnGame(() => level.Player.Position = new Vector2(53 * Tile.Width + Tile.Width / 2, 12 * Tile.Height));
            game.WaitFor(() => level.ReachedExit);
            game.Press("space");
            GameplayScreen map = game.Top<GameplayScreen>();
            game.WaitFor(() => map != screen && map.IsActive);
            game.Press("Right");

            Assert.Equal(1, game.OnGame(() => Cursor(map)));
            game.OnGame(() =>
            {
                System.Array.Clear(PlayerState.CompletedLevels, 0, 50);
                PlayerState.LoadData();
            });
            Assert.Equal(1, PlayerState.CompletedLevels[0]);
            Assert.Equal(1, PlayerState.CompletedLevelsNoDeaths[0]);
            Assert.Equal(0, PlayerState.CompletedLevelsCoins[0]);

            // A second run with a death and three coins earns the coin star and keeps the other.
            game.Press("Left");
            level = PlayStation(map);
            game.OnGame(() =>
            {
                level.deathCount = 1;
                level.coinCount = 3;
                level.Player.Position = new Vector2(53 * Tile.Width + Tile.Width / 2, 12 * Tile.Height);
            });
            game.WaitFor(() => level.ReachedExit);
            game.Press("space");
            game.WaitFor(() => game.Screens.LastOrDefault() is GameplayScreen next && next != map && next.IsActive);
            Assert.Equal(1, PlayerState.CompletedLevelsNoDeaths[0]);
            Assert.Equal(1, PlayerState.CompletedLevelsCoins[0]);
        }

        [Fact]
        public void PauseResumesGoesToTheMapAndQuitsToTheMainMenu()
        {
            GameplayScreen screen = OpenMap(0);
            PlayStation(screen);

            game.Press("Escape");
            game.Top<PauseMenuScreen>();
            game.Press("Return");
            game.WaitFor(() => screen.IsActive);

            game.Press("Escape");
            game.Top<PauseMenuScreen>();
            game.Press("Down");
            game.Press("Return");
            GameplayScreen map = game.Top<GameplayScreen>();
            game.WaitFor(() => map != screen && map.IsActive && GameFixture.Field<bool>(map, "MapSelectScreen"));

            game.Press("Escape");
            game.Top<PauseMenuScreen>();
            game.Press("Down");
            game.Press("Return");
            game.Top<MainMenuScreen>();
        }

        [Fact]
        public void TheTrialLoadsTheTrialLevelFromStationTwelveOn()
        {
            GameplayScreen map = OpenMap(12, Enumerable.Range(0, 12).ToArray());
            Level level = PlayStation(map);

            Assert.Equal(12, level.CurrentLevel);
            Assert.Equal("Boss", game.OnGame(() => MediaPlayer.Queue.ActiveSong.Name));
            Assert.Equal("Backgrounds/darkforest", GameFixture.Field<Layer[]>(level, "layers")[0].Textures[0].Name);
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void CoinsCheckpointsEnemiesTheRocketAndTheSheepWork()
        {
            Level level = PlayStation(OpenMap(1, 0));
            game.WaitFor(() => level.Player.isOnGround);

            StandOn(level, CommonGameObject.coin);
            game.WaitFor(() => level.coinCount == 1);

            Vector2 spawn = game.OnGame(() => level.Player.spawnPoint);
            StandOn(level, CommonGameObject.checkpoint);
            game.WaitFor(() => level.Player.spawnPoint != spawn);

            Enemy walker = game.OnGame(() => level.enemies.First(e => e is Walker5));
            Vector2 walkerStart = game.OnGame(() => walker.Position);
            game.WaitFor(() => walker.Position != walkerStart);

            StandOn(level, CommonGameObject.rocket);
            game.WaitFor(() => level.RocketLevel);
            game.WaitFor(() => !level.RocketLevel, 30);

            StandOn(level, CommonGameObject.sheep);
            game.WaitFor(() => level.JumpLevel);
            game.WaitFor(() => !level.JumpLevel, 30);
        }

        /// <summary>
        /// Puts the player on the object, no lower than the floor of the maps (some sit in it).
        /// </summary>
        private void StandOn(Level level, CommonGameObject kind)
        {
            game.OnGame(() =>
            {
                GameObject target = level.CommonObj.First(o => o.CommonGameObjectName == kind && o.Alive);
                level.Player.Position = new Vector2(target.BoundingBox.Center.X, System.Math.Min(target.BoundingBox.Bottom - 1, 12 * Tile.Height));
            });
        }
    }
}
