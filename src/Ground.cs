/*
 * Turns the level map into tile content names. scanTileBlocks reads the raw map rows in
 * PlayerState.tilemapblocks and writes shape codes into PlayerState.tilechars, choosing top,
 * buried, edge, ladder and decoration variants from each cell's neighbours; it must run before any
 * lookup. LookupTile and GetTile then join a world folder, chosen from the level index, with a
 * tile kind and the cell's code, giving names such as "Desert/platform3". In trial mode every
 * level at or above PlayerState.TrialHighestLevel uses the fifth world's folder.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ThatOrangeGuy
{
    public class Ground
    {
        /// <summary>
        /// Content folder prefixes; the trailing slash lets the lookups append the tile kind
        /// directly.
        /// </summary>
        public static string world1 = "Jungle/";
        public static string world2 = "Desert/";
        public static string world3 = "Pyramid/";
        public static string world4 = "Castle/";
        public static string world5 = "Forest/";

        /// <summary>
        /// True for any character outside the nine map symbols tested here: 'x' gives true and '#'
        /// gives false.
        /// </summary>
        public static bool AllowedChars(char c)
        {
            if ( c != '#' && c != '.' && c != 'H' && c != 'i' &&
                c != 'd' && c != 'm' && c != '-' && c != 'l' && c != 'r')
                return true;

            return false;
        }

        public static string GetPlatform(int levelIndex, int x, int y)
        {
            // With levelIndex 12 and code '3' at (x, y) this gives "Desert/platform3"; an empty
            // cell gives null.
            return LookupTile("platform", levelIndex, x, y);
        }

        public static string GetLadder(int levelIndex, int x, int y)
        {
            return LookupTile("ladder", levelIndex, x, y);
        }

        public static string GetDetail(int levelIndex, int x, int y)
        {
            // Uses the "tile" prefix and returns null on empty cells, unlike GetTile.
            return LookupTile("tile", levelIndex, x, y);
        }

        /// <summary>
        /// If the level is in the range specified in the parameters then consider level part of world 1
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static bool IsWorld1(int level)
        {
            // Worlds span ten levels each, starting at 0; anything below 10, including a negative
            // index, counts as the first world.
            if (level < 10)
                return true;

            return false;
        }

        /// <summary>
        /// If the level is in the range specified in the parameters then consider level part of world 2
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static bool IsWorld2(int level)
        {
            if (level >= 10 && level < 20)
                return true;

            return false;
        }

        /// <summary>
        /// If the level is in the range specified in the parameters then consider level part of world 3
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static bool IsWorld3(int level)
        {
            if (level >= 20 && level < 30)
                return true;

            return false;
        }

        public static bool IsWorld4(int level)
        {            
            if (level >= 30 && level < 40)
                return true;

            return false;
        }

        /// <summary>
        /// LookupTile and GetTile check this last, after the four lower ranges have failed, so
        /// there it covers indexes 40 and above.
        /// </summary>
        public static bool IsWorld5(int level)
        {
            if (level >= 40)
                return true;

            return true;
        }

        public static string LookupTile(string name, int levelIndex, int x, int y)
        {
            string world = null;

            // tilechars is indexed [x, y], column first.
            char tileChar = PlayerState.tilechars[x, y];

            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                // A trial game maps every level at or past the trial limit to the fifth world's
                // art, whatever its range.
                if (levelIndex >= PlayerState.TrialHighestLevel)
                {
                    world = world5;
                }
                else
                {
                    if (IsWorld1(levelIndex))
                        world = world1;
                    else if (IsWorld2(levelIndex))
                        world = world2;
                    else if (IsWorld3(levelIndex))
                        world = world3;
                    else if (IsWorld4(levelIndex))
                        world = world4;
                    else if (IsWorld5(levelIndex))
                        world = world5;
                }
            }
            else
            {
                // Ranges of ten levels pick the folder: level 25 falls in IsWorld3 and uses
                // "Pyramid/".
                if (IsWorld1(levelIndex))
                    world = world1;
                else if (IsWorld2(levelIndex))
                    world = world2;
                else if (IsWorld3(levelIndex))
                    world = world3;
                else if (IsWorld4(levelIndex))
                    world = world4;
                else if (IsWorld5(levelIndex))
                    world = world5;
            }

            // '.' is open space and '0' is the empty value that scanTileBlocks checks before
            // placing decoration, so both give null, meaning nothing to draw.
            if (tileChar == '.' || tileChar == '0')
            {
                name = null;
            }
            else
            {
                // World "Jungle/", kind "ladder" and code '2' give "Jungle/ladder2".
                name = world + name + tileChar.ToString();
            }

            return name;
        }

        /// <summary>
        /// Unlike LookupTile, this never returns null. Empty cells still produce a name such as
        /// "Jungle/tile0".
        /// </summary>
        public static string GetTile(int levelIndex, int x, int y)
        {
            // Placeholder, overwritten from the map before the name is built.
            char tileChar = '3';
            string name = "tile";

            string world = string.Empty;

            char[,] chars = PlayerState.tilechars;

            // check if we are in trial world
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                if (levelIndex >= PlayerState.TrialHighestLevel)
                {
                    world = world5;
                }
                else
                {
                    if (IsWorld1(levelIndex))
                        world = world1;
                    else if (IsWorld2(levelIndex))
                        world = world2;
                    else if (IsWorld3(levelIndex))
                        world = world3;
                    else if (IsWorld4(levelIndex))
                        world = world4;
                    else if (IsWorld5(levelIndex))
                        world = world5;
                }
            }
            else
            {
                if (IsWorld1(levelIndex))
                    world = world1;
                else if (IsWorld2(levelIndex))
                    world = world2;
                else if (IsWorld3(levelIndex))
                    world = world3;
                else if (IsWorld4(levelIndex))
                    world = world4;
                else if (IsWorld5(levelIndex))
                    world = world5;
            }

            // There is no empty-cell check here, so a '.' cell yields a name such as
            // "Jungle/tile.".
            tileChar = chars[x, y];

            name = world + name + tileChar.ToString();

            return name;
        }

        /// <summary>
        /// Loops through the tile map and looks for tile type that match in the lists
        /// hence we are now using a block type of tile that is used for lookup
        /// by looking up the block we can use special tiles to shape and form ground
        /// i.e topleft tiles, topmid tiles etc.
        /// </summary>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        public static void scanTileBlocks(int Width, int Height)
        {
            char curChar;   // current tile
            char leftChar;  // tile to left
            char farLeftChar; // tile two to the left
            char rightChar; // tile to the right
            char uperChar;  // tile above
            char downChar;  // tile below
            
            // Counts top-surface '#' cells across the whole scan rather than per row; every
            // seventh one may get a decoration above it.
            int curCharCntr = 0; // counts tiles

            // Counts '#' cells with open space below, also across the whole scan; every
            // seventeenth one gets a decoration beneath it.
            int pillarcntr = 0; pillarcntr = 0;                 // used for middle pillar
            int index = 0; index = index % 10;                  // width of pillar
            int check_top_pillar = 7;
            int check_pillar_alot = 17;

            // Rows are strings read as list[y][x], while tilechars is written as [x, y]; Width and
            // Height must fit both.
            List<string> list = PlayerState.tilemapblocks;      // our tilemap from wordlevel.txt

            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    curChar = list[y][x];

                    // Neighbours off the map read as '!', which matches none of the symbols tested
                    // below.
                    if (x > 0)
                        leftChar = list[y][x - 1];
                    else
                        leftChar = '!';                         // char that is not used ever in game

                    // A cell two to the left exists only from x = 2 onward.
                    if (x-1 > 0)
                        farLeftChar = list[y][x - 2];
                    else
                        farLeftChar = '!';                       // char that is not used ever in game

                    if (x < Width - 1)
                        rightChar = list[y][x + 1];
                    else
                        rightChar = '!';

                    if (y > 0)
                        uperChar = list[y - 1][x];
                    else
                        uperChar = '!';

                    if (y < Height - 1)
                        downChar = list[y + 1][x];
                    else
                        downChar = '!';

                    if (curChar == '#')
                    {
                        if (uperChar == '.')
                        {
                            // A solid cell with open space above is a top surface '3'; a solid
                            // cell covered from above becomes the buried fill '8'.
                            PlayerState.tilechars[x, y] = '3';

                            curCharCntr++;
                            if (curCharCntr >= check_top_pillar)
                            {
                                curCharCntr = 0;
                                // Column modulo 10 picks the decoration: 0–1 'A', 2–4 'B', 5–7
                                // 'C', 8–9 'D', so a seventh top cell at x = 23 gives index 3 and
                                // 'B'. It is written at y - 1, which exists because open space
                                // above means y > 0, and only over a '0' cell.
                                index = x % 10;

                                    if (index >= 0 && index <= 1)
                                    {
                                        if (PlayerState.tilechars[x, y - 1] == '0')
                                            PlayerState.tilechars[x, y - 1] = 'A';
                                    }
                                    else if (index >= 2 && index <= 4)
                                    {
                                        if (PlayerState.tilechars[x, y - 1] == '0')
                                            PlayerState.tilechars[x, y - 1] = 'B';
                                    }
                                    else if (index >= 5 && index <= 7)
                                    {
                                        if (PlayerState.tilechars[x, y - 1] == '0')
                                            PlayerState.tilechars[x, y - 1] = 'C';
                                    }
                                    else if (index >= 8 && index <= 9)
                                    {
                                        if (PlayerState.tilechars[x, y - 1] == '0')
                                            PlayerState.tilechars[x, y - 1] = 'D';
                                    }
                            }
                        }
                        else
                        {
                            PlayerState.tilechars[x, y] = '8';
                        }

                        if (downChar == '.')  // bottom tiles
                        {
                            pillarcntr++;
                            if (pillarcntr >= check_pillar_alot)
                            {
                                pillarcntr = 0;
                                // Column modulo 10 of 0–4 places 'E' and 5–9 places 'F' at y + 1,
                                // which exists because downChar was read from the map.
                                index = x % 10;
                                if (index >= 0 && index <= 4)   // center
                                    PlayerState.tilechars[x, y + 1] = 'E';
                                else if (index >= 5 && index <= 9)
                                    PlayerState.tilechars[x, y + 1] = 'F';
                            }
                        }

                        // The open cell left of a surface edge becomes '1', or '6' when a solid or
                        // '-' lies two cells left, marking a one-cell gap. Since the loop runs
                        // left to right, this overwrites the '5' set from the solid on the other
                        // side: in "#.#" under open sky the middle cell ends as '6'.
                        if (leftChar == '.' && uperChar == '.')
                        {
                            PlayerState.tilechars[x - 1, y] = '1';
                            if (farLeftChar == '#' || farLeftChar == '-')
                            {
                                PlayerState.tilechars[x - 1, y] = '6';
                            }
                        }

                        if (rightChar == '.' && uperChar == '.')
                        {
                            // The open cell right of a surface edge becomes '5'.
                            PlayerState.tilechars[x + 1, y] = '5';
                        }

                        // if no found location for hard tile char
                        // it will be default '8'
                    }
                    else if (curChar == 'H')  // type of tile we are now using to lookup
                    {
                        // Within an 'H' column, the top cell is '1', the bottom cell (the next one
                        // down is not 'H') is '3', and cells between are '2'.
                        if (uperChar == '.')
                        {
                            PlayerState.tilechars[x, y] = '1';
                        }
                        else if (downChar != 'H')
                        {
                            PlayerState.tilechars[x, y] = '3';
                        }
                        else
                        {
                            PlayerState.tilechars[x, y] = '2';
                        }
                    }
                    else if (curChar == '-')  // type of tile we are now using to lookup
                    {
                        // '-' keeps its own code and marks open neighbours as edges like '#' does,
                        // but without needing open space above.
                        PlayerState.tilechars[x, y] = '-';
                        
                        if (leftChar == '.')
                        {
                            PlayerState.tilechars[x - 1, y] = '1';
                            if (farLeftChar == '#' || farLeftChar == '-')
                            {
                                PlayerState.tilechars[x - 1, y] = '6';
                            }
                        }

                        if (rightChar == '.')
                        {
                            PlayerState.tilechars[x + 1, y] = '5';
                        }
                    }
                    else if (curChar == 'i')
                    {
                        // These symbols map straight to fixed codes; cells with any other
                        // character keep whatever tilechars already held.
                        PlayerState.tilechars[x, y] = '2';
                    }
                    else if (curChar == 'd')
                    {
                        PlayerState.tilechars[x, y] = '4';
                    }
                    else if (curChar == 'm')
                    {
                        PlayerState.tilechars[x, y] = '9';
                    }
                }
            }
        }
    }
}
