/*
 * Defines a faster, sturdier walking enemy. The constructor raises HP, damage and MoveSpeed, and
 * BoundingRectangle moves the hit box 10 units above the origin-based position while keeping the
 * local bounds size.
 */
using System;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    class Walker2 : Enemy
    {
        public Walker2(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 10;
            MaxHp = HP;
            Damage = 25;
            MoveSpeed = 150;
            MaxWaitTime = 0.2f;
        }

        public override Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X);
                left += localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 10);
                top += localBounds.Y;
                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
    }
}
