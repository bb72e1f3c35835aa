/*
 * Each member names one sound effect, and two of the members share a value.
 */
namespace ThatOrangeGuy
{
    /// <summary>
    /// The sound effects that PlayerState.PlaySound plays.
    /// </summary>
    enum SoundList
    {
        playerdeath,
        /// <summary>
        /// death is a second name for playerdeath's 0; playerjump still gets 1, so no later value
        /// shifts.
        /// </summary>
        death = playerdeath,
        playerjump,
        menuselect,
        menuchoose,
        flame,
        lightOnFire,
        bullet,
        bulletexplode,
        blood,
        checkpoint,
        enemydeath,
        coin,
        completedlevel,
        cannon,
        playerhit,
        trampoline,
        rocket,
        sheep,
        explosion,
        startlevel,
        run,
        jumpland
    }
}
