/*
 * Turns one map character into a Tile for the level grid, which drives level loading through a
 * single switch. Terrain, ladder, spring, conveyor and ramp characters return a tile built by
 * Level.LoadTile or a specialised Level loader with a TileCollision kind. Enemies, the trap,
 * falling objects, start and exit go to their own Level loaders. Characters for free-standing
 * objects and bosses add an object to level.CommonObj, level.SpikeObj or level.Bosses and return
 * an empty passable tile, so the grid cell itself stays open. A character not handled by the
 * switch throws NotSupportedException.
 */
using System;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    /// <summary>
    /// Has no instance state. GetTile is static and uses only its arguments and the level passed
    /// in.
    /// </summary>
    class TileType
    {

        public TileType()
        {
        }

        /// <summary>
        /// Creates a new tile. The other parameters are the position of the tile type. The tile type specifies the other variables of the tile, the tile itself and the tilecollision
        /// </summary>
        public static Tile GetTile(Level level, char tileType, int x, int y)
        {
            // Cases are case-sensitive, so upper and lower case of one letter can mean quite
            // different things. '~', ':' and '#' all call LoadGroundTile(x, y) with the same
            // arguments, so any difference between them is not decided here.
            switch (tileType)
            {
                // Blank space
                case '.':
                    {
                        // A blank cell may still carry decoration. Ground.GetDetail gives a
                        // texture name for this level and cell, and null means the cell is drawn
                        // empty.
                        string detail = Ground.GetDetail(level.CurrentLevel, x, y);
                        if (detail == null)
                        {
                            return new Tile(null, TileCollision.Passable);
                        }
                        else
                        {
                            return level.LoadTile(detail, TileCollision.Passable);
                        }
                    }

                // 'm', 'i' and 'd' load the detail that Ground.GetDetail gives for the cell as
                // passable decoration.
                case 'm': return level.LoadTile(Ground.GetDetail(level.CurrentLevel,x,y), TileCollision.Passable); //general detailing
                case 'i': return level.LoadTile(Ground.GetDetail(level.CurrentLevel, x, y), TileCollision.Passable); //general detailing
                case 'd': return level.LoadTile(Ground.GetDetail(level.CurrentLevel, x, y), TileCollision.Passable);//general detailing

                // Exit
                case 'X': return level.LoadExitTile(x, y);

                //exit flare
                case 'x': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.exitflare)); return new Tile(null, TileCollision.Passable);

                //platform
                case '-': return level.LoadTile(Ground.GetPlatform(level.CurrentLevel, x, y), TileCollision.Platform);

                //moving platform
                case '_': return level.LoadMovableTile(x, y, TileCollision.Platform);

                //checkpoint
                case '9': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.checkpoint)); return new Tile(null, TileCollision.Passable);

                // Various enemies
                case 'A': return level.LoadEnemyTile(x, y, "Walker");
                // Each enemy character passes a fixed name to LoadEnemyTile. For example, 'B'
                // gives Walker2 while 'b' gives Walker5.
                case 'B': return level.LoadEnemyTile(x, y, "Walker2");
                case 'b': return level.LoadEnemyTile(x, y, "Walker5");
                case 'C': return level.LoadEnemyTile(x, y, "Walker4");
                // A boss is not a tile. The object built by AltObj.AddBoss goes into level.Bosses,
                // and the cell is left empty and passable.
                case 'D': level.Bosses.Add(AltObj.AddBoss(level, x, y, ObjType.fly)); return new Tile(null, TileCollision.Passable);
                case 'E': return level.LoadEnemyTile(x, y, "Walker3");
                case 'F': level.Bosses.Add(AltObj.AddBoss(level, x, y, ObjType.bear)); return new Tile(null, TileCollision.Passable);
                case 'f': return level.LoadEnemyTile(x, y, "Shark");
                case 'J': return level.LoadEnemyTile(x, y, "Shooter1");
                case 'K': return level.LoadEnemyTile(x, y, "Shooter2");
                case 'k': return level.LoadEnemyTile(x, y, "Shooter3");
                case 'Z': return level.LoadEnemyTile(x, y, "Zombie1");
                case 'z': return level.LoadEnemyTile(x, y, "Zombie2");
                case 'W': return level.LoadEnemyTile(x, y, "Brute");
                case 'w': return level.LoadEnemyTile(x, y, "Brute2");
                case 'M': return level.LoadEnemyTile(x, y, "Brute3");
                case 'N': return level.LoadEnemyTile(x, y, "Wolf1");
                case 'n': return level.LoadEnemyTile(x, y, "Wolf2");
                case 'R': return level.LoadEnemyTile(x, y, "Robot1");
                case 'L': level.Bosses.Add(AltObj.AddBoss(level, x, y, ObjType.cat)); return new Tile(null, TileCollision.Passable);
                // 'O' is the one character here that goes through LoadTrapTile.
                case 'O': return level.LoadTrapTile(x, y, "FirePit");
                case 'S': return level.LoadEnemyTile(x, y, "Frog1");
                case 's': return level.LoadEnemyTile(x, y, "Frog2");
                case 'U': return level.LoadEnemyTile(x, y, "Zombie5");
                case 'u': return level.LoadEnemyTile(x, y, "Zombie6");
                case 'Y': return level.LoadEnemyTile(x, y, "Zombie3");
                case 'y': return level.LoadEnemyTile(x, y, "Zombie4");
                case 'Q': return level.LoadEnemyTile(x, y, "Flyer2");
                case 'q': return level.LoadEnemyTile(x, y, "Flyer3");
                case '&': return level.LoadEnemyTile(x, y, "Dragon1");
                case '*': return level.LoadEnemyTile(x, y, "Dragon2");
                case 'h': return level.LoadEnemyTile(x, y, "FlyingShark");
                case '?': return level.LoadEnemyTile(x, y, "Walrus");
                case '[': return level.LoadEnemyTile(x, y, "Rabbit1");
                case ']': return level.LoadEnemyTile(x, y, "Rabbit2");
                    
                // Platform block
                case '~': return level.LoadGroundTile(x, y);

                // Passable block
                case ':': return level.LoadGroundTile(x, y);
                //start
                case '1': return level.LoadStartTile(x, y);

                // Impassable block
                case '#': return level.LoadGroundTile(x, y);

                //instadeath block
                case '!': return level.LoadSpikeTile("Spikes1",TileCollision.InstantDeath);

                //idlespike
                case '@': level.SpikeObj.Add(AltObj.AddObj(level, x, y, ObjType.idlespike)); return new Tile(null, TileCollision.Passable);

                //ladder
                case 'H':
                    {
                        // Ladders can take a texture that depends on the level and cell.
                        string ladder = Ground.GetLadder(level.CurrentLevel, x, y);
                        if (ladder == null)
                        {
                            // Without a level-specific ladder texture, Jungle/Ladder2 is used.
                            return level.LoadTile("Jungle/Ladder2", TileCollision.Ladder);
                        }
                        else
                        {
                            return level.LoadTile(ladder, TileCollision.Ladder);
                        }
                    }

                //falling object that will be triggered when in proximity
                case 'v': return level.LoadFallingObjectTile(x, y, "FallingSpike", TileCollision.Passable);

                //trampoline
                case 'T': return level.LoadTile("Spring", TileCollision.Spring);
                // 't' places a spring object in CommonObj, while 'T' makes the cell itself a tile
                // with Spring collision.
                case 't': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.spring)); return new Tile(null, TileCollision.Passable);

                //conveyor belts
                case '>': return level.LoadTile("RightConveyor", TileCollision.RightConveyor); 
                // '>' and '<' make the cell a conveyor-collision tile, while '{' and '}' add belt
                // objects and leave the cell passable.
                case '<': return level.LoadTile("LeftConveyor", TileCollision.LeftConveyor);
                case '{': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.leftbelt)); return new Tile(null, TileCollision.Passable);
                case '}': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.rightbelt)); return new Tile(null, TileCollision.Passable);

                // invisible block
                case '=': return level.LoadTile("InvisibleBoundary", TileCollision.Impassable);   

                //Coin
                case 'G': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.coin)); return new Tile(null, TileCollision.Passable);

                //Rocket
                case '+': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.rocket)); return new Tile(null, TileCollision.Passable);

                //rocket loader
                case '\\': return level.LoadTile("Disembark", TileCollision.Disembark);

                //sheep
                case '$': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.sheep)); return new Tile(null, TileCollision.Passable);

                //other item object
                case 'a': level.SpikeObj.Add(AltObj.AddObj(level, x, y, ObjType.idlespike)); return new Tile(null, TileCollision.Passable);
                // 'a' and '@' both add an idlespike to SpikeObj. 'c' and 'e' add moving spikes,
                // with 'e' using the movingspikefast type.
                case 'c': level.SpikeObj.Add(AltObj.AddObj(level, x, y, ObjType.movingspike)); return new Tile(null, TileCollision.Passable);
                case 'e': level.SpikeObj.Add(AltObj.AddObj(level, x, y, ObjType.movingspikefast)); return new Tile(null, TileCollision.Passable);
                case '`': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.jumpmessage)); return new Tile(null, TileCollision.Passable);
                case '8': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.tutorial)); return new Tile(null, TileCollision.Passable);
                // Objects added here go to CommonObj, not SpikeObj.
                case '6': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.lockeddor)); return new Tile(null, TileCollision.Passable);
                case '7': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.tutorialend)); return new Tile(null, TileCollision.Passable);
                case '5': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.trialendboss)); return new Tile(null, TileCollision.Passable);

                case '4': level.CommonObj.Add(AltObj.AddObj(level, x, y, ObjType.nofloorwarning)); return new Tile(null, TileCollision.Passable);

                // Player 1 start point
                case '0': return new Tile(null, TileCollision.Passable);

                // Ramps use the InvisibleBoundary texture with a left or right ramp collision.
                // They set level.containsRamp, which stays true once any ramp is read.
                case 'l': level.containsRamp = true; return level.LoadTile("InvisibleBoundary", TileCollision.LeftRamp);
                case 'r': level.containsRamp = true; return level.LoadTile("InvisibleBoundary", TileCollision.RightRamp);

                // Every map character must have a case. Any other character, for example '%' at 4,
                // 7, stops loading with a message naming the character and its x, y position.
                default:
                    throw new NotSupportedException(String.Format("Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
            }
        }
    }
}
