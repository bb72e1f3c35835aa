/*
 * Plays the game's jobs through the one shared running game. Each test first resets progress and
 * screens on the game thread, then presses keys through X, which the virtual controller mirrors.
 * It then polls the game's state with WaitFor inside the game's own update. Private fields of
 * screens and levels are read by name through reflection. Saved progress is checked by reloading
 * it from the store, not by reading what is in memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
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
        /// <summary>
        /// The same running game for every test in the collection, so each test sets up the screens
        /// and progress it needs instead of trusting what the last one left.
        /// </summary>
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
            // The reset runs inside an update so it cannot race the game's own reads of
            // PlayerState. Trial mode is set again because a station's result could unlock the
            // game.
            game.OnGame(() =>
            {
                Guide.IsTrialMode = true;
                PlayerState.EraseData();
                foreach (int station in beaten)
                    PlayerState.CompletedLevels[station] = 1;
                // The map opens with its cursor on LastLevel, as the first test checks.
                PlayerState.LastLevel = cursor;
                // A fresh main menu is loaded, whatever screens the previous test left on top.
                LoadingScreen.Load(game.ScreenManager, false, null, new MainMenuScreen());
            });
            game.Top<MainMenuScreen>();
            // Space is the A button, and Play is the main menu's first entry.
            game.Press("space");
            return Map();
        }

        /// <summary>
        /// The gameplay screen on top other than the one named, once it shows the map.
        /// </summary>
        private GameplayScreen Map(GameScreen other = null)
        {
            // Passing the old screen makes this wait for a new gameplay screen after leaving a
            // level, not the one still on the stack.
            GameplayScreen map = game.Top<GameplayScreen>(other);
            game.WaitFor(() => GameFixture.Field<bool>(map, "MapSelectScreen"));
            return map;
        }

        private Level PlayStation(GameplayScreen map)
        {
            game.Press("space");
            // A non-null level is not enough while IsLoading is still set. The 30 seconds allow
            // for building a level, which can outlast the default wait.
            game.WaitFor(() => GameFixture.Field<Level>(map, "level") != null && !GameFixture.Field<bool>(map, "IsLoading"), 30);
            return GameFixture.Field<Level>(map, "level");
        }

        private static int Cursor(GameplayScreen map)
        {
            // Reads the field without switching threads; callers wrap it in OnGame or WaitFor.
            return GameFixture.Field<int>(map, "MapSelectCursorIndex");
        }

        /// <summary>
        /// The three kinds of star of a station as saved, read back from the store.
        /// </summary>
        private int[] Saved(int station)
        {
            return game.OnGame(() =>
            {
                // Clearing the three arrays before LoadData means only stored stars come back; a
                // star kept in memory but never saved reads as 0. The result is {beaten, no
                // deaths, all coins} for the station.
                Array.Clear(PlayerState.CompletedLevels, 0, 50);
                Array.Clear(PlayerState.CompletedLevelsNoDeaths, 0, 50);
                Array.Clear(PlayerState.CompletedLevelsCoins, 0, 50);
                PlayerState.LoadData();
                return new[] { PlayerState.CompletedLevels[station], PlayerState.CompletedLevelsNoDeaths[station], PlayerState.CompletedLevelsCoins[station] };
            });
        }

        /// <summary>
        /// The level last built was built from the given level file.
        /// </summary>
        private void AssertBuiltFrom(string file)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Content", "Levels", file));
            // The lines must match the file's lines one for one, in order.
            Assert.Equal(lines, game.OnGame(() => PlayerState.tilemap.ToArray()));
        }

        [Fact]
        public void TheGameStartsOnTheMainMenuWithTheSavedProgressAndPlayOpensTheMapOnTheLastStation()
        {
            // The fixture saved stations 0 and 1 as beaten before the start.
            Assert.Equal(new[] { typeof(MainMenuScreen) }, game.StartScreens);
            // Progress was cleared from memory before the start, so these values can only have
            // come from the store.
            Assert.Equal(new[] { 1, 1, 0 }, game.StartProgress.Take(3));

            GameplayScreen map = OpenMap(3, 0, 1, 2);

            Assert.Equal(3, game.OnGame(() => Cursor(map)));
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
            Assert.Equal(0, Saved(5)[0]);

            game.Press("Down");
            game.Press("space");
            game.Top<MainMenuScreen>();
        }

        [Fact]
        public void TheCursorMovesOnlyPastBeatenStationsAndALoadsTheStation()
        {
            // With no station beaten, Right must leave the cursor on station 0.
            GameplayScreen map = OpenMap(0);
            game.Press("Right");
            Assert.Equal(0, game.OnGame(() => Cursor(map)));

            // With station 0 beaten, Right can move on to station 1.
            map = OpenMap(0, 0);
            game.Press("Right");
            game.WaitFor(() => Cursor(map) == 1);

            Level level = PlayStation(map);
            Assert.Equal(1, level.CurrentLevel);
            Assert.Equal("Track1", game.OnGame(() => MediaPlayer.Queue.ActiveSong.Name));
        }

        [Fact]
        public void TheLeftStickMovesTheMapCursorWhenPushed()
        {
            // Stations 0 to 3 are beaten. Pushing down takes the cursor from 3 to 5 and pushing up
            // takes it back to 3.
            GameplayScreen map = OpenMap(3, 0, 1, 2, 3);
            LeftStickY(1);
            game.WaitFor(() => Cursor(map) == 5);
            // The stick is centred between the pushes and at the end, since the keyboard never
            // moves the left stick and a held stick would carry over into later tests.
            LeftStickY(0);
            LeftStickY(-1);
            game.WaitFor(() => Cursor(map) == 3);
            LeftStickY(0);
        }

        /// <summary>
        /// The SDL calls are declared again here because the controller class keeps its own
        /// private.
        /// </summary>
        [DllImport("libSDL2-2.0.so.0")]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// Holds the left stick of the controller stand-in, which the keyboard leaves alone, at the
        /// given Y as the game reads it (down positive; MonoGame turns SDL's Y axis round), until
        /// the game sees it.
        /// </summary>
        private void LeftStickY(float y)
        {
            // Device 0 is the virtual controller, which Attach adds only when SDL sees no
            // joystick. For example, y = 1 sends -32767 on SDL's axis 1, which the game reads back
            // as +1.
            game.OnGame(() => SDL_JoystickSetVirtualAxis(SDL_JoystickOpen(0), 1, (short)(-y * short.MaxValue)));
            // The tolerance covers the scaling from the short axis value to a float.
            game.WaitFor(() => Math.Abs(GamePad.GetState(PlayerIndex.One).ThumbSticks.Left.Y - y) < 0.01f);
        }

        [Fact]
        public void RunJumpShootBurnSprintAndShieldInALevel()
        {
            Level level = PlayStation(OpenMap(0));
            game.WaitFor(() => level.Player.isOnGround);
            Vector2 start = game.OnGame(() => level.Player.Position);
            // From the start at rest, the same number of level updates with the pad as it is.
            Func<float> run = () => game.OnGame(() =>
            {
                level.Player.Position = start;
                level.Player.Velocity = Vector2.Zero;
                for (int i = 0; i < 20; i++)
                    level.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
                return level.Player.Position.X - start.X;
            });

            game.Down("Right");
            // Waiting until the player has walked more than a tile shows the input reaches the
            // level before anything is measured.
            game.WaitFor(() => level.Player.Position.X > start.X + 64);
            float walked = run();
            // S holds the right trigger, which sprints.
            game.Down("s");
            float sprinted = run();
            game.Up("s");
            game.Up("Right");
            // Sprinting must cover at least 1.3 times the walking distance.
            Assert.True(sprinted > walked * 1.3f, sprinted + " against " + walked);

            game.Down("space");
            // Y grows downward, so the player has risen half a tile.
            game.WaitFor(() => level.Player.Position.Y < start.Y - 32);
            game.Up("space");

            // C is the X button, which fires a shot.
            game.Down("c");
            game.WaitFor(() => level.Player.bullets.Any(bullet => bullet.Alive));
            game.Up("c");

            // X is the B button, which starts the melee attack.
            game.Down("x");
            game.WaitFor(() => level.Player.meleeAttack.Alive);
            game.Up("x");

            float energy = game.OnGame(() => level.Player.CurrentEnergy);
            // A holds the left trigger, which turns on the shield; it must drain more than 10
            // energy while the player is invulnerable.
            game.Down("a");
            game.WaitFor(() => level.Player.IsInvulOnEnergyOn && level.Player.CurrentEnergy < energy - 10);
            game.Up("a");
        }

        [Fact]
        public void ABeltCarriesThePlayerAndUpClimbsALadder()
        {
            Level level = PlayStation(OpenMap(0));
            game.WaitFor(() => level.Player.isOnGround);

            // Wholly on the right-running belt at columns 27 and 28.
            float x = 27 * Tile.Width + Tile.Width / 2;
            game.OnGame(() => level.Player.Position = new Vector2(x, 12 * Tile.Height));
            // With no input, the belt must carry the player more than half a tile to the right,
            // past 1792.
            game.WaitFor(() => level.Player.Position.X > x + Tile.Width / 2);

            // At the foot of the ladder in column 5, whose top is row 8.
            game.OnGame(() => level.Player.Position = new Vector2(5 * Tile.Width + Tile.Width / 2, 12 * Tile.Height));
            game.WaitFor(() => level.Player.isOnGround);
            game.Down("Up");
            // Climbing must lift the feet above Y 576, more than three tiles up the ladder.
            game.WaitFor(() => level.Player.IsClimbing && level.Player.Position.Y < 9 * Tile.Height);
            game.Up("Up");
        }

        [Fact]
        public void TheSpringStandsOnTheFloorAndLaunchesAPlayerWhoHoldsAHigherThanAJump()
        {
            Level level = PlayStation(OpenMap(0));
            game.WaitFor(() => level.Player.isOnGround);
            float floor = game.OnGame(() => level.Player.Position.Y);
            // Single throws unless the station has exactly one spring.
            Spring spring = game.OnGame(() => level.CommonObj.OfType<Spring>().Single());
            // Its bottom 10 pixels overlap the floor tile.
            Assert.Equal(floor + 10, game.OnGame(() => spring.BoundingBox.Bottom));

            // Space stays held through both measurements, so the spring sees A already down when
            // the player touches it.
            game.Down("space");
            float jump = floor - Apex(level);
            game.WaitFor(() => level.Player.isOnGround);

            // Dropped onto the spring from three tiles up, with A held since the jump, so the
            // press is in before the contact however slow the frames.
            game.OnGame(() =>
            {
                // The player starts centred on the spring, 192 pixels above the floor.
                level.Player.Position = new Vector2(spring.BoundingBox.Center.X, floor - 3 * Tile.Height);
                level.Player.Velocity = Vector2.Zero;
            });
            float launch = floor - Apex(level);
            game.Up("space");

            // The spring's launch must be more than twice the height of a plain jump.
            Assert.True(launch > 2 * jump, launch + " against " + jump);
        }

        /// <summary>
        /// The least Y of the player's feet once he rises, read until he is a tile below it again.
        /// </summary>
        private float Apex(Level level)
        {
            // Starts at float.MaxValue so the first reading becomes the top.
            float top = float.MaxValue;
            // Waits for upward motion first, so a player still on the ground is not read as the
            // apex.
            game.WaitFor(() => level.Player.Velocity.Y < 0);
            game.WaitFor(() =>
            {
                top = Math.Min(top, level.Player.Position.Y);
                // Reading stops once the feet are a tile below the top or the player lands. For
                // example, with a top at 500, it stops once Y passes 564.
                return level.Player.Position.Y > top + Tile.Height || level.Player.isOnGround;
            });
            return top;
        }

        [Fact]
        public void TheRightStickLooksUpAndDownInALevelTallerThanTheScreen()
        {
            // Station 2 is opened with stations 0 and 1 beaten.
            Level level = PlayStation(OpenMap(2, 0, 1));
            game.WaitFor(() => level.cameraPositionYAxis > 0);
            // Dropped from a tile above, so the player lands on the platform from above.
            game.OnGame(() => level.Player.Position = new Vector2(7 * Tile.Width, 13 * Tile.Height));
            // Dropped from Y 832 onto the platform, the player's feet must rest exactly at row 14,
            // Y 896.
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

            // The player is placed at X 3072, Y 704, a spot where he dies.
            game.OnGame(() => level.Player.Position = new Vector2(47 * Tile.Width + Tile.Width, 11 * Tile.Height));
            game.WaitFor(() => !level.Player.IsAlive);
            game.Press("space");
            game.WaitFor(() => level.Player.IsAlive);

            // One death is counted, and the respawn puts the player exactly on the spawn point.
            Assert.Equal(1, level.deathCount);
            Assert.Equal(spawn, game.OnGame(() => level.Player.Position));
        }

        [Fact]
        public void TheExitSavesTheStarsAndOpensTheNextStation()
        {
            GameplayScreen screen = OpenMap(0);
            Level level = PlayStation(screen);

            // The player is placed at X 3424, Y 768, where the exit is.
            game.OnGame(() => level.Player.Position = new Vector2(53 * Tile.Width + Tile.Width / 2, 12 * Tile.Height));
            game.WaitFor(() => level.ReachedExit);
            game.Press("space");
            GameplayScreen map = Map(screen);
            // Right can pass station 0 only once it counts as beaten.
            game.Press("Right");

            game.WaitFor(() => Cursor(map) == 1);
            // The first run had no deaths and no coins, so it stores beaten and no deaths but no
            // coin star.
            Assert.Equal(new[] { 1, 1, 0 }, Saved(0));

            // A second run with a death and three coins earns the coin star and keeps the other.
            game.Press("Left");
            game.WaitFor(() => Cursor(map) == 0);
            level = PlayStation(map);
            game.OnGame(() =>
            {
                // The counters are set directly instead of dying and collecting in play.
                level.deathCount = 1;
                level.coinCount = 3;
                level.Player.Position = new Vector2(53 * Tile.Width + Tile.Width / 2, 12 * Tile.Height);
            });
            game.WaitFor(() => level.ReachedExit);
            game.Press("space");
            // Waiting for a gameplay screen other than the map shows the exit has been handled and
            // the stars saved.
            game.Top<GameplayScreen>(map);
            Assert.Equal(new[] { 1, 1, 1 }, Saved(0));
        }

        [Fact]
        public void PauseResumesGoesToTheMapAndQuitsToTheMainMenu()
        {
            GameplayScreen screen = OpenMap(0);
            PlayStation(screen);

            // Escape is the Back button and opens the pause menu; Return is the Start button and
            // chooses Resume.
            game.Press("Escape");
            game.Top<PauseMenuScreen>();
            game.Press("Return");
            game.WaitFor(() => screen.IsActive);

            game.Press("Escape");
            game.Top<PauseMenuScreen>();
            // The pause menu's second entry goes from the station back to the map.
            game.Press("Down");
            game.Press("Return");
            GameplayScreen map = Map(screen);

            game.Press("Escape");
            game.Top<PauseMenuScreen>();
            // Over the map, the pause menu's second entry quits to the main menu.
            game.Press("Down");
            game.Press("Return");
            game.Top<MainMenuScreen>();
        }

        [Fact]
        public void TheTrialLoadsTheTrialLevelFromStationTwelveOn()
        {
            // Station 11 is built from its own file even in trial mode.
            PlayStation(OpenMap(11, Enumerable.Range(0, 11).ToArray()));
            AssertBuiltFrom("11.txt");

            // From station 12 on, the trial builds trial.txt but keeps the station number, its
            // music and its background, and stays in trial mode.
            Level level = PlayStation(OpenMap(12, Enumerable.Range(0, 12).ToArray()));
            AssertBuiltFrom("trial.txt");
            Assert.Equal(12, level.CurrentLevel);
            Assert.Equal("Boss", game.OnGame(() => MediaPlayer.Queue.ActiveSong.Name));
            Assert.Equal("Backgrounds/darkforest", GameFixture.Field<Layer[]>(level, "layers")[0].Textures[0].Name);
            Assert.True(Guide.IsTrialMode);
        }

        [Fact]
        public void CoinsCheckpointsEnemiesTheRocketAndTheSheepWork()
        {
            // Station 1 is opened with station 0 beaten.
            Level level = PlayStation(OpenMap(1, 0));
            game.WaitFor(() => level.Player.isOnGround);

            StandOn(level, CommonGameObject.coin);
            game.WaitFor(() => level.coinCount == 1);

            Vector2 spawn = game.OnGame(() => level.Player.spawnPoint);
            // A checkpoint moves the spawn point.
            StandOn(level, CommonGameObject.checkpoint);
            game.WaitFor(() => level.Player.spawnPoint != spawn);

            // An enemy of this kind must move on its own.
            Enemy walker = game.OnGame(() => level.enemies.First(e => e is Walker5));
            Vector2 walkerStart = game.OnGame(() => walker.Position);
            game.WaitFor(() => walker.Position != walkerStart);

            // The rocket and the sheep each start a special mode that must end again within 30
            // seconds.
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
                // The feet go one pixel above the object's bottom, but no lower than 768. For
                // example, a bottom of 800 gives 768 and a bottom of 700 gives 699.
                level.Player.Position = new Vector2(target.BoundingBox.Center.X, System.Math.Min(target.BoundingBox.Bottom - 1, 12 * Tile.Height));
            });
        }
    }
}
