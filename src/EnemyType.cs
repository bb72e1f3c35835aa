/*
 * Turns an enemy type name, given as a string, into a new enemy at the given position. GetEnemy
 * compares the string against each known name in turn and constructs the matching subclass. It
 * passes the level, the position and the same string to that constructor. A name with no branch
 * still yields a plain Enemy, so every call with a non-null name returns a new object.
 */
using System;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    class EnemyType
    {
        public EnemyType()
        {
        }

        /// <summary>
        /// Each test uses string.Equals, an ordinal, case-sensitive comparison. A name such as
        /// "walker", or "Walker" with a trailing space, matches no branch and falls through to the
        /// base Enemy. A null type throws NullReferenceException at the first test, because Equals
        /// is called on the string itself. Since names are matched exactly, at most one branch can
        /// match, and reordering the tests does not change any result.
        /// </summary>
        public static Enemy GetEnemy(Level level, Vector2 position, string type)
        {
            if (type.Equals("Walker"))
            {
                return new Walker(level, position, type);
            }
            else if (type.Equals("Walker2"))
            {
                return new Walker2(level, position, type);
            }
            else if (type.Equals("Walker4"))
            {
                return new Walker4(level, position, type);
            }
            else if (type.Equals("MonsterD"))
            {
                // MonsterD has no subclass of its own and builds the same base Enemy as the final
                // fallback. The type string handed to the constructor is the only difference
                // between the two calls.
                return new Enemy(level, position, type);
            }
            else if (type.Equals("Walker3"))
            {
                return new Walker3(level, position, type);
            }
            else if (type.Equals("Shooter1"))
            {
                return new Shooter1(level, position, type);
            }
            else if (type.Equals("Shooter2"))
            {
                return new Shooter2(level, position, type);
            }
            else if (type.Equals("Shooter3"))
            {
                return new Shooter3(level, position, type);
            }
            else if (type.Equals("Zombie1"))
            {
                return new Zombie1(level, position, type);
            }
            else if (type.Equals("Zombie2"))
            {
                return new Zombie2(level, position, type);
            }
            else if (type.Equals("Brute"))
            {
                return new Brute(level, position, type);
            }
            else if (type.Equals("Brute2"))
            {
                return new Brute2(level, position, type);
            }
            else if (type.Equals("Brute3"))
            {
                return new Brute3(level, position, type);
            }
            else if (type.Equals("Walker5"))
            {
                return new Walker5(level, position, type);
            }
            else if (type.Equals("Wolf1"))
            {
                return new Wolf1(level, position, type);
            }
            else if (type.Equals("Wolf2"))
            {
                return new Wolf2(level, position, type);
            }
            else if (type.Equals("Robot1"))
            {
                return new Robot1(level, position, type);
            }
            else if (type.Equals("FirePit"))
            {
                return new FirePit(level, position, type);
            }
            else if (type.Equals("Frog1"))
            {
                return new Frog1(level, position, type);
            }
            else if (type.Equals("Frog2"))
            {
                return new Frog2(level, position, type);
            }
            else if (type.Equals("Zombie3"))
            {
                return new Zombie3(level, position, type);
            }
            else if (type.Equals("Zombie4"))
            {
                return new Zombie4(level, position, type);
            }
            else if (type.Equals("Zombie5"))
            {
                return new Zombie5(level, position, type);
            }
            else if (type.Equals("Zombie6"))
            {
                return new Zombie6(level, position, type);
            }
            else if (type.Equals("Flyer2"))
            {
                return new Flyer2(level, position, type);
            }
            else if (type.Equals("Flyer3"))
            {
                return new Flyer3(level, position, type);
            }
            else if (type.Equals("Shark"))
            {
                return new Shark(level, position, type);
            }
            else if (type.Equals("Dragon1"))
            {
                return new Dragon1(level, position, type);
            }
            else if (type.Equals("Dragon2"))
            {
                return new Dragon2(level, position, type);
            }
            else if (type.Equals("FlyingShark"))
            {
                return new FlyingShark(level, position, type);
            }
            else if (type.Equals("Walrus"))
            {
                return new Walrus(level, position, type);
            }
            else if (type.Equals("Rabbit1"))
            {
                return new Rabbit1(level, position, type);
            }
            else if (type.Equals("Rabbit2"))
            {
                return new Rabbit2(level, position, type);
            }
            else
            {
                // Unknown names are not rejected. They become a base Enemy that carries the
                // unrecognized string, so a misspelt name produces a generic enemy rather than an
                // error.
                return new Enemy(level, position, type);
            }
        }
    }
}
