using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PelvaDex
{
    /// <summary>
    /// Holds the screens: updates them all, gives the input to the top one that is active, and draws
    /// them from the bottom up.
    /// </summary>
    class ScreenManager : DrawableGameComponent
    {
        private readonly List<GameScreen> screens = new List<GameScreen>();
        private readonly List<GameScreen> screensToUpdate = new List<GameScreen>();
        private readonly InputState input = new InputState();

        private SpriteBatch spriteBatch;
        private Texture2D blankTexture;

        /// <summary>
        /// The menu font, also used for the loading text.
        /// </summary>
        public SpriteFont Font { get; private set; }

        public ScreenManager(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("Fonts/menufont");
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new[] { Color.White });
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();

            // Screens may add or remove screens while they update, so a copy is walked, top first.
            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                if (screen.ScreenState == ScreenState.TransitionOn || screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput(input);
                        otherScreenHasFocus = true;
                    }

                    if (!screen.IsPopup)
                        coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                if (screen.ScreenState != ScreenState.Hidden)
                    screen.Draw(gameTime);
            }
        }

        /// <summary>
        /// Adds a screen on top and loads its content; the manager must be in the game's components.
        /// </summary>
        public void AddScreen(GameScreen screen, PlayerIndex? controllingPlayer)
        {
            screen.ControllingPlayer = controllingPlayer;
            screen.ScreenManager = this;

            screen.LoadContent();

            screens.Add(screen);
        }

        /// <summary>
        /// Takes a screen away at once, without its fade; ExitScreen fades it first.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            screen.UnloadContent();

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            return screens.ToArray();
        }

        /// <summary>
        /// Darkens the whole back buffer: alpha 0 leaves it, 255 makes it black.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            spriteBatch.Draw(blankTexture, GraphicsDevice.Viewport.Bounds, new Color(0, 0, 0, alpha));
            spriteBatch.End();
        }
    }
}
