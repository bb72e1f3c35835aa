/*
 * Defines a basic walking enemy with 2 HP and shooting turned off; it overrides nothing beyond
 * these constructor stats.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    class Walker : Enemy
    {
        public Walker(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 2;
            MaxHp = HP;
            Damage = 10;
            IsShooting = false;
            MaxWaitTime = 0.25f;
        }
    }

}
