/*
 * Runs one level of a tile-based platformer: the constructor reads a text tile map, builds the
 * tile grid, the player, the exit and the entity lists, then sorts those lists by X and primes
 * them with one muted update. Each frame, Update moves the player and updates only the entities
 * inside windows measured from cameraPosition and cameraPositionYAxis, sending every contact
 * through the shared damage methods. Draw scrolls or slides the camera and renders the background,
 * the world and the player in three separate sprite batches. Rocket and jump levels use a
 * different camera anchor and stop walking the X-sorted lists early. Dispose releases this level's
 * content manager and every entity it created.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace ThatOrangeGuy
{
    /// <summary>
    /// Owns the tile grid, entity lists and camera state for one level. Construct it with a map
    /// path, call Update and Draw each frame, and call Dispose before the next level is loaded.
    /// </summary>
    class Level : IDisposable
    {
        // Physical structure of the level.
        
        public Game game;
        // Keep track of the controlling player, so we can look up our Player in update
        private PlayerIndex controllingPlayer;
        public bool containsRamp;
        public int tutorialCount;
        /// <summary>
        /// Reset to zero on construction; respawn adds one each time the player arrives back at the
        /// spawn point.
        /// </summary>
        public int deathCount;
        /// <summary>
        /// Reset to zero on construction and incremented by coinGrabbed.
        /// </summary>
        public int coinCount;
        

        
        public int CurrentLevel;//Level number to determine whether or not movement controls are enabled
        /// <summary>
        /// Both flags are cleared in the constructor. When either is set, the update and draw loops
        /// stop early on the X-sorted lists, the camera holds the player a quarter of the screen in
        /// from the left, and a dead player's horizontal movement is zeroed.
        /// </summary>
        public bool RocketLevel;//game attributes to determine the flow of gameplay
        public bool JumpLevel;
        /// <summary>
        /// While set, Update skips all gameplay and Draw calls AdjustCamera instead of
        /// ScrollCamera; AdjustCamera clears the flag when its slide ends. CameraAdjustLockReverse
        /// works the same way with AdjustReverseCamera.
        /// </summary>
        public bool CameraAdjustLock;
        public bool CameraAdjustLockReverse;
        /// <summary>
        /// Step count for the camera slides. Each AdjustCamera or AdjustReverseCamera call adds
        /// one, and only the non-rocket, non-jump branch of ScrollCamera sets it back to zero.
        /// </summary>
        public int RelativeAdjustmentCounter;
        public int Kills;
        /// <summary>
        /// Indexed [x, y], column first; Width and Height read its two dimensions.
        /// </summary>
        public Tile[,] tiles;
        /// <summary>
        /// Holds a single background layer, created in the constructor and drawn first each frame.
        /// </summary>
        Layer[] layers;

        /// <summary>
        /// Copied from PlayerState when the level is built, so a later change there doesn't reach a
        /// level that already exists.
        /// </summary>
        public int SCREENWIDTH = PlayerState.ScreenWidth;
        public int SCREENHEIGHT = PlayerState.ScreenHeight;

        // Entities in the level.
        //tile overlay list
        public List<Boss> Bosses = new List<Boss>();
        /// <summary>
        /// Kept in ascending X order by SortObjects; the rocket and jump branches of UpdateSpikeObj
        /// and DrawSpikeObj rely on that order to stop early.
        /// </summary>
        public List<GameObject> SpikeObj = new List<GameObject>();
        public List<GameObject> CommonObj = new List<GameObject>();
        //drawn graphical effects
        public List<AnimationComponent> animationComponentList = new List<AnimationComponent>();

        private const int EntityLayer = 2;

        /// <summary>
        /// Loaded in InitializeItems and drawn over the player while it is respawning.
        /// </summary>
        public Texture2D skull;
        /// <summary>
        /// Milliseconds left before respawn drops the next blood effect along the return path; each
        /// drop restarts it at 75.
        /// </summary>
        public float skullTrailTime;

        private Player player;
        /// <summary>
        /// Bottom centre of the start tile in world pixels, used by StartNewLife.
        /// </summary>
        private Vector2 start;

        /// <summary>
        /// Centre of the exit tile in world pixels. It stays at the (-1, -1) sentinel until
        /// LoadExitTile runs, which is how LoadTiles detects a map with no exit and LoadExitTile
        /// detects a second exit.
        /// </summary>
        private Point exit = InvalidPosition;
        private static readonly Point InvalidPosition = new Point(-1, -1);
        public float RocketSpeed = 2f;
        public float JumpSpeed = 1.5f;
        public float JumpSpeedIncrease = 0.5f;
        public float RocketSpeedIncrease = 0.3f;

        public List<FallingObject> fallingObjects = new List<FallingObject>();
        public List<MovableTile> movableTiles = new List<MovableTile>();
        
        /// <summary>
        /// Sorted by X after loading; UpdateEnemies and DrawEnemies stop early on that order in
        /// rocket and jump levels.
        /// </summary>
        public List<Enemy> enemies = new List<Enemy>();
        /// <summary>
        /// Built through EnemyType.GetEnemy like enemies, but updated and drawn by their own loops,
        /// which never stop early.
        /// </summary>
        public List<Enemy> traps = new List<Enemy>();

        /// <summary>
        /// Left edge of the view in world pixels. ScrollCamera clamps it between 0 and the level's
        /// pixel width minus the viewport (minus half the viewport in rocket and jump levels).
        /// Every culling window in this class is measured from it.
        /// </summary>
        public float cameraPosition;//camera movement
        /// <summary>
        /// Top edge of the view in world pixels, clamped by ScrollCamera between 0 and the level's
        /// pixel height minus the viewport height.
        /// </summary>
        public float cameraPositionYAxis;//camera movement
        /// <summary>
        /// Chooses whether the background layer also receives the vertical camera offset, or only
        /// the horizontal one.
        /// </summary>
        public bool VERTICALSCROLL = true;//movement to vertical horizontal

        
        /// <summary>
        /// Set only by OnExitReached; once true, Update stops running the player and entity
        /// updates.
        /// </summary>
        bool reachedExit; //level complete
        /// <summary>
        /// Set to two minutes by the constructor.
        /// </summary>
        TimeSpan timeRemaining;

        // Level content.        
        public Player Player
        {
            get { return player; }
        }

        public bool ReachedExit
        {
            get { return reachedExit; }
        }

        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }

        ContentManager content;

        public ContentManager Content
        {
            get { return content; }
        }

        /// <summary>
        /// Order matters here. LoadTiles must run first, because it creates the player and the
        /// entities that SwitchFromJumpMode, SortObjects and CacheObjects use. A map without
        /// exactly one start tile and one exit throws before the constructor finishes.
        /// </summary>
        public Level(IServiceProvider serviceProvider, string path, int levelIndex, PlayerIndex controlIndex, Game g)
        {
            
            // Create a new content manager to load content used just by this level.

            controllingPlayer = controlIndex;

            game = g;
            CurrentLevel = levelIndex;
            if (content != null)
            {
                content.Unload();
            }
            // Each level gets its own ContentManager rooted at Content, so Dispose can unload
            // exactly what this level loaded.
            content = new ContentManager(serviceProvider, "Content");


            timeRemaining = TimeSpan.FromMinutes(2.0);
            containsRamp = false;
            tutorialCount = 0;

            // Parses the map file, fills tiles and the entity lists, and creates the player.
            LoadTiles(path);           
            // Loading progress is published to PlayerState as formatted text. The tile loop
            // reports the fraction of rows done, and these two steps report 99% and 99.5%.
            PlayerState.loadingPercent = string.Format("{0:P1}.", 0.99);

            // Load background layer textures.
            if (layers == null)
            {
                layers = new Layer[1];
            }
            

                // The background texture is chosen by BackgroundLayer.GetLayer from the level
                // index.
                layers[0] = new Layer(Content, BackgroundLayer.GetLayer(levelIndex, 0), 0.2f);
           
            PlayerState.loadingPercent = string.Format("{0:P1}.", 0.995);
            // Load items.
            InitializeItems();

            RocketLevel = false;
            JumpLevel = false;
            // refreshes to the default state of movement
            player.SwitchFromJumpMode();

            deathCount = 0;
            coinCount = 0;
            // Sorting must come after loading, because entities are added in row-by-row scan order
            // (top to bottom, left to right within a row), which is not X order.
            SortObjects();
            CacheObjects();
            // Resets the game's elapsed-time counter, so the time spent loading isn't handed to
            // the next Update as one long frame.
            game.ResetElapsedTime();
            
        }

        /// <summary>
        /// How many tiles wide is the Level?
        /// </summary>
        public int Width
        {
            get { return tiles.GetLength(0); }
        }


        /// <summary>
        /// How many tiles high is the Level?
        /// </summary>
        public int Height
        {
            get { return tiles.GetLength(1); }
        }
       
        /// <summary>
        /// Sorts every entity list in ascending X order. The early-exit loops in the rocket and
        /// jump branches depend on this, so an entity appended after construction without
        /// re-sorting can be cut off by those loops.
        /// </summary>
        public void SortObjects()
        {
            SpikeObj.Sort((a, b) => a.Position.X.CompareTo(b.Position.X));
            enemies.Sort((a, b) => a.position.X.CompareTo(b.position.X));
            CommonObj.Sort((a, b) => a.Position.X.CompareTo(b.Position.X));
            Bosses.Sort((a, b) => a.Position.X.CompareTo(b.Position.X));
            fallingObjects.Sort((a, b) => a.Position.X.CompareTo(b.Position.X));
            movableTiles.Sort((a, b) => a.Position.X.CompareTo(b.Position.X));
            traps.Sort((a, b) => a.position.X.CompareTo(b.position.X));
        }

        /// <summary>
        /// Runs one muted pass of Update, plus FireWeapon where the type has it, over bosses, spike
        /// objects, common objects, enemies, traps and animation components. The volume is saved
        /// from PlayerState.volume and restored at the end, and the music is unmuted afterward
        /// regardless of its earlier state.
        /// </summary>
        public void CacheObjects()
        {
            float vol = PlayerState.volume;
            PlayerState.volume = 0f;
            SoundEffect.MasterVolume = 0f;
            MediaPlayer.IsMuted = true;
            // A default GameTime carries zero elapsed and total time, so any step scaled by
            // elapsed time comes out as zero in these updates.
            GameTime time = new GameTime();
            for (int index = 0; index < Bosses.Count; index++)
            {
                Bosses[index].Update(time);
                Bosses[index].FireWeapon();
            }
            for (int index = 0; index < SpikeObj.Count; index++)
            {
                SpikeObj[index].Update(time);
            }
            for (int index = 0; index < CommonObj.Count; index++)
            {
                CommonObj[index].Update(time);
            }
            for (int index = 0; index < enemies.Count; index++)
            {
                enemies[index].Update(time);
                enemies[index].FireWeapon();
            }
            for (int i = 0; i < traps.Count; i++)
            {
                traps[i].Update(time);
                traps[i].FireWeapon();
            }
            for (int i = 0; i < animationComponentList.Count; i++)
            {
                // Each component is unpaused only for this update and is left paused. Because
                // updateAnimationComponents removes paused components, these are dropped on the
                // first frame.
                animationComponentList[i].paused = false;
                animationComponentList[i].Update(time);
                animationComponentList[i].paused = true;
            }
            PlayerState.volume = vol;
            // The saved PlayerState volume is also written to SoundEffect.MasterVolume, which
            // accepts only values from 0 to 1.
            SoundEffect.MasterVolume = vol;
            MediaPlayer.IsMuted = false;
        }

        public void InitializeItems()
        {
            skull = Content.Load<Texture2D>("Sprites/skull");
            // Starting at zero makes the first respawn frame drop a blood effect immediately.
            skullTrailTime = 0;
        }
        /// <summary>
        /// Loads a tile map from a text file.
        /// </summary>
        private void LoadTiles(string path)
        {
            // Load the level and ensure all of the lines are the same length.
            int width;
            List<string> lines = new List<string>();
            // The map path is resolved under the title's Content folder through TitleContainer.
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream("Content/" + path)))
            {
                // The first line sets the width. An empty file leaves width at 0 and lines empty,
                // and lines[0] below then throws.
                string line = reader.ReadLine();
                width = 0;
                if (line != null)
                {
                    width = line.Length;
                    while (line != null)
                    {
                        lines.Add(line);//jump point tilemap
                        // The check runs after the Add, so lines.Count is the 1-based number of
                        // the line that broke the width.
                        if (line.Length != width)
                        {
                            throw new Exception(string.Format("The length of line {0} is different from all preceeding lines.", lines.Count));
                        }
                        line = reader.ReadLine();
                    }
                }
            }

            // Allocate the tile grid.
            tiles = new Tile[width, lines.Count];
            //save split string of text file for parsing
            PlayerState.tilemap = lines;
            
            // tilemapblocks is shared static state, so it is cleared and reused when another level
            // loads.
            if (PlayerState.tilemapblocks == null)
            {
                PlayerState.tilemapblocks = new List<string>();
            }
            else
            {
                PlayerState.tilemapblocks.Clear();
            }
            
            char[] cArray = null;
            // block starts out holding row 0. Each pass removes the first width characters and
            // appends the masked row, so block holds exactly one row each time it is added.
            StringBuilder block = new StringBuilder(width);
            block.Append(lines[0]);
            for (int y = 0; y < lines.Count; ++y)
            {
                cArray = lines[y].ToCharArray();
                for (int x = 0; x < cArray.Length; ++x)
                {
                    // Every character Ground.AllowedChars accepts becomes '.', and every other
                    // character is kept. If it accepted only '#', the row "#x#" would become
                    // ".x.".
                    if (Ground.AllowedChars(cArray[x]))
                    {
                        cArray[x] = '.';
                    }
                }
                block.Remove(0, width);
                block.Append(cArray);
                PlayerState.tilemapblocks.Add(block.ToString());
            }
            
            int numberOfTileLines = PlayerState.tilemapblocks.Count;
            int numberOfBlocksPerTileLine = PlayerState.tilemapblocks[0].Length;

            // Sized from the last row's length, which the width check makes equal to width. Every
            // cell is set to '0' before Ground.scanTileBlocks runs.
            PlayerState.tilechars = new char[cArray.Length, PlayerState.tilemapblocks.Count];
            for (int i = 0; i < cArray.Length; i++)
            {
                for (int j = 0; j < PlayerState.tilemapblocks.Count; j++)
                {
                    PlayerState.tilechars[i, j] = '0';
                }
            }

            //scan the entire level to figure out what's there                       
            Ground.scanTileBlocks(numberOfBlocksPerTileLine, numberOfTileLines);

            // Loop over every tile position,
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    // to load each tile.
                    char tileType = lines[y][x];
                    // Progress is the fraction of rows done: row 5 of 20 gives 0.25, formatted as
                    // a percentage with one decimal.
                    float currentPercentValue = (float)y / Height;
                    PlayerState.loadingPercent = string.Format("{0:P1}.", currentPercentValue);
                    // TileType.GetTile receives this level and the cell coordinates, so the
                    // Load...Tile methods can register entities while the grid is still being
                    // filled.
                    tiles[x, y] = LoadTile(tileType, x, y);
                }
            }

            // Verify that the level has a beginning and an end.
            if (this.Player == null)
                throw new NotSupportedException("A level must have a starting point.");
            // The exit is compared with the (-1, -1) sentinel to detect a map that has no exit
            // tile.
            if (exit == InvalidPosition)
                throw new NotSupportedException("A level must have an exit.");
        }

        /// <summary>
        /// Loads an individual tile's appearance and behavior.
        /// </summary>
        public Tile LoadTile(char tileType, int x, int y)
        {
            return TileType.GetTile(this, tileType, x, y);
        }
        
        /// <summary>
        /// Creates a new tile. The other tile loading methods typically chain to this method after performing their special logic.
        /// </summary>
        /// <param name="name">
        /// The texture name of the tile.
        /// </param>
        /// <param name="collision">
        /// The collision type of the tile.
        /// </param>
        /// <returns>The loaded tile.</returns>
        public Tile LoadTile(string name, TileCollision collision)
        {
            // Texture names are relative to the Tiles folder of this level's ContentManager. Load
            // throws when the asset is missing, and LoadVarietyTile relies on that.
            return new Tile(Content.Load<Texture2D>("Tiles/" + name), collision);
        }

        public Tile LoadGroundTile(int x, int y)
        {
            // The texture name comes from Ground.GetTile for this level and cell, and ground is
            // always impassable.
            return LoadTile(Ground.GetTile(CurrentLevel, x, y), TileCollision.Impassable);
        }

        /// <summary>
        /// Tries baseName followed by the level number, and falls back to baseName followed by 0 if
        /// that load throws. With baseName Block on level 7, it tries Block7 and then Block0.
        /// </summary>
        public Tile LoadVarietyTile(string baseName, int variationCount, TileCollision collision)
        {
            try
            {
                return LoadTile(baseName + CurrentLevel, collision);
            }
            catch (Exception)
            {
                return LoadTile(baseName + "0", collision);
            }
        }

        public Tile LoadSpikeTile(string baseName, TileCollision collision)
        {
            // Loads baseName as it is, with no per-level suffix.
            return LoadTile(baseName, collision);
        }

        /// <summary>
        /// The movable tile sits in movableTiles, centred on the cell, and is updated and drawn on
        /// its own. The grid cell becomes an empty passable tile, so the collision passed here
        /// reaches only the MovableTile.
        /// </summary>
        public Tile LoadMovableTile(int x, int y, TileCollision collision)
        {
            Point center = GetBounds(x, y).Center;
            movableTiles.Add(new MovableTile(this, new Vector2(center.X, center.Y), collision));
            return new Tile(null, TileCollision.Passable);
        }

        public Tile LoadFallingObjectTile(int x, int y, string name, TileCollision collision)
        {
            Point center = GetBounds(x, y).Center;           
            // The falling object draws itself from its own Tiles texture, so the grid cell keeps
            // the given collision but has no texture.
            fallingObjects.Add(new FallingObject(content.Load<Texture2D>("Tiles/" + name), this, new Vector2(center.X, center.Y)));
            return new Tile(null, collision);
        }

        /// <summary>
        /// Instantiates a player, puts him in the level, and remembers where to put him when he is resurrected.
        /// </summary>
        public Tile LoadStartTile(int x, int y)
        {
            // A second start tile throws, because player is already set.
            if (this.Player != null)
                throw new NotSupportedException("A level may only have one starting point.");

            // The player's feet are placed at the bottom centre of the cell, and the same point is
            // kept in start.
            start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
            player = new Player(this, start, controllingPlayer);
            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Remembers the location of the level's exit.
        /// </summary>
        public Tile LoadExitTile(int x, int y)
        {
            if (exit != InvalidPosition)
                throw new NotSupportedException("A level may only have one exit.");

            // Update completes the level when the grounded player's bounding rectangle contains
            // this centre point.
            exit = GetBounds(x, y).Center;

            return LoadTile("Exit", TileCollision.Passable);
        }



        /// <summary>
        /// Instantiates an Enemy and puts him in the level.
        /// </summary>
        public Tile LoadEnemyTile(int x, int y, string spriteSet)
        {
            bool addEnemy = true;
            if(addEnemy)
            {
                // Enemies stand on the bottom centre of their cell, as the player does.
                Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                enemies.Add(EnemyType.GetEnemy(this, position, spriteSet));
            }
            return new Tile(null, TileCollision.Passable);
        }

		public Tile LoadTrapTile(int x, int y, string spriteSet)
		{
			// Traps are placed the same way as enemies, but go into their own list.
			Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
			traps.Add(EnemyType.GetEnemy(this, position, spriteSet));
			return new Tile(null, TileCollision.Passable);
		}

        /// <summary>
        /// Unloads the level content.
        /// </summary>
        public void Dispose()
        {
            Content.Unload();

            for (int i = 0; i < animationComponentList.Count; i++)
            {
                animationComponentList[i].Dispose();
            }
            animationComponentList.Clear();

            for (int i = 0; i < Bosses.Count; i++)
            {
                Bosses[i].Dispose();
            }
            Bosses.Clear();

            for (int i = 0; i < SpikeObj.Count; i++)
            {
                SpikeObj[i].Dispose();
            }
            SpikeObj.Clear();
            for (int i = 0; i < CommonObj.Count; i++)
            {
                CommonObj[i].Dispose();
            }
            CommonObj.Clear();

            for (int i = 0; i < fallingObjects.Count; i++)
            {
                fallingObjects[i].Dispose();
            }
            fallingObjects.Clear();
            for (int i = 0; i < movableTiles.Count; i++)
            {
                movableTiles[i].Dispose();
            }
            movableTiles.Clear();
            
            // foreach over a two-dimensional array visits every cell in the grid.
            foreach (Tile tile in tiles)
            {
                tile.Dispose();
            }
            tiles = null;
            // Only the first texture of the single background layer is disposed here.
            layers[0].Textures[0].Dispose();
            layers = null;
            player.Dispose();
            player = null;

            for (int i = 0; i < enemies.Count; i++)
            {
                enemies[i].Dispose();
            }
            enemies.Clear();

            for (int i = 0; i < traps.Count; i++)
			{
				traps[i].Dispose();
			}
			traps.Clear();

        }

        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// This method handles tiles outside of the levels boundries by making it
        /// impossible to escape past the left or right edges, but allowing things
        /// to jump beyond the top of the level and fall off the bottom.
        /// </summary>
        public TileCollision GetCollision(int x, int y)
        {
            // Prevent escaping past the level ends.
            if (x < 0 || x >= Width)
            {
                return TileCollision.Impassable;
            }
            // Allow jumping past the level top and falling through the bottom.
            if (y < 0 || y >= Height)
            {
                return TileCollision.Passable;
            }
            return tiles[x, y].Collision;
        }

        /// <summary>
        /// Maps a pixel point to its cell by integer division and applies the same edge rules as
        /// GetCollision. The cast truncates toward zero, so a point at X -10 maps to column 0, not
        /// -1.
        /// </summary>
        public TileCollision GetTileCollisionBelowPlayer(Vector2 playerPosition)
        {
            // Prevent escaping past the level ends.
            int xTile = (int)playerPosition.X / Tile.Width;
            int yTile = (int)playerPosition.Y / Tile.Height;
            if (xTile < 0 || xTile >= Width)
            {
                return TileCollision.Impassable;
            }
            // Allow jumping past the level top and falling through the bottom.
            if (yTile < 0 || yTile >= Height)
            {
                return TileCollision.Passable;
            }
            return tiles[xTile, yTile].Collision;
        }

        /// <summary>
        /// Works like GetTileCollisionBelowPlayer, but samples one pixel higher.
        /// </summary>
        public TileCollision GetTileCollisionBehindPlayer(Vector2 playerPosition)
        {
            // Prevent escaping past the level ends.
            int xTile = (int)playerPosition.X / Tile.Width;
            // Y - 1 samples the row just above the given point. Feet at Y 128 give row 1, not 2.
            int yTile = (int)(playerPosition.Y - 1) / Tile.Height;
            if (xTile < 0 || xTile >= Width)
            {
                return TileCollision.Impassable;
            }
            // Allow jumping past the level top and falling through the bottom.
            if (yTile < 0 || yTile >= Height)
            {
                return TileCollision.Passable;
            }
            return tiles[xTile, yTile].Collision;
        }


        /// <summary>
        /// Gets the bounding rectangle of a tile in world space.
        /// </summary>        
        public Rectangle GetBounds(int x, int y)
        {
            // Cell (3, 2) covers x from 3 * Tile.Width to 4 * Tile.Width and y from 2 *
            // Tile.Height to 3 * Tile.Height.
            return new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
        }
        
        /// <summary>
        /// Updates all objects in the world and performs collision between them.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // While the player is dead and respawning, the whole frame goes to moving it back
            // toward the spawn point, and nothing else updates.
            if (player.respawning && !player.IsAlive )
            {
                respawn(gameTime);
                return;
            }
            // A camera slide in progress freezes gameplay; only the animation components keep
            // updating.
            if(!CameraAdjustLock && !CameraAdjustLockReverse)
            {
                if (this.Player.IsAlive)
                {
                    if (!ReachedExit)
                    {
                        this.Player.Update(gameTime);
                        // Falling until the top of the player's rectangle reaches the level's
                        // bottom edge kills it outright, with no enemy credited.
                        if (this.Player.BoundingRectangle.Top >= Height * Tile.Height)
                        {
                            OnPlayerKilled((Enemy)null);
                        }
                        // Enemies and traps update after the player, so their contact checks use
                        // this frame's player position.
                        UpdateEnemies(gameTime);
						UpdateTraps(gameTime);

                        // The player has reached the exit if they are standing on the ground
                        // and his bounding rectangle contains the center of the exit tile. 
                        if (this.Player.IsAlive && this.Player.IsOnGround)
                        {
                            if (this.Player.BoundingRectangle.Contains(exit))
                            {
                                OnExitReached();
                            }
                        }
                        // These updates run after the exit check, so a level completed this frame
                        // still updates them once.
                        UpdateBosses(gameTime);
                        UpdateSpikeObj(gameTime);
                        UpdateCommonObj(gameTime);
                        UpdateFallingObjects(gameTime);
                        UpdateMovableTiles(gameTime);                        
                        CheckLevelRequirements();
                    }
                }
                else //apply gravity force                  
                {
                    // A dead player keeps falling under physics. In rocket and jump levels, its
                    // horizontal movement is zeroed first, so it drops straight down.
                    if (JumpLevel || RocketLevel)
                    {
                        player.movement.X = 0f;
                    }
                    this.Player.ApplyPhysics(gameTime);                    
                }//end primary gameplay update

                // During invulnerability, the knockback and input lock run every frame while the
                // interval counts down in elapsed milliseconds. An interval of 1000 at 16 ms
                // frames lasts about 63 frames.
                if (player.InvulnerabilityInterval > 0)
                {
                    ShiftPlayerBackwards(gameTime);
                    player.InvulnerabilityInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                }

            }//camera not in lock mode
            //Update player animation attacks and what not
            updateAnimationComponents(gameTime);            
        }

        /// <summary>
        /// Updates running components and removes paused ones in a single pass. The i-- after
        /// RemoveAt keeps the element that slid into slot i from being skipped.
        /// </summary>
        public void updateAnimationComponents(GameTime gameTime)
        {
            for (int i = 0; i < animationComponentList.Count; i++)
            {
                if (!animationComponentList[i].paused)
                {
                    animationComponentList[i].Update(gameTime);
                }
                else
                {
                    animationComponentList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Objects within 700 px left or right of the screen and 100 px above or below it are
        /// updated and tested against the player. A hit on the hit box damages the player;
        /// otherwise, the trigger rectangle touching the player's bounding rectangle starts the
        /// fall. Bullet and melee checks run on every object, inside the window or not.
        /// </summary>
        public void UpdateFallingObjects(GameTime gameTime)
        {
            int startCoord = (int)cameraPosition - 700;
            int endCoord = (int)cameraPosition + SCREENWIDTH + 700;
            int startYcoord = (int)cameraPositionYAxis - 100;
            int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
            for (int i = 0; i < fallingObjects.Count; i++)
            {
                FallingObject obj = fallingObjects[i];                
                if (obj.Position.X >= startCoord && obj.Position.X <= endCoord && obj.Position.Y >= startYcoord && obj.Position.Y <= endYcoord)
                {
                    obj.Update(gameTime);

                    if (obj.BoundingBox.Intersects(player.HitBox))
                    {
                        FallingObjectDamagePlayer(player, obj);
                    }
                    else if (obj.TriggerRectangle.Intersects(Player.BoundingRectangle))
                    {
                        OnObjectFalling(obj);
                    }
                }

                // Every bullet slot up to maxBullets is checked, and only live bullets can hit.
                for (int j = 0; j < player.maxBullets; j++)
                {                    
                    Bullet bullet = player.bullets[j];
                    if(bullet.Alive)
                    {                                            
                        if (obj.BoundingBox.Intersects(bullet.BoundingBox))
                        {                            
                            bullet.KillBullet(false);
                            // Removing the object shifts later items down one place. i-- keeps the
                            // next element from being skipped, once, however many hits it takes.
                            if (fallingObjects.Remove(obj))
                                i--;
                        }
                    }                    
                }
                // The melee check acts only when Remove succeeds, so an object already taken out
                // by a bullet in this pass isn't removed again and i isn't decremented a second
                // time.
                if (obj.BoundingBox.Intersects(player.meleeAttack.BoundingBox) && fallingObjects.Remove(obj))
                {
                    // The smoke effect is placed 10 px left of and 5 px above the object's
                    // position.
                    AddGfxEffect(new Vector2(obj.Position.X - 10, obj.Position.Y - 5), GfxEffectType.cannonsmoke);                    
                    i--;
                }
            }//for-loop
        }

        private void OnObjectFalling(FallingObject obj)
        {
            obj.OnObjectFalling();
        }

        /// <summary>
        /// Uses the same window as UpdateFallingObjects: 700 px beyond each side of the screen and
        /// 100 px above and below it.
        /// </summary>
        private void UpdateMovableTiles(GameTime gameTime)
        {
            int startCoord = (int)cameraPosition - 700;
            int endCoord = (int)cameraPosition + SCREENWIDTH + 700;
            int startYcoord = (int)cameraPositionYAxis - 100;
            int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
            MovableTile obj;
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;
            for (int i = 0; i < movableTiles.Count; i++)
            {
                obj = movableTiles[i];
                if (obj.Position.X >= startCoord && obj.Position.X <= endCoord && obj.Position.Y >= startYcoord && obj.Position.Y <= endYcoord)
                {
                    obj.Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Bosses whose X lies within the screen's horizontal span, or that are flagged
        /// AdvanceBeyondLeftSide, get a full update. The rest update only their weapons, so shots
        /// already fired keep moving. No vertical test is made.
        /// </summary>
        public void UpdateBosses(GameTime gameTime)
        {
            //only calculate these once
            int startCoord = (int)cameraPosition;
            int endCoord = startCoord + this.SCREENWIDTH;

            if (Bosses.Count > 0)
            {
                for (int i = 0; i < Bosses.Count; i++)
                {

                    Boss boss = Bosses[i];
                    if ((boss.Position.X >= startCoord && boss.Position.X <= endCoord) || boss.AdvanceBeyondLeftSide)
                    {
                        boss.Update(gameTime);
                    }
                    else
                    {
                        boss.UpdateWeapon(gameTime);
                    }

                }
            }
        } 

        public void UpdateSpikeObj(GameTime gameTime)
        {
            //only calculate these once
            int startCoord = (int)cameraPosition;
            int endCoord = startCoord + this.SCREENWIDTH;

            //if falling, then this check is necessary
            if (SpikeObj.Count > 0)
            {

                // Rocket and jump levels test only X against the exact screen span and stop at the
                // first object more than 100 px past the right edge. That object is still visited
                // in the same pass, but it lies outside the span, so it isn't updated.
                if (JumpLevel || RocketLevel)
                {
                    bool stop = false;
                    for (int i = 0; i < SpikeObj.Count && (stop == false); i++)
                    {
                        GameObject obj = SpikeObj[i];
                        if ((int)obj.Position.X > (endCoord + 100))
                        {
                            stop = true;
                        }
                        if (obj.Position.X >= startCoord && obj.Position.X <= endCoord)
                        {
                            obj.Update(gameTime);
                        }
                    }
                }
                else
                {
                    // Other levels add a vertical band that reaches 100 px above and below the
                    // screen, and walk the whole list.
                    int startYcoord = (int)cameraPositionYAxis - 100;
                    int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
                    //Player left, right, top, bot
                    for (int i = 0; i < SpikeObj.Count; i++)
                    {
                        GameObject obj = SpikeObj[i];
                        if (obj.Position.X >= startCoord && obj.Position.X <= endCoord && obj.Position.Y >= startYcoord && obj.Position.Y <= endYcoord)
                        {
                            obj.Update(gameTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates live objects whose X lies within the exact screen span and whose Y lies within
        /// 100 px of the screen vertically.
        /// </summary>
        public void UpdateCommonObj(GameTime gameTime)
        {

            //only calculate these once
            int startCoord = (int)cameraPosition;
            int endCoord = startCoord + this.SCREENWIDTH;
            int startYcoord = (int)cameraPositionYAxis - 100;
            int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;

            if (CommonObj.Count > 0)
            {
                for (int i = 0; i < CommonObj.Count; i++)
                {
                    GameObject obj = CommonObj[i];
                    if (obj.Position.X >= startCoord && obj.Position.X <= endCoord && obj.Position.Y >= startYcoord && obj.Position.Y <= endYcoord)
                    {
                        obj.Update(gameTime);                        
                    }
                }
            }
        }

        

        /// <summary>
        /// Enemies within 200 px beyond either horizontal screen edge update first and are then
        /// checked for contact, since their update may kill them. Enemies outside the window update
        /// only their weapons.
        /// </summary>
        private void UpdateEnemies(GameTime gameTime)
        {

            //only calculate these once
            int endCoord = (int)cameraPosition + SCREENWIDTH + 200;
            int startCoord = (int)cameraPosition - 200;

            // Dead enemies are skipped entirely. The loop stops after the first enemy more than
            // 300 px past the right screen edge: with an 800-wide screen and camera 1000, the
            // window is 800 to 2000 and the stop point is past 2100.
            if (RocketLevel || JumpLevel)
            {
                bool stop = false;
                for (int i = 0; i < enemies.Count && (stop == false); i++)
                {
                    Enemy enemy = enemies[i];
                    if ((int)enemy.position.X > (endCoord + 100))
                    {
                        stop = true;
                    }
                    if (enemy.IsAlive)
                    {
                        if (enemy.Position.X >= startCoord && enemy.position.X <= endCoord)
                        {
                            enemy.Update(gameTime);

                            if (enemy.IsAlive)
                            {
                                if (enemy.BoundingRectangle.Intersects(Player.HitBox))
                                {
                                    DamagePlayer(player, enemy);
                                }
                            }

                        }
                        else
                        {
                            enemy.UpdateWeapon(gameTime);
                        }

                    }
                }
            }
            else //wide scrolling level
            {
                //only calculate these once
                int startYcoord = (int)cameraPositionYAxis - 100;
                int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
                // This branch adds a vertical band of 100 px. Enemies inside the window update
                // whether or not they are alive, while those outside update their weapons only if
                // alive.
                for (int i = 0; i < enemies.Count; i++)
                {
                    Enemy enemy = enemies[i];
                    if (enemy.Position.X >= startCoord && enemy.position.X <= endCoord && enemy.position.Y >= startYcoord && enemy.position.Y <= endYcoord)
                    {
                        enemy.Update(gameTime);

                        if (enemy.IsAlive)
                        {

                            if (enemy.BoundingRectangle.Intersects(Player.HitBox))
                            {
                                DamagePlayer(player, enemy);
                            }
                        }
                    }
                    else if (enemy.IsAlive)
                    {
                        enemy.UpdateWeapon(gameTime);
                    }
                }
            }
        }

		/// <summary>
		/// Uses the same window as the wide-level branch of UpdateEnemies in every level type, with
		/// no early stop and no weapon updates outside the window.
		/// </summary>
		private void UpdateTraps(GameTime gameTime)
		{
			int endCoord = (int)cameraPosition + SCREENWIDTH + 200;
            int startCoord = (int)cameraPosition - 200;

			//only calculate these once
			int startYcoord = (int)cameraPositionYAxis - 100;
			int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
			for (int i = 0; i < traps.Count; i++)
			{
				Enemy enemy = traps[i];
				if (enemy.Position.X >= startCoord && enemy.position.X <= endCoord && enemy.position.Y >= startYcoord && enemy.position.Y <= endYcoord)
				{
					enemy.Update(gameTime);

					if (enemy.IsAlive)
					{

						if (enemy.BoundingRectangle.Intersects(Player.HitBox))
						{

							DamagePlayer(player, enemy);
						}
					}
				}
			}
        }

        private void OnEnemyKilled(Enemy enemy, Player killedBy)
        {
            enemy.OnKilled(killedBy);
        }

        /// <summary>
        /// Setting HP to 0 before OnKilled makes a kill by falling count as a death even at full
        /// health. The other two overloads follow the same pattern.
        /// </summary>
        private void OnPlayerKilled(Enemy killedBy)
        {
            this.Player.HP = 0;
            this.Player.OnKilled(killedBy);
        }

        private void OnPlayerKilled(Boss killedBy)
        {
            this.Player.HP = 0;
            this.Player.OnKilled(killedBy);
        }

        private void OnPlayerKilled()
        {
            this.Player.HP = 0;
            this.Player.OnKilled();
        }

        /// <summary>
        /// Called when the player reaches the level's exit.(level ends)
        /// </summary>
        private void OnExitReached()
        {
            // The player is notified first, and then the flag that stops gameplay updates is set.
            this.Player.OnReachedExit();
            reachedExit = true;
        }

        //player must die from scratch
        public void StartNewLife()
        {
            // Resets the player to the start tile position, whereas respawn returns it to
            // player.spawnPoint.
            this.Player.Reset(start);
        }
        
        /// <summary>
        /// Draw everything in the level from background to foreground.
        /// </summary>
        /// 
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

                        
            // The background batch uses the resolution transform and texture sort mode. It is
            // drawn before the camera moves, so it uses the camera position left over from the
            // previous frame.
            spriteBatch.Begin(SpriteSortMode.Texture, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone,
                    null, Resolution.getTransformationMatrix());
            
            // Draw the background layer.
            if (VERTICALSCROLL)
            {
                layers[0].Draw(spriteBatch, cameraPosition, cameraPositionYAxis);
            }
            else
            {
                layers[0].Draw(spriteBatch, cameraPosition);
            }
            spriteBatch.End();

            // The camera moves between the background batch and the world batch, and only one of
            // the three camera routines runs. ScrollCamera runs only when no slide is active.
            if(!CameraAdjustLock && !CameraAdjustLockReverse)
                ScrollCamera(spriteBatch.GraphicsDevice.Viewport);
            else if(CameraAdjustLock)
                AdjustCamera(spriteBatch.GraphicsDevice.Viewport, gameTime);
            else if(CameraAdjustLockReverse)
                AdjustReverseCamera(spriteBatch.GraphicsDevice.Viewport, gameTime);


            // Negating the camera position shifts world pixels into screen space, so a world point
            // at X = cameraPosition lands at screen X 0.
            Matrix cameraTranslation = Matrix.CreateTranslation(-cameraPosition, -cameraPositionYAxis, 0.0f);

            // Deferred mode draws in call order, so tiles end up beneath objects, enemies, traps,
            // movable tiles and falling objects, in that order.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone,
                null, cameraTranslation);
            //tilemap is drawn here too
            DrawTiles(spriteBatch);
            //bosses, traps
            DrawObjects(spriteBatch); 
            

            //enemies
            DrawEnemies(gameTime, spriteBatch);
            DrawTraps(gameTime, spriteBatch);
            //move tiles and falling objects
            DrawMovingTiles(gameTime, spriteBatch);
            DrawFallingObjects(gameTime, spriteBatch);
            
            spriteBatch.End();

            // A separate batch places the player, the effects and the skull above everything in
            // the world batch.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullNone,
                null, cameraTranslation);
            //player is drawn here
            this.Player.Draw(gameTime, spriteBatch);

            // draw animation components (like the circular cannon electricity balls)
            for (int i = 0; i < animationComponentList.Count; i++)
            {
                animationComponentList[i].Draw(gameTime, spriteBatch);
            }
            //player trail
            if (player.respawning)
            {
                // The skull's top-left corner sits up and left of the player's position by half
                // the idle frame size.
                spriteBatch.Draw(skull, player.Position - new Vector2(player.idleAnimation.FrameWidth / 2, player.idleAnimation.FrameHeight / 2), Color.White);
            }            

            spriteBatch.End();
        }

        /// <summary>
        /// Draws game objects
        /// </summary>
        public void DrawObjects(SpriteBatch spriteBatch)
        {
            // Bosses are drawn first, then spike objects, then common objects, so later ones
            // overlap earlier ones.
            DrawBosses(spriteBatch);
            DrawSpikeObj(spriteBatch);
            DrawCommonObj(spriteBatch);        
        }

        /// <summary>
        /// Draws objects from 100 px left of the screen to 200 px right of it, with 100 px above
        /// and below. This window is narrower than the 700 px one used for updates.
        /// </summary>
        public void DrawFallingObjects(GameTime gameTime, SpriteBatch spriteBatch)
        {
            int endCoord = (int)cameraPosition + SCREENWIDTH + 200;
            int startCoord = (int)cameraPosition - 100;
            int startYcoord = (int)cameraPositionYAxis - 100;
            int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
            FallingObject obj;
            for (int i = 0; i < fallingObjects.Count; i++)
            {
                obj = fallingObjects[i];
                if (obj.Position.X >= startCoord && obj.Position.X <= endCoord && obj.Position.Y >= startYcoord && obj.Position.Y <= endYcoord)
                {
                    obj.Draw(gameTime, spriteBatch);
                }
            }
        }

        /// <summary>
        /// Uses the same window as DrawFallingObjects.
        /// </summary>
        public void DrawMovingTiles(GameTime gameTime, SpriteBatch spriteBatch)
        {
            int endCoord = (int)cameraPosition + SCREENWIDTH + 200;
            int startCoord = (int)cameraPosition - 100;
            int startYcoord = (int)cameraPositionYAxis - 100;
            int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
            MovableTile obj;
            for (int i = 0; i < movableTiles.Count; i++)
            {
                obj = movableTiles[i];
                if (obj.Position.X >= startCoord && obj.Position.X <= endCoord && obj.Position.Y >= startYcoord && obj.Position.Y <= endYcoord)
                {
                    obj.Draw(gameTime, spriteBatch);
                }
            }
        }

        /// <summary>
        /// Living bosses within the span from 200 px left of the screen to its right edge are
        /// drawn. Bosses past the right edge draw only their weapons. In rocket and jump levels, a
        /// boss left of that span is removed from Bosses, and dead bosses are removed in every
        /// level type, so drawing also prunes the list.
        /// </summary>
        public void DrawBosses(SpriteBatch spriteBatch)
        {
           
            //note: 200 is arbitrary. in future could even do sizes of sprites
            //8*32 = 256 more common or 8*64
            int endCoord = (int)cameraPosition + SCREENWIDTH;
            int startCoord = (int)cameraPosition - 200;
            if (Bosses.Count > 0)
            {
                for (int i = 0; i < Bosses.Count; i++)
                {
                    
                    Boss boss = Bosses[i];
                    
                    if (boss.Alive)
                    {                       
                            if (boss.Sprite.Position.X >= startCoord && boss.Sprite.Position.X <= endCoord)
                            {
                                boss.Draw(spriteBatch);                                
                                continue; //skip to the next boss                                
                            }
                        //draw , in sidescrolling also remove after draw
                            if (boss.Sprite.Position.X > endCoord)
                            {
                                boss.DrawWeapon(spriteBatch);
                            }
                            else if (RocketLevel || JumpLevel)
                            {
                                if (boss.Sprite.Position.X < startCoord)
                                {
                                    // Remove takes the first matching entry. The i-- keeps the
                                    // boss that moves into this slot from being skipped.
                                    Bosses.Remove(boss);
                                    i--;
                                }
                            }                            
                    }
                    else
                    {                        
                        Bosses.Remove(boss);
                        i--;                        
                    }
                }
            }
        }

        public void DrawSpikeObj(SpriteBatch spriteBatch)
        {

            //only calculate these once
            int endCoord = (int)cameraPosition + SCREENWIDTH;
            int startCoord = (int)cameraPosition - 200;

            if (SpikeObj.Count > 0)
            {
                // Rocket and jump levels cull by X alone and stop at the first object more than
                // 100 px past the right edge. The stop test reads Position, while the draw test
                // reads Sprite.Position.
                if (JumpLevel || RocketLevel)
                {
                    bool stop = false;
                    for (int i = 0; i < SpikeObj.Count && (stop == false); i++)
                    {
                        GameObject obj = SpikeObj[i];
                        if ((int)obj.Position.X > (endCoord + 100))
                        {
                            stop = true;
                        }
                        if (obj.Alive)
                        {                            
                            if (obj.Sprite.Position.X >= startCoord && obj.Sprite.Position.X <= endCoord)
                            {
                                obj.Draw(spriteBatch);
                            }                            
                        }
                    }
                }
                else
                {
                    // Other levels add a vertical band of 100 px above and below the screen and
                    // walk the whole list.
                    int startYcoord = (int)cameraPositionYAxis - 100;
                    int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
                    //Player left, right, top, bot
                    for (int i = 0; i < SpikeObj.Count; i++)
                    {
                        GameObject obj = SpikeObj[i];
                        if (obj.Alive)
                        {
                            if (obj.Sprite.Position.X >= startCoord && obj.Sprite.Position.X <= endCoord && obj.Sprite.Position.Y >= startYcoord && obj.Sprite.Position.Y <= endYcoord)
                            {
                                obj.Draw(spriteBatch);
                            }                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Live objects are drawn from 400 px left of the screen to its right edge, within 100 px
        /// vertically.
        /// </summary>
        public void DrawCommonObj(SpriteBatch spriteBatch)
        {

            //only calculate these once
            int endCoord = (int)cameraPosition + SCREENWIDTH;
            int startCoord = (int)cameraPosition - 400;
            int startYcoord = (int)cameraPositionYAxis - 100;
            int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;

            if (CommonObj.Count > 0)
            {
                for (int i = 0; i < CommonObj.Count; i++)
                {
                    GameObject obj = CommonObj[i];
                    if (obj.Alive)
                    {
                        if (obj.Sprite.Position.X >= startCoord && obj.Sprite.Position.X <= endCoord && obj.Sprite.Position.Y >= startYcoord && obj.Sprite.Position.Y <= endYcoord)
                        {
                            obj.Draw(spriteBatch);                      
                        }                        
                    }
                }
            }
        }

        

        /// <summary>
        /// Enemies are drawn from 100 px left of the screen to 200 px right of it. Enemies outside
        /// that window still draw their weapons, so projectiles fired earlier stay visible.
        /// </summary>
        public void DrawEnemies(GameTime gameTime, SpriteBatch spriteBatch)
        {

            //only calculate these once
            int endCoord = (int)cameraPosition + SCREENWIDTH + 200;
            int startCoord = (int)cameraPosition - 100;

            if (!RocketLevel && !JumpLevel)//wide scrolling level
            {
                int startYcoord = (int)cameraPositionYAxis - 100;
                int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
                for (int i = 0; i < enemies.Count; i++)
                {
                    Enemy enemy = enemies[i];
                    if (enemy.position.X >= startCoord && enemy.position.X <= endCoord && enemy.position.Y >= startYcoord && enemy.position.Y <= endYcoord)
                    {
                        enemy.Draw(gameTime, spriteBatch);
                    }
                    else
                    {
                        enemy.DrawWeapons(spriteBatch);
                    }

                }
            }
            else
            {
                // The stop test here uses the same threshold as UpdateEnemies, 100 px past this
                // window's right end, and relies on the X order set by SortObjects.
                bool stop = false;
                for (int i = 0; i < enemies.Count && (stop == false); i++)
                {
                    Enemy enemy = enemies[i];
                    if ((int)enemy.position.X > (endCoord + 100))
                    {
                        stop = true;
                    }
                    if (enemy.position.X >= startCoord && enemy.position.X <= endCoord)
                    {
                        enemy.Draw(gameTime, spriteBatch);
                    }
                    else
                    {
                        enemy.DrawWeapons(spriteBatch);
                    }

                }
            }
        }

		/// <summary>
		/// Traps use the wide-level window in every level type; traps outside it draw only their
		/// weapons.
		/// </summary>
		public void DrawTraps(GameTime gameTime, SpriteBatch spriteBatch)
		{
			int endCoord = (int)cameraPosition + SCREENWIDTH + 200;
            int startCoord = (int)cameraPosition - 100;
            int startYcoord = (int)cameraPositionYAxis - 100;
            int endYcoord = (int)cameraPositionYAxis + SCREENHEIGHT + 100;
			for (int i = 0; i < traps.Count; i++)
			{
				Enemy enemy = traps[i];
				if (enemy.position.X >= startCoord && enemy.position.X <= endCoord && enemy.position.Y >= startYcoord && enemy.position.Y <= endYcoord)
				{
					enemy.Draw(gameTime, spriteBatch);
				}
				else
				{
					enemy.DrawWeapons(spriteBatch);
				}
			}
		}

        /// <summary>
        /// Moves the camera by how far the player has passed a margin, then clamps the camera to
        /// the level. Normal levels keep the player centred horizontally; rocket and jump levels
        /// hold the player a quarter of the screen in from the left.
        /// </summary>
        private void ScrollCamera(Viewport viewport)
        {
            if (!RocketLevel && !JumpLevel)
            {
                //===========Vertical scroll
                const float ViewMargin = 0.5f;
                // ViewMargin 0.5 puts both horizontal margins at the screen centre, so the camera
                // follows the player exactly. With an 800-wide viewport and camera 0, a player at
                // X 500 moves the camera to 100.
                float RelativeAdjust = viewport.Width * ViewMargin;
                // Calculate the edges of the screen.
                float marginWidth = cameraPosition + RelativeAdjust;
                float marginRightWidth = cameraPosition + viewport.Width - RelativeAdjust;

                // Calculate how far to scroll when the player is near the edges of the screen.
                float cameraMovement = 0.0f;
                if (this.Player.Position.X < marginWidth)
                {
                    cameraMovement = this.Player.Position.X - marginWidth;
                }
                else if (this.Player.Position.X > marginRightWidth)
                {
                    cameraMovement = this.Player.Position.X - marginRightWidth;
                }

                // Update the camera position, but prevent scrolling off the ends of the level.
                float maxCameraPositionWidth = Tile.Width * Width - viewport.Width;
                // The upper limit keeps the right edge of the view at the level's right edge.
                cameraPosition = MathHelper.Clamp(cameraPosition + cameraMovement, 0.0f, maxCameraPositionWidth);

                // Adjust Height
                float RelativeAdjustHeight = viewport.Height * 0.3f;

                // Calculate the edges of the screen.
                float marginTopHeight = cameraPositionYAxis + RelativeAdjustHeight;
                float marginBottomHeight = cameraPositionYAxis + viewport.Height - (viewport.Height * 0.1f);

                // Calculate how far to scroll when the player is near the edges of the screen.
                float cameraMovementYAxis = 0.0f;
                if (this.Player.Position.Y < marginTopHeight)
                {
                    cameraMovementYAxis = this.Player.Position.Y - marginTopHeight;
                }
                else if (this.Player.Position.Y > marginBottomHeight)
                {
                    cameraMovementYAxis = this.Player.Position.Y - marginBottomHeight;
                }

                // Update the camera position, but prevent scrolling off the ends of the level.
                float maxCameraPositionHeight = Tile.Height * Height - viewport.Height;
                cameraPositionYAxis = MathHelper.Clamp(cameraPositionYAxis + cameraMovementYAxis, 0.0f, maxCameraPositionHeight);

                // Zeroed here so that the next camera slide counts its steps from zero.
                RelativeAdjustmentCounter = 0;
            }
            else if (RocketLevel || JumpLevel)
            {
                //===========Vertical scroll
                float RelativeAdjust = viewport.Width * 0.50f;
                // Calculate the edges of the screen.
                float marginWidth = cameraPosition + RelativeAdjust / 2;
                float marginRightWidth = marginWidth;

                // Calculate how far to scroll when the player is near the edges of the screen.
                float cameraMovement = 0.0f;
                if (this.Player.Position.X < marginWidth)
                {
                    cameraMovement = this.Player.Position.X - marginWidth;
                }
                else if (this.Player.Position.X > marginRightWidth)
                {
                    cameraMovement = this.Player.Position.X - marginRightWidth;
                }

                // Update the camera position, but prevent scrolling off the ends of the level.
                float maxCameraPositionWidth = Tile.Width * Width - viewport.Width / 2;
                // The clamp is the level width minus half the viewport, which lets the view run
                // half a screen past the level's right end.
                cameraPosition = MathHelper.Clamp(cameraPosition + cameraMovement, 0.0f, maxCameraPositionWidth);

                // Adjust Height
                float RelativeAdjustHeight = viewport.Height * 0.1f;

                // Calculate the edges of the screen.
                float marginTopHeight = cameraPositionYAxis + RelativeAdjustHeight;
                float marginBottomHeight = cameraPositionYAxis + viewport.Height - (viewport.Height * 0.1f);

                // Calculate how far to scroll when the player is near the edges of the screen.
                float cameraMovementYAxis = 0.0f;
                if (this.Player.Position.Y < marginTopHeight)
                {
                    cameraMovementYAxis = this.Player.Position.Y - marginTopHeight;
                }
                else if (this.Player.Position.Y > marginBottomHeight)
                {
                    cameraMovementYAxis = this.Player.Position.Y - marginBottomHeight;
                }

                // Update the camera position, but prevent scrolling off the ends of the level.
                float maxCameraPositionHeight = Tile.Height * Height - viewport.Height;
                cameraPositionYAxis = MathHelper.Clamp(cameraPositionYAxis + cameraMovementYAxis, 0.0f, maxCameraPositionHeight);
            }
        }
        //adjust so the left screen goes off screen
        public void AdjustCamera(Viewport viewport, GameTime gameTime)
        {
            float RelativeAdjust = viewport.Width * 0.50f;
            float marginWidth = cameraPosition + RelativeAdjust;//main margin when vert screen moves left off screen                       

            RelativeAdjustmentCounter++;
            float percentOffset = RelativeAdjustmentCounter / (marginWidth / 8);

            marginWidth -= marginWidth * percentOffset;
            float TargetMargin = (cameraPosition + (RelativeAdjust / 2));
            if (marginWidth > TargetMargin)
            {
                float cameraMovement = 0.0f;
                // The camera is set so that the player sits exactly at the shifted anchor, then
                // clamped to the level.
                cameraMovement = this.Player.Position.X - marginWidth;
                // Update the camera position, but prevent scrolling off the ends of the level.
                float maxCameraPositionWidth = Tile.Width * Width - viewport.Width;
                cameraPosition = MathHelper.Clamp(cameraPosition + cameraMovement, 0.0f, maxCameraPositionWidth);
            }
            else
            {
                marginWidth = TargetMargin;
                CameraAdjustLock = false;
            }
        }

        //adjust so the right screen goes off screen
        public void AdjustReverseCamera(Viewport viewport, GameTime gameTime)
        {
            float RelativeAdjust = viewport.Width * 0.50f;
            float marginWidth = cameraPosition + (RelativeAdjust / 2);//main margin when vert screen moves right off screen                       

            RelativeAdjustmentCounter++;
            float percentOffset = RelativeAdjustmentCounter / (marginWidth / 8);

            marginWidth += marginWidth * percentOffset;
            float TargetMargin = cameraPosition + RelativeAdjust;
            if (marginWidth < TargetMargin)
            {
                float cameraMovement = 0.0f;
                cameraMovement = this.Player.Position.X - marginWidth;
                // Update the camera position, but prevent scrolling off the ends of the level.
                float maxCameraPositionWidth = Tile.Width * Width - viewport.Width;
                cameraPosition = MathHelper.Clamp(cameraPosition + cameraMovement, 0.0f, maxCameraPositionWidth);
            }
            else
            {
                marginWidth = TargetMargin;
                CameraAdjustLockReverse = false;
            }
        }

        /// <summary>
        /// Draws each tile in the level.
        /// </summary>
        private void DrawTiles(SpriteBatch spriteBatch)
        {

            // Calculate the visible range of tiles.
            int left = (int)Math.Floor(cameraPosition / Tile.Width);
            int top = (int)Math.Floor(cameraPositionYAxis / Tile.Height);

            // For each tile position
            int startIndex = left - 2;
            if (startIndex < 0)
            {
                startIndex = 0;
            }
            int end = startIndex + 35;
            // end is an inclusive column index, so it is clamped to Width - 1. endTile is
            // exclusive, so it is clamped to Height.
            if (end > Width - 1) { end = Width - 1; }

            int startTile = top - 20;
            int endTile = top + 20;
            if (startTile < 0)
            {
                startTile = 0;
            }
            if (endTile > Height)
            {
                endTile = Height;
            }

            for (int y = startTile; y < endTile; ++y)
            {
                for (int x = startIndex; x <= end; ++x)
                {
                    // Draw each tile.
                    Texture2D texture = tiles[x, y].Texture;
                    // Cells with no texture, such as start, enemy and movable-tile cells, are
                    // skipped.
                    if (texture != null)
                    {
                        Vector2 position = new Vector2(x, y) * Tile.Size;
                        spriteBatch.Draw(texture, position, Color.White);
                    }
                }
            }
        }

        private void DrawDarkness(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Performs the contact between the player and an enemy, subtracting health.
        /// </summary>
        public void DamagePlayer(Player player, Enemy enemy)
        {
            // A hit lands only when no invulnerability interval is running and energy
            // invulnerability is off. The hit restarts the interval from GetInvulTime, so later
            // hits are ignored until Update counts it down. With HP 3, a 2-damage hit leaves 1 and
            // sprays blood; a later one drops HP to -1 and kills.
            if (player.InvulnerabilityInterval <= 0f && player.IsInvulOnEnergyOn == false)
            {
                PlayerState.PlaySound(SoundList.playerhit);
                player.InvulnerabilityInterval = player.GetInvulTime();
                player.HP -= enemy.Damage;

                if (player.HP <= 0)
                {
                    OnPlayerKilled(enemy);
                }
                else
                {
                    BloodifyPlayer();
                }
            }
        }

        public void BossDamagePlayer(Player player, Boss enemy)
        {
            // Applies the same rules with a Boss as the source and passes it to the Boss overload
            // of OnPlayerKilled.
            if (player.InvulnerabilityInterval <= 0f && player.IsInvulOnEnergyOn == false)
            {
                PlayerState.PlaySound(SoundList.playerhit);
                player.InvulnerabilityInterval = player.GetInvulTime();
                player.HP -= enemy.Damage;

                if (player.HP <= 0)
                {
                    OnPlayerKilled(enemy);
                }
                else
                {
                    BloodifyPlayer();
                }
            }
        }

        public void GameObjectDamagePlayer(Player player, int damage)
        {
            // Applies the same rules for a fixed damage amount; a death here credits no enemy.
            if (player.InvulnerabilityInterval <= 0f && player.IsInvulOnEnergyOn == false)
            {
                PlayerState.PlaySound(SoundList.playerhit);
                player.InvulnerabilityInterval = player.GetInvulTime();
                player.HP -= damage;

                if (player.HP <= 0)
                {
                    OnPlayerKilled();
                }
                else
                {
                    BloodifyPlayer();
                }
            }
        }

        public void FallingObjectDamagePlayer(Player player, FallingObject obj)
        {
            // Applies the same rules using the falling object's own Damage value.
            if (player.InvulnerabilityInterval <= 0f && player.IsInvulOnEnergyOn == false)
            {
                PlayerState.PlaySound(SoundList.playerhit);
                player.InvulnerabilityInterval = player.GetInvulTime();
                player.HP -= obj.Damage;

                if (player.HP <= 0)
                {
                    OnPlayerKilled();
                }
                else
                {
                    BloodifyPlayer();
                }
            }
        }

        public void BloodifyPlayer()//if player is hit and doesn't die
        {
            // Next(0, 3) returns 0, 1 or 2, so each of the three blood effects is equally likely.
            int result = PlayerState.rand.Next(0, 3);

            Vector2 vec = Vector2.Zero;

            // When the sprite is flipped horizontally, the effect shifts left by half a frame
            // width. In both cases it is raised a quarter frame height above the centre of the
            // rectangle.
            if (Player.flip == SpriteEffects.FlipHorizontally)
            {
                vec = new Vector2(Player.BoundingRectangle.Center.X - Player.idleAnimation.FrameWidth / 2, Player.BoundingRectangle.Center.Y - Player.idleAnimation.FrameHeight / 4);
            }
            else
            {
                vec = new Vector2(Player.BoundingRectangle.Center.X, Player.BoundingRectangle.Center.Y - Player.idleAnimation.FrameHeight / 4);
            }

            if (result == 0)
            {
                AddGfxEffect(vec, GfxEffectType.blood1);
            }
            else if (result == 1)
            {
                AddGfxEffect(vec, GfxEffectType.blood2);
            }
            else if (result == 2)
            {
                AddGfxEffect(vec, GfxEffectType.blood3);
            }
        }

        /// <summary>
        /// For the first 400 ms after a hit, while the interval is still above GetInvulTime minus
        /// 400, the player is pushed 3 px per frame and input is locked; after that, control
        /// returns. With an invulnerability time of 1000, the push lasts while the interval is
        /// above 600. A dead player is left alone.
        /// </summary>
        public void ShiftPlayerBackwards(GameTime gameTime)
        {
            if (player.HP > 0)
            {
                if (player.InvulnerabilityInterval > player.GetInvulTime() - 400f)
                {
                    // While PickUpPause is set, the push is skipped, but input is still disabled.
                    if (player.PickUpPause == false)
                    {
                        if (player.flip == SpriteEffects.FlipHorizontally)
                        {
                            player.Position += new Vector2(-3, 0);
                        }
                        else if (player.flip == SpriteEffects.None)
                        {
                            player.Position += new Vector2(3, 0);
                        }
                    }
                    DisablePlayer();
                }
                else
                {
                    EnablePlayer();
                }
            }
        }

        public void EnablePlayer()
        {
            // Gravity and maximum fall speed are read back from the player's getters, undoing what
            // DisablePlayer zeroed. This runs every frame for the rest of the interval.
            player.DisableInput = false;
            player.GravityAcceleration = player.GetGravityAcceleration();
            player.MaxFallSpeed = player.GetMaxFallSpeed();
            player.PickUpPause = false;
        }

        public void DisablePlayer()
        {
            // In jump levels the player keeps input and gravity during knockback. Elsewhere,
            // zeroing gravity and fall speed holds it in place vertically.
            if (JumpLevel == false)
            {
                player.DisableInput = true;
                player.GravityAcceleration = 0;
                player.MaxFallSpeed = 0;
            }
        }

        public void LevelCompleted()
        {
            OnExitReached();
        }

        /// <summary>
        /// Only when CurrentLevel is 29, the level completes once a dead Rabbit1 and a dead Rabbit2
        /// are both found. If there are several of one type, any dead one counts. If a type is
        /// absent, the level never completes this way. The check runs every frame from Update.
        /// </summary>
        public void CheckLevelRequirements()//puzzle game mechanics for level completion
        {
            if (CurrentLevel == 29)//beaten game
            {
                bool rabbit1Dead = false;
                bool rabbit2Dead = false;
                for (int i = 0; i < enemies.Count; i++)
                {
                    if (enemies[i] is Rabbit1)
                    {
                        if (enemies[i].IsAlive == false)
                        {
                            rabbit1Dead = true;
                        }
                    }
                    if (enemies[i] is Rabbit2)
                    {
                        if (enemies[i].IsAlive == false)
                        {
                            rabbit2Dead = true;
                        }
                    }
                }

                if ((rabbit1Dead == true) && (rabbit2Dead == true))
                {
                    LevelCompleted();
                }
            }
        }

        /// <summary>
        /// The template is looked up by the enum's integer value, so PlayerState.animationList must
        /// hold its entries in GfxEffectType order. A new component copies the template's texture,
        /// size and frame delay, is started, and stays in the list until it reports paused.
        /// </summary>
        public void AddGfxEffect(Vector2 position, GfxEffectType type)
        {
            AnimationComponent anim;
            AnimationComponent template = PlayerState.animationList[(int)type];
            anim = new AnimationComponent(game, template.texture, template.width, template.height, template.FrameDelay);
            anim.Position = position;
            anim.Play();
            animationComponentList.Add(anim);
        }

        public void AddGfxEffectCheckpoint(Vector2 position, GfxEffectType type)
        {
            AnimationComponent anim;
            AnimationComponent template = PlayerState.animationList[(int)type];

            // The effect is shifted left by a quarter of the template width. Unlike AddGfxEffect,
            // this also copies the template's upward-movement settings.
            position = new Vector2(position.X - (template.width / 4), position.Y);

            anim = new AnimationComponent(game, template.texture, template.width, template.height, template.FrameDelay);
            anim.Position = position;
            anim.IsMovingUp = template.IsMovingUp;
            anim.MoveDistance = template.MoveDistance;
            anim.Play();
            animationComponentList.Add(anim);
        }

        /// <summary>
        /// Moves the dead player toward spawnPoint by a fixed step each frame: 40 px per axis when
        /// far, or 1 px once both axes are within 40 px. With the player 100 px right of the spawn
        /// and level with it, X goes 60, then 20, then down in 1 px steps to 0, and the player is
        /// reset.
        /// </summary>
        public void respawn(GameTime gameTime)
        {
            Vector2 spawn = player.spawnPoint;
            Vector2 current = player.Position;

            //fast scroll back
            int returnSpeed = 40;

            int range = 40;
            int XDIR = 0;
            int YDIR = 0;
            if (current.X > spawn.X) //<-- aka positive X
            {
                XDIR = -1;
            }
            else if (current.X < spawn.X) //<-- aka negative X
            {
                XDIR = 1;
            }
            else
            {
                XDIR = 0;
            }
            if (current.Y > spawn.Y) //<-- aka positive Y
            {
                YDIR = -1;
            }
            else if (current.Y < spawn.Y) //<-- aka negative Y
            {
                YDIR = 1;
            }
            else
            {
                YDIR = 0;
            }

            int xResult = (int)Math.Abs(player.Position.X - player.spawnPoint.X);
            int yResult = (int)Math.Abs(player.Position.Y - player.spawnPoint.Y);

            if ((xResult < range) && (yResult < range))//close to the spawn point, slow down the return
            {
                returnSpeed = 1;//returnSpeed = 1 <---normal
            }
            else
            {
                // When one axis is already close and the other is far, the close axis is frozen,
                // so the player first travels straight along the far axis.
                if ((xResult < range) && (yResult > range))
                {
                    XDIR = 0;
                }
                if ((yResult < range) && (xResult > range))
                {
                    YDIR = 0;
                }
            }
            if (skullTrailTime > 0)
            {
                // Blood drops every 75 ms of game time along the return path, at the player's
                // position shifted by half the idle frame size.
                skullTrailTime -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else if (skullTrailTime <= 0)
            {
                int result = PlayerState.rand.Next(0, 3);
                if (result == 0)
                {
                    AddGfxEffect(player.Position - new Vector2(player.idleAnimation.FrameWidth / 2, player.idleAnimation.FrameHeight / 2), GfxEffectType.blood1);
                }
                else if (result == 1)
                {
                    AddGfxEffect(player.Position - new Vector2(player.idleAnimation.FrameWidth / 2, player.idleAnimation.FrameHeight / 2), GfxEffectType.blood2);
                }
                else if (result == 2)
                {
                    AddGfxEffect(player.Position - new Vector2(player.idleAnimation.FrameWidth / 2, player.idleAnimation.FrameHeight / 2), GfxEffectType.blood3);
                }
                skullTrailTime = 75f;
            }
            // Called here because Update returns before its own call while respawning, and the
            // effects would otherwise freeze.
            updateAnimationComponents(gameTime);
            this.Player.Position += new Vector2(XDIR, YDIR) * returnSpeed;
            // An exact match ends the return, counts a death and resets the player at the spawn
            // point.
            if (player.Position == player.spawnPoint)
            {
                deathCount++;
                player.Reset(player.spawnPoint);
            }
        }

        /// <summary>
        /// Called once per collected coin; coinCount is reset only when a level is constructed.
        /// </summary>
        public void coinGrabbed()
        {
            coinCount++;
        }
    }
}
