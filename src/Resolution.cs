using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    /// <summary>
    /// The game is laid out for a virtual 1280x720 screen and drawn to the back buffer.
    /// </summary>
    static class Resolution
    {
        /// <summary>
        /// The scale from the virtual 1280x720 screen to the back buffer.
        /// </summary>
        public static Matrix getTransformationMatrix()
        {
            return Matrix.CreateScale((float)PlayerState.ScreenWidth / PlayerState.Original_Width_1280,
                                      (float)PlayerState.ScreenHeight / PlayerState.Original_Height_720, 1);
        }
    }
}
