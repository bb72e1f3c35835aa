/*
 * Implements a walking, tile-based enemy that patrols platforms, can follow the player, fires
 * pooled bullets or a flame on a fixed cooldown, and takes periodic damage while burning. The
 * constructor loads the sprites and hit box, builds the projectile pool, and copies a looping
 * flame overlay from a shared animation template. Each frame, Update moves the enemy and then
 * runs, in order, the health bar, the weapon cycle (cooldown, firing, projectile movement, tile
 * and player collisions) and the burning logic. Draw picks the animation, tints the sprite while
 * burning, and draws the health bar, projectiles and overlay. The IsShooting, IsFlaming and other
 * mode flags decide which weapon paths run, and subclasses change behaviour by overriding the
 * virtual members.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace ThatOrangeGuy
{
    /// <summary>
    /// Base enemy type. It owns its health bar, bullet pool and optional flame, and reads the
    /// player and the tiles through its Level.
    /// </summary>
    class Enemy
    {
        /// <summary>
        /// Set by lightEnemyOnFire and never cleared in this class; it gates both the burn damage
        /// in updateOnFire and the overlay drawing in Draw.
        /// </summary>
        public bool isOnFire;
        public int MaxHp;
        public int HP;
        public int Damage;
        /// <summary>
        /// Milliseconds. While this is above zero, Update does not move the enemy, and Update
        /// counts it down each frame.
        /// </summary>
        public float InvulnerabilityInterval;
        public Healthbar healthBar;

        /// <summary>
        /// Milliseconds until the next shot. AttackWithWeapon counts it down and resets it to
        /// TimeBetweenShots when it fires.
        /// </summary>
        public float ShootInterval; //time elapsed since time between last shot

        /// <summary>
        /// Size of the bullet pool. setBulletTint and HandleBulletCollision loop up to this count,
        /// so it has to match the array built by InitializeBullets.
        /// </summary>
        public int maxBullets = 10;

        public Bullet[] bullets;
        public Flame flame;

        /// <summary>
        /// Millisecond countdown, started at keepBurningTime, to the one-off burn damage that
        /// follows each ignition.
        /// </summary>
        public float keepBurningInterval;
        /// <summary>
        /// True from ignition until that one-off damage lands. While it is true, the regular burn
        /// tick deals no damage and Draw tints the sprite.
        /// </summary>
        public bool keepBurning;
        public float keepBurningTime = 100;
        /// <summary>
        /// Distance a bullet moves per update, because UpdateBullets adds Target each frame without
        /// scaling by elapsed time.
        /// </summary>
        public float bulletSpeed = 10;
        public float beamSpeed = 13;
        public float orbSpeed = 11;
        public float spiralSpeed = 6;
        public float discSpeed = 8;

        /// <summary>
        /// Cooldown in milliseconds. InitializeBullets copies it into ShootInterval during
        /// construction, so a subclass that changes it afterwards still waits the old value before
        /// its first shot.
        /// </summary>
        public float TimeBetweenShots = 1500;
        public bool IsMoving = true;

        /// <summary>
        /// Milliseconds between regular burn ticks in updateOnFire; currentBurnInterval counts down
        /// toward each tick.
        /// </summary>
        public float burnInterval = 500; //time elapsed since fireball hit the player
        public float currentBurnInterval = 0;

        /// <summary>
        /// Milliseconds the sprite stays tinted after each burn tick. Draw counts
        /// wasHurtByFlameTimer down, so this time passes only on drawn frames.
        /// </summary>
        float wasHurtByFlameInterval = 100;
        float wasHurtByFlameTimer = 0;

        public bool IsShooting = false;
        public bool IsFlaming = false;
        public bool IsBeaming = false;
        public bool IsOrbing = false;
        public bool IsSpiraling = false;
        public bool IsDiscing = false;
        /// <summary>
        /// When set, Update turns the enemy toward the player, and waiting at an edge no longer
        /// turns it around.
        /// </summary>
        public bool IsFollower = false;
        public bool isBoss = false;
        /// <summary>
        /// Looping burn overlay. Draw sets it to null once the enemy is dead, which is why
        /// updateOnFire and Draw check it for null.
        /// </summary>
        public AnimationComponent flame_effect;

        // The direction this enemy is facing and moving along the X axis
        public FaceDirection direction = FaceDirection.Left;

        // How long this enemy should wait before turning around
        public float MaxWaitTime = 0.5f;

        // The speed at which this enemy moves along the X axis
        public float MoveSpeed = 128.0f;

        Level level;
        public Level Level
        {
            get { return level; }
        }

        // Position in world space of the bottom center of this enemy
        public Vector2 position;
        public Vector2 Position
        {
            get { return position; }
        }
        // Constructs a new Enemy
        public Enemy(Level level, Vector2 position, string spriteSet)
        {
            // The health bar is built from the parameter before the field is assigned. LoadContent
            // below reads the Level property, so this.level must be set before LoadContent runs.
            healthBar = new Healthbar(level, this);
            this.level = level;
            this.position = position;
            isAlive = true;

            // Stats and content are set up here, before any subclass constructor body runs, so the
            // bullet pool and flame are built with this class's default flags.
            SetEnemyCharacteristics();
            LoadContent(spriteSet);
            isOnFire = false;

            // The overlay copies the texture and frame size from the shared template, so each
            // enemy animates its own instance.
            AnimationComponent template = PlayerState.animationList[AnimationName.whitley];
            flame_effect = new AnimationComponent(level.game, template.texture, template.width, template.height, 70);
            flame_effect.Loop = true;
            // sprite.Animation is the idle animation at this point, set by LoadContent. Tall
            // sprites get a 1.5 scale overlay, which also switches the smoke offsets used in
            // updateOnFire.
            if (sprite.Animation.FrameHeight > 170)
                flame_effect.scale = 1.5f;
        }

        /// <summary>
        /// Tints the whole pool by the first mode set, in the order beam, orb, disc, spiral. If
        /// none is set, the Gold tint from InitializeBullets stays. It needs the pool to exist
        /// already.
        /// </summary>
        public void setBulletTint()
        {
            if (IsBeaming)
            {
                for (int i = 0; i < maxBullets; i++)
                {
                    bullets[i].Sprite.Tint = Color.Green;
                }
            }
            else if (IsOrbing)
            {
                for (int i = 0; i < maxBullets; i++)
                {
                    bullets[i].Sprite.Tint = Color.Red;
                }
            }
            else if (IsDiscing)
            {
                for (int i = 0; i < maxBullets; i++)
                {
                    bullets[i].Sprite.Tint = Color.Lime;
                }
            }
            else if (IsSpiraling)
            {
                for (int i = 0; i < maxBullets; i++)
                {
                    bullets[i].Sprite.Tint = Color.DodgerBlue;
                }
            }
        }

        /// <summary>
        /// Only the first ignition starts the overlay, raises MoveSpeed by half (128 becomes 192)
        /// and plays the sound. Later calls only set keepBurning again, which queues another
        /// one-off burn damage once keepBurningInterval runs out.
        /// </summary>
        public void lightEnemyOnFire()
        {
            if (isOnFire == false)
            {
                addParticleSystemEmitter();
                MoveSpeed *= 1.5f;
                keepBurningInterval = keepBurningTime;
                PlayerState.PlaySound(SoundList.lightOnFire);
            }
            isOnFire = true;
            healthBar.isOnFire = isOnFire;

            if (keepBurning == false)
                keepBurning = true;
        }

        /// <summary>
        /// Starts the overlay at the raw position; updateOnFire then moves it over the hit box
        /// every frame.
        /// </summary>
        public void addParticleSystemEmitter()
        {
            flame_effect.Position = position;
            flame_effect.Play();
        }

        public virtual void LoadContent(string spriteSet)
        {
            // Textures are read from Sprites/<spriteSet>/Run, Idle and Die. The die animation
            // plays once; the other two loop.
            spriteSet = "Sprites/" + spriteSet + "/";
            // Load animated textures.
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);

            // Calculate bounds within texture size.            
            sprite.PlayAnimation(idleAnimation);

            // The hit box is 35 percent of the frame width wide, centred, and 70 percent of the
            // frame width tall, resting on the frame's bottom edge. For a 100 by 120 frame this
            // gives width 35, left 32, height 70 and top 50.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Passes the level field. The flame is created here only if IsFlaming is already set.
            InitializeProjectiles(level);
        }

        public void InitializeProjectiles(Level level)
        {
            InitializeBullets(level);
            InitializeFlame(level);

        }
        public Rectangle localBounds;
        /// <summary>
        /// Moves localBounds into world space by subtracting the sprite origin from the
        /// bottom-centre position and rounding. It is virtual so subclasses can reshape the hit
        /// box.
        /// </summary>
        public virtual Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public bool isAlive; //true
        public bool IsAlive
        {
            get { return isAlive; }
            private set { isAlive = value; }
        }

        public Animation runAnimation;
        public Animation idleAnimation;
        public Animation dieAnimation;
        public AnimationPlayer sprite;

        // How long to wait before facing left
        public float waitTime;

        //Monster Specific Override Methods
        public virtual void Update(GameTime gameTime)
        {
            // Seconds since the last frame. Movement scales by this, while the timers below count
            // in milliseconds.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A dead enemy skips everything below, including the health bar, weapons and burning.
            if (!IsAlive)
            {
                return;
            }
            else if (IsMoving)
            {
                if (IsFollower)
                {
                    // The 20 unit band around the enemy stops it from flipping back and forth when
                    // the player is nearly level with it.
                    if (this.Level.Player.Position.X < Position.X - 20f)
                        direction = FaceDirection.Left;
                    else if (this.Level.Player.Position.X > Position.X + 20f)
                        direction = FaceDirection.Right;
                }

                // Calculate tile position based on the side we are walking towards.
                float posX = Position.X + localBounds.Width / 2 * (int)direction;
                // posX is the leading edge, half the hit box width ahead in the facing direction.
                // Subtracting direction here and adding it back in the checks below makes the
                // tested column the one that holds that edge. The check treats row tileY as the
                // ground ahead and row tileY - 1 as the row beside the body.
                int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
                int tileY = (int)Math.Floor(Position.Y / Tile.Height);

                // A wall beside the body, or a passable tile where ground should be, starts a wait
                // of MaxWaitTime seconds. Non-followers turn around when the wait reaches zero;
                // followers keep facing the player.
                if (waitTime > 0)
                {
                    // Wait for some amount of time.
                    waitTime = Math.Max(0.0f, waitTime -
                        (float)gameTime.ElapsedGameTime.TotalSeconds);
                    // Turning around relies on the two facing values being integer opposites.
                    if (waitTime <= 0.0f && IsFollower == false)
                    {
                        // Then turn around.
                        direction = (FaceDirection)(-(int)direction);
                    }
                }
                else if (Level.GetCollision(tileX + (int)direction, tileY - 1) ==
                    TileCollision.Impassable || Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    // Wait until Gravity tells us to walk the opposite way
                    waitTime = MaxWaitTime;
                }

                else if (InvulnerabilityInterval <= 0)
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed *
                        elapsed, 0.0f);
                    // There is no movement while InvulnerabilityInterval is positive. At MoveSpeed
                    // 128 and a 1/60 second frame, the step is about 2.1 units.
                    position = position + velocity;
                }
            }

            // Counts down in milliseconds and may end slightly below zero, which the movement
            // check's <= 0 accepts.
            if (InvulnerabilityInterval > 0)
            {
                InvulnerabilityInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            healthBar.Update(gameTime);
            // Weapons update before burning, so an enemy killed by burn damage this frame has
            // already had its shot for this frame.
            AttackWithWeapon(gameTime);
            updateOnFire(gameTime);
        }

        /// <summary>
        /// Burning has two damage paths of 2 HP each. One is a one-off hit about keepBurningTime
        /// (100 ms) after each ignition; the other is a regular hit every burnInterval (500 ms)
        /// while keepBurning is false. With the default 2 HP, the first of these kills the enemy.
        /// </summary>
        public virtual void updateOnFire(GameTime gameTime)
        {
            if (isAlive && isOnFire && flame_effect != null && !flame_effect.paused)
            {
                // Centres the overlay horizontally on the hit box with its bottom at the box
                // centre. A 100 by 80 frame at scale 1.5 is shifted 75 units left and raised 120
                // units.
                int width = (int)(flame_effect.width * flame_effect.scale) / 2;
                int height = (int)(flame_effect.height * flame_effect.scale);
                flame_effect.Position = new Vector2(BoundingRectangle.Center.X - width, BoundingRectangle.Center.Y - height);
                flame_effect.Update(gameTime);

                if (currentBurnInterval > 0)
                    currentBurnInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;


                // currentBurnInterval starts at zero, so the first burning frame ticks at once.
                // Smoke appears, but no damage is dealt because keepBurning is still true from
                // ignition.
                if (currentBurnInterval <= 0)
                {
                    if (!keepBurning)
                        HP -= 2;
                    currentBurnInterval = burnInterval;
                    if (flame_effect.scale == 1)
                        level.AddGfxEffect(new Vector2(flame_effect.Position.X + 5, flame_effect.Position.Y + 10), GfxEffectType.firesmoke);
                    else
                        level.AddGfxEffect(new Vector2(flame_effect.Position.X + 15, flame_effect.Position.Y + 15), GfxEffectType.firesmoke);

                    // Arms the Firebrick tint in Draw for wasHurtByFlameInterval milliseconds.
                    wasHurtByFlameTimer = wasHurtByFlameInterval;
                }

                if (keepBurning)
                {
                    if (keepBurningInterval <= 0)
                    {
                        keepBurningInterval = keepBurningTime;
                        HP -= 2;
                        keepBurning = false;
                        if (flame_effect.scale == 1)
                            level.AddGfxEffect(new Vector2(flame_effect.Position.X + 5, flame_effect.Position.Y + 10), GfxEffectType.firesmoke);
                        else
                            level.AddGfxEffect(new Vector2(flame_effect.Position.X + 15, flame_effect.Position.Y + 15), GfxEffectType.firesmoke);
                    }
                    else
                    {
                        keepBurningInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                }

                // Death from burn damage is handled here, so OnKilled runs before this frame's
                // Draw.
                if (HP <= 0)
                    OnKilled();
            }
        }

        /// <summary>
        /// Draw also changes state. It picks the animation and, for a dead enemy, stops and drops
        /// the overlay so the overlay is neither updated nor drawn again.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Stop running when the game is paused or before turning around.
            if (!IsAlive)
            {
                sprite.PlayAnimation(dieAnimation);

                if (flame_effect != null)
                {
                    flame_effect.Stop();
                    flame_effect = null;
                }
            }

            else if (!Level.Player.IsAlive ||
                Level.ReachedExit ||
                Level.TimeRemaining == TimeSpan.Zero ||
                waitTime > 0)
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            // Draw monster sprite / animation.
            SpriteEffects effects = ((int)direction > 0) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // The sheet is flipped when direction is positive. The hurt-tint timer is decremented
            // here rather than in Update.
            if ((keepBurning || wasHurtByFlameTimer > 0))
            {
                sprite.Draw(gameTime, spriteBatch, Position, effects, Color.Firebrick);
                wasHurtByFlameTimer -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else
                sprite.Draw(gameTime, spriteBatch, Position, effects);
            healthBar.Draw(spriteBatch);

            DrawWeapons(spriteBatch);

            //draw flame
            if (isOnFire && flame_effect != null && !flame_effect.paused && IsAlive == true)
            {
                DrawParticles(gameTime, spriteBatch);
            }
        }

        public void DrawParticles(GameTime gameTime, SpriteBatch spriteBatch){
            flame_effect.Draw(gameTime, spriteBatch);
        } 
        public void DrawWeapons(SpriteBatch spriteBatch)
        {
            DrawBullets(spriteBatch);
            DrawFlame(spriteBatch);
        }

        /// <summary>
        /// Live bullets are drawn only while the enemy is alive, so its shots vanish from view when
        /// it dies.
        /// </summary>
        public void DrawBullets(SpriteBatch spriteBatch)
        {
            if (IsShooting || IsDiscing || IsOrbing || IsSpiraling || IsBeaming) 
            {
                if (isAlive)
                {
                    for (int i = 0; i < bullets.Length; i++)
                    {
                        Bullet tempBullet = bullets[i];
                        if (tempBullet.Alive)
                        {
                            tempBullet.Draw(spriteBatch);
                        }
                    }
                }
            }
        }

        public void DrawFlame(SpriteBatch spriteBatch)
        {
            if (flame != null && IsFlaming && isAlive && flame.Alive){
                flame.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Credits the kill to the level's player; the burning path uses this overload.
        /// </summary>
        public void OnKilled()
        {
            OnKilled(Level.Player);
        }

        /// <summary>
        /// Called when this enemy is killed.
        /// </summary>
        public void OnKilled(Player killedBy)
        {
            IsAlive = false;
            // Next(0, 3) returns 0, 1 or 2, and each value picks one smoke variant, placed at the
            // hit box centre shifted 100 units up and left.
            int roll = PlayerState.rand.Next(0,3);
            Vector2 smokePosition = new Vector2(BoundingRectangle.Center.X - 100, BoundingRectangle.Center.Y - 100);
            if (roll == 0)
                level.AddGfxEffect(smokePosition, GfxEffectType.smoke1);
            else if (roll == 1)
                level.AddGfxEffect(smokePosition, GfxEffectType.smoke2);
            else if (roll == 2)
                level.AddGfxEffect(smokePosition, GfxEffectType.smoke3);
            PlayerState.enemyDeathSound.Play();
        }

        public void SetEnemyCharacteristics()
        {
            HP = 2;
            MaxHp = 2;
            Damage = 1;
        }

        /// <summary>
        /// Builds a pool of maxBullets reusable bullets, each a single 15 by 15 frame tinted Gold.
        /// FireWeapon revives dead ones instead of allocating new ones. ShootInterval starts full,
        /// so the first shot waits a whole TimeBetweenShots.
        /// </summary>
        public virtual void InitializeBullets(Level level)
        {
            bullets = new Bullet[maxBullets];

            // Load the beams and the animations 
            for (int i = 0; i < maxBullets; i++)
            {
                // Initialize the beams.
                bullets[i] = new Bullet(level, level.Content.Load<Texture2D>("Sprites/bulletwhite"));
                bullets[i].Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 15, 15, 1, 0.1f);
                bullets[i].Sprite.CurrentAnimation = PlayerState.StrDefault;
                bullets[i].Sprite.Tint = Color.Gold;
            }
            ShootInterval = TimeBetweenShots;
        }

        /// <summary>
        /// Initializes the flame the character will fire.
        /// </summary>
        /// <param name="level">References the current level.</param>
        public virtual void InitializeFlame(Level level) 
        {
            // Does nothing unless IsFlaming is set. Because construction happens before a subclass
            // body can set that flag, UpdateFlameAttack creates the flame later if needed. The
            // sheet has a default row at y 0 and a left row at y 40, each with eight 100 by 39
            // frames.
            if (IsFlaming) {
                flame = new Flame(level, level.Content.Load<Texture2D>("Sprites/flame"));
                flame.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 100, 39, 8, 0.1f);
                flame.Sprite.AddAnimation(PlayerState.StrLeft, 0, 40, 100, 39, 8, 0.1f);
                flame.Sprite.CurrentAnimation = PlayerState.StrDefault;
            }
        }

        /// <summary>
        /// Attacks using one weapon.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public virtual void AttackWithWeapon(GameTime gameTime)
        {
            if (IsShooting || IsFlaming || IsDiscing || IsOrbing || IsBeaming || IsSpiraling)
            {
                // The cooldown ticks in milliseconds, and any overshoot below zero is discarded on
                // reset. At 1500 ms and 60 frames per second, a shot comes about every 91 frames.
                if (ShootInterval > 0)
                {
                    ShootInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                }
                else
                {
                    if (IsAlive)
                    {
                        // Reset shoot interval
                        ShootInterval = TimeBetweenShots;
                        // A shot is fired only when the countdown is spent and the enemy is alive.
                        FireWeapon();
                    }
                }

                // Update projectiles once
                UpdateWeapon(gameTime);
            }
        }

        /// <summary>
        /// Handles the firing of the weapon.
        /// </summary>
        public virtual void FireWeapon()
        {
            // Revives the flame and places it in front of the enemy. Its lifetime is set on the
            // next UpdateFlameAttack.
            if (flame != null && IsFlaming)
            {
                flame.Alive = true;
                GetFlamePosition();
                PlayerState.PlaySound(SoundList.flame);
            }

            // In this class only IsShooting spawns bullets, although the other bullet modes also
            // draw, update and collide them.
            if (IsShooting)
            {
                // Takes the first dead bullet in the pool. If every bullet is live, nothing is
                // fired and no sound plays.
                for (int i = 0; i < bullets.Length; i++)
                {
                    Bullet tempBullet = bullets[i];
                    if (!tempBullet.Alive)
                    {
                        tempBullet.Alive = true;
                        if (direction.Equals(FaceDirection.Left))
                        {
                            tempBullet.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2,
                                                              Position.Y - sprite.Animation.FrameHeight / 2);
                            // Target is a per-update velocity: (-10, 0) with the default
                            // bulletSpeed.
                            tempBullet.Target = new Vector2(-1, 0) * bulletSpeed;
                        }
                        else if (direction.Equals(FaceDirection.Right))
                        {
                            // Right-facing shots start 6 units higher.
                            tempBullet.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2,
                                                              Position.Y - sprite.Animation.FrameHeight / 2 - 6);
                            tempBullet.Target = new Vector2(1, 0) * bulletSpeed;
                        }
                        PlayerState.PlaySound(SoundList.bullet);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// This Sets the position of the enemy's flame.
        /// </summary>
        public virtual void GetFlamePosition()
        {
            if (direction.Equals(FaceDirection.Left))
            {
                flame.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2,
                                                  Position.Y - sprite.Animation.FrameHeight / 2);
            }
            else if (direction.Equals(FaceDirection.Right))
            {
                flame.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2,
                                                  Position.Y - sprite.Animation.FrameHeight / 2 - 6);
            }
        }

        /// <summary>
        /// Updates the weapon being used.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public void UpdateWeapon(GameTime gameTime)
        {
            // Projectiles move and collide every frame, even while the shot cooldown is running.
            if (IsShooting || IsDiscing || IsBeaming || IsOrbing || IsSpiraling)
            {
                UpdateBullets(gameTime);
            }

            if (IsFlaming)
            {
                UpdateFlameAttack(gameTime);
            }

            // Handle projectile collision detection.
            HandleProjectileCollisions();
        }

        /// <summary>
        /// Updates bullets fired by the character.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public void UpdateBullets(GameTime gameTime)
        {
            // Each bullet moves a fixed step per update, not scaled by elapsed time, so its speed
            // depends on the frame rate.
            for (int i = 0; i < bullets.Length; i++)
            {
                Bullet tempBullet = bullets[i];
                if (tempBullet.Alive)
                {
                    if (!tempBullet.WasFired)
                    {
                        tempBullet.WasFired = true;
                    }
                    tempBullet.Position += tempBullet.Target;
                    tempBullet.Update(gameTime);
                }
            }
        }
        /// <summary>
        /// Updates flame attack.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public virtual void UpdateFlameAttack(GameTime gameTime)
        {
            // Creates the flame on first use, since construction normally happens before IsFlaming
            // is set.
            if (flame == null)
            {
                InitializeFlame(level);
            }

            if (flame.Alive)
            {
                if (!flame.WasFired)
                {
                    flame.WasFired = true;
                    // The lifetime is set once per firing, on the first update after FireWeapon
                    // revives the flame.
                    flame.TimeToLive = 1500.0f;
                }
                GetFlamePosition();
                flame.Update(gameTime);
            }
        }
        /// <summary>
        /// Handles collision detection for projectiles. Kills projectiles when they hit walls.
        /// </summary>
        public void HandleProjectileCollisions()
        {
            if (IsFlaming)
            {
                HandleFlameCollision();
            }
            if (IsShooting || IsBeaming || IsOrbing || IsSpiraling || IsDiscing)
            {
                HandleBulletCollision();
            }
        }

        /// <summary>
        /// Helper method that handles collision detection for the flame.
        /// </summary>
        public void HandleFlameCollision()
        {
            // Calls DamagePlayer on every frame in which the live flame overlaps the player's hit
            // box.
            if (flame != null)
            {
                if (flame.BoundingBox.Intersects(Level.Player.HitBox) && flame.Alive)
                {
                    Level.DamagePlayer(Level.Player, this);
                }

            }
        }

        /// <summary>
        /// Helper method that handles collision detection for the bullet.
        /// </summary>
        public virtual void HandleBulletCollision()
        {
            for (int i = 0; i < maxBullets; i++)
            {
                if (bullets[i].Alive)
                {
                    Rectangle bounds = bullets[i].BoundingBox;

                    // Converts the bullet box to the range of tiles it touches. Right and Bottom
                    // are exclusive, hence Ceiling minus one. A box from x 70 to 100 with 40 unit
                    // tiles spans tiles 1 to 2.
                    int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
                    int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
                    int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
                    int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

                    // For each potentially colliding tile,
                    for (int y = topTile; y <= bottomTile; ++y)
                    {
                        for (int x = leftTile; x <= rightTile; ++x)
                        {
                            TileCollision collision = Level.GetCollision(x, y);
                            // If the collision tile is an impassible block, i.e. a wall
                            if (collision == TileCollision.Impassable || collision == TileCollision.InstantDeath)
                            {
                                // Both walls and instant-death tiles stop the bullet.
                                bullets[i].KillBullet(false);
                            }
                        }
                    }

                    // Alive was read once before the tile checks, so a bullet stopped by a wall in
                    // this frame can still hit the player.
                    if (Level.Player.IsAlive && bounds.Intersects(Level.Player.HitBox))
                    {
                        bullets[i].KillBullet(true);
                        Level.DamagePlayer(Level.Player, this);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the health bar, each pooled bullet, the three animation textures and the flame;
        /// flame_effect is not touched.
        /// </summary>
        public void Dispose()
        {
            healthBar.Dispose();
            for (int i = 0; i < bullets.Length; i++)
            {
                bullets[i].Dispose();
            }
            runAnimation.Texture.Dispose();
            idleAnimation.Texture.Dispose();
            dieAnimation.Texture.Dispose();
            if (flame != null)
            {
                flame.Dispose();
                flame = null;
            }
        }
    }
}
