namespace ThatOrangeGuy
{
    /// <summary>
    /// The type of Player.currentWeapon; nothing uses it yet.
    /// </summary>
    class Weapon
    {
    }
}
