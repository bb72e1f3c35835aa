using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// The spinning cat boss: hurts on contact and shoots at the player. AltObj.AddBoss gives it
    /// left and right animations that hand over to each other.
    /// </summary>
    class CatBoss : Boss
    {
        public CatBoss(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            HP = 120;
            Damage = 20;
            MaxHp = 120;
            IsChangingStates = false;
            IsFollowingPath = false;
            IsShooting = true;
        }
    }
}
