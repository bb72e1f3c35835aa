/*
 * Defines a slow, sturdy walking enemy whose hit box follows its facing.
 */
using System;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    class Walker3 : Enemy
    {
        public Walker3(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 10;
            MaxHp = HP;
            Damage = 27;
            MoveSpeed = 75f;
            MaxWaitTime = 0.2f;
        }

        #region Properties      

        public override Rectangle BoundingRectangle
        {
            get
            {
                // Facing left, the box starts 30 units left of the origin-based X; any other
                // facing puts it 30 to the right. Either way it sits 20 units higher. For example,
                // an origin-based left of 100 gives 70 or 130 before the local bounds offset is
                // added.
                if (direction == FaceDirection.Left)
                {
                    int left = (int)Math.Round(Position.X - sprite.Origin.X - 30);
                    left += localBounds.X;
                    int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 20);
                    top += localBounds.Y;
                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                }
                else
                {
                    int left = (int)Math.Round(Position.X - sprite.Origin.X + 30);
                    left += localBounds.X;
                    int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 20);
                    top += localBounds.Y;
                    return new Rectangle(left, top, localBounds.Width, localBounds.Height);
                }
            }
        }
        #endregion
    }
}
