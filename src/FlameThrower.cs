/*
 * Drives a flamethrower effect built on a ParticleSystem. startFlamethrower sets Alive and creates
 * an emitter if no system exists. While Alive is set, Update keeps the particles at
 * particlePosition shifted by the camera offset, and moves BoundingBox, in world coordinates, to
 * reach flame_reach_width pixels in the facing direction. stopFlamethrower starts a 500 ms fizzle
 * in which Update shrinks PlayerState.flamethrowerscale from 1 to 0. The system is then disposed,
 * and Update does nothing until the next start. DrawParticles draws with its own Begin/End pair.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ThatOrangeGuyEffects;

namespace ThatOrangeGuy
{
    /// <summary>
    /// Description: Flamethrower weapon
    /// using a particle system
    /// </summary>
    class FlameThrower
    {
        public Level Level = null;              // Allow us to reference the current level

        public bool Alive = false;              // While we are firing the weapon set to true
        public bool WasFired = false;           // One time use      
        Texture2D ParticleBase = null;          // Texture anim used for the particlesystem particle
        ParticleSystem particleSystem = null;   // The particle system object
        SpriteBatch spriteBatch = null;         // Drawing Class
        public Vector2 particlePosition = Vector2.Zero; // Location of flame weaopon (follows player)
        public bool directionLeft = false;      // Used for direction
        public float TimeToLive = 0;            // Used to fizzle out
        public Rectangle BoundingBox;           // Ref MeleeBox          
        private int flame_reach_width = 130;    // width of bounding box
        int flame_reach_height = 20;            // height of bounding box

        /// <summary>
        /// Default constructor
        /// </summary>
        public FlameThrower(Level lvl)
        {
            Level = lvl;
            Alive = false;
            WasFired = false;
            spriteBatch = PlayerState.spriteBatch;
            ParticleBase = PlayerState.ParticleBase;
            // No emitter is added to this system here; an Update that runs before any start finds
            // Alive false and TimeToLive 0 and disposes it, so startFlamethrower then builds a
            // fresh system with an emitter.
            particleSystem = new ParticleSystem(new Vector2(PlayerState.particleSystemWidth, PlayerState.particleSystemHeight));
            particlePosition = Vector2.Zero;
            directionLeft = false;
            BoundingBox = new Rectangle(0, 0, flame_reach_width, flame_reach_height);
        }

        /// <summary>
        /// Replaces any current system with a new one whose single emitter points left or right
        /// according to directionLeft at the time of the call; after that, direction changes reach
        /// the system only through goLeft in Update.
        /// </summary>
        public void addParticleSystemEmitter()
        {
            particleSystem = null;
            particleSystem = new ParticleSystem(new Vector2(PlayerState.particleSystemWidth, PlayerState.particleSystemHeight));
            Color color1 = Color.Yellow;
            Color color2 = Color.Orange;
            // Copies of the two colours with alpha forced to 255.
            Color color3 = new Color(color1.R, color1.G, color1.B, (byte)255);
            Color color4 = new Color(color2.R, color2.G, color2.B, (byte)255);
            Vector2 left = new Vector2(-1, 0);
            Vector2 right = new Vector2(1, 0);
            Vector2 finalDirection;

            if (directionLeft)
                finalDirection = left;
            else
                finalDirection = right;

            // The emitter settings are passed positionally, and their meaning is set by
            // ParticleSystem.AddEmitter.
            particleSystem.AddEmitter(
                new Vector2(.001f, .0015f),
                finalDirection,
                new Vector2(0.07539823f, -0.15707964f),
                new Vector2(.5f, .45f),
                new Vector2(10, 10),
                new Vector2(20, 20),
                color1,
                color2,
                color3,
                color4,
                new Vector2(300, 400),
                new Vector2(200, 220),
                400,
                Vector2.Zero,
                ParticleBase);
        }

        public void Update(GameTime gameTime)
        {
            // After Dispose the system is null, and Update returns here until startFlamethrower
            // recreates it.
            if (particleSystem == null)
                return;

            Level.Player.GetMeleeAttackPosition();

            if (Alive)
            {
                if (directionLeft)
                {
                    particleSystem.goLeft = true;
                    // The particle system works in screen space, so the camera offsets are
                    // subtracted here, while BoundingBox stays in world space.
                    particleSystem.Position = new Vector2(particlePosition.X - Level.cameraPosition, particlePosition.Y - Level.cameraPositionYAxis);
                    // Facing left, the box ends at the flame origin: with particlePosition.X at
                    // 400 it spans X 270 to 400, and facing right it spans 400 to 530.
                    BoundingBox = new Rectangle((int)particlePosition.X - flame_reach_width, (int)(particlePosition.Y), BoundingBox.Width, BoundingBox.Height);
                }
                else
                {
                    particleSystem.goLeft = false;
                    particleSystem.Position = new Vector2(particlePosition.X - Level.cameraPosition, particlePosition.Y - Level.cameraPositionYAxis);
                    BoundingBox = new Rectangle((int)(particlePosition.X), (int)(particlePosition.Y), BoundingBox.Width, BoundingBox.Height);
                }
            }
            else if (TimeToLive > 0)
            {
                if (directionLeft)
                {
                    particleSystem.goLeft = true;
                    particleSystem.Position = new Vector2(particlePosition.X - Level.cameraPosition, particlePosition.Y - Level.cameraPositionYAxis);
                    // During fizzle-out the hit box stays in world coordinates, on the flame.
                    BoundingBox = new Rectangle((int)particlePosition.X - flame_reach_width, ((int)particlePosition.Y), BoundingBox.Width, BoundingBox.Height);
                }
                else
                {
                    particleSystem.goLeft = false;
                    particleSystem.Position = new Vector2(particlePosition.X - Level.cameraPosition, particlePosition.Y - Level.cameraPositionYAxis);
                    BoundingBox = new Rectangle((int)(particlePosition.X), ((int)particlePosition.Y), BoundingBox.Width, BoundingBox.Height);
                }

                // Counts down in milliseconds, and the scale follows the fraction left: 250 ms
                // left gives 0.5, clamped at 0 once the countdown overshoots.
                TimeToLive -= (float)(gameTime.ElapsedGameTime.TotalMilliseconds);
                PlayerState.flamethrowerscale = TimeToLive / 500f;

                if (PlayerState.flamethrowerscale <= 0)
                    PlayerState.flamethrowerscale = 0;
            }
            else if (TimeToLive <= 0)
            {
                // Neither firing nor fizzling, so the particles are released.
                this.Dispose();
            }

            if (particleSystem != null || TimeToLive > 0)
            {
                // The particle step is the frame's milliseconds over 500, so a 16 ms frame
                // advances it by 0.032.
                particleSystem.Update(gameTime.ElapsedGameTime.Milliseconds / 500f);
            }
        }

        public void startFlamethrower()
        {
            // Restores full flame scale in case an earlier fizzle shrank it.
            PlayerState.flamethrowerscale = 1.0f;

            if (particleSystem == null)
                addParticleSystemEmitter();

            Alive = true;

            PlayerState.PlaySound(SoundList.flame);
        }

        public void stopFlamethrower()
        {
            Alive = false;
            // Matches the 500 divisor in Update, so the scale falls from 1 to 0 over the length of
            // the fizzle.
            TimeToLive = 500f;
        }

        /// <summary>
        /// kill it
        /// </summary>
        public void Dispose()
        {
            if (particleSystem != null)
            {
                particleSystem.Clear();
                particleSystem = null;
            }
        }

        /// <summary>
        /// Draw the weapon
        /// </summary>
        public void DrawParticles()
        {
            if (spriteBatch != null)
            {
                if (particleSystem != null)
                {
                    // Opens its own batch with texture sorting and non-premultiplied blending, so
                    // it must be called outside any other Begin/End on this SpriteBatch; no extra
                    // offset is passed because particle positions are already in screen space.
                    spriteBatch.Begin(SpriteSortMode.Texture, BlendState.NonPremultiplied);

                    particleSystem.Draw(spriteBatch, 1, Vector2.Zero);
                    spriteBatch.End();
                }
            }
        }
    }
}
