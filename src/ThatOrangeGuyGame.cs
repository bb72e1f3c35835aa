/*
 * Opens the window at PlayerState's screen size, then in Initialize seeds the shared random
 * source, reads saved data and registers the ScreenManager. LoadContent fills PlayerState's static
 * fields with sprite batches, textures and sounds found by name, and builds the list of effect
 * templates. It ends by adding the main menu, the first screen shown.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using PelvaDex;

namespace ThatOrangeGuy
{
    /// <summary>
    /// The game: the window, the shared content held in PlayerState, and the screens, starting with
    /// the main menu.
    /// </summary>
    class ThatOrangeGuyGame : Game
    {
        private readonly GraphicsDeviceManager graphics;
        private ScreenManager screenManager;

        public ThatOrangeGuyGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = PlayerState.ScreenWidth;
            graphics.PreferredBackBufferHeight = PlayerState.ScreenHeight;
            // LoadFields and LoadEffect build paths such as "Menu/menuPlayButton", which the
            // content manager looks up under this folder.
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            PlayerState.rand = new Random();
            PlayerState.LoadData();
            PlayerState.CheckForUnlockedGame();

            // Added before base.Initialize, which initializes the components present then.
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            PlayerState.spriteBatch = new SpriteBatch(GraphicsDevice);
            PlayerState.hudspriteBatch = new SpriteBatch(GraphicsDevice);
            PlayerState.spriteLoadBatch = new SpriteBatch(GraphicsDevice);
            PlayerState.drawspriteBatch = new SpriteBatch(GraphicsDevice);
            // MenuScreen and LoadingScreen draw with this batch; the others are kept in
            // PlayerState the same way.
            PlayerState.menuScreenSpriteBatch = new SpriteBatch(GraphicsDevice);

            LoadFields<Texture2D>("Screens", "hudHealthContainer", "coinFound", "coinNotFound", "mapStarBack", "mapStar", "star");
            LoadFields<Texture2D>("Overlays", "overlay1", "overlay2", "overlay3", "overlay4", "deadOverlay");
            LoadFields<Texture2D>("GfxEffects", "ParticleBase");
            LoadFields<Texture2D>("Menu", "menuPlayButton", "menuOptionsButton", "menuExitButton", "menuMapButton",
                                  "menuResumeButton", "menuQuitButton", "menuClearButton", "menuBackButton");
            LoadFields<SoundEffect>("Sounds", "killedSound", "jumpSound", "exitReachedSound", "hitSound",
                                    "enemyDeathSound", "shootBulletSound", "shootFlameSound", "MenuSelect",
                                    "soundFlamethrower1", "soundFlamethrower2", "soundFlamethrower3", "soundLightOnFire",
                                    "soundStartLevel", "soundShootCannon", "soundRocketTakeoff", "soundSheep",
                                    "soundTrampoline", "soundCoin", "soundCheckpoint", "soundExplosion", "soundBlood1",
                                    "soundBlood2", "soundPop1", "soundPop2", "soundRun", "soundJumpLand1",
                                    "soundJumpLand2", "soundMenuChoose");

            // The effect templates: one per GfxEffectType in enum order, then AnimationName.whitley.
            PlayerState.animationList = new List<AnimationComponent>();
            // Enum.GetValues returns the members in value order, so lookups by (int)type below
            // stay right only while GfxEffectType's values run 0, 1, 2 without gaps.
            foreach (GfxEffectType type in Enum.GetValues(typeof(GfxEffectType)))
                PlayerState.animationList.Add(LoadEffect(type.ToString()));
            // Its index is the number of GfxEffectType members, one past the last effect type.
            PlayerState.animationList.Add(LoadEffect("whitley"));

            // Level.AddGfxEffectCheckpoint copies the drift up, in pixels per update.
            foreach (GfxEffectType type in new[] { GfxEffectType.checkpoint, GfxEffectType.victory })
            {
                PlayerState.animationList[(int)type].IsMovingUp = true;
                PlayerState.animationList[(int)type].MoveDistance = -2;
            }

            // A null controlling player lets the keyboard or any pad drive the menu.
            screenManager.AddScreen(new MainMenuScreen(), null);
        }

        /// <summary>
        /// Loads folder/name into the PlayerState field called name, for each name.
        /// </summary>
        private void LoadFields<T>(string folder, params string[] names)
        {
            // GetField returns null for a name with no matching public field, and the call then
            // throws; the field's type must accept T, as PlayerState.menuPlayButton takes the
            // Texture2D from Menu/menuPlayButton.
            foreach (string name in names)
                typeof(PlayerState).GetField(name).SetValue(null, Content.Load<T>(folder + "/" + name));
        }

        private AnimationComponent LoadEffect(string name)
        {
            // The texture comes from GfxEffects/ plus the name, so each effect file must carry its
            // enum member's name.
            return new AnimationComponent(this, Content.Load<Texture2D>("GfxEffects/" + name), 64, 64, 66);
        }

        protected override void Draw(GameTime gameTime)
        {
            // The clear comes first; base.Draw then runs the ScreenManager, which draws the
            // screens over it from the bottom up.
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }
}
