/*
 * Drives the player character of a tile-based platformer: it loads the sprite animations, reads
 * the gamepad, moves the body with hand-tuned physics, resolves collisions against tiles, moving
 * tiles and ramp triangles, and handles shooting, a flame-thrower melee, damage dealt and taken,
 * and drawing. Each frame Update picks one of three modes from the level flags (normal, rocket, or
 * sheep auto-runner) and calls the matching input reader and physics step. Each physics step in
 * turn calls DoJump (normal and sheep only), HandleCollisions and the projectile collision passes,
 * and normal mode also runs the melee pass. Input, physics and collisions share state through the
 * movement, velocity, isJumping, isOnGround, isClimbing and jumpTime fields, and Update clears
 * movement and the jump and climb flags after each normal-mode frame. Draw must run once before
 * normal-mode physics starts, and it sets the facing from the velocity sign, which then drives
 * bullet origins, dust and flash offsets.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

// Facing right 1
// Facing left 0

namespace ThatOrangeGuy
{
    /// <summary>
    /// Player values live partly here and partly in the static PlayerState, whose HP, energy and
    /// bullet damage are copied in by GetPlayerState.
    /// </summary>
    class Player 
    {
        /// <summary>
        /// Milliseconds between black smoke puffs in rocket mode; ApplyRocketPhysics counts
        /// smokeTimer down by elapsed milliseconds and reloads it with this value when it reaches
        /// zero or below.
        /// </summary>
        public float smokeInterval = 120;
      
        /// <summary>
        /// Stays false until the first Draw call; normal-mode Update skips ApplyPhysics while it is
        /// false, so the player cannot move or fall before being drawn once.
        /// </summary>
        private bool hasCalledDrawOnce = false;
        /// <summary>
        /// Countdown to the next rocket smoke puff; it starts at zero, so the first rocket frame
        /// emits one at once.
        /// </summary>
        public float smokeTimer = 0;
        /// <summary>
        /// Countdown in milliseconds to the next run dust puff, shared by sprinting in normal mode
        /// and running on the ground in sheep mode.
        /// </summary>
        public float runDustTimer = 0;
        /// <summary>
        /// Reload value for runDustTimer: one dust puff every 100 ms, and because the run sound
        /// plays on every second puff, one footstep sound every 200 ms.
        /// </summary>
        public float runDustTimerInterval = 100f;
   
        /// <summary>
        /// Set by DoJump when a jump ends (time ran out, or jump was held while airborne with no
        /// jump in progress); while set, holding the jump button starts nothing, and only a fresh
        /// press while on the ground clears it.
        /// </summary>
        private bool hasHitJumpApex = false;

        /// <summary>
        /// Remaining hit invulnerability; a spike hit sets it to InvulnerabilityTime, and while it
        /// is above zero spikes cannot hurt, the energy shield stops draining and Draw blinks the
        /// sprite.
        /// </summary>
        public float InvulnerabilityInterval = 0;
		/// <summary>
		/// Length of the post-hit invulnerability window, returned by GetInvulTime and reused by
		/// LoadContent as MaxPowerUpTime.
		/// </summary>
		public  const float InvulnerabilityTime = 1200;
        /// <summary>
        /// Start at the shared maximum; GetPlayerState overwrites HP and MaxHP from PlayerState
        /// during LoadContent, and Reset then refills HP to MaxHP.
        /// </summary>
        public int HP = PlayerState.MaxHP;
        public int MaxHP = PlayerState.MaxHP;

        /// <summary>
        /// Energy meter: it refills at one unit per second in CheckEnergy and pays for the energy
        /// shield; GetPlayerState replaces both starting values.
        /// </summary>
        public float CurrentEnergy = PlayerState.MaxEnergy;
        public float MaxEnergy = PlayerState.MaxEnergy;
        /// <summary>
        /// True on normal-mode frames where the right trigger is held; GetInput then scales
        /// horizontal input by 1.5, and Update plays the sprint animation, dust and run sound.
        /// </summary>
        public bool IsRunningOnEnergy = false;
        /// <summary>
        /// Raw request for the energy shield: each input reader resets it and sets it only on
        /// frames where the left trigger is held.
        /// </summary>
        public bool IsInvulOnEnergyTrigger = false;
        /// <summary>
        /// Whether the energy shield is actually active; CheckEnergy turns it on once energy allows
        /// and off when the trigger is released or energy runs out, and while it is on spikes do no
        /// damage and Draw tints the sprite black.
        /// </summary>
        public bool IsInvulOnEnergyOn = false;


        /// <summary>
        /// Position passed to the constructor, kept for later respawns.
        /// </summary>
        public Vector2 spawnPoint;
        /// <summary>
        /// While true Draw skips the player sprite, though shots and flame particles still draw;
        /// Reset clears it.
        /// </summary>
        public bool respawning = false;
        /// <summary>
        /// Flipped on each dust puff so the run sound plays on every second puff.
        /// </summary>
        private bool alternateRunningSound = false;
        /// <summary>
        /// Damage each melee contact deals to an eligible boss in HandleMeleeCollisions; ordinary
        /// enemies are set on fire instead.
        /// </summary>
        public int meleeDamage = 2;
        /// <summary>
        /// Size of both projectile pools: PrepareProjectiles allocates this many bullets and this
        /// many cannon shells, and both collision passes index up to it.
        /// </summary>
        public int maxBullets = 20;
        /// <summary>
        /// Damage per bullet or cannon hit before DamageEnemy applies its mode override and boss
        /// cap; GetPlayerState replaces it with PlayerState.BulletDamage.
        /// </summary>
        public int bulletDamage = 1;
        /// <summary>
        /// HP removed by one spike hit; with SetUpPlayer's MaxHP of 3, a single hit takes HP to 3 -
        /// 30 = -27, which HandleCollision clamps to 0 and treats as a kill.
        /// </summary>
        public int SpikeDamage = 30;
        /// <summary>
        /// FlipHorizontally is the right-facing state and None the left-facing one, so the player
        /// starts facing right; this value selects shot direction and every muzzle, dust, flame and
        /// explosion offset.
        /// </summary>
        public SpriteEffects flip = SpriteEffects.FlipHorizontally;
        public Weapon currentWeapon;
		private const float bulletFireRate = 0.2f;

        
        // Connect to level
        private Level level;
        /// <summary>
        /// Level that owns the tiles, enemies, bosses, content manager and camera that every update
        /// reads and writes.
        /// </summary>
        public Level Level
        {
            get { return level; }
        }

        // Status
        private bool isAlive;
        /// <summary>
        /// Cleared by OnKilled and set again by Reset; it gates energy handling, animation choice,
        /// flame updates, landing dust and spike damage.
        /// </summary>
        public bool IsAlive
        {
            get { return isAlive; }
        }

        // When projectiles are shot, deal damage to enemy
        // Separate class for melee damage
		public FlameThrower meleeAttack;

        // Bottom of the hit box when moving vertically
        float previousBottom;
        // Predictable vertical and horzontal velocity 

        private Vector2 velocity;
        /// <summary>
        /// Velocity in pixels per second: each physics step multiplies it by elapsed seconds, and
        /// an axis is zeroed whenever collisions or pixel rounding leave that coordinate unchanged.
        /// </summary>
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        // Predicted player position
        private Vector2 position;
        /// <summary>
        /// World position; BoundingRectangle and HitBox subtract the sprite origin from it, and
        /// HandleRampCollision places playerShape at this same point.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        // Speed multiplier when running
        // Final speed: movement *= MoveSpeed
        private const float MoveStickScale = 1.0f;

        /// <summary>
        /// Button that starts and holds a jump in normal and sheep modes.
        /// </summary>
        private const Buttons JumpButton = Buttons.A;
       
        // Connect to the games' forces and dampening

        public float MoveAcceleration = _MoveAcceleration;
        /// <summary>
        /// Live physics tuning, copied from the constants below; sheep mode and springs overwrite
        /// some of these fields, and SwitchFromJumpMode and HandleCollision put them back through
        /// the getters.
        /// </summary>
        public float MaxMoveSpeed = _MaxMoveSpeed;
        public float GroundDragFactor = _GroundDragFactor;
        public float AirDragFactor = _AirDragFactor;
        public float MaxJumpTime = _MaxJumpTime;
        public float JumpLaunchVelocity = _JumpLaunchVelocity;
        /// <summary>
        /// Gravity in pixels per second squared; 3500 adds about 58 px/s of fall speed per frame at
        /// 60 fps until MaxFallSpeed caps it.
        /// </summary>
        public float GravityAcceleration = _GravityAcceleration;
        public float MaxFallSpeed = _MaxFallSpeed;
        /// <summary>
        /// Exponent of the jump curve in DoJump: a small value concentrates the upward push in the
        /// first frames, a larger one spreads it across the rise.
        /// </summary>
        public float JumpControlPower = _JumpControlPower;
        
        // Connect to the games' forces and dampening
        public  const float _MoveAcceleration = 14000.0f;
        /// <summary>
        /// Defaults that the getters return; the live fields above start from them and are reset to
        /// them after sheep mode or a spring.
        /// </summary>
        public  const float _MaxMoveSpeed = 2000.0f;
        public  const float _GroundDragFactor = 0.58f;
        public  const float _AirDragFactor = 0.65f;
        public  const float _MaxJumpTime = 0.35f;
        /// <summary>
        /// Negative because screen Y grows downward, so this is the upward launch speed the jump
        /// curve scales from.
        /// </summary>
        public  const float _JumpLaunchVelocity = -4000.0f;
        public  const float _GravityAcceleration = 3500.0f;
        /// <summary>
        /// Falling is capped at 600 px/s, and the same clamp limits upward speed from gravity
        /// integration, while DoJump replaces vertical velocity outright during a rising jump.
        /// </summary>
        public  const float _MaxFallSpeed = 600.0f;
        public  const float _JumpControlPower = 0.14f;

        /// <summary>
        /// Each getter returns the compile-time default rather than the live field, so callers use
        /// them to undo temporary changes from springs or sheep mode.
        /// </summary>
        public float GetMoveAcceleration()
        {
            return _MoveAcceleration;
        }
        public float GetMaxMoveSpeed()
        {
            return _MaxMoveSpeed;
        }
        public float GetGroundDragFactor()
        {
            return _GroundDragFactor;
        }
        public float GetAirDragFactor()
        {
            return _AirDragFactor;
        }
        public float GetMaxJumpTime()
        {
            return _MaxJumpTime;
        }
        public float GetGravityAcceleration()
        {
            return _GravityAcceleration;
        }
        public float GetJumpLaunchVelocity()
        {
            return _JumpLaunchVelocity;
        }
        public float GetMaxFallSpeed()
        {
            return _MaxFallSpeed;
        }
        public float GetJumpControlPower()
        {
            return _JumpControlPower;
        }
        /// <summary>
        /// Returns InvulnerabilityTime; used both for spike invulnerability and, in LoadContent, as
        /// MaxPowerUpTime.
        /// </summary>
        public float GetInvulTime()
        {
            return InvulnerabilityTime;
        }

        // If the player is on the ground
        public bool wasOnGround = true;
        /// <summary>
        /// Recomputed every physics step: HandleCollisions clears it, HandleCollision or
        /// HandleRampCollision set it when the player rests on something, and GetInput clears it
        /// when a ladder climb starts.
        /// </summary>
        public bool isOnGround;
        public bool IsOnGround
        {
            get { return isOnGround; }
        }
        /// <summary>
        /// Per-frame input intent, normally -1 to 1 per axis (1.5 horizontally when sprinting);
        /// Update zeroes it after each normal-mode frame, while rocket and sheep input overwrite X
        /// with the level speed.
        /// </summary>
        public Vector2 movement;
        /// <summary>
        /// Jump request for this frame; GetInput sets it while the button is held and the apex lock
        /// is off, and Update clears it after physics.
        /// </summary>
        public bool isJumping;
        /// <summary>
        /// Previous jump request, which DoJump uses to tell a fresh jump from a held one.
        /// </summary>
        private bool wasJumping;
        /// <summary>
        /// Seconds spent in the current jump; zero means no jump is rising, and DoJump resets it at
        /// the apex or when no jump is requested.
        /// </summary>
        private float jumpTime;

        /// <summary>
        /// True while on a ladder: GetInput sets it when up or down is pressed while aligned over a
        /// ladder tile and clears it on horizontal input or a failed ladder check; landing on a
        /// solid tile also clears it.
        /// </summary>
        private bool isClimbing = false;
        public bool IsClimbing
        {
            get { return isClimbing; }
        }
        /// <summary>
        /// Climb state of the previous frame; when it is set and climbing has stopped, ApplyPhysics
        /// zeroes vertical velocity for that frame instead of applying gravity.
        /// </summary>
        private bool wasClimbing;
        /// <summary>
        /// Cleared every normal-mode frame by Update; GetInput skips the flame input while either
        /// is set.
        /// </summary>
        public bool isClimbingUp = false;
        public bool isClimbingDown = false;
        public bool isTouchingLadder = false;

        /// <summary>
        /// Player collision box inside one animation frame, computed in LoadContent from the idle
        /// frame size.
        /// </summary>
        private Rectangle localBounds;

        // Collision bounds of the player in world space
        public Rectangle BoundingRectangle
        {
            get
            {
                // Rounded top-left of the drawn frame (Position minus the sprite origin) plus the
                // local box offset; e.g. Position (200, 300), origin (48, 96) and localBounds at
                // (29, 20) give left 181 and top 224.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        // Slightly smaller bounds used for taking hits
        public Rectangle HitBox
        {
            get
            {
                // Starts 2 px right and 5 px below BoundingRectangle and is 10 px shorter; it is
                // 10 px narrower on the ground but only 4 px narrower while isJumping is set.
                int left = (int)Math.Round(Position.X - sprite.Origin.X + 2f) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y + 5f) + localBounds.Y;

                if (!isJumping)
                    return new Rectangle(left, top, localBounds.Width - 10, localBounds.Height - 10);

                return new Rectangle(left, top, localBounds.Width - 4, localBounds.Height - 10);
            }
        }

        /// <summary>
        /// Current and previous gamepad snapshots; comparing them yields presses and releases (X
        /// fires, releasing B stops the flame, a fresh A press clears the apex lock) and the
        /// two-frame stick holds that scroll the camera.
        /// </summary>
        private GamePadState gamepadState;
        private GamePadState previousGamepadState;


        /// <summary>
        /// When true Update skips GetInput; movement stays at the zero Update left it, while
        /// physics keeps running.
        /// </summary>
        public bool DisableInput = false;
        public bool PickUpPause = false;

        /// <summary>
        /// Animations built in LoadContent; Update, DoJump and the mode handlers switch between
        /// them, and the shot and flame position helpers compare sprite.Animation against them by
        /// reference to pick offsets.
        /// </summary>
        public Animation idleAnimation;
        private Animation runAnimation;
        private Animation sprintRunAnimation;
        private Animation jumpAnimation;
        private Animation sprintJumpAnimation;
        private Animation celebrateAnimation;
        private Animation dieAnimation;
        public Animation climbAnimation;
        public Animation rocketAnimation;
        public Animation sheepAnimation;
        public Animation sheepJumpAnimation;
        /// <summary>
        /// Plays and draws the current animation; its Origin also anchors BoundingRectangle and
        /// HitBox.
        /// </summary>
        public AnimationPlayer sprite;

        // Controler
        PlayerIndex controllingPlayer;

        /// <summary>
        /// Power-up countdown: PowerUp sets it to MaxPowerUpTime, Update lowers it by elapsed
        /// seconds until zero, IsPoweredUp is true while it is positive, and Draw folds its ratio
        /// into the blink phase.
        /// </summary>
        private float powerUpTime;
        /// <summary>
        /// Alternated by Draw during hit invulnerability so the sprite blinks between visible and
        /// invisible.
        /// </summary>
        private readonly Color[] InvulFlashingColors = new Color[] { Color.White, Color.Transparent };
        private float MaxPowerUpTime = 2.0f;    // This number is overridden by Player.LoadContent

        /// <summary>
        /// Per-update shot displacement: Target is direction times this speed, and UpdateProjectile
        /// adds Target to Position on every update, so a bullet moves 18 px per update whatever the
        /// frame time.
        /// </summary>
        private const float bulletSpeed = 18f;
        /// <summary>
        /// Same for cannon shells, which always fly right at 30 px per update.
        /// </summary>
        private const float cannonSpeed = 30f;

        // Connect to the projectiles class
        public Bullet[] bullets;
        /// <summary>
        /// Fixed pools of reusable shots; an entry is in flight while Alive, and firing takes the
        /// first entry that is not.
        /// </summary>
        public Bullet[] cannons;

        #region Physics

        /// <summary>
        /// Convex shapes for separating-axis ramp collision: a box matching the player's collision
        /// size and one triangle per ramp tile kind, each moved onto a tile just before it is
        /// tested.
        /// </summary>
        private Shape playerShape;
        private Shape leftTriangle;
        private Shape rightTriangle;
        private Shape topLeftTriangle;
        private Shape topRightTriangle;

        #endregion


        /// <summary>
        /// Order matters: LoadContent needs the level's content manager and builds the animations
        /// and meleeAttack that Reset then uses.
        /// </summary>
        public Player(Level level, Vector2 position, PlayerIndex controlIndex)
        {
            this.level = level;
            // Gamepad slot that every input reader polls.
            controllingPlayer = controlIndex;

            // Load the images for the player
            LoadContent();

            // player position
            spawnPoint = position;
            // Places the player, fills HP and energy and spawns a smoke puff at the spawn point.
            Reset(position);

            
        }

        // Load anitmation images play 
        public void LoadContent()
        {
            // Load animated textures

            idleAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Idle"), 0.1f, true);
            // Every texture comes from the level's content manager, so the level must be set
            // before this runs; Dispose later releases these textures.
            runAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Run"), 0.1f, true);
            sprintRunAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/SprintRun"), 0.05f, true);
            jumpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Jump"), 0.1f, false);
            sprintJumpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/SprintJump"), 0.1f, false);
            celebrateAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Celebrate"), 0.1f, false);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Die"), 0.1f, false);
            rocketAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/Rocket"), 0.1f, true);
            sheepAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/Sheep"), 0.075f, true);
            sheepJumpAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/SheepJump"), 0.1f, false);
            climbAnimation = new Animation(level.Content.Load<Texture2D>("Sprites/Player/Climb"), 0.12f, true);


            // Calculate bounds within texture size.            
            int width = (int)(idleAnimation.FrameWidth * 0.40);
            // Centres the box horizontally; e.g. a 96 px wide frame gives width (int)38.4 = 38 and
            // left (96 - 38) / 2 = 29.
            int left = (idleAnimation.FrameWidth - width) / 2;
            // Height is 80% of the frame width, and top puts the box flush with the frame's bottom
            // edge; a 96 x 96 frame gives height 76 and top 96 - 76 = 20.
            int height = (int)(idleAnimation.FrameWidth * 0.8);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);


            #region Physics

            // Box the size of localBounds whose vertices run from -width/2 to width/2 horizontally
            // and from -height to 0 vertically around its position.
            playerShape = new Shape(new Vector2[] {
                new Vector2(-width/2, -height),
                new Vector2(width/2,  -height),
                new Vector2(width/2,  0),
                new Vector2(-width/2,  0)
            
            });

            // Only the player can be pushed; every ramp triangle is fixed, so HandleRampCollision
            // moves the player by the full push.
            playerShape.CanBePushed = true;

            // Triangles for the floor ramp tiles, marked immovable.
            leftTriangle = Shape.CreateLeftTriangle(66, 66);
            leftTriangle.CanBePushed = false;

            rightTriangle = Shape.CreateRightTriangle(66, 66);
            rightTriangle.CanBePushed = false;

            // Ceiling ramp for LeftTopRamp tiles: a 64 px right triangle with its square corner at
            // the top left, covering the tile's upper-left half.
            topLeftTriangle = new Shape(new Vector2[] {
                new Vector2(0, 0),
                new Vector2(64, 0),
               
                new Vector2(0, 64)
            });
            topLeftTriangle.CanBePushed = false;

            // Ceiling ramp for RightTopRamp tiles: the square corner sits at the top right,
            // covering the upper-right half.
            topRightTriangle = new Shape(new Vector2[] {
                new Vector2(0, 0),
                new Vector2(64, 0),
             
                new Vector2(64, 64)
            });
            topRightTriangle.CanBePushed = false;

            #endregion

            // Initialize enemy bullet damage
            PrepareProjectiles();

            // Initialize enemy melee damage
            PrepareMeleeAttack();
            // The power-up duration reuses the invulnerability length.
            MaxPowerUpTime = GetInvulTime();

            // Update local data with game variables
            GetPlayerState();
        }

        /// <summary>
        /// Copies the shared values from the static PlayerState over the field defaults;
        /// bulletDamage set here is what the shot collision passes hand to DamageEnemy and
        /// DamageBoss.
        /// </summary>
        public void GetPlayerState()
        {
            // Update local data with game variables
            HP = PlayerState.HP;
            MaxHP = PlayerState.MaxHP;
            CurrentEnergy = PlayerState.Energy;
            MaxEnergy = PlayerState.MaxEnergy;
            bulletDamage = PlayerState.BulletDamage;
        }

        // main update and draw for player
        public void Reset(Vector2 position)
        {
            // Restores a living, motionless player at the given point with full HP and energy, no
            // hit invulnerability, the idle animation and no power-up, so IsPoweredUp becomes
            // false.
            Position = position;
            Velocity = Vector2.Zero;
            isAlive = true;
            sprite.PlayAnimation(idleAnimation);
            powerUpTime = 0.0f;
            // Refills to MaxHP, which GetPlayerState or SetUpPlayer may have changed.
            HP = MaxHP;

            // Reset invulnerability after death and respawning
            InvulnerabilityInterval = 0;
            CurrentEnergy = MaxEnergy;
            respawning = false;

            // Puts out any running flame so it does not carry into the new life; the constructor
            // depends on meleeAttack existing here, which PrepareMeleeAttack in LoadContent
            // ensures.
            meleeAttack.stopFlamethrower();
            meleeAttack.Dispose();

            // Offsets the smoke by half an idle frame from the collision box centre.
            Vector2 respawn = new Vector2(BoundingRectangle.Center.X - idleAnimation.FrameWidth / 2, BoundingRectangle.Center.Y - idleAnimation.FrameHeight / 2);
            level.AddGfxEffect(respawn, GfxEffectType.smoke4);
        }

        // stamina and boosters management
        public void CheckEnergy(GameTime gameTime)
        {
            // Slowly regain energy
            if (CurrentEnergy < MaxEnergy)
                CurrentEnergy += (float)gameTime.ElapsedGameTime.TotalMilliseconds / 1000;

            // If player wants to invulnerable - if theres enough energy, be invul, decrement energy - off that means to let the energy regen
            if (IsInvulOnEnergyTrigger && ((CurrentEnergy > 30) || IsInvulOnEnergyOn))
            {
                // Energy regenerates by elapsed ms / 1000, one unit per second, while below the
                // maximum. The shield branch runs while the left trigger is held and either energy
                // is above 30 or the shield is already on; switching on costs 10 at once, and
                // while no hit invulnerability runs it drains elapsed ms / 20, 50 per second.
                // Example: energy 35 at a 16 ms frame becomes about 35 - 10 - 0.8 = 24.2 and the
                // shield turns on, then stays on below 30 until energy would drop under zero.
                if (!IsInvulOnEnergyOn)
                    CurrentEnergy -= 10;
                // A running hit invulnerability pauses the drain, so the shield costs nothing
                // while the player is already protected.
                if (InvulnerabilityInterval <= 0)
                    CurrentEnergy -= (float)gameTime.ElapsedGameTime.TotalMilliseconds / 20;
                // Running dry clamps energy to 0 and turns the shield off; with the trigger still
                // held it only comes back once regeneration has lifted energy above 30 again.
                if (CurrentEnergy < 0)
                {
                    IsInvulOnEnergyTrigger = false;
                    IsInvulOnEnergyOn = false;
                    CurrentEnergy = 0;
                }
                else
                    IsInvulOnEnergyOn = true;
            }
            // Let the unit start to lose invul effect
            else
                if (!IsInvulOnEnergyTrigger)
                IsInvulOnEnergyOn = false;
        }

        /// <summary>
        /// Normal mode runs input, physics, the power-up countdown, energy and animation choice,
        /// then clears per-frame intent. Rocket and sheep modes force their own animation and use
        /// their own input and physics, which update and collide only cannon shells and run no
        /// ladder or flame logic.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Normal platforming runs only when the level is in neither rocket nor sheep mode; a
            // Disembark tile clears those flags, which brings control back here on the next frame.
            if (!level.RocketLevel && !level.JumpLevel)
            {
                // Get analog horizontal movement
                if (!DisableInput)
                    GetInput();

                // move the player with acceleration
                // Equation for movement - .kinematic equation
                // position = position + velocity * time
                if (hasCalledDrawOnce)
                    ApplyPhysics(gameTime);

                // Counts down in seconds and never goes below zero.
                if (IsPoweredUp)
                {
                    powerUpTime = Math.Max(0.0f, powerUpTime -
                       (float)gameTime.ElapsedGameTime.TotalSeconds);
                }

                // Skipped once dead, so the die animation started by OnKilled keeps playing.
                if (IsAlive)
                {


                    // Check energy for being invul or running faster
                    CheckEnergy(gameTime);

                    // On the ground any horizontal speed above 0.02 px/s counts as moving; in the
                    // air and not climbing no animation is chosen here, so DoJump's jump animation
                    // or the last ground animation stays.
                    if (IsOnGround)
                    {

                        if ((Math.Abs(Velocity.X) - 0.02f) > 0)
                        {
                            // Sprinting on the ground emits a dust puff, and on every second puff
                            // a run sound, paced by runDustTimer.
                            if (IsRunningOnEnergy)
                            {
                                if (runDustTimer > 0)
                                {
                                    runDustTimer -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                                }
                                else if (runDustTimer <= 0)
                                {
                                    // Dust appears behind the player: facing left it spawns at the
                                    // box centre with the dustleft effect, facing right 40 px
                                    // behind the centre with dustright, both 10 px above the box
                                    // bottom.
                                    runDustTimer = runDustTimerInterval;
                                    if (flip.Equals(SpriteEffects.None))
                                        level.AddGfxEffect(new Vector2(BoundingRectangle.Center.X, (float)BoundingRectangle.Bottom - 10), GfxEffectType.dustleft);
                                    else
                                        level.AddGfxEffect(new Vector2((float)BoundingRectangle.Center.X - 40, (float)BoundingRectangle.Bottom - 10), GfxEffectType.dustright);

                                    // Flipping before the check plays the sound on the first puff
                                    // and every second one after, e.g. puffs at 0, 100 and 200 ms
                                    // sound at 0 and 200.
                                    alternateRunningSound = !alternateRunningSound;
                                    if (alternateRunningSound)
                                        PlayerState.PlaySound(SoundList.run);
                                }

                                sprite.PlayAnimation(sprintRunAnimation);
                            }

                            else
                            {
                                sprite.PlayAnimation(runAnimation);
                            }
                        }

                        else
                            sprite.PlayAnimation(idleAnimation);
                    }
                    else if (isClimbing)
                    {
                        // Climbing puts out the flame; GetInput also refuses flame input while
                        // climbing.
                        if (meleeAttack.Alive)
                        {
                            meleeAttack.stopFlamethrower();
                            meleeAttack.Dispose();
                        }

                        // On a ladder the climb animation plays only while moving vertically;
                        // holding still shows idle.
                        if (((Math.Abs(Velocity.Y) - 0.02f) > 0))
                            sprite.PlayAnimation(climbAnimation);
                        else
                            sprite.PlayAnimation(idleAnimation);
                    }

                }

                // Save data for next frame
                movement.X = 0;
                // Intent is cleared after physics, so input must be read again every frame for
                // movement to continue; this is why DisableInput stops the player's own movement.
                movement.Y = 0;
                isJumping = false;
                isClimbingUp = false;
                isClimbingDown = false;

                // These previous-frame copies are taken after isJumping was cleared, so wasJumping
                // ends every normal-mode frame false and a held jump continues through jumpTime
                // rather than wasJumping.
                wasClimbing = IsClimbing;
                wasJumping = isJumping;
                // HandleCollision compares against this so landing dust fires only on the first
                // grounded frame.
                wasOnGround = isOnGround;
            }
            else
            {
                // ROCKET MODE
                if (level.RocketLevel)
                {
                    // Switch to rocket animation
                    sprite.PlayAnimation(rocketAnimation);

                    // Rocket mode: the rocket animation is forced every frame, then input,
                    // free-flying physics with exhaust smoke, and the energy shield.
                    GetRocketInput();

                    ApplyRocketPhysics(gameTime);

                    CheckEnergy(gameTime);
                }

				// SHEEP MODE
                else if (level.JumpLevel)
                {

                    // Sheep mode paces dust and the alternating run sound every 100 ms, but only
                    // on the ground; a puff that falls due in the air is skipped, not delayed.
                    if (runDustTimer > 0)
                    {
                        runDustTimer -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    else if (runDustTimer <= 0)
                    {
                        runDustTimer = runDustTimerInterval;
                        if (isOnGround)
                        {
                            level.AddGfxEffect(new Vector2((float)BoundingRectangle.Center.X - 40, (float)BoundingRectangle.Bottom - 10), GfxEffectType.dustright);

                            alternateRunningSound = !alternateRunningSound;
                            if (alternateRunningSound)
                                PlayerState.PlaySound(SoundList.run);
                        }
                    }

                    // Switch to sheep animation
                    sprite.PlayAnimation(sheepAnimation);

                    // Input comes before physics; DoJump may switch to the sheep jump animation,
                    // but the sheep animation is set again at the start of every frame.
                    GetSheepInput();

                    ApplySheepPhysics(gameTime);

                    // Jump intent lasts one frame; GetSheepInput sets it again while A is held.
                    isJumping = false;

                    // Check energy for being invul or running faster
                    CheckEnergy(gameTime);
                }
            }
        }

        // Controller input
        private void GetInput()
        {
            // Turns the pad into movement, sprint and shield requests, ladder climbing, jump
            // intent, shooting, flame and camera scrolling; previousGamepadState is saved last so
            // every edge test compares against the previous frame.
            gamepadState = GamePad.GetState(controllingPlayer);

            // x range -1 to 1 -1 left 1 right (multiply by movement speed)
            movement.X = gamepadState.ThumbSticks.Left.X * MoveStickScale;
            // Analog values below 0.5 are dropped, but the D-pad and stick checks below set a full
            // ±1 from 0.30 on, so a stick between 0.30 and 0.5 still gives full input.
            movement.Y = gamepadState.ThumbSticks.Left.Y * MoveStickScale;
            if ((Math.Abs(movement.X) < 0.5f))
                movement.X = 0;
            if ((Math.Abs(movement.Y) < 0.5f))
                movement.Y = 0;

            // Both triggers are held-state flags: each is reset here and is true only on frames
            // where its trigger is down.
            IsRunningOnEnergy = false;
            if (gamepadState.IsButtonDown(Buttons.RightTrigger))
                IsRunningOnEnergy = true;

            IsInvulOnEnergyTrigger = false;
            if (gamepadState.IsButtonDown(Buttons.LeftTrigger))
                IsInvulOnEnergyTrigger = true;

            // Horizontal input always ends a climb; setting wasClimbing makes the next physics
            // step zero vertical velocity instead of starting gravity from the climb speed.
            if (gamepadState.IsButtonDown(Buttons.DPadLeft) || gamepadState.ThumbSticks.Left.X < -0.30f)
            {
                if (IsClimbing)
                {
                    isClimbing = false;
                    wasClimbing = true;
                }

                movement.X = -1;
            }
            else if (gamepadState.IsButtonDown(Buttons.DPadRight) || gamepadState.ThumbSticks.Left.X > 0.30f)
            {
                if (isClimbing)
                {
                    isClimbing = false;
                    wasClimbing = true;
                }

                movement.X = 1;
            }

            // Positive stick Y or D-pad down asks to climb down; climbing is cancelled first and
            // restored only if the player is aligned with the ladder column and the tile below the
            // level's player is a ladder.
            if (gamepadState.IsButtonDown(Buttons.DPadDown) || gamepadState.ThumbSticks.Left.Y > 0.30f)
            {
                isClimbing = false;
                if (IsAlignedToLadder() && (level.GetTileCollisionBelowPlayer(level.Player.Position) == TileCollision.Ladder))
                {
                    // Entering a climb clears ground and jump state so gravity and jumping stop;
                    // movement.Y then sets vertical velocity directly in ApplyPhysics.
                    isClimbing = true;
                    isJumping = false;
                    isOnGround = false;

                    movement.Y = 1;
                }
            }
            else if (gamepadState.IsButtonDown(Buttons.DPadUp) || gamepadState.ThumbSticks.Left.Y < -0.30f)
            {
                // Climbing up uses the same test with the tile behind the player instead of the
                // one below.
                isClimbing = false;
                if (IsAlignedToLadder() && (level.GetTileCollisionBehindPlayer(level.Player.Position) == TileCollision.Ladder))
                {
                    isClimbing = true;
                    isJumping = false;
                    isOnGround = false;

                    movement.Y = -1;
                }
            }


            // Check if the player wants to jump.
            if (!isJumping)
            {
                // If we land, then the hasHitGround flag file
                if (hasHitJumpApex && isOnGround && gamepadState.IsButtonDown(JumpButton) && !previousGamepadState.IsButtonDown(JumpButton))
                    hasHitJumpApex = false;

                // The apex lock from a finished jump is cleared only by a new press (down now, up
                // last frame) while grounded; after that, holding A keeps isJumping true and
                // DoJump decides whether this starts, continues or ends a jump.
                if (gamepadState.IsButtonDown(JumpButton) && !hasHitJumpApex)
                {

                    isJumping = true;
                }

            }

            // Fires once per press, on the frame X goes down.
            if (gamepadState.IsButtonDown(Buttons.X) && !previousGamepadState.IsButtonDown(Buttons.X))
                ShootProjectile();

            // No flame input while climbing; elsewhere, holding B starts the flame if it is not
            // already alive and releasing B stops it.
            if (IsClimbing || isClimbingDown || isClimbingUp)
            {
            }
            else
            {

                if (gamepadState.IsButtonDown(Buttons.B))
                {
                    UseMeleeAttack();
                }
                else if (gamepadState.IsButtonUp(Buttons.B) && previousGamepadState.IsButtonDown(Buttons.B))
                {
                    // Stop melee attack
                    meleeAttack.stopFlamethrower();
                }
            }

            // Boost movement for running
            if (IsRunningOnEnergy)
            {
                // Sprint scales horizontal intent by 1.5; at 60 fps with full input on the ground,
                // the steady speed rises from about 322 to about 483 px/s.
                movement.X += movement.X * 0.5f;
            }

            //UPDATE CAMERA
            CheckForCameraAdjustments();

            // Saved after everything else so the next frame's edge tests compare against this
            // frame.
            previousGamepadState = gamepadState;
        }

        /// <summary>
        /// Scrolls the level camera 8 px per frame while the right stick is past 0.30 on this frame
        /// and the previous one, clamping each axis between 0 and the map size in pixels minus the
        /// viewport.
        /// </summary>
        public void CheckForCameraAdjustments()
        {
            // Provide camera tweaks for player.
                        
            int cameraAdjust = 8;
            // Largest scroll that keeps the viewport inside the map; e.g. 40 rows of 64 px tiles
            // under a 720 px viewport allow 2560 - 720 = 1840.
            float maximumScrollY = (Tile.Height * level.Height) - level.game.GraphicsDevice.Viewport.Height;
            float maximumScrollX = (Tile.Width * level.Width) - level.game.GraphicsDevice.Viewport.Width;
         

            float stickThreshold = 0.30f;

                        // Scroll camera
            if (gamepadState.ThumbSticks.Right.Y < -stickThreshold)
            {
                // Requiring the previous frame as well means a single frame past the threshold
                // does not scroll.
                if (previousGamepadState.ThumbSticks.Right.Y < -stickThreshold)
                {
                    level.cameraPositionYAxis = MathHelper.Clamp(level.cameraPositionYAxis - cameraAdjust , 0, maximumScrollY);
                }
            }

            // Scroll camera
            if (gamepadState.ThumbSticks.Right.Y > stickThreshold)
            {
                if (previousGamepadState.ThumbSticks.Right.Y > stickThreshold)
                {
                    level.cameraPositionYAxis = MathHelper.Clamp(level.cameraPositionYAxis + cameraAdjust , 0, maximumScrollY);
                }
            }

            // Scroll camera
            if (gamepadState.ThumbSticks.Right.X < -stickThreshold)
            {
                // Horizontally, pushing the stick left raises cameraPosition and pushing it right
                // lowers it.
                if (previousGamepadState.ThumbSticks.Right.X < -stickThreshold)
                {
                    level.cameraPosition = MathHelper.Clamp(level.cameraPosition + cameraAdjust , 0, maximumScrollX);
                }
            }

            // Scroll camera
            if (gamepadState.ThumbSticks.Right.X > stickThreshold)
            {
                if (previousGamepadState.ThumbSticks.Right.X > stickThreshold)
                {
                    level.cameraPosition = MathHelper.Clamp(level.cameraPosition - cameraAdjust , 0, maximumScrollX);
                }
            }
        }

        // Sheep gamepad input
        private void GetSheepInput()
        {
            // Sheep mode: the player always runs forward at level.JumpSpeed, left and right only
            // slow down or speed up, A jumps, the left trigger asks for the shield and X fires a
            // cannon shell.
            gamepadState = GamePad.GetState(controllingPlayer);

            // x range -1 to 1 -1 left 1 right (multiply by movement speed)
            if ((Math.Abs(movement.X) < 0.5f))
                movement.X = 0;
            if ((Math.Abs(movement.Y) < 0.5f))
                movement.Y = 0;

            // Check if the player wants to jump.
            if (!isJumping)
                isJumping = gamepadState.IsButtonDown(JumpButton);

            IsInvulOnEnergyTrigger = false;
            if (gamepadState.IsButtonDown(Buttons.LeftTrigger))
                IsInvulOnEnergyTrigger = true;

            if (gamepadState.IsButtonDown(Buttons.X) && !previousGamepadState.IsButtonDown(Buttons.X))
                ShootCannonProjectile();

            // Forward speed replaces any stick value; with JumpSpeed 1 and JumpSpeedIncrease 0.5,
            // left gives 0.5, neutral 1 and right 1.5 as the movement value.
            movement.X = level.JumpSpeed;

            if (gamepadState.IsButtonDown(Buttons.DPadLeft) || gamepadState.ThumbSticks.Left.X < -0.30f)
            {
                movement.X = level.JumpSpeed - level.JumpSpeed * level.JumpSpeedIncrease;
            }
            else if (gamepadState.IsButtonDown(Buttons.DPadRight) || gamepadState.ThumbSticks.Left.X > 0.30f)
            {
                movement.X = level.JumpSpeed + level.JumpSpeed * level.JumpSpeedIncrease;
            }

            previousGamepadState = gamepadState;
        }

        // Rocket gamepad input
        private void GetRocketInput()
        {
            // Rocket mode: vertical steering from stick or D-pad, constant forward thrust from
            // level.RocketSpeed scaled down or up by left and right, the left trigger for the
            // shield and X for a rocket shot.
            gamepadState = GamePad.GetState(controllingPlayer);

            // x range -1 to 1 -1 left 1 right (multiply by movement speed)
            movement.X = gamepadState.ThumbSticks.Left.X * MoveStickScale;
            movement.Y = gamepadState.ThumbSticks.Left.Y * MoveStickScale;
            if ((Math.Abs(movement.X) < 0.5f))
                movement.X = 0;
            if ((Math.Abs(movement.Y) < 0.5f))
                movement.Y = 0;

            IsInvulOnEnergyTrigger = false;
            if (gamepadState.IsButtonDown(Buttons.LeftTrigger))
                IsInvulOnEnergyTrigger = true;

            if (gamepadState.IsButtonDown(Buttons.DPadDown) || gamepadState.ThumbSticks.Left.Y > 0.30f)
            {
                movement.Y = 1;
            }
            else if (gamepadState.IsButtonDown(Buttons.DPadUp) || gamepadState.ThumbSticks.Left.Y < -0.30f)
            {
                movement.Y = -1;
            }

            if (gamepadState.IsButtonDown(Buttons.X) && !previousGamepadState.IsButtonDown(Buttons.X))
                ShootRocketProjectile();


            // The horizontal stick value read above is discarded; only the thresholds below change
            // forward speed, e.g. RocketSpeed 1 with RocketSpeedIncrease 0.25 gives 0.75, 1 or
            // 1.25.
            movement.X = level.RocketSpeed;

            if (gamepadState.IsButtonDown(Buttons.DPadLeft) || gamepadState.ThumbSticks.Left.X < -0.30f)
            {
                movement.X = level.RocketSpeed - level.RocketSpeed * level.RocketSpeedIncrease;
            }
            else if (gamepadState.IsButtonDown(Buttons.DPadRight) || gamepadState.ThumbSticks.Left.X > 0.30f)
            {
                movement.X = level.RocketSpeed + level.RocketSpeed * level.RocketSpeedIncrease;
            }

            previousGamepadState = gamepadState;
        }

        // Movement physics
        public void ApplyPhysics(GameTime gameTime)
        {

            // Integrates horizontal acceleration and gravity (or ladder motion), applies the jump
            // curve, drag and speed cap, moves and snaps to whole pixels, resolves collisions,
            // then updates and collides shots and the flame. With full input on the ground at 60
            // fps each frame adds about 233 px/s and keeps 58%, settling near 322 px/s, far below
            // the 2000 cap.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Saved to detect axes that collisions or rounding blocked.
            Vector2 previousPosition = Position;

            // Climbing ladders
            if (!IsClimbing)
            {
                // General movement on ground or in air
                velocity.X += movement.X * MoveAcceleration * elapsed;

                // Apply gravity only when there is already fall velocity
                if (wasClimbing) // if the player was climbing, cancel vertical velocity
                    velocity.Y = 0;
                else
                    velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
            }
            // Climbing ladders
            else
            {
                // On a ladder vertical speed is set, not accumulated: 1 x 14000 x 1/60 is about
                // 233 px/s, roughly 4 px per frame, and gravity plays no part.
                velocity.Y = movement.Y * MoveAcceleration * elapsed;
            }
            
           

            // Jumping
            velocity.Y = DoJump(velocity.Y, gameTime);

            // Apply pseudo-drag horizontally.
            if (IsOnGround)
                velocity.X *= GroundDragFactor;
            else
                velocity.X *= AirDragFactor;

            // Prevent the player from running faster than his top speed.            
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);

            // Apply velocity.
            Position += velocity * elapsed;
            // Snapping to whole pixels means a speed under 30 px/s at 60 fps moves less than half
            // a pixel, rounds back, and the check below then zeroes that velocity.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // Collisions run after the move and may push Position back, change isOnGround, apply
            // spike damage or carry the player along a conveyor.
            HandleCollisions(gameTime);

            // An axis whose coordinate did not change this frame, because a wall or floor blocked
            // it or rounding swallowed it, has its speed zeroed, so velocity never builds up
            // against an obstacle.
            if (Position.X == previousPosition.X)
                velocity.X = 0;

            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;

            // Update projectile position

            UpdateProjectile(gameTime);

            // Handle projectile collisions

            HandleProjectileCollisions();

            // Handle melee collisions
            HandleMeleeCollisions();
        }

        // Sheep movement physics
        public void ApplySheepPhysics(GameTime gameTime)
        {
            // Sheep-mode step: the same gravity, jump, drag, move and collision sequence as normal
            // mode but without ladders, followed by cannon shell updates; ordinary bullets and the
            // flame are not advanced here.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 previousPosition = Position;


            // General movement on ground or in air
            velocity.X += movement.X * MoveAcceleration * elapsed;

            // Apply gravity only when there is already fall velocity
            velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
            
            

            // Jumping
            velocity.Y = DoJump(velocity.Y, gameTime);

            // Apply pseudo-drag horizontally.
            if (IsOnGround)
                velocity.X *= GroundDragFactor;
            else
                velocity.X *= AirDragFactor;

            // Prevent the player from running faster than his top speed.            
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);

            // Apply velocity.
            Position += velocity * elapsed;
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            HandleCollisions(gameTime);

            if (Position.X == previousPosition.X)
                velocity.X = 0;

            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;

            // Update projectile position
            UpdateCannonProjectile(gameTime);

            // Handle projectile collisions
            HandleCannonCollisions();

        }

        // Rocket movement physics
        public  void ApplyRocketPhysics(GameTime gameTime)
        {
            // Both axes accelerate from input and both get air drag, with no gravity and no jump;
            // with forward movement 1 at 60 fps horizontal speed settles near 0.65 x 233 / 0.35,
            // about 433 px/s.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Vector2 previousPosition = Position;

            // General movement on ground or in air
            velocity.X += movement.X * MoveAcceleration * elapsed;
            velocity.Y += movement.Y * MoveAcceleration * elapsed;

            
            // Apply pseudo-drag horizontally.
            velocity.X *= AirDragFactor;
            velocity.Y *= AirDragFactor;

            // Prevent the player from running faster than his top speed.            
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);
            // Vertical speed shares the horizontal cap.
            velocity.Y = MathHelper.Clamp(velocity.Y, -MaxMoveSpeed, MaxMoveSpeed);

            // Apply velocity.
            Position += velocity * elapsed;
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            HandleCollisions(gameTime);

            if (Position.X == previousPosition.X)
                velocity.X = 0;

            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;

            // Add smoke when moving to rocket
            if (smokeTimer > 0)
            {
                // Exhaust smoke every smokeInterval milliseconds, placed half a rocket frame up
                // and left of Position.
                smokeTimer-= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            else if (smokeTimer <= 0)
            {
                smokeTimer = smokeInterval;
                level.AddGfxEffect(position - new Vector2((float)rocketAnimation.FrameWidth / 2, (float)rocketAnimation.FrameHeight / 2), GfxEffectType.blacksmoke);
            }
            
            // Update projectile position
            UpdateCannonProjectile(gameTime);

            // Handle projectile collisions
            HandleCannonCollisions();
        }

        // Jumping physics
        private float DoJump(float velocityY, GameTime gameTime)
        {    
            // Returns this frame's vertical velocity. A jump starts when requested, not climbing
            // and on the ground, and continues while jumpTime is positive; velocity follows
            // JumpLaunchVelocity x (1 - (jumpTime / MaxJumpTime)^JumpControlPower), strongest at
            // first and zero at MaxJumpTime. With the defaults that is about -1388 px/s after one
            // 1/60 s frame and about -370 px/s at half time. IsOnGround here still holds the
            // previous frame's result, because HandleCollisions runs after DoJump.
            if (isJumping && !isClimbing)
            {
				// Play jumping animation and jump if on the ground
				if ((!wasJumping && IsOnGround) || jumpTime > 0.0f)
				{
                    // jumpTime is still zero only on a jump's first frame, so the sound plays once
                    // per jump.
                    if (jumpTime == 0.0f)
                        PlayerState.PlaySound(SoundList.playerjump);

                    // Player's jumping acceleration, by slowly reducing the vertical velocity over a number of frames.
					jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

					// Animation follows the mode: sheep jump in sheep levels, sprint jump while
					// the right trigger is held, plain jump otherwise.
					if (level.JumpLevel)
						sprite.PlayAnimation(sheepJumpAnimation);

                    else if (IsRunningOnEnergy)
                        sprite.PlayAnimation(sprintJumpAnimation);
                    else
                        sprite.PlayAnimation(jumpAnimation);
				}
                
                // Is the player already jumping if so, determin the delta jump time
                // Get the players next / current position - exp. launch velocity - updated by physics engine

                if ((0.0f < jumpTime) && (jumpTime <= MaxJumpTime))
                {
                    // Moving upward
                    velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                }
                else
                {
                    // Reached the apex of the jump			
                    jumpTime = 0.0f;
                    // Reached both by passing MaxJumpTime and by asking to jump while airborne
                    // with no jump rising (jumpTime 0, e.g. after walking off a ledge); either way
                    // the lock holds until a fresh grounded press.
                    hasHitJumpApex = true;
                }
            }
            else
            {
                // Reset the jump time, since we're not jumping / no button press
                jumpTime = 0.0f;
            }
            // Recorded for the next call; in normal mode Update overwrites it with false after
            // physics.
            wasJumping = isJumping;

            return velocityY;
        } 


        // Function to detect and resolve collisions with solid tiles and other players   
        private void HandleCollisions(GameTime gameTime)
        {


            // First, get the two player's prediected rectangle bounds.
            Rectangle bounds = BoundingRectangle;

            // Reset flag to search for ground collision.
            isOnGround = false;

            // Check if there is one tile below the player to check collisions ie "move tiles of circular lift and rectangle"
            for (int m = 0; m < level.movableTiles.Count; m++)
            {               
                // isOnGround was cleared just above, so only this frame's contacts can set it.
                // PlayerIsOn is recomputed for every moving tile each frame: it is set when the
                // player's box overlaps the tile's top row by exactly one pixel and the box lies
                // within the tile widened by one player width on each side; each moving tile is
                // then resolved like a solid tile of its own collision kind.
                level.movableTiles[m].PlayerIsOn = false;
                if (BoundingRectangle.Bottom == level.movableTiles[m].BoundingRectangle.Top + 1)
                {
                    if (BoundingRectangle.Left >= level.movableTiles[m].BoundingRectangle.Left - BoundingRectangle.Width && BoundingRectangle.Right <= level.movableTiles[m].BoundingRectangle.Right + BoundingRectangle.Width)
                        level.movableTiles[m].PlayerIsOn = true;
                }
                // The returned box feeds the next test, so each resolution sees the position left
                // by the one before.
                bounds = HandleCollision(bounds, level.movableTiles[m].Collision, level.movableTiles[m].BoundingRectangle, gameTime);

                

            }



            // Collision body bounding box
            // Check X, Y Player Level for level collision

            // Calculate the bounds of the rectangle of the body
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            // Tile range covered by the box; Right and Bottom are exclusive edges, hence ceiling
            // minus one. With 64 px tiles, a box from x 100 to 164 gives columns floor(1.56) = 1
            // through ceil(2.56) - 1 = 2.
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);

            // Get the player x, y location for level bound collision check
            // exp. player x, y is (0,0) in bounds - get (0,2) - actual tile bottom left of map

            // Calculate bottom of map - by converting pixel into tile = 128 / (64 to 1 tile) = (0,2) - bottom left of map collision


            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

                    	                   
            // Loop through collision area
            for (int y = topTile; y <= bottomTile; ++y)
            {
                // The range is fixed from the box after moving tiles; a box updated inside the
                // loop changes later tests but not which tiles are visited.
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If tile is collideable
                    // Get the player's current x, y and provide handle on collision
                    // Good figure out by checking the map (0,2) - with bottom left - collision side
                   

                    TileCollision collision = Level.GetCollision(x, y);
                    // Non-passable tiles are handled by kind: Disembark ends rocket or sheep mode,
                    // levels without ramps send every other tile to HandleCollision, and in levels
                    // with ramps the four ramp kinds go through the triangle test while all others
                    // use HandleCollision.
                    if (collision != TileCollision.Passable)
                    {
                        if(collision == TileCollision.Disembark)
                        {
                            // Leaving rocket or sheep mode spawns one of three smoke effects
                            // picked from PlayerState.rand, plays a sound and updates the level's
                            // camera adjustment flags.
                            if (level.RocketLevel || level.JumpLevel)
                            {
                                int smokeType = PlayerState.rand.Next(0, 3);

                                Vector2 explosionPos = level.Player.position - new Vector2((float)rocketAnimation.FrameWidth / 2, (float)rocketAnimation.FrameHeight / 2);
                                if(smokeType == 0)
                                    level.AddGfxEffect(explosionPos, GfxEffectType.smoke1);
                                else if (smokeType == 1)
                                    level.AddGfxEffect(explosionPos, GfxEffectType.smoke2);
                                else if (smokeType == 2)
                                    level.AddGfxEffect(explosionPos, GfxEffectType.smoke3);

                                PlayerState.PlaySound(SoundList.enemydeath);

								level.RelativeAdjustmentCounter = 0;
                                level.CameraAdjustLockReverse = true;
                            }
                            // These flags are cleared even when already in normal mode; leaving
                            // sheep mode also restores the default physics values.
                            level.RocketLevel = false;
                            if (level.JumpLevel)
                            {
                                level.JumpLevel = false;
                                SwitchFromJumpMode();
                            }

                            sprite.PlayAnimation(runAnimation);
                        }
                        else if (!level.containsRamp)
                        {
                            // Determine collision depth (with direction) and magnitude.
                        	Rectangle tileBounds = Level.GetBounds(x, y);

                        	
							bounds = HandleCollision(bounds, collision, tileBounds, gameTime);
    
                        }
                        else if ((collision != TileCollision.LeftRamp) && (collision != TileCollision.RightRamp) && (collision != TileCollision.LeftTopRamp) && (collision != TileCollision.RightTopRamp))
                        {
                            // Determine collision depth (with direction) and magnitude.
                            Rectangle tileBounds = Level.GetBounds(x, y);
                           
                                bounds = HandleCollision(bounds, collision, tileBounds, gameTime);
                            
                        }
                        else if ((collision == TileCollision.LeftRamp) || (collision == TileCollision.RightRamp) || (collision == TileCollision.LeftTopRamp) || (collision == TileCollision.RightTopRamp))
                        {
                           
                            // Positioning
                            if (collision == TileCollision.LeftRamp)
                            {
                                // Floor ramp triangles are moved one pixel left (left ramp) or
                                // right (right ramp) and one pixel up from the tile corner before
                                // testing; ceiling triangles sit exactly on the tile corner.
                                leftTriangle.Position = new Vector2((x * Tile.Width) - 1, (y * Tile.Height) - 1);
                                HandleRampCollision(leftTriangle);

                            }
                            else if (collision == TileCollision.RightRamp)
                            {
                                rightTriangle.Position = new Vector2((x * Tile.Width) + 1, (y * Tile.Height) - 1);
                                HandleRampCollision(rightTriangle);
                            }
                            else if (collision == TileCollision.LeftTopRamp)
                            {
                                topLeftTriangle.Position = new Vector2((x * Tile.Width), (y * Tile.Height));
                                HandleRampCollision(topLeftTriangle);

                            }
                            else if (collision == TileCollision.RightTopRamp)
                            {
                                // After a ramp push the box is read again from Position, so later
                                // tiles in the loop test the corrected box.
                                topRightTriangle.Position = new Vector2((x * Tile.Width), (y * Tile.Height));
                                HandleRampCollision(topRightTriangle);
                            }

                            // Update the bounding box to see if they are crossing again
                            bounds = BoundingRectangle;
                            
                        }
                        else
                        {
                            // Determine collision depth (with direction) and magnitude.
                            Rectangle tileBounds = Level.GetBounds(x, y);

                            bounds = HandleCollision(bounds, collision, tileBounds, gameTime);

                        }
                        
                        
                    }
                }
            }
            
			// Save the new bounds bottom.
			previousBottom = bounds.Bottom; 
        }

        /// <summary>
        /// Resolves one overlap between the player box and a tile or moving-tile box and returns
        /// the updated box. The shallower overlap axis wins and platforms always take the vertical
        /// branch; only Impassable tiles, or any tile once grounded, push the player out vertically
        /// by depth.Y, so platforms and ladders can be passed from below. Vertical contact also
        /// sets ground state, landing dust, spike damage and conveyors; horizontal contact pushes
        /// out only for Impassable tiles.
        /// </summary>
        private Rectangle HandleCollision(Rectangle bounds, TileCollision collision, Rectangle tileBounds, GameTime gameTime)
        {
            //  collision is the tile type
            //  bounds is the player collision rectangle - not bounds of sprite
            // Vector2 depth is the distance or intersection of our position with the tile

            // Gets the player position with the tiles position - then see if x or y is closer
            Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);

            // A zero depth counts as no contact, leaving the box and the jump tuning unchanged.
            if (depth != Vector2.Zero)
            {
                // Determines how much to transpose to the point of collision        
                float absDepthX = Math.Abs(depth.X);
                float absDepthY = Math.Abs(depth.Y);


                // Resolve the collision along the shallow axis.
                if (absDepthY < absDepthX || collision == TileCollision.Platform)
                {
                    // If the player wasn't above - resolve a bottom impact                         
                    if (previousBottom <= tileBounds.Top)
                    {
                        // Landing needs previousBottom, the box bottom saved at the end of the
                        // previous collision pass, at or above the tile's top, meaning the player
                        // came from above; a ladder top then counts as ground only when not
                        // climbing or jumping, so the player can stand on it yet still climb
                        // through it.
                        if (collision == TileCollision.Ladder)
                        {
                            if (!IsClimbing && !isJumping) // If climbing the ladder then the player is on the ground
                                isOnGround = true;
                        }
                        else
                        {
                            // Any other tile landed on from above ends climbing and jumping.
                            isOnGround = true;
                            isClimbing = false;
                            isJumping = false;
                        }
                    }

                    // Ignore platforms ie we don't want to check if we're climbing on them
                    if (collision == TileCollision.Impassable || IsOnGround)
                    {
                        // Resolve the collision along the Y axis.   
                        Position = new Vector2(Position.X, Position.Y + depth.Y);
                       
                        // Save the new bounds for the calling function
                        bounds = BoundingRectangle;

                        // Add dust for the player landing on something hard 
                        if (!wasOnGround && IsOnGround && !wasClimbing && collision == TileCollision.Impassable && !isJumping && isAlive)
                        {
                            // Landing dust fires once, on the first grounded frame after being
                            // airborne, only on Impassable tiles, not straight off a ladder or
                            // during a jump, and with an offset that depends on facing.
                            if (flip == SpriteEffects.FlipHorizontally)
                                level.AddGfxEffect(new Vector2((float)BoundingRectangle.Center.X - 60, (float)BoundingRectangle.Bottom - 36), GfxEffectType.dustjump1);
                            else
                                level.AddGfxEffect(new Vector2((float)BoundingRectangle.Center.X - 30, (float)BoundingRectangle.Bottom - 36), GfxEffectType.dustjump1);

                            PlayerState.PlaySound(SoundList.jumpland);
                            
                        }
                    }

                    // Player is Invincible and cannot be injured by spikes
                    if (collision == TileCollision.InstantDeath && InvulnerabilityInterval <= 0 && !IsInvulOnEnergyOn && isAlive)
                    {
                        // Spike contact needs the vertical branch, no hit invulnerability, no
                        // energy shield and a living player; the invulnerability window starts
                        // before SpikeDamage is subtracted.
                        InvulnerabilityInterval = GetInvulTime();
                        HP -= SpikeDamage;
                        
                        // HP is clamped to 0 before OnKilled; e.g. 3 HP minus 30 is -27, stored as
                        // 0.
                        if (HP <= 0)
                        {
                            HP = 0;
                            OnKilled();
                        }
                        else
                        {
                            // play hit sound
                            PlayerState.PlaySound(SoundList.playerhit);
                        }
                    }

                    // Conveyors nudge the player 1.5 px per resolved tile per frame, so standing
                    // across two conveyor tiles moves 3 px.
                    if (collision == TileCollision.RightConveyor)
                        StandingOnConveyorRight(gameTime);
                    else if(collision == TileCollision.LeftConveyor)
                        StandingOnConveyorLeft(gameTime);
                    
                }
                // Resolve the collision along the X axis.    
                else 
                {
                    // Side contact only resolves walls; other tile kinds touched from the side do
                    // not push the player out.
                    if (collision == TileCollision.Impassable)
                    {
                        Position = new Vector2(Position.X + depth.X, Position.Y);
                        bounds = BoundingRectangle;
                    }
                    // bug stop - Climb up by pressing up - collision side - move left then right then you become a ghost.
                    else if (collision == TileCollision.Ladder && !isClimbing) // player is not touching the bottom - pass through to climb - push back
                    {
                        Position = new Vector2(Position.X, Position.Y);
                        bounds = BoundingRectangle;
                    }
                }
                // Restore the normal jump values unless standing on a spring
                if (collision != TileCollision.Spring && !level.JumpLevel)
                {
                    // Any contact other than a spring, outside sheep mode, puts MaxJumpTime and
                    // JumpControlPower back to their defaults, which ends a spring jump's boosted
                    // tuning.
                    JumpControlPower = GetJumpControlPower();
                    MaxJumpTime = GetMaxJumpTime();
                }
            }

            return bounds;
        }

        /// <summary>
        /// Example: A on [0, 10] and B on [8, 20] overlap, giving depths 10 - 8 = 2 and 20 - 0 =
        /// 20, so intervalWidth is 2 and the method returns false.
        /// </summary>
        private bool AxisSeperatesShapes(Vector2 axis, Shape A, Shape B,
                                        out float intervalWidth)
        {
            // Determines if the two shapes are seperated by one axis. The 
            // axis is normalized so intervalWidth (the distance along the
            // axis that the shapes overlap) should be the same distance in
            // world space -- it can be thought of as the inbound adjustment
            // needed for the given axis.
            float aMin, aMax, bMin, bMax;
            A.ProjectOntoAxis(axis, out aMin, out aMax);
            B.ProjectOntoAxis(axis, out bMin, out bMax);

            // They don't intersect if there is any interval in-between
            if (bMin > aMax || aMin > bMax)
            {
                intervalWidth = 0;
                return true;
            }

            float aDepth = aMax - bMin;
            float bDepth = bMax - aMin;

            intervalWidth = MathHelper.Min(aDepth, bDepth);
            return false;
        }

        /// <summary>
        /// Separating-axis test between playerShape and one ramp triangle: a bounding rectangle
        /// check first, then every edge axis of both shapes; any separating axis means no contact,
        /// otherwise the axis with the smallest overlap gives the push direction.
        /// </summary>
        private void HandleRampCollision(Shape ramp)
        {
            // Check to make sure the shapes' rectangles are overlapping before
            // we actually determine if they are colliding. This is really to
            // optimize collision performance a bit.
            playerShape.Position = position;

            if (!playerShape.Rectangle.Intersects(ramp.Rectangle))
                return;

            // Collect the axes we need to check.
            Vector2[] axesToTest = new Vector2[playerShape.Axes.Length +
                                               ramp.Axes.Length];
            playerShape.Axes.CopyTo(axesToTest, 0);
            ramp.Axes.CopyTo(axesToTest, playerShape.Axes.Length);

            float currentOverlap = 0.0f;
            float minIntervalDistance = float.MaxValue;
            Vector2 translationAxis = Vector2.Zero;

            // Loop over the axes, normalizing for the first part of the SAT
            // algorithm
            for (int i = 0; i < axesToTest.Length; i++)
            {
                // If we find one axis that doesn't overlap, there is no
                // collision; leave the function.
                if (AxisSeperatesShapes(axesToTest[i], ramp,
                                        playerShape, out currentOverlap))
                {
                    return;
                }

                // Make them all 1.0 in length so that we can compare
                // distances in an equalized (normalized) space.
                currentOverlap *= 0.6f;

                // Perform a comparison while also getting rid of any
                // sqrt calculation.
                if (currentOverlap * currentOverlap <
                    minIntervalDistance * minIntervalDistance)
                {
                    // Always be sure to store the normalized interval.
                    minIntervalDistance = currentOverlap;
                    // Each overlap is first scaled to 60%, so the push covers 60% of the smallest
                    // overlap; e.g. 10 px of overlap along axis (0, 1) becomes a 6 px push. With
                    // strict less-than, the first of two equal axes wins.
                    translationAxis = axesToTest[i] * minIntervalDistance;
                }
            }

            // A zero translation leaves the player where it is.
            if (translationAxis != Vector2.Zero)
            {
                // Determine if the interval is inbound or outbound
                Vector2 d = new Vector2(ramp.Center.X, ramp.Center.Y) -
                    playerShape.Center;
                // The axis is flipped to point from the player toward the ramp centre, so
                // subtracting it below moves the player away from the ramp.
                if (Vector2.Dot(d, translationAxis) < 0)
                    translationAxis = -translationAxis;

                // If we are moving down with a positive Y velocity
                // and the axis is somewhat vertical, we should say that
                // we are on the ground.
                if ((velocity.Y > 0) && (translationAxis.Y > 0))
                {
                    // Falling while the push axis points down toward the ramp counts as landing,
                    // and vertical speed is cancelled.
                    isOnGround = true;

                    // Cancel all vertical velocity
                    velocity.Y = 0;
                }

                // Translate the player and ramp according to whether they
                // can be pushed or not.
                if (playerShape.CanBePushed && !ramp.CanBePushed)
                {
                    // With the CanBePushed values set in LoadContent this is the branch taken: the
                    // player moves by the full push.
                    playerShape.Position -= translationAxis;
                }
                else if (!playerShape.CanBePushed && ramp.CanBePushed)
                {
                    ramp.Position += translationAxis;
                }
                else
                {
                    // Otherwise, move both objects the appropriate amount
                    // according to their relative velocities
                    translationAxis /= 2.0f;
                    playerShape.Position -= translationAxis;
                    ramp.Position += translationAxis;
                }
                                
                // Copies the shape's position back, since the player and playerShape share the
                // same reference point.
                Position = playerShape.Position;

            }
        }


        /// <summary>
        /// Conveyor nudges change the position field directly by 1.5 px per call rather than
        /// velocity, so the shift per frame does not depend on frame time; gameTime is not used.
        /// </summary>
        public void StandingOnConveyorRight(GameTime gameTime)
        {
             position += new Vector2(1.5f, 0);
        }

        public void StandingOnConveyorLeft(GameTime gameTime)
        {
            position += new Vector2(-1.5f, 0);
        }


        /// <summary>
        /// Starts a boosted jump with a longer rise (0.6 s) and a larger curve exponent (0.28); the
        /// first frame gives about -2533 px/s instead of about -1388 for a normal jump. It clears
        /// the apex lock, forces isJumping, runs DoJump, then applies drag and one move with no
        /// gravity, clamp or collision pass; the tuning lasts until HandleCollision meets a
        /// non-spring tile.
        /// </summary>
        public void SpringJump(GameTime gameTime)
        {
            JumpControlPower = 0.28f;
            MaxJumpTime = 0.6f;

            hasHitJumpApex = false;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            isJumping = true;
            velocity.Y = DoJump(velocity.Y, gameTime);

            // Apply pseudo-drag horizontally.
            if (IsOnGround)
                velocity.X *= GroundDragFactor;
            else
                velocity.X *= AirDragFactor;


            // Apply velocity.
            Position += velocity * elapsed;
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));
        }

        /// <summary>
        /// Killer-specific overloads just forward to OnKilled(); the killer is not used.
        /// </summary>
        public void OnKilled(Enemy killedBy)
        {
            OnKilled();

        }

        public void OnKilled(Boss killedBy)
        {
            OnKilled();
        }

        /// <summary>
        /// Marks the player dead, plays the death sound and animation and spawns a big explosion
        /// beside the box centre; HP is not changed here.
        /// </summary>
        public void OnKilled()
        {
            isAlive = false;
            
            PlayerState.PlaySound(SoundList.death);

            sprite.PlayAnimation(dieAnimation);

            Vector2 explosionPos = Vector2.Zero;

            // Facing left, the explosion starts half an idle frame plus 30 px left of the box
            // centre; facing right, a full frame minus 20 px left of it.
            if (flip == SpriteEffects.None)
            {
                explosionPos = new Vector2(BoundingRectangle.Center.X - idleAnimation.FrameWidth / 2 - 30, BoundingRectangle.Center.Y - idleAnimation.FrameHeight / 2);
            }
            else
            {
                explosionPos = new Vector2(BoundingRectangle.Center.X - idleAnimation.FrameWidth + 20, BoundingRectangle.Center.Y - idleAnimation.FrameHeight / 2);
            }

            level.AddGfxEffect(explosionPos, GfxEffectType.bigexplosion);
        }

        /// <summary>
        /// Stops the music, plays the completion sound and celebration, and places the victory
        /// effect half an idle frame left of Position; while celebrating, the shot and flame
        /// position helpers give no position, so the player cannot shoot.
        /// </summary>
        public void OnReachedExit()
        {           
            MediaPlayer.Stop();                                                
            PlayerState.PlaySound(SoundList.completedlevel);
            sprite.PlayAnimation(celebrateAnimation);

            level.AddGfxEffectCheckpoint(Position - new Vector2((float)idleAnimation.FrameWidth / 2, 0), GfxEffectType.victory);
        }
        

        /// <summary>
        /// Facing comes from the velocity sign, and zero horizontal speed keeps the last facing.
        /// The tint reflects invulnerability, the sprite is skipped while respawning, then shots
        /// and any live flame are drawn, and the first call unlocks normal-mode physics.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            //  Direction of character
            if (Velocity.X > 0)
            {
                // 1 is facing right
                flip = SpriteEffects.FlipHorizontally;
            }
            else if (Velocity.X < 0)
            {
                // 0 is facing left
                flip = SpriteEffects.None;
            }

            Color color;

            // Update colour depending on invincibility
            if (InvulnerabilityInterval > 0) // Sprite flashes when invincible
            {
                const float flashFrequency = 20.0f;
                // Blink phase: t = (total seconds + powerUpTime / MaxPowerUpTime) x 20, and (int)t
                // % 2 picks white or transparent, so the sprite toggles every 1/20 s; e.g. 3.26 s
                // with no power-up gives t = 65.2 and index 1, transparent.
                float t = ((float)gameTime.TotalGameTime.TotalSeconds + (powerUpTime / MaxPowerUpTime)) * flashFrequency;
                int i = (int)t % InvulFlashingColors.Length;
                color = InvulFlashingColors[i];
            }
            else if (IsInvulOnEnergyOn) // If invulnerable via energy - make black
                color = Color.Black;
            else
                color = Color.White;


            if (!respawning)
                sprite.Draw(gameTime, spriteBatch, Position, flip, color);

            // Draw projectile
            // Fire ball animation
            // Place flame inside frame width of player
            DrawProjectiles(spriteBatch); 

            // Draw melee attack
            if (isAlive)
            {
                // Flame particles draw only for a living player, while the flame is alive or its
                // TimeToLive is still positive.
                if ((meleeAttack.Alive == true) || meleeAttack.TimeToLive > 0)
                {
                    meleeAttack.DrawParticles();
                }
            }
            
            // Normal-mode physics waits for this flag.
            if (!hasCalledDrawOnce)
                hasCalledDrawOnce = true;
        }

        public void DrawProjectiles(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < bullets.Length; ++i)
            {
                // Draw Player's bullets
                Bullet b = bullets[i];
                if (b.Alive)
                {
                    b.Draw(spriteBatch);
                }
            }

            // Cannon shells are drawn only in rocket and sheep levels; bullets are drawn in every
            // mode.
            if (level.RocketLevel || level.JumpLevel)
            {
                for (int i = 0; i < cannons.Length; ++i)
                {
                    // Draw Player's bullets
                    Bullet b = cannons[i];
                    if (b.Alive)
                    {
                        b.Draw(spriteBatch);
                    }
                }
            }

        }
        
        #region BoundingContext

       
        public bool IsPoweredUp
        {
            get { return powerUpTime > 0; }
        }

        /// <summary>
        /// Starts the power-up at MaxPowerUpTime, which LoadContent took from GetInvulTime; Update
        /// counts it down in seconds.
        /// </summary>
        public void PowerUp()
        {
            powerUpTime = MaxPowerUpTime;
        }

        // Here we pre-load all our arrows. Later our player gets a new arrow from the arrows array.
        // When an arrow goes off-screen, we can re-use it in our array.
        // This prevents us allocating more memory while the game is playing we prepare up to maxArrows.

       
        public void PrepareProjectiles()
        {
            // Prepare the bullets
            bullets = new Bullet[maxBullets];
            // Allocates both pools up front, maxBullets of each, each entry with its texture
            // loaded through the content manager and a default animation selected; shots are
            // reused later by flipping Alive rather than created anew.
            for (int i = 0; i < maxBullets; ++i)
            {
                bullets[i] = new Bullet(level, Level.Content.Load<Texture2D>("Sprites\\bullet"));

                // Equalize bullet size
                bullets[i].Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 15, 15, 1, 0.1f);
                bullets[i].Sprite.CurrentAnimation = PlayerState.StrDefault;

            }
            // Prepare the cannons
            cannons = new Bullet[maxBullets];
            for (int i = 0; i < maxBullets; ++i)
            {
                cannons[i] = new Bullet(level, Level.Content.Load<Texture2D>("Sprites\\cannon"));

                // Equalize cannon size
                cannons[i].Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 60, 60, 6, 0.3f);
                cannons[i].Sprite.CurrentAnimation = PlayerState.StrDefault;
                // Marks these pool entries as cannon shells for the Bullet class.
                cannons[i].isCannon = true;
            }
        }
        /// <summary>
        /// Fires one bullet from the first free pool slot in the facing direction; nothing happens
        /// if the current animation has no muzzle position (GetBulletPosition returns zero) or all
        /// maxBullets are in flight.
        /// </summary>
        public void ShootProjectile()
        {
            Vector2 bulletPosition = Vector2.Zero;
            Vector2 bulletTarget = GetProjectileTarget();
            bulletPosition = GetBulletPosition();

            if (bulletPosition == Vector2.Zero)
                return;

            // Find the first inactive bullet in the array, and make it active.

            for (int i = 0; i < bullets.Length; ++i)
            {
                Bullet b = bullets[i];
                if (!b.Alive)
                {
                    b.Alive = true;
                    b.Position = bulletPosition;
                    // Target holds the per-update displacement: direction (±1, 0) times 18.
                    b.Target = bulletTarget * bulletSpeed;

                    // The muzzle flash sits on the gun side: 3 px right of the muzzle when facing
                    // right, 23 px left when facing left, both 5 px up.
                    if (flip == SpriteEffects.FlipHorizontally)
                        level.AddGfxEffect(bulletPosition + new Vector2(3, -5), GfxEffectType.flash1);
                    else
                        level.AddGfxEffect(bulletPosition + new Vector2(-23, -5), GfxEffectType.flash2);

                    
                    // Prepare sound for firing            
                    PlayerState.PlaySound(SoundList.bullet);
                    
                    break;
                }
            }
        }

        /// <summary>
        /// Always flies right at 30 px per update from GetRocketPosition; the smoke puff is added
        /// only when facing right.
        /// </summary>
        public void ShootRocketProjectile()
        {
           
            Vector2 rocketPosition = GetRocketPosition();

            if (rocketPosition == Vector2.Zero)
                return;

            // Find the first inactive bullet in the array, and make it active.

            for (int i = 0; i < cannons.Length; ++i)
            {
                Bullet c = cannons[i];
                if (!c.Alive)
                {
                    c.Alive = true;
                    c.Position = rocketPosition;
                    c.Target = new Vector2(1, 0) * cannonSpeed;

                    if (flip == SpriteEffects.FlipHorizontally)
                    {
                        level.AddGfxEffect(rocketPosition + new Vector2(60, 10), GfxEffectType.cannonsmoke);
                    }

                    // Prepare sound for firing            
                    PlayerState.PlaySound(SoundList.cannon);
                    break;
                }
            }
        }

        /// <summary>
        /// Fixed offsets from Position and the current frame size: half a frame left plus 140 px,
        /// half a frame up less 20 px; unlike GetBulletPosition they ignore facing and animation
        /// kind.
        /// </summary>
        public Vector2 GetRocketPosition()
        {
            return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 140, Position.Y - sprite.Animation.FrameHeight / 2 - 20);
        }

        public Vector2 GetCannonPosition()
        {
            return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 80, Position.Y - sprite.Animation.FrameHeight / 2 - 5);
        }

        /// <summary>
        /// Sheep-mode shot from GetCannonPosition, 30 px per update to the right; smoke is added
        /// only when facing right.
        /// </summary>
        public void ShootCannonProjectile()
        {
            Vector2 cannonPosition = GetCannonPosition();

            if (cannonPosition == Vector2.Zero)
                return;

            for (int i = 0; i < cannons.Length; ++i)
            {
                Bullet c = cannons[i];
                if (!c.Alive)
                {
                    c.Alive = true;
                    c.Position = cannonPosition;
                    c.Target = new Vector2(1 ,0) * cannonSpeed;

                    if (flip == SpriteEffects.FlipHorizontally)
                    {
                        level.AddGfxEffect(cannonPosition + new Vector2(40, 10), GfxEffectType.cannonsmoke);
                    }

                    PlayerState.PlaySound(SoundList.cannon);
                    break;
                }
            }
        }

        /// <summary>
        /// Unit direction from facing: None gives (-1, 0), FlipHorizontally (1, 0), and any other
        /// SpriteEffects value zero.
        /// </summary>
        public Vector2 GetProjectileTarget()
        {
            if (flip.Equals(SpriteEffects.None))
            {
                return new Vector2(-1, 0);
            }
            else if (flip.Equals(SpriteEffects.FlipHorizontally))
            {
                return new Vector2(1, 0);
            }

            return Vector2.Zero;
        }

        /// <summary>
        /// Muzzle position per facing and animation; death, celebration and any animation not
        /// listed, such as rocket, sheep or sheep jump, return Vector2.Zero, which ShootProjectile
        /// treats as unable to shoot.
        /// </summary>
        public Vector2 GetBulletPosition()
        {
            // Output the position from where the bullet will shoot, depending on animation and facing

            if (flip.Equals(SpriteEffects.None))
            {
                if (sprite.Animation == idleAnimation) // idle
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2, Position.Y - sprite.Animation.FrameHeight / 2 - 6);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2, Position.Y - sprite.Animation.FrameHeight / 2 - 3);
                else if (sprite.Animation == climbAnimation)
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 10, Position.Y - sprite.Animation.FrameHeight / 2 - 15);
                else if (sprite.Animation == jumpAnimation || sprite.Animation == sprintJumpAnimation)
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 20, Position.Y - sprite.Animation.FrameHeight / 2 - 11);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return Vector2.Zero; // Can't shoot
            }
            else if (flip.Equals(SpriteEffects.FlipHorizontally))
            {
                if (sprite.Animation == idleAnimation) // idle
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 15, Position.Y - sprite.Animation.FrameHeight / 2 - 6);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 15, Position.Y - sprite.Animation.FrameHeight / 2 - 3);
                else if (sprite.Animation == climbAnimation)
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 27, Position.Y - sprite.Animation.FrameHeight / 2 - 15);
                else if (sprite.Animation == jumpAnimation || sprite.Animation == sprintJumpAnimation)
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 35, Position.Y - sprite.Animation.FrameHeight / 2 - 13);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return Vector2.Zero; // Can't shoot
            }

            return Vector2.Zero;
        }

        /// <summary>
        /// Same scheme as GetBulletPosition with different offsets; zero again means no valid
        /// position.
        /// </summary>
        public Vector2 GetPlayerCannonPosition()
        {
            if (flip.Equals(SpriteEffects.None))
            {
                if (sprite.Animation == idleAnimation) // idle
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 17, Position.Y - sprite.Animation.FrameHeight / 2 - 28);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 17, Position.Y - sprite.Animation.FrameHeight / 2 - 22);
                else if (sprite.Animation == climbAnimation)
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 10, Position.Y - sprite.Animation.FrameHeight / 2 - 34);
                else if (sprite.Animation == jumpAnimation || sprite.Animation == sprintJumpAnimation)
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 , Position.Y - sprite.Animation.FrameHeight / 2 - 28);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return Vector2.Zero; // Can't shoot
            }
            else if (flip.Equals(SpriteEffects.FlipHorizontally))
            {
                if (sprite.Animation == idleAnimation) // idle
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 27, Position.Y - sprite.Animation.FrameHeight / 2 - 28);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 27, Position.Y - sprite.Animation.FrameHeight / 2 - 22);
                else if (sprite.Animation == climbAnimation)
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 37, Position.Y - sprite.Animation.FrameHeight / 2 - 34);
                else if (sprite.Animation == jumpAnimation || sprite.Animation == sprintJumpAnimation)
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 43, Position.Y - sprite.Animation.FrameHeight / 2 - 28);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return Vector2.Zero; // Can't shoot
            }

            return Vector2.Zero;
        }

        /// <summary>
        /// Same scheme again with its own offsets per facing and animation.
        /// </summary>
        public Vector2 GetBlasterPosition()
        {
            

            // Blaster (left)
            if (flip.Equals(SpriteEffects.None))
            {
                if (sprite.Animation == idleAnimation) // idle
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 17, Position.Y - sprite.Animation.FrameHeight / 2 - 13);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 17, Position.Y - sprite.Animation.FrameHeight / 2 - 10);
                else if (sprite.Animation == climbAnimation)
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 7, Position.Y - sprite.Animation.FrameHeight / 2 - 26);
                else if (sprite.Animation == jumpAnimation || sprite.Animation == sprintJumpAnimation)
                    return new Vector2(Position.X - sprite.Animation.FrameWidth / 2, Position.Y - sprite.Animation.FrameHeight / 2 - 20);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return Vector2.Zero; // Can't shoot
            }
            else if (flip.Equals(SpriteEffects.FlipHorizontally)) // Blaster (right)
            {
                if (sprite.Animation == idleAnimation) // idle
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 33, Position.Y - sprite.Animation.FrameHeight / 2 - 13);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 33, Position.Y - sprite.Animation.FrameHeight / 2 - 10);
                else if (sprite.Animation == climbAnimation)
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 43, Position.Y - sprite.Animation.FrameHeight / 2 - 26);
                else if (sprite.Animation == jumpAnimation || sprite.Animation == sprintJumpAnimation)
                    return new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 43, Position.Y - sprite.Animation.FrameHeight / 2 - 20);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return Vector2.Zero; // Can't shoot
            }

            return Vector2.Zero;
        }

        /// <summary>
        /// Moves each live cannon shell by its Target and runs its own Update; WasFired is set on a
        /// shell's first update while alive.
        /// </summary>
        public void UpdateCannonProjectile(GameTime gameTime)
        {
            // Check to see if the cannon is on screen

            for (int i = 0; i < cannons.Length; ++i)
            {
                Bullet b = cannons[i];
                if (b.Alive)
                {

                    // Flag that a bullet has been fired
                    if (b.WasFired != true)
                    {
                        b.WasFired = true;
                    }

                    // Displacement is per update, not scaled by elapsed time.
                    b.Position += b.Target;
                    b.Update(gameTime);
                }
            }
        }
        // Update bullet movement and other data
        public void UpdateProjectile(GameTime gameTime)
        {
            // Same for bullets, then advances the flame while the player is alive; only
            // normal-mode ApplyPhysics calls this.
            for (int i = 0; i < bullets.Length; ++i)
            {
                Bullet b = bullets[i];
                if (b.Alive)
                {

                    // Flag that a bullet has been fired
                    if (b.WasFired != true)
                    {
                        b.WasFired = true;
                    }
                    
                    b.Position += b.Target;                    
                    b.Update(gameTime);
                }
                        
            }

            if (isAlive)
            {
                meleeAttack.Update(gameTime);
            }

        }

        // Take care of projectile collisions
        public void HandleProjectileCollisions()
        {
            // Covers bullets only; cannon shells go through HandleCannonCollisions.
            HandleBulletCollisions();
        }

        /// <summary>
        /// Only bosses of these three kinds can be hit by shots or the flame; other bosses are
        /// skipped.
        /// </summary>
        public bool CheckCommonGameObject(CommonGameObject type)
        {
            if (type == CommonGameObject.bear || type == CommonGameObject.cat || type == CommonGameObject.fly)
                return true;
            return false;
        }

        /// <summary>
        /// For every live bullet: kills it on walls, spikes and floor ramps (ceiling ramps do not
        /// stop it), then damages every live enemy and every eligible boss its box overlaps.
        /// </summary>
        public void HandleBulletCollisions()
        {
            // Loop through bullets in game
            for (int i = 0; i < maxBullets; ++i)
            {
                // For each valid bullet
                if (bullets[i].Alive == true)
                {
                    // Check for collisions
                    

                    Rectangle bulletBounds = bullets[i].BoundingBox;
                    // Tile range uses the same floor and ceiling-minus-one scheme as
                    // HandleCollisions.
                    int leftTile = (int)Math.Floor((float)bulletBounds.Left / Tile.Width);
                    int rightTile = (int)Math.Ceiling(((float)bulletBounds.Right / Tile.Width)) - 1;
                    int topTile = (int)Math.Floor((float)bulletBounds.Top / Tile.Height);
                    int bottomTile = (int)Math.Ceiling(((float)bulletBounds.Bottom / Tile.Height)) - 1;

                    // Loop through collision area
                    for (int y = topTile; y <= bottomTile; ++y)
                    {
                        for (int x = leftTile; x <= rightTile; ++x)
                        {
                            // If tile is collideable
                            // Get the player's current x, y and provide handle on collision

                            TileCollision collision = Level.GetCollision(x, y);
                            if (collision == TileCollision.Impassable || collision == TileCollision.InstantDeath || collision == TileCollision.LeftRamp
                                || collision == TileCollision.RightRamp)
                            {
                                // The enemy tests below still use the box captured before this
                                // tile test.
                                bullets[i].KillBullet(false); // Do not check for enemy kills
                            }
                        }
                    }


                        // Check if a bullet has hit an enemy

                        for (int z = 0; z < Level.enemies.Count; ++z)
                        {
                            // The loops do not stop after a hit, so one bullet overlapping two
                            // enemies in the same frame damages both.
                            Enemy e = Level.enemies[z];

                            if (e.IsAlive && bulletBounds.Intersects(e.BoundingRectangle))
                            {
                                bullets[i].KillBullet(true); // Check for enemy contact
                                DamageEnemy(e, bulletDamage);
                            }
                        }

                        // Check if bullet has hit a boss
                        if (level.Bosses.Count > 0)
                        {
                            for (int z = 0; z < level.Bosses.Count; ++z)
                            {
                                Boss e = level.Bosses[z];

                                if (e.Alive && CheckCommonGameObject(e.CommonGameObjectName))
                                {
                                    if(bullets[i].BoundingBox.Intersects(e.BoundingBox))
                                    {
                                        // FlashInterval is set on every overlapping frame, even
                                        // when the boss's invulnerability makes DamageBoss change
                                        // nothing.
                                        e.FlashInterval = 55;
                                        bullets[i].KillBullet(true);
                                        DamageBoss(e, bulletDamage);
                                    }
                                }
                            }
                        }
                        }
                    }
                }

        /// <summary>
        /// Same checks as HandleBulletCollisions for cannon shells; the damage passed is
        /// bulletDamage, which DamageEnemy raises to 100 in rocket and sheep levels.
        /// </summary>
        public void HandleCannonCollisions()
        {
            // Loop through Cannons in game
            for (int i = 0; i < maxBullets; ++i)
            {
                // For each valid bullet
                if (cannons[i].Alive)
                {
                    // Check for collisions


                    Rectangle bulletBounds = cannons[i].BoundingBox;
                    int leftTile = (int)Math.Floor((float)bulletBounds.Left / Tile.Width);
                    int rightTile = (int)Math.Ceiling(((float)bulletBounds.Right / Tile.Width)) - 1;
                    int topTile = (int)Math.Floor((float)bulletBounds.Top / Tile.Height);
                    int bottomTile = (int)Math.Ceiling(((float)bulletBounds.Bottom / Tile.Height)) - 1;

                    // Loop through collision area
                    for (int y = topTile; y <= bottomTile; ++y)
                    {
                        for (int x = leftTile; x <= rightTile; ++x)
                        {
                            // If tile is collideable
                            // Get the player's current x, y and provide handle on collision

                            TileCollision collision = Level.GetCollision(x, y);
                            if (collision == TileCollision.Impassable || collision == TileCollision.InstantDeath || collision == TileCollision.LeftRamp
                                || collision == TileCollision.RightRamp)
                            {
                                cannons[i].KillBullet(false); // Do not check for enemy kills
                            }
                        }
                    }


                    // Check if a Cannon has hit an enemy

                    for (int z = 0; z < Level.enemies.Count; ++z)
                    {
                        Enemy e = Level.enemies[z];

                        if (e.IsAlive && bulletBounds.Intersects(e.BoundingRectangle))
                        {
                            cannons[i].KillBullet(true); // Check for enemy contact
                            DamageEnemy(e, bulletDamage);
                        }
                    }

                    // Check if bullet has hit a boss
                    if (level.Bosses.Count > 0)
                    {
                        for (int z = 0; z < level.Bosses.Count; ++z)
                        {
                            Boss e = level.Bosses[z];

                            if (e.Alive && CheckCommonGameObject(e.CommonGameObjectName))
                            {
                                if (cannons[i].BoundingBox.Intersects(e.BoundingBox))
                                {
                                    e.FlashInterval = 55;
                                    cannons[i].KillBullet(true);
                                    DamageBoss(e, bulletDamage);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Melee attack functions
        public void PrepareMeleeAttack()
        {
            // Creates the flame thrower once and adds an emitter on every call.
            if (meleeAttack == null)
            {
                meleeAttack = new FlameThrower(level);
            }
            meleeAttack.addParticleSystemEmitter();
        }

        // Play melee attack
        public void UseMeleeAttack()
        {
            // Start particle attack
            if (!meleeAttack.Alive)
                meleeAttack.startFlamethrower();
        }

        /// <summary>
        /// Places the flame emitter for the current facing and animation, then moves it 17 px down;
        /// facing left it also adds a full frame width and sets directionLeft. Death and
        /// celebration return before anything changes.
        /// </summary>
        public void GetMeleeAttackPosition()
        {
            // Get the melee attack particle shot position

            // melee attack position
            int offSet = 17;

            // Offset for particle depending on animation

            if (flip.Equals(SpriteEffects.None))
            {
                if (sprite.Animation == idleAnimation) // idle
                    meleeAttack.particlePosition = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 108,
                                                                Position.Y - sprite.Animation.FrameHeight / 2 - 12);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    meleeAttack.particlePosition = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 96, Position.Y - sprite.Animation.FrameHeight / 2 - 10);
                else if (sprite.Animation == jumpAnimation)
                    meleeAttack.particlePosition = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 82, Position.Y - sprite.Animation.FrameHeight / 2 - 25);
                else if (sprite.Animation == sprintJumpAnimation)
                    meleeAttack.particlePosition = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 73, Position.Y - sprite.Animation.FrameHeight / 2 - 25);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return; // Can't shoot

                meleeAttack.directionLeft = true;
                // Facing left while idle, for example, X - w/2 - 108 plus w ends at X + w/2 - 108.
                meleeAttack.particlePosition = new Vector2(meleeAttack.particlePosition.X + sprite.Animation.FrameWidth, meleeAttack.particlePosition.Y + offSet);
            }
            else if (flip.Equals(SpriteEffects.FlipHorizontally))
            {
                if (sprite.Animation == idleAnimation) // idle
                    meleeAttack.particlePosition = new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 10, Position.Y - sprite.Animation.FrameHeight / 2 - 11);
                else if (sprite.Animation == runAnimation || sprite.Animation == sprintRunAnimation) // running and sprinting is the same
                    meleeAttack.particlePosition = new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 23, Position.Y - sprite.Animation.FrameHeight / 2 - 9);
                else if (sprite.Animation == jumpAnimation)
                    meleeAttack.particlePosition = new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 36, Position.Y - sprite.Animation.FrameHeight / 2 - 25);
                else if (sprite.Animation == sprintJumpAnimation)
                    meleeAttack.particlePosition = new Vector2(Position.X + sprite.Animation.FrameWidth / 2 - 46, Position.Y - sprite.Animation.FrameHeight / 2 - 25);
                else if (sprite.Animation == dieAnimation || sprite.Animation == celebrateAnimation)
                    return; // Can't shoot


                meleeAttack.directionLeft = false;
                meleeAttack.particlePosition = new Vector2(meleeAttack.particlePosition.X, meleeAttack.particlePosition.Y + offSet);
            }
        }
        // Check for melee player hits to enemy
        public void HandleMeleeCollisions()
        {
            // While the flame is alive, every overlapping live enemy is set on fire with no direct
            // damage here, and each overlapping eligible boss takes meleeDamage, limited by its
            // own invulnerability.
            if (meleeAttack.Alive)
            {
                for (int z = 0; z < Level.enemies.Count; ++z)
                {
                    Enemy e = Level.enemies[z];

                    if (e.IsAlive && meleeAttack.BoundingBox.Intersects(e.BoundingRectangle))
                    {
                        e.lightEnemyOnFire();
                    }
                }

                // Check if melee has hit a boss - flame
                if (level.Bosses.Count > 0)
                {
                    for (int z = 0; z < level.Bosses.Count; ++z)
                    {
                        Boss e = level.Bosses[z];

                        if (e.Alive && CheckCommonGameObject(e.CommonGameObjectName))
                        {
                            if (meleeAttack.BoundingBox.Intersects(e.BoundingBox))
                            {
                                e.FlashInterval = 55;
                                DamageBoss(e, meleeDamage);
                            }

                        }
                    }
                }

            }
            



        }

        // Take damage
        public void DamageEnemy(Enemy enemy, int dmg)
        {
            // Max melee attack all enemies
            if (level.JumpLevel || level.RocketLevel)
                dmg = 100;

            // Damage lands only once the enemy's invulnerability has run out; it then restarts
            // that at 100, resets the health bar's interval, caps damage on boss-type enemies at 3
            // and kills at HP 0 or below. E.g. a boss-type enemy hit in rocket mode loses 3, not
            // 100.
            if (enemy.InvulnerabilityInterval <= 0)
            {
                enemy.InvulnerabilityInterval = 100;
                enemy.healthBar.Interval = 1000;
                if (enemy.isBoss && dmg > 3)
                    dmg = 3;
                enemy.HP -= dmg;	
				enemy.sprite.Hit();

                if (enemy.HP <= 0)
                    enemy.OnKilled(this);
            }
        }

        // Take damage
        public void DamageBoss(Boss enemy, int dmg)
        {
            // Same invulnerability gate for Boss objects, without the mode override or the cap of
            // 3.
            if (enemy.InvulnerabilityInterval <= 0)
            {
                enemy.InvulnerabilityInterval = 100;
                enemy.bossHealthBar.Interval = 1000;
                enemy.HP -= dmg;

                if (enemy.HP <= 0)
                    enemy.Killed(this);
            }
        }


        #endregion

        #region Setend Level Modes   

        /// <summary>
        /// Sets the player to 3 HP and refills.
        /// </summary>
        public void SetUpPlayer()
        {
            MaxHP = 3;
            HP = MaxHP;
        }

        // climbing

        private int LadderAlignment = 12;
        /// <summary>
        /// True within LadderAlignment px of the tile centre horizontally; e.g. with 64 px tiles
        /// and a centre of 32, X = 300 gives 300 % 64 - 32 = 12, aligned, while X = 310 gives 22,
        /// not aligned.
        /// </summary>
        private bool IsAlignedToLadder()
        {
            int offset = (int)position.X % Tile.Width - Tile.Center;
            if (Math.Abs(offset) <= LadderAlignment)
                return true;
            else
                return false;
        }
        #endregion

        #region Rocket and Jumping Levels        

        // JUMP
        public void SwitchToJumpMode()
        {
           // Sheep-mode tuning: stronger gravity, a higher fall cap and a shorter jump with a
           // larger exponent, whose first frame gives about -2910 px/s; movement values stay as
           // they are.
           MaxJumpTime = 0.3f;
           GravityAcceleration = 7500.0f;
           MaxFallSpeed = 1000.0f;
           JumpControlPower = 0.45f;
        }

        public void SwitchFromJumpMode()
        {

            // Restores every live physics field to its constant, undoing SwitchToJumpMode and any
            // spring tuning; HandleCollisions calls this when a Disembark tile ends sheep mode.
            MoveAcceleration = GetMoveAcceleration();
            MaxMoveSpeed = GetMaxMoveSpeed();
            GroundDragFactor = GetGroundDragFactor();
            AirDragFactor = GetAirDragFactor();
            MaxJumpTime = GetMaxJumpTime();
            JumpLaunchVelocity = GetJumpLaunchVelocity();
            GravityAcceleration = GetGravityAcceleration();
            MaxFallSpeed = GetMaxFallSpeed();
            JumpControlPower = GetJumpControlPower();
        }
        #endregion

        /// <summary>
        /// Releases the flame, every pooled shot and the animation textures loaded in LoadContent.
        /// </summary>
        public void Dispose()
        {
            // Dispose of all effect sprites 
            meleeAttack.Dispose();
           
            for (int i = 0; i < bullets.Length; ++i)
            {
                bullets[i].Dispose();
            }
            for (int i = 0; i < cannons.Length; ++i)
            {
                cannons[i].Dispose();
            }

            idleAnimation.Texture.Dispose();
            runAnimation.Texture.Dispose();
            sprintRunAnimation.Texture.Dispose();
            jumpAnimation.Texture.Dispose();
            sprintJumpAnimation.Texture.Dispose();
            celebrateAnimation.Texture.Dispose();
            dieAnimation.Texture.Dispose();
            rocketAnimation.Texture.Dispose();
            sheepAnimation.Texture.Dispose();
            sheepJumpAnimation.Texture.Dispose();
        }

    }
}
