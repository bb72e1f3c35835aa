/*
 * Defines an enemy with 2 HP and 100 damage whose shooting flag is off. It only sets starting
 * stats and inherits every other behavior from Enemy.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ThatOrangeGuy
{
    class Robot1 : Enemy
    {
        public Robot1(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet)
        {
            // Set stats
            HP = 2;
            MaxHp = HP;
            Damage = 100;
            IsShooting = false;
            TimeBetweenShots = 1000.0f;
        }
    }
}
