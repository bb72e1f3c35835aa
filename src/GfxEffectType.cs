namespace ThatOrangeGuy
{
    /// <summary>
    /// The effect templates in PlayerState.animationList; the order of the values is the order of that list.
    /// </summary>
    enum GfxEffectType
    {
        bigexplosion,
        blacksmoke,
        blood1,
        blood2,
        blood3,
        cannonexplosion,
        cannonsmoke,
        checkpoint,
        dustjump1,
        dustleft,
        dustright,
        fireballexplosion,
        firesmoke,
        flash1,
        flash2,
        smoke1,
        smoke2,
        smoke3,
        smoke4,
        smokeexplosion,
        victory
    }
}
