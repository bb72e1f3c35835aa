using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    /// <summary>
    /// The first brute: follows the player and shoots, with less HP and damage than Brute2.
    /// </summary>
    class Brute : Enemy
    {
        public Brute(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 20;
            MaxHp = HP;
            Damage = 55;
            IsShooting = true;
            TimeBetweenShots = 1000;
            IsFollower = true;
        }
    }
}
