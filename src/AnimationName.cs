namespace ThatOrangeGuy
{
    /// <summary>
    /// Indices of the PlayerState.animationList entries that follow the GfxEffectType templates.
    /// </summary>
    static class AnimationName
    {
        /// <summary>
        /// The looping fire drawn over a burning enemy.
        /// </summary>
        public const int whitley = 21;
    }
}
