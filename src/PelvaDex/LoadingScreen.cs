using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ThatOrangeGuy;

namespace PelvaDex
{
    /// <summary>
    /// Goes between two sets of screens: the old ones fade out, then the new ones are added. A slow
    /// load shows "Loading..." meanwhile.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        private readonly bool loadingIsSlow;
        private readonly GameScreen[] screensToLoad;
        private bool otherScreensAreGone;

        private LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Exits every screen and adds the given ones once the others have faded out.
        /// </summary>
        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, screensToLoad), controllingPlayer);
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Set by Draw, so "Loading..." is on the screen before a slow load starts.
            if (otherScreensAreGone)
            {
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                    ScreenManager.AddScreen(screen, ControllingPlayer);

                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1)
                otherScreensAreGone = true;

            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = PlayerState.menuScreenSpriteBatch;
                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                string message = PlayerState.loadingMessage4;
                Vector2 position = (new Vector2(viewport.Width, viewport.Height) - ScreenManager.Font.MeasureString(message)) / 2;

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                spriteBatch.DrawString(ScreenManager.Font, message, position, new Color(255, 255, 255, TransitionAlpha));
                spriteBatch.End();
            }
        }
    }
}
