namespace ThatOrangeGuy
{
    /// <summary>
    /// How a tile or moving platform collides with the player, enemies and shots.
    /// </summary>
    enum TileCollision
    {
        Passable = 0,
        Impassable,
        Platform,
        Ladder,
        InstantDeath,
        LeftRamp,
        RightRamp,
        LeftTopRamp,
        RightTopRamp,
        Spring,
        RightConveyor,
        LeftConveyor,
        Disembark
    }
}
