using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// The bear boss: a large, tough foe that hurts on contact and shoots at the player. Its
    /// sheet and animation are set by AltObj.AddBoss.
    /// </summary>
    class Bear : Boss
    {
        public Bear(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            HP = 200;
            Damage = 30;
            MaxHp = 200;
            IsChangingStates = false;
            IsFollowingPath = false;
            IsShooting = true;
        }
    }
}
