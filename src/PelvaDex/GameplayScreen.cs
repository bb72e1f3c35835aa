/*
 * Runs the game's level map and the level being played, switching between the two with the
 * MapSelectScreen flag. On the map, gamepad edges move a cursor over 50 stations, and moves are
 * allowed only next to completed levels. Pressing A starts a background thread that builds the
 * Level while IsLoading makes Update skip play and Draw show a loading screen. Progress, map
 * coordinates and carried-over health and energy live in static PlayerState fields, so they
 * persist when the screen is replaced. Clearing a level saves its completion flags, then loads a
 * fresh GameplayScreen that opens on the map at PlayerState.LastLevel.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ThatOrangeGuy;
using System.Text;
using System.Threading;
#endregion

namespace PelvaDex
{
    /// <summary>
    /// This screen implements the actual game logic: choosing a level
    /// on the map and playing the chosen level.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields

        // Animations

        private AnimationComponent playerCursor;

        /// <summary>
        /// Loaded by LoadContent and disposed and nulled in UnloadContent; drawn at the origin as
        /// the last item of both the HUD and the map batches.
        /// </summary>
        public Texture2D emptyPlaceholder;
        public Texture2D mapBackground;
        /// <summary>
        /// Loaded only when the level being loaded is the last one (index lastLevelInGame or
        /// higher), otherwise null; DrawHud draws it only under that same index condition.
        /// </summary>
        public Texture2D thanksForPlayingTexture;

        /// <summary>
        /// One randomly chosen enemy or player idle sprite, shown on the right side of the loading
        /// screen; replaced by setLoadingScreen before each level load.
        /// </summary>
        private Texture2D loadingTexture;
        private Vector2 loadingTexturePosition;


        // Game variables
        private SpriteBatch hudspriteBatch;
        /// <summary>
        /// Shared batches are taken from PlayerState in LoadContent rather than created here, so
        /// this screen does not own or dispose them.
        /// </summary>
        private SpriteBatch spriteLoadBatch;
        private SpriteBatch drawspriteBatch;

        /// <summary>
        /// Viewport size captured once in LoadContent; DrawLoadingScreen centers its text against
        /// this value, not the current viewport.
        /// </summary>
        private Vector2 viewportSize;

        /// <summary>
        /// Written by the loader thread and read by Update, Draw and HandleInput on the game
        /// thread; volatile so each read sees the latest write.
        /// </summary>
        private volatile bool IsLoading;

        private Rectangle mapBackgroundRect;

        private ContentManager content;
        private SpriteFont gameFont;
        private SpriteBatch spriteBatch;

        /// <summary>
        /// Created per level by the loader thread; holds the bar textures and the current and
        /// maximum health and energy values that DrawHud scales.
        /// </summary>
        private ProgressBar progressBar;

        /// <summary>
        /// Set while a PauseMenuScreen is on top, so Draw keeps rendering this screen underneath
        /// even though IsActive is false.
        /// </summary>
        public bool Paused;

        /// <summary>
        /// Index 0..49 into CompletedLevels and PlayerState.MapCoords; the Go methods index arrays
        /// with it directly, so it must stay in that range.
        /// </summary>
        private int MapSelectCursorIndex = 0;
        /// <summary>
        /// Latches true on any frame in trial mode, so Update can notice the moment the trial flag
        /// turns off.
        /// </summary>
        private bool WasInTrialMode = false;

        /// <summary>
        /// Filled in HandleInput from GamePad.GetState and only read there; previousGamepadState
        /// below is written both there and in HandleMapSelectScreenInput.
        /// </summary>
        private GamePadState gamepadState;
        private GamePadState previousGamepadState;

        /// <summary>
        /// Set from CheckHowManyLevelsExist in LoadContent (50); bounds the string builders and the
        /// forward scan in FindNextUnbeatenLevel.
        /// </summary>
        public int NumberOfLevels = 0;
        private bool MapSelectScreen = true;

        /// <summary>
        /// Static, so it outlives each GameplayScreen instance. It is allocated only while null, so
        /// its length is fixed by the first LoadContent. A value of 1 means completed, 0 means not.
        /// </summary>
        private static int[] CompletedLevels;

        private MapIcon mapIcon;

        private SpriteFont hudFont;

        /// <summary>
        /// Always true here; DrawMapSelectScreen refreshes the cursor's level number only while it
        /// is set.
        /// </summary>
        private bool showLaunchLevelPrompt = true;

        /// <summary>
        /// Back buffer size from PlayerState; used as the denominator when scaling map and HUD
        /// positions against the title safe area.
        /// </summary>
        private int BackBufferWidth = PlayerState.ScreenWidth;
        private int BackBufferHeight = PlayerState.ScreenHeight;

        /// <summary>
        /// Zero-based index of the level being played. It starts at -1 and is set to one below the
        /// target just before loading, because the loader pre-increments it.
        /// </summary>
        public int levelIndex = -1;


        /// <summary>
        /// Index 49 is the final level; reaching it loads and shows the thanks-for-playing overlay.
        /// </summary>
        private int lastLevelInGame = 50 - 1; // minus 1 for zero-indexed array
        private Level level;

        /// <summary>
        /// Continue state from the previous HandleInput call, so A acts once per press instead of
        /// every frame it is held.
        /// </summary>
        private bool wasContinuePressed;
        private const Buttons ContinueButton = Buttons.A;


        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public GameplayScreen()
        {
            // How long the screen takes to fade in and out; Draw uses TransitionPosition and
            // TransitionAlpha from these timings to fade the back buffer to black.
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(.8);
        }


        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // The content manager is created only once per screen; every texture, font and song
            // below comes from it and is released by content.Unload in UnloadContent.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // gameFont draws map labels and the star count; hudFont below draws the in-level stage
            // and speed text.
            gameFont = content.Load<SpriteFont>("Fonts/font");
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            // These four batches are shared objects from PlayerState; the loading screen, HUD,
            // level and map each begin and end their own batch.
            spriteBatch = PlayerState.spriteBatch;
            hudspriteBatch = PlayerState.hudspriteBatch;
            spriteLoadBatch = PlayerState.spriteLoadBatch;
            drawspriteBatch = PlayerState.drawspriteBatch;


            viewportSize = new Vector2(viewport.Width, viewport.Height);
            // The map background is stretched over the title safe area, not the full viewport.
            mapBackgroundRect = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea;

            hudFont = content.Load<SpriteFont>("spriteFont1");


            // The map track loops until LoadNextLevelThread stops it and starts a level track.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(GetTrack(SongList.Map));

            mapBackground = content.Load<Texture2D>("Sprites/mapbackground");
            emptyPlaceholder = content.Load<Texture2D>("Screens/emptyplaceholder");


            // Nulling the cached star count makes the next DrawMapIcons recount the stars, so
            // newly earned stars appear on return to the map.
            PlayerState.StarCountStr = null;
            LoadMapIcons();

            InitMapCoords();

            // CompletedLevels must exist before CheckCompletedLevels copies into it, and the
            // cursor index read next indexes it during map input.
            NumberOfLevels = CheckHowManyLevelsExist();
            if (CompletedLevels == null)
            {
                CompletedLevels = new int[NumberOfLevels];
            }
            CheckCompletedLevels();
            // Restores the cursor to the level last started, which LoadNextLevelThread stored in
            // PlayerState.LastLevel; for example, after finishing index 12 the map opens on
            // station 13.
            MapSelectCursorIndex = PlayerState.LastLevel;



            // Looping map cursor animation with 100x100 frames; DrawMapIcons positions and draws
            // it each frame, and Update advances it only on the map.
            playerCursor = new AnimationComponent(ScreenManager.Game, "Sprites/Player/mapcursor", 100, 100);
            playerCursor.FrameDelay = 100;
            playerCursor.Loop = true;
            playerCursor.SetContent();
            playerCursor.Play();

            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Unload releases everything loaded through this content manager. The explicit Dispose
            // calls below then cover objects held in fields, including progress bar textures and
            // the shared win overlay.
            content.Unload();
            content.Dispose();


            if (level != null)
            {
                level.Dispose();
            }
            if (mapIcon != null)
            {
                mapIcon.Dispose();
            }
            if (progressBar != null)
            {
                // progressBar exists only after a level has loaded, so this block runs only when a
                // level was played on this screen.
                progressBar.healthEmpty.Dispose();
                progressBar.healthFilled.Dispose();
                progressBar.energyEmpty.Dispose();
                progressBar.energyFilled.Dispose();
            }
            if (loadingTexture != null)
            {
                loadingTexture.Dispose();
            }
            // The win overlay lives on PlayerState; nulling it after disposal keeps other code
            // from drawing a disposed texture.
            if (((PlayerState.winOverlay) != null))
            {
                (PlayerState.winOverlay).Dispose();
                PlayerState.winOverlay = null;
            }
            if (mapBackground != null)
            {
                mapBackground.Dispose();
            }
            // Fields are nulled after disposal so a repeated unload, or any later null check,
            // skips them.
            mapBackground = null;
            if (emptyPlaceholder != null)
            {
                emptyPlaceholder.Dispose();
            }
            emptyPlaceholder = null;
            if (thanksForPlayingTexture != null)
            {
                thanksForPlayingTexture.Dispose();
            }
            thanksForPlayingTexture = null;
        }


        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            #region Has the user purchased the full game from within the game?
            // Guide.IsTrialMode is the XNA Gamer Services trial flag; the first branch records
            // that the game ran as a trial at least once.
            if (Guide.IsTrialMode)
            {
                WasInTrialMode = true;
            }
            else if (!Guide.IsTrialMode && WasInTrialMode)
            {
                // reload the game from the last point
                MapSelectCursorIndex = 0;
                // When a trial becomes a full game, the cursor is reset and a new GameplayScreen
                // is loaded through LoadingScreen, replacing this one.
                LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                                        new GameplayScreen());
            }
            #endregion

            // Nothing is updated while the loader thread is building a level, because that thread
            // replaces level and progressBar during the load.
            if (IsActive && !IsLoading)
            {
                if (MapSelectScreen)
                {
                    // On the map, only cursor movement and the cursor animation update; level and
                    // progressBar are left alone.
                    HandleMapSelectScreenInput();
                    playerCursor.Update(gameTime);
                }
                else
                {
                    // level is null until the loader thread assigns it, so the first frames after
                    // leaving the map skip the update.
                    if (level != null)
                    {
                        level.Update(gameTime);
                        progressBar.Update(gameTime);
                    }
                }
            }

            // The base update runs every frame regardless of the branches above, so screen
            // transitions keep advancing even while loading.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // ControllingPlayer.Value throws if no controlling player was set, so this screen must
            // be added with a player index.
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            int playerIndex = (int)ControllingPlayer.Value;

            // Input arrays are indexed by the numeric PlayerIndex, from 0 for player one up to 3.
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];

            // A pad counts as disconnected only if it was connected on the previous update, so a
            // pad that was never plugged in does not keep pausing the game.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                if (!IsLoading)
                {
                    // The pause menu is told whether the map or a level is showing; no pause menu
                    // is opened while a level is loading.
                    ScreenManager.AddScreen(new PauseMenuScreen(this.MapSelectScreen), ControllingPlayer);
                    Paused = true;
                }
            }
            else
            {
                if (!IsLoading)
                {
                    Paused = false;
                    // Continue input is read straight from GamePad rather than from the InputState
                    // argument, and it is stored in the field that HandleMapSelectScreenInput also
                    // compares against.
                    this.gamepadState = GamePad.GetState(ControllingPlayer.Value);

                    // We only act on the Continue key once the user has released it.
                    bool continuePressed = gamepadState.IsButtonDown(ContinueButton);

                    // Continue acts only on the frame A goes from up to down; on the map level is
                    // null, so only the map handler reacts to A there.
                    if (!wasContinuePressed && continuePressed)
                    {
                        if (level != null)
                        {
                            // A dead player is flagged to respawn; Level handles the respawn
                            // itself, with no reload from here.
                            if (!level.Player.IsAlive)
                            {
                                // we've died, reload the level.
                                level.Player.respawning = true;
                            }
                            else
                            {
                                // Once the exit is reached, A saves completion flags before
                                // loading a new GameplayScreen; the new screen's LoadContent then
                                // opens the map at this level.
                                if (level.ReachedExit)
                                {
                                    SaveCompletedLevels();

                                    LoadingScreen.Load(ScreenManager, true, ControllingPlayer,
                                                        new GameplayScreen());
                                }
                            }
                        }
                    }

                    // Stored on every call so the next frame can spot the up-to-down edge.
                    wasContinuePressed = continuePressed;

                    previousGamepadState = this.gamepadState;
                }
            }
        }


        /// <summary>
        /// Draws the loading message, the percentage text that PlayerState.loadingPercent holds,
        /// and the random idle sprite on a cleared black screen.
        /// </summary>
        public void DrawLoadingScreen(GameTime gameTime)
        {
            SpriteFont font = ScreenManager.Font;

            this.ScreenManager.Game.GraphicsDevice.Clear(Color.Black);

            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            Vector2 textSize = font.MeasureString(PlayerState.loadingMessage1);
            // The message is centered, then raised by 30 pixels. For a 1280x720 viewport and a
            // 200x40 message: ((1280-200)/2, (720-40)/2) = (540, 340), raised to (540, 310).
            Vector2 locationMessage1 = (viewportSize - textSize) / 2;
            locationMessage1 -= new Vector2(0, 30);

            // The percent text is placed from half the message size. With the same numbers:
            // ((1280-100)/2, (720-20)/2) = (590, 350), lowered 30 to (590, 380).
            Vector2 locationPercent = (viewportSize - textSize/2) / 2;
            locationPercent += new Vector2(0, 30);

            // White text whose alpha follows the screen transition, so the loading text fades with
            // the screen.
            Color color = new Color(255, 255, 255, TransitionAlpha );

            spriteLoadBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteLoadBatch.DrawString(font, PlayerState.loadingMessage1, locationMessage1, color);
            spriteLoadBatch.DrawString(font, PlayerState.loadingPercent, locationPercent, color);

            // The sprite is set by setLoadingScreen before the loader thread starts, but is
            // checked for null to cover a draw before the first load.
            if (loadingTexture != null)
            {
                spriteLoadBatch.Draw(loadingTexture, loadingTexturePosition, Color.White);
            }

            spriteLoadBatch.End();
        }


        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Exactly one of loading, level or map is drawn while active; the IsLoading repeats in
            // the else-if tests are always true at that point.
            if (IsActive)
            {
                if (IsLoading)
                {
                    DrawLoadingScreen(gameTime);
                }
                else if (!MapSelectScreen && !IsLoading)
                {
                    if (level != null)
                    {
                        level.Draw(gameTime, this.drawspriteBatch);
                        DrawHud();

                        // During a transition, the finished frame is darkened by the inverse of
                        // TransitionAlpha, giving the fade in from black.
                        if (TransitionPosition > 0)
                            ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
                    }
                }
                else if (MapSelectScreen && !IsLoading)
                {
                    DrawMapSelectScreen(gameTime);

                    if (TransitionPosition > 0)
                        ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
                }


            }
            else if (Paused)
            {
                // While paused, the level or map keeps drawing underneath the pause menu, without
                // the transition fade.
                if (!IsLoading)
                {
                    if (level != null)
                    {
                        level.Draw(gameTime, this.drawspriteBatch);
                        DrawHud();
                    }
                    else if (MapSelectScreen)
                    {
                        DrawMapSelectScreen(gameTime);
                    }
                }
            }
            else if (!IsActive)
            {

            }
        }

        #endregion

        /// <summary>
        /// MapIcon loads its own textures through the shared content manager and is created only
        /// once per screen.
        /// </summary>
        public void LoadMapIcons()
        {
            if (mapIcon == null)
            {
                this.mapIcon = new MapIcon(content);
            }
        }


        /// <summary>
        /// Builds one digit per level from CompletedLevels, for example "110" followed by 47 zeros
        /// when only levels 1 and 2 are complete.
        /// </summary>
        public string GetCompletedLevelsString()
        {
            string completedLevels = string.Empty;
            for (int i = 0; i < NumberOfLevels; i++)
            {
                completedLevels += CompletedLevels[i];
            }
            return completedLevels;
        }


        /// <summary>
        /// Copies saved completion into the static array. PlayerState.CompletedLevels must be no
        /// longer than CompletedLevels, or the copy throws.
        /// </summary>
        public void CheckCompletedLevels()
        {
            for (int i = 0; i < PlayerState.CompletedLevels.Length; i++)
            {
                CompletedLevels[i] = PlayerState.CompletedLevels[i];
            }
            // With the debug flag on, the first DEBUG_UNLOCK_TO_LEVEL levels are marked complete
            // in both arrays, which unlocks their map stations.
            if (PlayerState.DEBUG_UNLOCK_ALL_LEVELS)
            {
                for (int i = 0; i < PlayerState.DEBUG_UNLOCK_TO_LEVEL; i++)
                {
                    CompletedLevels[i] = 1;
                    PlayerState.CompletedLevels[i] = 1;
                }
            }
        }


        /// <summary>
        /// Marks levelIndex complete, plus the deathless and three-coin flags when earned, then
        /// persists through PlayerState.SaveData. levelIndex must be 0..49.
        /// </summary>
        public void SaveCompletedLevels()
        {
            CompletedLevels[levelIndex] = 1;
            PlayerState.CompletedLevels[levelIndex] = 1;
            // Only these two bonuses are recorded; the flags are never cleared here, so a later
            // worse run keeps an earlier bonus.
            if (level.deathCount == 0)
            {
                PlayerState.CompletedLevelsNoDeaths[levelIndex] = 1;
            }
            if (level.coinCount >= 3)
            {
                PlayerState.CompletedLevelsCoins[levelIndex] = 1;
            }
            PlayerState.SaveData();
        }


        /// <summary>
        /// Produces the same per-level digit string as GetCompletedLevelsString.
        /// </summary>
        public string GetCompletedLevels()
        {
            string completedLevels = string.Empty;
            for (int i = 0; i < NumberOfLevels; i++)
            {
                completedLevels += CompletedLevels[i];
            }
            return completedLevels;
        }


        /// <summary>
        /// Fixed at 50, matching lastLevelInGame (49) and the 50 map coordinates built in
        /// InitMapCoords.
        /// </summary>
        public int CheckHowManyLevelsExist()
        {
            return 50;
        }


        /// <summary>
        /// Map adjacency for the left direction, coded as explicit source-to-target pairs, not as
        /// index arithmetic.
        /// </summary>
        public void GoLeft()
        {

            // startComplete holds whether the station the cursor starts on is complete. A move is
            // allowed when either that station or the target is complete, so the map opens one
            // station past each beaten level. The cursor must already be within 0..49.
            bool startComplete = CompletedLevels[MapSelectCursorIndex] == 1;
            if (MapSelectCursorIndex == 42 && (startComplete || CompletedLevels[43] == 1))
            {
                MapSelectCursorIndex = 43;
            }
            else if (MapSelectCursorIndex == 43 && (startComplete || CompletedLevels[44] == 1))
            {
                MapSelectCursorIndex = 44;
            }
            else if (MapSelectCursorIndex == 44 && (startComplete || CompletedLevels[45] == 1))
            {
                MapSelectCursorIndex = 45;

            }
            else if (MapSelectCursorIndex == 45 && (startComplete || CompletedLevels[46] == 1))
            {
                MapSelectCursorIndex = 46;

            }
            else if (MapSelectCursorIndex == 46 && (startComplete || CompletedLevels[47] == 1))
            {
                MapSelectCursorIndex = 47;

            }
            else if (MapSelectCursorIndex == 47 && (startComplete || CompletedLevels[48] == 1))
            {
                MapSelectCursorIndex = 48;

            }
            // This starts a separate if-chain, not an else. It can still run after the first chain
            // has moved the cursor. No target of an earlier chain (43..48) is a source index here
            // or below, so one press moves at most one station. startComplete still describes the
            // starting station.
            if (MapSelectCursorIndex == 41 && (startComplete || CompletedLevels[38] == 1))
            {
                MapSelectCursorIndex = 38;
            }
            else if (MapSelectCursorIndex == 40 && (startComplete || CompletedLevels[39] == 1))
            {
                MapSelectCursorIndex = 39;

            }
            else if (MapSelectCursorIndex == 39 && (startComplete || CompletedLevels[38] == 1))
            {
                MapSelectCursorIndex = 38;

            }
            else if (MapSelectCursorIndex == 38 && (startComplete || CompletedLevels[37] == 1))
            {
                MapSelectCursorIndex = 37;

            }
            else if (MapSelectCursorIndex == 37 && (startComplete || CompletedLevels[36] == 1))
            {
                MapSelectCursorIndex = 36;

            }
            else if (MapSelectCursorIndex == 36 && (startComplete || CompletedLevels[35] == 1))
            {
                MapSelectCursorIndex = 35;

            }
            else if (MapSelectCursorIndex == 35 && (startComplete || CompletedLevels[34] == 1))
            {
                MapSelectCursorIndex = 34;

            }
            else if (MapSelectCursorIndex == 34 && (startComplete || CompletedLevels[33] == 1))
            {
                MapSelectCursorIndex = 33;

            }
            else if (MapSelectCursorIndex == 33 && (startComplete || CompletedLevels[32] == 1))
            {
                MapSelectCursorIndex = 32;

            }
            else if (MapSelectCursorIndex == 32 && (startComplete || CompletedLevels[31] == 1))
            {
                MapSelectCursorIndex = 31;

            }
            else if (MapSelectCursorIndex == 31 && (startComplete || CompletedLevels[30] == 1))
            {
                MapSelectCursorIndex = 30;

            }
            else if (MapSelectCursorIndex == 30 && (startComplete || CompletedLevels[29] == 1))
            {
                MapSelectCursorIndex = 29;

            }
            else if (MapSelectCursorIndex == 27 && (startComplete || CompletedLevels[26] == 1))
            {
                MapSelectCursorIndex = 26;

            }
            else if (MapSelectCursorIndex == 29 && (startComplete || CompletedLevels[24] == 1))
            {
                MapSelectCursorIndex = 24;

            }
            // Third chain, covering stations 15..23, which advance to the next index; its targets
            // 16..24 are not sources in the chain below.
            if (MapSelectCursorIndex == 15 && (startComplete || CompletedLevels[16] == 1))
            {
                MapSelectCursorIndex = 16;
            }
            else if (MapSelectCursorIndex == 16 && (startComplete || CompletedLevels[17] == 1))
            {
                MapSelectCursorIndex = 17;

            }
            else if (MapSelectCursorIndex == 17 && (startComplete || CompletedLevels[18] == 1))
            {
                MapSelectCursorIndex = 18;

            }
            else if (MapSelectCursorIndex == 18 && (startComplete || CompletedLevels[19] == 1))
            {
                MapSelectCursorIndex = 19;

            }
            else if (MapSelectCursorIndex == 19 && (startComplete || CompletedLevels[20] == 1))
            {
                MapSelectCursorIndex = 20;

            }
            else if (MapSelectCursorIndex == 20 && (startComplete || CompletedLevels[21] == 1))
            {
                MapSelectCursorIndex = 21;

            }
            else if (MapSelectCursorIndex == 21 && (startComplete || CompletedLevels[22] == 1))
            {
                MapSelectCursorIndex = 22;

            }
            else if (MapSelectCursorIndex == 22 && (startComplete || CompletedLevels[23] == 1))
            {
                MapSelectCursorIndex = 23;

            }
            else if (MapSelectCursorIndex == 23 && (startComplete || CompletedLevels[24] == 1))
            {
                MapSelectCursorIndex = 24;

            }
            // Last chain, covering the lower indices, which mostly step down by one; 7 jumps to 4,
            // 6 goes to 5, and 5, 0 and 14 have no left move.
            if (MapSelectCursorIndex == 13 && (startComplete || CompletedLevels[12] == 1))
            {
                MapSelectCursorIndex = 12;
            }
            else if (MapSelectCursorIndex == 12 && (startComplete || CompletedLevels[11] == 1))
            {
                MapSelectCursorIndex = 11;

            }
            else if (MapSelectCursorIndex == 11 && (startComplete || CompletedLevels[10] == 1))
            {
                MapSelectCursorIndex = 10;

            }
            else if (MapSelectCursorIndex == 10 && (startComplete || CompletedLevels[9] == 1))
            {
                MapSelectCursorIndex = 9;

            }
            else if (MapSelectCursorIndex == 9 && (startComplete || CompletedLevels[8] == 1))
            {
                MapSelectCursorIndex = 8;

            }
            else if (MapSelectCursorIndex == 8 && (startComplete || CompletedLevels[7] == 1))
            {
                MapSelectCursorIndex = 7;

            }
            else if (MapSelectCursorIndex == 7 && (startComplete || CompletedLevels[4] == 1))
            {
                MapSelectCursorIndex = 4;

            }
            else if (MapSelectCursorIndex == 6 && (startComplete || CompletedLevels[5] == 1))
            {
                MapSelectCursorIndex = 5;

            }
            else if (MapSelectCursorIndex == 4 && (startComplete || CompletedLevels[3] == 1))
            {
                MapSelectCursorIndex = 3;

            }
            else if (MapSelectCursorIndex == 3 && (startComplete || CompletedLevels[2] == 1))
            {
                MapSelectCursorIndex = 2;

            }
            else if (MapSelectCursorIndex == 2 && (startComplete || CompletedLevels[1] == 1))
            {
                MapSelectCursorIndex = 1;

            }
            else if (MapSelectCursorIndex == 1 && (startComplete || CompletedLevels[0] == 1))
            {
                MapSelectCursorIndex = 0;

            }
        }

        /// <summary>
        /// Right moves are one if-else chain, so at most one station per press. For example, from 4
        /// the cursor goes to 7 when 4 or 7 is complete, skipping 5 and 6.
        /// </summary>
        public void GoRight()
        {

            // Same unlock rule as GoLeft: the move is allowed if the starting or the target
            // station is complete.
            bool startComplete = CompletedLevels[MapSelectCursorIndex] == 1;
            if (MapSelectCursorIndex == 0 && (startComplete || CompletedLevels[1] == 1))
            {
                MapSelectCursorIndex = 1;
            }
            else if (MapSelectCursorIndex == 1 && (startComplete || CompletedLevels[2] == 1))
            {
                MapSelectCursorIndex = 2;

            }
            else if (MapSelectCursorIndex == 2 && (startComplete || CompletedLevels[3] == 1))
            {
                MapSelectCursorIndex = 3;

            }
            else if (MapSelectCursorIndex == 3 && (startComplete || CompletedLevels[4] == 1))
            {
                MapSelectCursorIndex = 4;

            }
            else if (MapSelectCursorIndex == 4 && (startComplete || CompletedLevels[7] == 1))
            {
                MapSelectCursorIndex = 7;

            }
            else if (MapSelectCursorIndex == 5 && (startComplete || CompletedLevels[6] == 1))
            {
                MapSelectCursorIndex = 6;

            }
            else if (MapSelectCursorIndex == 7 && (startComplete || CompletedLevels[8] == 1))
            {
                MapSelectCursorIndex = 8;

            }
            else if (MapSelectCursorIndex == 8 && (startComplete || CompletedLevels[9] == 1))
            {
                MapSelectCursorIndex = 9;

            }
            else if (MapSelectCursorIndex == 9 && (startComplete || CompletedLevels[10] == 1))
            {
                MapSelectCursorIndex = 10;

            }
            else if (MapSelectCursorIndex == 10 && (startComplete || CompletedLevels[11] == 1))
            {
                MapSelectCursorIndex = 11;

            }
            else if (MapSelectCursorIndex == 11 && (startComplete || CompletedLevels[12] == 1))
            {
                MapSelectCursorIndex = 12;

            }
            else if (MapSelectCursorIndex == 12 && (startComplete || CompletedLevels[13] == 1))
            {
                MapSelectCursorIndex = 13;

            }
            else if (MapSelectCursorIndex == 24 && (startComplete || CompletedLevels[29] == 1))
            {
                MapSelectCursorIndex = 29;

            }
            else if (MapSelectCursorIndex == 23 && (startComplete || CompletedLevels[22] == 1))
            {
                MapSelectCursorIndex = 22;

            }
            else if (MapSelectCursorIndex == 22 && (startComplete || CompletedLevels[21] == 1))
            {
                MapSelectCursorIndex = 21;

            }
            else if (MapSelectCursorIndex == 21 && (startComplete || CompletedLevels[20] == 1))
            {
                MapSelectCursorIndex = 20;

            }
            else if (MapSelectCursorIndex == 20 && (startComplete || CompletedLevels[19] == 1))
            {
                MapSelectCursorIndex = 19;

            }
            else if (MapSelectCursorIndex == 19 && (startComplete || CompletedLevels[18] == 1))
            {
                MapSelectCursorIndex = 18;

            }
            else if (MapSelectCursorIndex == 18 && (startComplete || CompletedLevels[17] == 1))
            {
                MapSelectCursorIndex = 17;

            }
            else if (MapSelectCursorIndex == 17 && (startComplete || CompletedLevels[16] == 1))
            {
                MapSelectCursorIndex = 16;

            }
            else if (MapSelectCursorIndex == 16 && (startComplete || CompletedLevels[15] == 1))
            {
                MapSelectCursorIndex = 15;

            }
            else if (MapSelectCursorIndex == 26 && (startComplete || CompletedLevels[27] == 1))
            {
                MapSelectCursorIndex = 27;

            }
            else if (MapSelectCursorIndex == 29 && (startComplete || CompletedLevels[30] == 1))
            {
                MapSelectCursorIndex = 30;

            }
            else if (MapSelectCursorIndex == 30 && (startComplete || CompletedLevels[31] == 1))
            {
                MapSelectCursorIndex = 31;

            }
            else if (MapSelectCursorIndex == 31 && (startComplete || CompletedLevels[32] == 1))
            {
                MapSelectCursorIndex = 32;

            }
            else if (MapSelectCursorIndex == 32 && (startComplete || CompletedLevels[33] == 1))
            {
                MapSelectCursorIndex = 33;

            }
            else if (MapSelectCursorIndex == 33 && (startComplete || CompletedLevels[34] == 1))
            {
                MapSelectCursorIndex = 34;

            }
            else if (MapSelectCursorIndex == 34 && (startComplete || CompletedLevels[35] == 1))
            {
                MapSelectCursorIndex = 35;

            }
            else if (MapSelectCursorIndex == 36 && (startComplete || CompletedLevels[37] == 1))
            {
                MapSelectCursorIndex = 37;

            }
            else if (MapSelectCursorIndex == 37 && (startComplete || CompletedLevels[38] == 1))
            {
                MapSelectCursorIndex = 38;

            }
            else if (MapSelectCursorIndex == 38 && (startComplete || CompletedLevels[41] == 1))
            {
                MapSelectCursorIndex = 41;

            }
            else
            {
                // The fallback handles stations 44..49, which step down by one without any
                // completion check; only 43 to 42 still needs 43 or 42 complete.
                if (MapSelectCursorIndex == 49)
                {
                    MapSelectCursorIndex = 48;

                }
                else if (MapSelectCursorIndex == 48)
                {
                    MapSelectCursorIndex = 47;

                }
                else if (MapSelectCursorIndex == 47)
                {
                    MapSelectCursorIndex = 46;

                }
                else if (MapSelectCursorIndex == 46)
                {
                    MapSelectCursorIndex = 45;

                }
                else if (MapSelectCursorIndex == 45)
                {
                    MapSelectCursorIndex = 44;

                }
                else if (MapSelectCursorIndex == 44)
                {
                    MapSelectCursorIndex = 43;

                }
                else if (MapSelectCursorIndex == 43)
                {
                    if (startComplete || CompletedLevels[42] == 1)
                    {
                        MapSelectCursorIndex = 42;
                    }

                }
            }
        }

        /// <summary>
        /// Up moves follow the map's drawn paths; from 48, the step to 49 requires 48 itself to be
        /// complete, with no check on 49.
        /// </summary>
        public void GoUp()
        {

            bool startComplete = CompletedLevels[MapSelectCursorIndex] == 1;
            if (MapSelectCursorIndex == 48 && startComplete)
            {
                MapSelectCursorIndex = 49;
            }
            else if (MapSelectCursorIndex == 45 && (startComplete || CompletedLevels[44] == 1))
            {
                MapSelectCursorIndex = 44; // 44 is done after 45

            }
            else if (MapSelectCursorIndex == 43 && (startComplete || CompletedLevels[38] == 1))
            {
                MapSelectCursorIndex = 38; // 38 is done after 43

            }
            else if (MapSelectCursorIndex == 42 && (startComplete || CompletedLevels[41] == 1))
            {
                MapSelectCursorIndex = 41; // 41 is done after 42

            }
            else if (MapSelectCursorIndex == 38 && (startComplete || CompletedLevels[39] == 1))
            {
                MapSelectCursorIndex = 39; // 39 is done after 38

            }
            else if (MapSelectCursorIndex == 39 && (startComplete || CompletedLevels[40] == 1))
            {
                MapSelectCursorIndex = 40; // 40 is done after 39

            }
            else if (MapSelectCursorIndex == 36 && (startComplete || CompletedLevels[35] == 1))
            {
                MapSelectCursorIndex = 35; // 35 is done after 36

            }
            else if (MapSelectCursorIndex == 35 && (startComplete || CompletedLevels[34] == 1))
            {
                MapSelectCursorIndex = 34; // 34 is done after 35

            }
            else if (MapSelectCursorIndex == 32 && (startComplete || CompletedLevels[33] == 1))
            {
                MapSelectCursorIndex = 33; // 33 is done after 32

            }
            else if (MapSelectCursorIndex == 33 && (startComplete || CompletedLevels[34] == 1))
            {
                MapSelectCursorIndex = 34; // 34 is done after 33

            }
            else if (MapSelectCursorIndex == 34 && (startComplete || CompletedLevels[35] == 1))
            {
                MapSelectCursorIndex = 35; // 35 is done after 34

            }
            else if (MapSelectCursorIndex == 27 && (startComplete || CompletedLevels[28] == 1))
            {
                MapSelectCursorIndex = 28; // 28 is done after 27
            }
            else if (MapSelectCursorIndex == 28 && (startComplete || CompletedLevels[29] == 1))
            {
                MapSelectCursorIndex = 29; // 29 is done after 28
            }
            else if (MapSelectCursorIndex == 26 && (startComplete || CompletedLevels[25] == 1))
            {
                MapSelectCursorIndex = 25; // 25 is done after 26

            }
            else if (MapSelectCursorIndex == 25 && (startComplete || CompletedLevels[24] == 1))
            {
                MapSelectCursorIndex = 24; // 24 is done after 25

            }
            else if (MapSelectCursorIndex == 24 && (startComplete || CompletedLevels[23] == 1))
            {
                MapSelectCursorIndex = 23; // 23 is done after 24

            }
            else if (MapSelectCursorIndex == 23 && (startComplete || CompletedLevels[22] == 1))
            {
                MapSelectCursorIndex = 22; // 22 is done after 23

            }
            else if (MapSelectCursorIndex == 16 && (startComplete || CompletedLevels[11] == 1))
            {
                MapSelectCursorIndex = 11; // 11 is done after 16

            }
            else if (MapSelectCursorIndex == 15 && (startComplete || CompletedLevels[14] == 1))
            {
                MapSelectCursorIndex = 14; // 14 is done after 15

            }
            else if (MapSelectCursorIndex == 14 && (startComplete || CompletedLevels[13] == 1))
            {
                MapSelectCursorIndex = 13; // 13 is done after 14

            }
            else if (MapSelectCursorIndex == 11 && (startComplete || CompletedLevels[10] == 1))
            {
                MapSelectCursorIndex = 10; // 10 is done after 11

            }
            else if (MapSelectCursorIndex == 9 && (startComplete || CompletedLevels[10] == 1))
            {
                MapSelectCursorIndex = 10; // 10 is done after 9

            }
            else if (MapSelectCursorIndex == 8 && (startComplete || CompletedLevels[7] == 1))
            {
                MapSelectCursorIndex = 7; // 7 is done after 8

            }
            else if (MapSelectCursorIndex == 6 && (startComplete || CompletedLevels[7] == 1))
            {
                MapSelectCursorIndex = 7; // 7 is done after 6

            }
            else if (MapSelectCursorIndex == 5 && (startComplete || CompletedLevels[3] == 1))
            {
                MapSelectCursorIndex = 3; // 3 is done after 5

            }
        }

        /// <summary>
        /// Down moves in a single chain; from 3, the step to 5 requires 3 to be complete, so
        /// station 5 opens only after station 3 is beaten.
        /// </summary>
        public void GoDown()
        {
            bool startComplete = CompletedLevels[MapSelectCursorIndex] == 1;
            if (MapSelectCursorIndex == 3 && startComplete)
            {
                MapSelectCursorIndex = 5;
            }
            else if (MapSelectCursorIndex == 7 && (startComplete || CompletedLevels[6] == 1))
            {
                MapSelectCursorIndex = 6; // 7 is done after 6
            }
            else if (MapSelectCursorIndex == 10 && (startComplete || CompletedLevels[9] == 1))
            {
                MapSelectCursorIndex = 9; // 10 is done after 9

            }
            else if (MapSelectCursorIndex == 11 && (startComplete || CompletedLevels[16] == 1))
            {
                MapSelectCursorIndex = 16; // 16 is done after 11

            }
            else if (MapSelectCursorIndex == 13 && (startComplete || CompletedLevels[14] == 1))
            {
                MapSelectCursorIndex = 14; // 14 is done after 13

            }
            else if (MapSelectCursorIndex == 14 && (startComplete || CompletedLevels[15] == 1))
            {
                MapSelectCursorIndex = 15; // 15 is done after 14

            }
            else if (MapSelectCursorIndex == 22 && (startComplete || CompletedLevels[23] == 1))
            {
                MapSelectCursorIndex = 23; // 23 is done after 22

            }
            else if (MapSelectCursorIndex == 23 && (startComplete || CompletedLevels[24] == 1))
            {
                MapSelectCursorIndex = 24; // 24 is done after 23

            }
            else if (MapSelectCursorIndex == 24 && (startComplete || CompletedLevels[25] == 1))
            {
                MapSelectCursorIndex = 25; // 25 is done after 24

            }
            else if (MapSelectCursorIndex == 25 && (startComplete || CompletedLevels[26] == 1))
            {
                MapSelectCursorIndex = 26; // 26 is done after 25

            }
            else if (MapSelectCursorIndex == 29 && (startComplete || CompletedLevels[28] == 1))
            {
                MapSelectCursorIndex = 28; // 28 is done after 29

            }
            else if (MapSelectCursorIndex == 28 && (startComplete || CompletedLevels[27] == 1))
            {
                MapSelectCursorIndex = 27; // 27 is done after 28

            }
            else if (MapSelectCursorIndex == 32 && (startComplete || CompletedLevels[36] == 1))
            {
                MapSelectCursorIndex = 36; // 36 is done after 32

            }
            else if (MapSelectCursorIndex == 34 && (startComplete || CompletedLevels[33] == 1))
            {
                MapSelectCursorIndex = 33; // 33 is done after 34

            }
            else if (MapSelectCursorIndex == 33 && (startComplete || CompletedLevels[32] == 1))
            {
                MapSelectCursorIndex = 32; // 32 is done after 33

            }
            else if (MapSelectCursorIndex == 35 && (startComplete || CompletedLevels[36] == 1))
            {
                MapSelectCursorIndex = 36; // 36 is done after 35

            }
            else if (MapSelectCursorIndex == 36 && (startComplete || CompletedLevels[32] == 1))
            {
                MapSelectCursorIndex = 32; // 32 is done after 36

            }
            else if (MapSelectCursorIndex == 40 && (startComplete || CompletedLevels[39] == 1))
            {
                MapSelectCursorIndex = 39; // 39 is done after 40

            }
            else if (MapSelectCursorIndex == 39 && (startComplete || CompletedLevels[38] == 1))
            {
                MapSelectCursorIndex = 38; // 38 is done after 39

            }
            else if (MapSelectCursorIndex == 38 && (startComplete || CompletedLevels[43] == 1))
            {
                MapSelectCursorIndex = 43; // 43 is done after 38

            }
            else if (MapSelectCursorIndex == 41 && (startComplete || CompletedLevels[42] == 1))
            {
                MapSelectCursorIndex = 42; // 42 is done after 41

            }
            else if (MapSelectCursorIndex == 44 && (startComplete || CompletedLevels[45] == 1))
            {
                MapSelectCursorIndex = 45; // 45 is done after 44

            }
            else if (MapSelectCursorIndex == 49 && (startComplete || CompletedLevels[48] == 1))
            {
                MapSelectCursorIndex = 48; // 48 is done after 49

            }
        }

        #region Handle Input

        /// <summary>
        /// Lets the game respond to player input.
        /// </summary>
        private void HandleMapSelectScreenInput()
        {
            // Reads the pad directly and compares it with previousGamepadState, so each direction
            // fires once when pressed rather than every frame it is held.
            GamePadState gamePadState = GamePad.GetState(ControllingPlayer.Value);

            // The stick counts only on the frame it crosses the 0.5 threshold; each direction is
            // tested separately, so one diagonal flick can make two moves in one frame.
            if ((gamePadState.IsButtonDown(Buttons.DPadLeft) && previousGamepadState.IsButtonUp(Buttons.DPadLeft)) ||
                        (gamePadState.ThumbSticks.Left.X < -0.5 && previousGamepadState.ThumbSticks.Left.X >= -0.5))
            {
                GoLeft();
            }
            if ((gamePadState.IsButtonDown(Buttons.DPadRight) && previousGamepadState.IsButtonUp(Buttons.DPadRight)) ||
                        (gamePadState.ThumbSticks.Left.X > 0.5 && previousGamepadState.ThumbSticks.Left.X <= 0.5))
            {
                GoRight();
            }
            if ((gamePadState.IsButtonDown(Buttons.DPadUp) && previousGamepadState.IsButtonUp(Buttons.DPadUp)) ||
                        (gamePadState.ThumbSticks.Left.Y < -0.5 && previousGamepadState.ThumbSticks.Left.Y >= -0.5))
            {
                GoUp();
            }
            if ((gamePadState.IsButtonDown(Buttons.DPadDown) && previousGamepadState.IsButtonUp(Buttons.DPadDown)) ||
                        (gamePadState.ThumbSticks.Left.Y > 0.5 && previousGamepadState.ThumbSticks.Left.Y <= 0.5))
            {
                GoDown();
            }
            if (gamePadState.IsButtonDown(Buttons.A) && previousGamepadState.IsButtonUp(Buttons.A))
            {
                // levelIndex is set one below the cursor because the loader pre-increments it.
                // Cursor 0 gives -1, the thread makes 0 and loads "Levels/0.txt".
                levelIndex = this.MapSelectCursorIndex - 1;
                LoadNextLevel();
                // Switches Update and Draw away from the map at once; the loader thread sets the
                // same flag again when it finishes.
                MapSelectScreen = false;

            }
            // Saved here too so both handlers compare against the latest pad state.
            previousGamepadState = gamePadState;
        }
        #endregion


        /// <summary>
        /// Moves the cursor to the first incomplete level after it. From 4, with 5 complete and 6
        /// not, it lands on 6; if all are complete it stays put.
        /// </summary>
        public void FindNextUnbeatenLevel()
        {
            try
            {
                bool found = false;

                if (this.MapSelectCursorIndex < NumberOfLevels)
                {
                    for (int i = MapSelectCursorIndex + 1; i < CompletedLevels.Length && !found; i++)
                    {
                        if (CompletedLevels[i] == 0)
                        {
                            found = true;
                            this.MapSelectCursorIndex = i;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception during the scan resets the cursor to the first station.
                this.MapSelectCursorIndex = 0;
            }
        }

        public void setLoadingScreen(){

            // levelIndex is still one below the level about to load, and the text is one-based;
            // for cursor 0, levelIndex is -1 and the text reads "Loading level 1".
            PlayerState.loadingMessage1 = "Loading level " + (this.levelIndex + 2);

            //LOAD TEXTURE
            Random rand = new Random();
            // Picks one of 22 sprite folders, 0 through 21; each branch below names one folder
            // whose Idle texture is loaded.
            int num = rand.Next(0, 22);
            string preText = "Sprites/";
            string postText = "/Idle";
            string tex = string.Empty;
            if (num == 0)
            {
                tex = "Player";
            }
            else if (num == 1)
            {
                tex = "Brute";
            }
            else if (num == 2)
            {
                tex = "Brute2";
            }
            else if (num == 3)
            {
                tex = "Brute3";
            }
            else if (num == 4)
            {
                tex = "Zombie3";
            }
            else if (num == 5)
            {
                tex = "Zombie4";
            }
            else if (num == 6)
            {
                tex = "Zombie5";
            }
            else if (num == 7)
            {
                tex = "Zombie6";
            }
            else if (num == 8)
            {
                tex = "Frog1";
            }
            else if (num == 9)
            {
                tex = "Frog2";
            }
            else if (num == 10)
            {
                tex = "Shooter1";
            }
            else if (num == 11)
            {
                tex = "Shooter2";
            }
            else if (num == 12)
            {
                tex = "Shooter3";
            }
            else if (num == 13)
            {
                tex = "Walker";
            }
            else if (num == 14)
            {
                tex = "Walker2";
            }
            else if (num == 15)
            {
                tex = "Walker3";
            }
            else if (num == 16)
            {
                tex = "Walker4";
            }
            else if (num == 17)
            {
                tex = "Walker5";
            }
            else if (num == 18)
            {
                tex = "Wolf1";
            }
            else if (num == 19)
            {
                tex = "Wolf2";
            }
            else if (num == 20)
            {
                tex = "Zombie1";
            }
            else if (num == 21)
            {
                tex = "Zombie2";
            }

            // The final asset path is "Sprites/<name>/Idle", for example "Sprites/Wolf1/Idle".
            tex = preText + tex + postText;

            this.loadingTexture = content.Load<Texture2D>(tex);

            // The sprite is centered on a point three quarters across and half way down. On
            // 1280x720 with a 100x80 sprite: x = 960 - 50 = 910, y = 360 - 40 = 320.
            int centerX = (ScreenManager.Game.GraphicsDevice.Viewport.Width / 2) + (ScreenManager.Game.GraphicsDevice.Viewport.Width / 4);
            centerX -= loadingTexture.Width / 2;
            int centerY = (ScreenManager.Game.GraphicsDevice.Viewport.Height / 2) - (loadingTexture.Height / 2);

            loadingTexturePosition = new Vector2(centerX, centerY);
        }
        /// <summary>
        /// The loading sprite and message are prepared on the calling thread before the loader
        /// starts. Until that thread sets IsLoading, the first load finds level null, so Draw shows
        /// nothing.
        /// </summary>
        private void LoadNextLevel() //Thread
        {

            setLoadingScreen();

            // The thread is started without being joined; progress is signalled only through
            // IsLoading and MapSelectScreen.
            System.Threading.Thread thread = new System.Threading.Thread(this.LoadNextLevelThread);
            thread.Start();
        }
        /// <summary>
        /// Runs on the background thread. It picks the level file, switches music, builds the
        /// Level, carries player stats across and reopens input and drawing by clearing IsLoading.
        /// </summary>
        public void LoadNextLevelThread()
        {
            //Enable load screen
            IsLoading = true;

            // The start sound plays at the beginning of the load, while the loading screen is
            // showing.
            PlayerState.PlaySound(SoundList.startlevel);

            string nextLevelText;

            // Check if we're in trial mode and we've gone over the trial level amount
            if (Guide.IsTrialMode && (levelIndex + 1 >= PlayerState.TrialHighestLevel))
            {
                // if so, load a non-existant level which will bring us back to the 
                // level selection screen.
                nextLevelText = "Levels/trial.txt";
                // In the trial branch the index still advances, so levelIndex matches what the
                // normal path would give.
                levelIndex++;
            }
            else
            {
                // Pre-increment: a levelIndex of 4 loads "Levels/5.txt" and is left at 5.
                nextLevelText = string.Format("Levels/{0}.txt", ++levelIndex);
            }


            if (level != null)
            {
                level.Dispose();
            }
            // Health and energy are copied from the outgoing level into PlayerState, then pushed
            // into the new player after it is built, which keeps stats continuous between levels.
            if (level != null && level.Player != null)
            {
                SavePlayerState();

            }

            MediaPlayer.Stop();

            // Past the trial limit the boss track plays, and the volume is left as it was.
            if (Guide.IsTrialMode && levelIndex >= PlayerState.TrialHighestLevel)
            {
                MediaPlayer.Play(GetTrack(SongList.BossTrack));
            }
            else
            {
                // Zero-based boss indices 9, 19, 29, 38 and 49 are levels 10, 20, 30, 39 and 50;
                // they are checked before the Ground world ranges, so boss music takes priority.
                if (levelIndex == 9 || levelIndex == 19 || levelIndex == 29 || levelIndex == 38 || levelIndex == 49)
                {   // Boss levels
                    MediaPlayer.Play(GetTrack(SongList.BossTrack));
                    MediaPlayer.Volume = 0.4f;
                }
                else if (Ground.IsWorld1(levelIndex))
                {   // outdoor eden levels
                    MediaPlayer.Play(GetTrack(SongList.World1));
                    MediaPlayer.Volume = 0.5f;
                }
                else if (Ground.IsWorld2(levelIndex))
                {   // Outdoors, but when it's night-time
                    MediaPlayer.Play(GetTrack(SongList.World2));
                    MediaPlayer.Volume = 0.4f;
                }
                else if (Ground.IsWorld3(levelIndex))
                {   // indoors abandoned building
                    MediaPlayer.Play(GetTrack(SongList.World3));
                    MediaPlayer.Volume = 0.4f;
                }
                else if (Ground.IsWorld4(levelIndex))
                {   // subway
                    MediaPlayer.Play(GetTrack(SongList.World4));
                    MediaPlayer.Volume = 0.4f;
                }
                else if (Ground.IsWorld5(levelIndex))
                {   // Dr. Lupin's lair
                    MediaPlayer.Play(GetTrack(SongList.World5));
                    MediaPlayer.Volume = 0.4f;
                }
            }

            // The old thanks texture is released every load and reloaded only for the last level,
            // so DrawHud draws it only when it exists.
            if (thanksForPlayingTexture != null)
            {
                thanksForPlayingTexture.Dispose();
            }
            thanksForPlayingTexture = null;
            if (levelIndex >= lastLevelInGame)
            {
                thanksForPlayingTexture = content.Load<Texture2D>("Overlays/overlaythanksforplaying");
            }

            // A fresh percent string and a cleared star cache, so the loading text starts at 0 and
            // the map recounts stars later.
            PlayerState.StarCountStr = null;
            PlayerState.loadingPercent = "0";

            // Create the level.
            level = new Level(ScreenManager.Game.Services, nextLevelText,
                            levelIndex, ControllingPlayer.Value, ScreenManager.Game);

            // once the load has finished, we use ResetElapsedTime to tell the game's
            // timing mechanism that we have just finished a very long frame, and that
            // it should not try to catch up.
            ScreenManager.Game.ResetElapsedTime();

            // Overwrites the new player's stats with the values saved in PlayerState.
            LoadPlayerState(level.Player);

            
            progressBar = new ProgressBar(level);

            // Setting TransitionPosition to 1 makes Draw fade the new level in from black.
            TransitionPosition = 1f;

            MapSelectScreen = false;

            // Recorded so the next LoadContent opens the map cursor on this level.
            PlayerState.LastLevel = levelIndex;

            //Disable load screen
            IsLoading = false;

            // Reset again after IsLoading clears, so the long load time is not caught up in the
            // next update.
            ScreenManager.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Releases the previous song before loading the requested one, so at most one song is held
        /// in PlayerState.CurrentTrack. An unmatched enum value returns null.
        /// </summary>
        public Song GetTrack(SongList track)
        {
            if (PlayerState.CurrentTrack != null)
            {
                PlayerState.CurrentTrack.Dispose();
                PlayerState.CurrentTrack = null;
            }


            if (track == SongList.MainTheme)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Title");
            }
            else if (track == SongList.World1)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Track1");
            }
            else if (track == SongList.World2)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Track2");
            }
            else if (track == SongList.World3)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Track3");
            }
            else if (track == SongList.World4)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Track4");
            }
            else if (track == SongList.World5)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Track5");
            }
            else if (track == SongList.Map)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Track6");
            }
            else if (track == SongList.BossTrack)
            {
                PlayerState.CurrentTrack = content.Load<Song>("Sounds/Music/Boss");
            }
            return PlayerState.CurrentTrack;
        }


        /// <summary>
        /// Copies the current level's player health and energy into PlayerState; energy is
        /// truncated to int.
        /// </summary>
        public void SavePlayerState()
        {
            PlayerState.HP = level.Player.HP;
            PlayerState.MaxHP = level.Player.MaxHP;
            PlayerState.Energy = (int)level.Player.CurrentEnergy;
            PlayerState.MaxEnergy = (int)level.Player.MaxEnergy;
        }

        /// <summary>
        /// Restores saved health and energy onto a newly built player.
        /// </summary>
        private void LoadPlayerState(Player player)
        {
            player.HP = PlayerState.HP;
            player.MaxHP = PlayerState.MaxHP;
            player.CurrentEnergy = PlayerState.Energy;
            player.MaxEnergy = PlayerState.MaxEnergy;
        }

        /// <summary>
        /// Decrementing first cancels the loader's pre-increment, so the same level file loads
        /// again.
        /// </summary>
        private void ReloadCurrentLevel()
        {
            --levelIndex;
            LoadNextLevel();
        }


        /// <summary>
        /// Draws the in-level HUD: health and energy bars, three coin slots, the stage label, the
        /// speed text on special levels, and the result overlay once the exit is reached or the
        /// player dies.
        /// </summary>
        private void DrawHud()
        {
            hudspriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Rectangle titleSafeArea = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea;
            // HUD anchor 100 pixels right of the title safe area's left edge; the container itself
            // is drawn at y 0.
            Vector2 hudLocation = new Vector2(titleSafeArea.X + 100, titleSafeArea.Y);
            Vector2 center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2.0f,
                                              titleSafeArea.Y + titleSafeArea.Height / 2.0f);
            float fTileSize = 37f;

            hudspriteBatch.Draw(PlayerState.hudHealthContainer, new Rectangle((int)hudLocation.X, 0, PlayerState.hudHealthContainer.Width, PlayerState.hudHealthContainer.Height), Color.White);

            // Bars are inset by half the empty health bar's width from the anchor.
            int padding = (progressBar.healthEmpty.Width / 2);

            float healthVerticalScale = 1.55f;
            float energyVerticalScale = 3.55f;

            float horizontalHealthScale = 1.63f;
            float verticalHealthScale = 2.30f;

            //Draw health
            hudspriteBatch.Draw(progressBar.healthEmpty,
                new Rectangle((int)hudLocation.X + padding, (int)(hudLocation.Y + fTileSize * healthVerticalScale),
                    (int)(progressBar.healthEmpty.Width * horizontalHealthScale), (int)(progressBar.healthFilled.Height * verticalHealthScale)), Color.White);
            // The filled bar's width is scaled by current over maximum health. A 200-pixel texture
            // at scale 1.63 is 326 wide when full and 163 at 30 of 60 HP.
            hudspriteBatch.Draw(progressBar.healthFilled,
                new Rectangle((int)hudLocation.X + padding, (int)(hudLocation.Y + fTileSize * healthVerticalScale),
                    (int)(progressBar.healthFilled.Width * horizontalHealthScale * ((double)progressBar.currHp / progressBar.maxHp)), (int)(progressBar.healthFilled.Height * verticalHealthScale)), Color.White);

            //Draw energy
            hudspriteBatch.Draw(progressBar.energyEmpty,
                new Rectangle((int)hudLocation.X + padding, (int)(hudLocation.Y + fTileSize * energyVerticalScale),
                    (int)(progressBar.energyEmpty.Width * horizontalHealthScale), (int)(progressBar.healthFilled.Height * verticalHealthScale)), Color.White);
            // Same scaling for energy; bars sit at y = anchor + 37 x 1.55 (about 57) and 37 x 3.55
            // (about 131).
            hudspriteBatch.Draw(progressBar.energyFilled,
                new Rectangle((int)hudLocation.X + padding, (int)(hudLocation.Y + fTileSize * energyVerticalScale),
                    (int)(progressBar.energyFilled.Width * horizontalHealthScale * ((double)progressBar.currEnergy / progressBar.maxEnergy)), (int)(progressBar.energyFilled.Height * verticalHealthScale)), Color.White);

            // Draw player coins
            Vector2 coins = new Vector2(50 + (int)hudLocation.X + padding + (int)(progressBar.healthEmpty.Width * horizontalHealthScale), (int)(hudLocation.Y + fTileSize * healthVerticalScale));
            // The coin row starts 50 pixels right of the health bar's end. Each slot is one coin
            // width plus 20 pixels apart, and the first coinCount slots show found coins.
            int coinWidth = PlayerState.coinFound.Width;
            int coinPadding = 20;
            if (level.coinCount == 0)
            {
                hudspriteBatch.Draw(PlayerState.coinNotFound, coins, Color.White);
                hudspriteBatch.Draw(PlayerState.coinNotFound, coins + new Vector2(coinWidth + coinPadding, 0), Color.White);
                hudspriteBatch.Draw(PlayerState.coinNotFound, coins + new Vector2((coinWidth * 2) + (coinPadding * 2), 0), Color.White);
            }
            else if (level.coinCount == 1)
            {
                hudspriteBatch.Draw(PlayerState.coinFound, coins, Color.White);
                hudspriteBatch.Draw(PlayerState.coinNotFound, coins + new Vector2(coinWidth + coinPadding, 0), Color.White);
                hudspriteBatch.Draw(PlayerState.coinNotFound, coins + new Vector2((coinWidth * 2) + (coinPadding * 2), 0), Color.White);
            }
            else if (level.coinCount == 2)
            {
                hudspriteBatch.Draw(PlayerState.coinFound, coins, Color.White);
                hudspriteBatch.Draw(PlayerState.coinFound, coins + new Vector2(coinWidth + coinPadding, 0), Color.White);
                hudspriteBatch.Draw(PlayerState.coinNotFound, coins + new Vector2((coinWidth * 2) + (coinPadding * 2), 0), Color.White);
            }
            else if (level.coinCount >= 3)
            {
                hudspriteBatch.Draw(PlayerState.coinFound, coins, Color.White);
                hudspriteBatch.Draw(PlayerState.coinFound, coins + new Vector2(coinWidth + coinPadding, 0), Color.White);
                hudspriteBatch.Draw(PlayerState.coinFound, coins + new Vector2((coinWidth * 2) + (coinPadding * 2), 0), Color.White);
            }

            // The stage label is offset by 1.5 times the center scaled by safe-area width over
            // back buffer width. With a full 1280 safe area at x 0: 640 + 320, plus 100, gives x
            // 1060 and y 57.4.
            Vector2 hudLocalLevelLocation = hudLocation + new Vector2((center.X * (titleSafeArea.Width / (float)this.BackBufferWidth)) + ((center.X * (titleSafeArea.Width / ((float)this.BackBufferWidth))) / 2.0f), (fTileSize * 0.2f) + 50);
            hudspriteBatch.Draw(PlayerState.mapStarBack, new Rectangle((int)hudLocalLevelLocation.X - 10, (int)hudLocalLevelLocation.Y - 3, 110, 30), Color.White);
            // The shared StringBuilder is cleared and refilled every frame with the stage prefix
            // and the one-based level number.
            PlayerState.HudStage.Remove(0, PlayerState.HudStage.Length);
            PlayerState.HudStage.Append(PlayerState.StrStage);
            PlayerState.HudStage.Append(levelIndex + 1);
            DrawShadowedString(hudspriteBatch, hudFont, PlayerState.HudStage,
                                           hudLocalLevelLocation, Color.WhiteSmoke);

            // fTileSize becomes 42, so the speed text sits 42 x 5.05 = 212.1 pixels below the
            // anchor.
            fTileSize += (5);

            float speedVerticalScale = 5.05f;

            if (this.level.RocketLevel)
            {
                // Speed labels rely on exact float equality with the level's speeds; a speed
                // matching none of these cases draws no label.
                if (this.level.Player.movement.X == (this.level.RocketSpeed))
                {
                    DrawShadowedString(hudspriteBatch, hudFont, PlayerState.StrSpeedCruising,
                                           hudLocation + new Vector2(0, (fTileSize * speedVerticalScale)), Color.Orange);
                }
                else if (this.level.Player.movement.X == (this.level.RocketSpeed) - (this.level.RocketSpeed * this.level.RocketSpeedIncrease))
                {
                    DrawShadowedString(hudspriteBatch, hudFont, PlayerState.StrSpeedCrawling,
                                           hudLocation + new Vector2(0, (fTileSize * speedVerticalScale)), Color.Yellow);
                }
                else if (this.level.Player.movement.X > (this.level.RocketSpeed))
                {
                    DrawShadowedString(hudspriteBatch, hudFont, PlayerState.StrSpeedFlying,
                                           hudLocation + new Vector2(0, (fTileSize * speedVerticalScale)), Color.Red);
                }
            }
            else if (this.level.JumpLevel)
            {
                if (this.level.Player.movement.X == (this.level.JumpSpeed))
                {
                    DrawShadowedString(hudspriteBatch, hudFont, PlayerState.StrSpeedCruising,
                                           hudLocation + new Vector2(0, (fTileSize * speedVerticalScale)), Color.Orange);
                }
                else if (this.level.Player.movement.X == (this.level.JumpSpeed) + (this.level.JumpSpeed * this.level.JumpSpeedIncrease))
                {
                    DrawShadowedString(hudspriteBatch, hudFont, PlayerState.StrSpeedWatchOut,
                                           hudLocation + new Vector2(0, (fTileSize * speedVerticalScale)), Color.Red);
                }
                else if (this.level.Player.movement.X == (this.level.JumpSpeed) - (this.level.JumpSpeed * this.level.JumpSpeedIncrease))
                {
                    DrawShadowedString(hudspriteBatch, hudFont, PlayerState.StrSpeedCrawling,
                                           hudLocation + new Vector2(0, (fTileSize * speedVerticalScale)), Color.Yellow);
                }
            }
            Texture2D overlay = null;

            // Reaching the exit always sets beatLevelOverlay, so the overlay depends on the
            // bonuses: none gives overlay1, deathless overlay2, both overlay3, coins only
            // overlay4.
            if (level.ReachedExit)
            {
                bool deathlessOverlay = false;
                bool beatLevelOverlay = false;
                bool goldenOverlay = false;

                if (level.deathCount == 0)
                {
                    deathlessOverlay = true;
                }
                beatLevelOverlay = true;
                if (level.coinCount >= 3)
                {
                    goldenOverlay = true;
                }

                if (beatLevelOverlay && (!deathlessOverlay && !goldenOverlay))
                {
                    overlay = PlayerState.overlay1;
                }
                else if (beatLevelOverlay && deathlessOverlay && !goldenOverlay)
                {
                    overlay = PlayerState.overlay2;
                }
                else if (beatLevelOverlay && deathlessOverlay && goldenOverlay)
                {
                    overlay = PlayerState.overlay3;
                }
                else if (beatLevelOverlay && !deathlessOverlay && goldenOverlay)
                {
                    overlay = PlayerState.overlay4;
                }
            }

            // A dead player's overlay replaces any level-complete overlay chosen above.
            if (level.Player.IsAlive == false)
            {
                overlay = PlayerState.deadOverlay;
            }

            if (overlay != null)
            {
                Vector2 overlaySize = new Vector2(overlay.Width, overlay.Height);

                hudspriteBatch.Draw(overlay, center - (overlaySize / 2), Color.White);
                // On the last level, the thanks texture is drawn centered above the overlay, with
                // its bottom edge at the overlay's top.
                if ((levelIndex >= lastLevelInGame) && level.Player.IsAlive)
                {
                    hudspriteBatch.Draw(thanksForPlayingTexture, new Vector2(center.X - thanksForPlayingTexture.Width/2, center.Y - thanksForPlayingTexture.Height - overlay.Height / 2), Color.White);
                }
            }
            hudspriteBatch.Draw(emptyPlaceholder, Vector2.Zero, Color.White);
            hudspriteBatch.End();
        }


        /// <summary>
        /// Every overload draws the text in black one pixel down and right, then in color on top.
        /// Overloads without a batch argument use spriteBatch, which must already be between Begin
        /// and End.
        /// </summary>
        private void DrawShadowedString(SpriteFont font, StringBuilder value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }
        private void DrawShadowedString(SpriteBatch sprite, SpriteFont font, StringBuilder value, Vector2 position, Color color)
        {
            sprite.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            sprite.DrawString(font, value, position, color);
        }

        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }
        private void DrawShadowedString(SpriteBatch sprite, SpriteFont font, string value, Vector2 position, Color color)
        {
            sprite.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            sprite.DrawString(font, value, position, color);
        }

        /// <summary>
        /// Draws the map inside one spriteBatch Begin/End pair; DrawMapIcons and the shadowed
        /// strings draw into this open batch.
        /// </summary>
        public void DrawMapSelectScreen(GameTime gameTime)
        {


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            this.spriteBatch.Draw(mapBackground, mapBackgroundRect, Color.White);

            DrawMapIcons(gameTime);

            if (showLaunchLevelPrompt)
            {
                Rectangle titleSafeArea = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea;

                // DrawMapIcons has already drawn HudLevel in this batch, so the number written
                // here is the one shown on the next frame.
                PlayerState.HudLevel.Remove(0, PlayerState.HudLevel.Length);
                PlayerState.HudLevel.Append(this.MapSelectCursorIndex + 1);

            }

            spriteBatch.End();
        }

        /// <summary>
        /// Builds the 50 station rectangles once and stores them in static PlayerState.MapCoords,
        /// so later screens reuse them.
        /// </summary>
        public void InitMapCoords()
        {
            if (PlayerState.MapCoords == null)
            {
                PlayerState.MapCoords = new Rectangle[50];

                int startX = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea.X + 10;
                int startY = ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea.Y;

                float widthScale = (float)ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea.Width / this.BackBufferWidth;
                float heightScale = (float)ScreenManager.Game.GraphicsDevice.Viewport.TitleSafeArea.Height / this.BackBufferHeight;

                // The scales are the back buffer size over 1280x720, since the station positions
                // below are in 1280x720 units. A 1920-wide buffer gives 1.5 and puts station 2 at
                // x 217.
                widthScale = (float)this.BackBufferWidth / PlayerState.Original_Width_1280;
                heightScale = (float)this.BackBufferHeight / PlayerState.Original_Height_720;

                // Only the positions are scaled; every icon stays 50x50 pixels.
                const int xSize = 50;
                const int ySize = 50;

                int station1x = (int)(60 * widthScale);
                int station1y = (int)(50 * heightScale);
                int station2x = (int)(145 * widthScale);
                int station2y = (int)(90 * heightScale);
                int station3x = (int)(240 * widthScale);
                int station3y = (int)(50 * heightScale);
                int station4x = (int)(360 * widthScale);
                int station4y = (int)(60 * heightScale);
                int station5x = (int)(470 * widthScale);
                int station5y = (int)(50 * heightScale);

                int station6x = (int)(340 * widthScale);
                int station6y = (int)(140 * heightScale);
                int station7x = (int)(560 * widthScale);
                int station7y = (int)(160 * heightScale);
                int station8x = (int)(590 * widthScale);
                int station8y = (int)(70 * heightScale);
                int station9x = (int)(700 * widthScale);
                int station9y = (int)(140 * heightScale);
                int station10x = (int)(850 * widthScale);
                int station10y = (int)(140 * heightScale);
                int station11x = (int)(870 * widthScale);
                int station11y = (int)(60 * heightScale);
                int station12x = (int)(970 * widthScale);
                int station12y = (int)(100 * heightScale);
                int station13x = (int)(1100 * widthScale);
                int station13y = (int)(50 * heightScale);
                int station14x = (int)(1180 * widthScale);
                int station14y = (int)(70 * heightScale);
                int station15x = (int)(1160 * widthScale);
                int station15y = (int)(140 * heightScale);
                int station16x = (int)(1160 * widthScale);
                int station16y = (int)(200 * heightScale);

                int station17x = (int)(1050 * widthScale);
                int station17y = (int)(190 * heightScale);
                int station18x = (int)(880 * widthScale);
                int station18y = (int)(190 * heightScale);
                int station19x = (int)(760 * widthScale);
                int station19y = (int)(240 * heightScale);
                int station20x = (int)(670 * widthScale);
                int station20y = (int)(250 * heightScale);
                int station21x = (int)(540 * widthScale);
                int station21y = (int)(300 * heightScale);
                int station22x = (int)(420 * widthScale);
                int station22y = (int)(200 * heightScale);
                int station23x = (int)(250 * widthScale);
                int station23y = (int)(190 * heightScale);
                int station24x = (int)(210 * widthScale);
                int station24y = (int)(290 * heightScale);
                int station25x = (int)(110 * widthScale);
                int station25y = (int)(350 * heightScale);
                int station26x = (int)(100 * widthScale);
                int station26y = (int)(500 * heightScale);
                int station27x = (int)(120 * widthScale);
                int station27y = (int)(600 * heightScale);
                int station28x = (int)(350 * widthScale);
                int station28y = (int)(590 * heightScale);
                int station29x = (int)(370 * widthScale);
                int station29y = (int)(490 * heightScale);
                int station30x = (int)(270 * widthScale);
                int station30y = (int)(390 * heightScale);
                int station31x = (int)(360 * widthScale);
                int station31y = (int)(370 * heightScale);

                int station32x = (int)(500 * widthScale);
                int station32y = (int)(400 * heightScale);
                int station33x = (int)(580 * widthScale);
                int station33y = (int)(450 * heightScale);
                int station34x = (int)(650 * widthScale);
                int station34y = (int)(410 * heightScale);
                int station35x = (int)(700 * widthScale);
                int station35y = (int)(350 * heightScale);
                int station36x = (int)(850 * widthScale);
                int station36y = (int)(330 * heightScale);
                int station37x = (int)(820 * widthScale);
                int station37y = (int)(430 * heightScale);
                int station38x = (int)(910 * widthScale);
                int station38y = (int)(400 * heightScale);
                int station39x = (int)(1040 * widthScale);
                int station39y = (int)(450 * heightScale);
                int station40x = (int)(1130 * widthScale);
                int station40y = (int)(360 * heightScale);

                int station41x = (int)(1180 * widthScale);
                int station41y = (int)(310 * heightScale);
                int station42x = (int)(1170 * widthScale);
                int station42y = (int)(500 * heightScale);
                int station43x = (int)(1150 * widthScale);
                int station43y = (int)(600 * heightScale);
                int station44x = (int)(1020 * widthScale);
                int station44y = (int)(570 * heightScale);
                int station45x = (int)(850 * widthScale);
                int station45y = (int)(560 * heightScale);
                int station46x = (int)(790 * widthScale);
                int station46y = (int)(630 * heightScale);
                int station47x = (int)(700 * widthScale);
                int station47y = (int)(620 * heightScale);
                int station48x = (int)(580 * widthScale);
                int station48y = (int)(560 * heightScale);
                int station49x = (int)(500 * widthScale);
                int station49y = (int)(600 * heightScale);
                int station50x = (int)(500 * widthScale);
                int station50y = (int)(500 * heightScale);

                // stationN fills MapCoords[N-1], so a map index is one less than the station
                // number shown to the player.
                PlayerState.MapCoords[0] = new Rectangle(startX + station1x, startY + station1y, xSize, ySize);
                PlayerState.MapCoords[1] = new Rectangle(startX + station2x, startY + station2y, xSize, ySize);
                PlayerState.MapCoords[2] = new Rectangle(startX + station3x, startY + station3y, xSize, ySize);
                PlayerState.MapCoords[3] = new Rectangle(startX + station4x, startY + station4y, xSize, ySize);
                PlayerState.MapCoords[4] = new Rectangle(startX + station5x, startY + station5y, xSize, ySize);
                PlayerState.MapCoords[5] = new Rectangle(startX + station6x, startY + station6y, xSize, ySize);
                PlayerState.MapCoords[6] = new Rectangle(startX + station7x, startY + station7y, xSize, ySize);
                PlayerState.MapCoords[7] = new Rectangle(startX + station8x, startY + station8y, xSize, ySize);
                PlayerState.MapCoords[8] = new Rectangle(startX + station9x, startY + station9y, xSize, ySize);
                PlayerState.MapCoords[9] = new Rectangle(startX + station10x, startY + station10y, xSize, ySize);
                PlayerState.MapCoords[10] = new Rectangle(startX + station11x, startY + station11y, xSize, ySize);
                PlayerState.MapCoords[11] = new Rectangle(startX + station12x, startY + station12y, xSize, ySize);
                PlayerState.MapCoords[12] = new Rectangle(startX + station13x, startY + station13y, xSize, ySize);
                PlayerState.MapCoords[13] = new Rectangle(startX + station14x, startY + station14y, xSize, ySize);
                PlayerState.MapCoords[14] = new Rectangle(startX + station15x, startY + station15y, xSize, ySize);
                PlayerState.MapCoords[15] = new Rectangle(startX + station16x, startY + station16y, xSize, ySize);

                PlayerState.MapCoords[16] = new Rectangle(startX + station17x, startY + station17y, xSize, ySize);
                PlayerState.MapCoords[17] = new Rectangle(startX + station18x, startY + station18y, xSize, ySize);
                PlayerState.MapCoords[18] = new Rectangle(startX + station19x, startY + station19y, xSize, ySize);
                PlayerState.MapCoords[19] = new Rectangle(startX + station20x, startY + station20y, xSize, ySize);
                PlayerState.MapCoords[20] = new Rectangle(startX + station21x, startY + station21y, xSize, ySize);
                PlayerState.MapCoords[21] = new Rectangle(startX + station22x, startY + station22y, xSize, ySize);
                PlayerState.MapCoords[22] = new Rectangle(startX + station23x, startY + station23y, xSize, ySize);
                PlayerState.MapCoords[23] = new Rectangle(startX + station24x, startY + station24y, xSize, ySize);
                PlayerState.MapCoords[24] = new Rectangle(startX + station25x, startY + station25y, xSize, ySize);
                PlayerState.MapCoords[25] = new Rectangle(startX + station26x, startY + station26y, xSize, ySize);
                PlayerState.MapCoords[26] = new Rectangle(startX + station27x, startY + station27y, xSize, ySize);
                PlayerState.MapCoords[27] = new Rectangle(startX + station28x, startY + station28y, xSize, ySize);
                PlayerState.MapCoords[28] = new Rectangle(startX + station29x, startY + station29y, xSize, ySize);
                PlayerState.MapCoords[29] = new Rectangle(startX + station30x, startY + station30y, xSize, ySize);
                PlayerState.MapCoords[30] = new Rectangle(startX + station31x, startY + station31y, xSize, ySize);

                PlayerState.MapCoords[31] = new Rectangle(startX + station32x, startY + station32y, xSize, ySize);
                PlayerState.MapCoords[32] = new Rectangle(startX + station33x, startY + station33y, xSize, ySize);
                PlayerState.MapCoords[33] = new Rectangle(startX + station34x, startY + station34y, xSize, ySize);
                PlayerState.MapCoords[34] = new Rectangle(startX + station35x, startY + station35y, xSize, ySize);
                PlayerState.MapCoords[35] = new Rectangle(startX + station36x, startY + station36y, xSize, ySize);
                PlayerState.MapCoords[36] = new Rectangle(startX + station37x, startY + station37y, xSize, ySize);
                PlayerState.MapCoords[37] = new Rectangle(startX + station38x, startY + station38y, xSize, ySize);
                PlayerState.MapCoords[38] = new Rectangle(startX + station39x, startY + station39y, xSize, ySize);
                PlayerState.MapCoords[39] = new Rectangle(startX + station40x, startY + station40y, xSize, ySize);

                PlayerState.MapCoords[40] = new Rectangle(startX + station41x, startY + station41y, xSize, ySize);
                PlayerState.MapCoords[41] = new Rectangle(startX + station42x, startY + station42y, xSize, ySize);
                PlayerState.MapCoords[42] = new Rectangle(startX + station43x, startY + station43y, xSize, ySize);
                PlayerState.MapCoords[43] = new Rectangle(startX + station44x, startY + station44y, xSize, ySize);
                PlayerState.MapCoords[44] = new Rectangle(startX + station45x, startY + station45y, xSize, ySize);
                PlayerState.MapCoords[45] = new Rectangle(startX + station46x, startY + station46y, xSize, ySize);
                PlayerState.MapCoords[46] = new Rectangle(startX + station47x, startY + station47y, xSize, ySize);
                PlayerState.MapCoords[47] = new Rectangle(startX + station48x, startY + station48y, xSize, ySize);
                PlayerState.MapCoords[48] = new Rectangle(startX + station49x, startY + station49y, xSize, ySize);
                PlayerState.MapCoords[49] = new Rectangle(startX + station50x, startY + station50y, xSize, ySize);
            }
        }

        /// <summary>
        /// Draws station icons, earned stars, the cached star total, the selected station's number
        /// and the cursor. Any exception skips the rest of the map drawing for that frame.
        /// </summary>
        public void DrawMapIcons(GameTime gameTime)
        {
            try
            {
                Rectangle[] locations = PlayerState.MapCoords;

                // Star sizes and offsets come from the first station's size; all stations are
                // 50x50, so each star is 25x25.
                int halfTileWidth = locations[0].Width / 2;
                int halfTileHeight = locations[0].Height / 2;
                int starCount = 0;

                for (int i = 0; i < CompletedLevels.Length; i++)
                {
                    // Incomplete stations are red and completed ones green; any other value draws
                    // no icon.
                    if (CompletedLevels[i] == 0)
                    {
                        this.spriteBatch.Draw(mapIcon.red, locations[i], Color.White);
                    }
                    else if (CompletedLevels[i] == 1)
                    {
                        this.spriteBatch.Draw(mapIcon.green, locations[i], Color.White);

                        // For a station at (X, Y): stars go at (X-12, Y+37), (X+12, Y+50) and
                        // (X+37, Y+37), under and beside the icon.
                        Rectangle starLowerLeft = new Rectangle(locations[i].X - halfTileWidth / 2, locations[i].Y + halfTileHeight + halfTileHeight / 2, halfTileWidth, halfTileHeight);
                        Rectangle starLowerRight = new Rectangle(locations[i].X + halfTileWidth / 2, locations[i].Y + halfTileHeight + halfTileHeight, halfTileWidth, halfTileHeight);
                        Rectangle starUpperRight = new Rectangle(locations[i].X + halfTileWidth + halfTileWidth / 2, locations[i].Y + halfTileHeight + halfTileHeight / 2, halfTileWidth, halfTileHeight);

                        // Up to three stars per completed level, for no deaths, for completion,
                        // and for three coins; starCount totals them for the badge.
                        if (PlayerState.CompletedLevelsNoDeaths[i] == 1)
                        {
                            this.spriteBatch.Draw(PlayerState.star, starLowerLeft, Color.White);
                            starCount++;
                        }
                        if (PlayerState.CompletedLevels[i] == 1)
                        {
                            this.spriteBatch.Draw(PlayerState.star, starLowerRight, Color.White);
                            starCount++;
                        }
                        if (PlayerState.CompletedLevelsCoins[i] == 1)
                        {
                            this.spriteBatch.Draw(PlayerState.star, starUpperRight, Color.White);
                            starCount++;
                        }
                    }
                }
                // On the first frame after the cache is cleared, the count is stored and no badge
                // is drawn; later frames draw the cached text without recounting.
                if (PlayerState.StarCountStr == null)
                {
                    PlayerState.StarCountStr = starCount.ToString();
                }
                else
                {
                    // The badge is placed relative to station 8 (index 7), 100 pixels right and 60
                    // pixels up.
                    Vector2 mapStarLocation = new Vector2((PlayerState.MapCoords[7].X + 100), (PlayerState.MapCoords[7].Y - 60));

                    this.spriteBatch.Draw(PlayerState.mapStarBack, new Rectangle((int)mapStarLocation.X - 50, (int)mapStarLocation.Y - 10, 210, 70), Color.White);
                    this.spriteBatch.Draw(PlayerState.mapStar, new Rectangle((int)mapStarLocation.X, (int)mapStarLocation.Y, 50, 50), Color.White);
                    DrawShadowedString(gameFont, PlayerState.StarCountStr, new Vector2((int)mapStarLocation.X + 60, (int)mapStarLocation.Y + 2), Color.White);
                }


                Rectangle[] selectedLocations = new Rectangle[50];
                for (int i = 0; i < locations.Length; i++)
                {
                    // The selection box starts 30 pixels left of the icon and half the yellow
                    // icon's height up; the cursor and the level label are placed from it.
                    selectedLocations[i] = new Rectangle(locations[i].X - 30, locations[i].Y - mapIcon.yellow.Height / 2, 112, 85);


                    if (MapSelectCursorIndex == i)
                    {
                        // Indices 0..8 are levels 1..9 with one-digit labels, drawn on a 40-wide
                        // background; two-digit labels get a 50-wide one.
                        if (i < 9)
                        {
                            this.spriteBatch.Draw(PlayerState.mapStarBack, new Rectangle(selectedLocations[i].X + 40, selectedLocations[i].Y - 25, 40, 40), Color.White);

                            DrawShadowedString(gameFont, PlayerState.HudLevel, new Vector2(selectedLocations[i].X + 50, selectedLocations[i].Y - 30), Color.White);
                        }
                        else
                        {
                            this.spriteBatch.Draw(PlayerState.mapStarBack, new Rectangle(selectedLocations[i].X + 35, selectedLocations[i].Y - 25, 50, 40), Color.White);

                            DrawShadowedString(gameFont, PlayerState.HudLevel, new Vector2(selectedLocations[i].X + 38, selectedLocations[i].Y - 30), Color.White);
                        }
                    }
                }

                // The cursor is positioned from the selected station's box, so
                // MapSelectCursorIndex must be 0..49 here.
                playerCursor.Position = new Vector2(selectedLocations[MapSelectCursorIndex].X + 10, selectedLocations[MapSelectCursorIndex].Y - 20);
                playerCursor.Draw(gameTime, spriteBatch);


                // The placeholder is drawn last, tinted black, at the top-left corner.
                spriteBatch.Draw(emptyPlaceholder, Vector2.Zero, Color.Black);




            }
            catch (Exception)
            {

            }
        }
    }
}
