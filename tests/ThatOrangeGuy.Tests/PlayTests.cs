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
        public void RunJumpShootAndBurnInALevel()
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
        }
    }
}
