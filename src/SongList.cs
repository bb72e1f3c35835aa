namespace ThatOrangeGuy
{
    /// <summary>
    /// The music tracks that GameplayScreen plays.
    /// </summary>
    enum SongList
    {
        MainTheme,
        Map,
        World1,
        World2,
        World3,
        World4,
        World5,
        BossTrack
    }
}
