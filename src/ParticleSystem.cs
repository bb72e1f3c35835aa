using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ThatOrangeGuy;

namespace ThatOrangeGuyEffects
{
    /// <summary>
    /// Emitters that spawn textured particles which move, fade from one colour and size to another
    /// and die at the end of their life. Each Vector2 range gives a minimum and a maximum; a value
    /// is picked between them at random. Times are in the units Update is handed.
    /// </summary>
    class ParticleSystem
    {
        /// <summary>
        /// One living particle.
        /// </summary>
        private class Particle
        {
            public Vector2 Position;
            public Vector2 Direction;
            public float Age;
            public float Life;
            public float StartScale, EndScale;
            public float StartSpeed, EndSpeed;
            public Color StartColor, EndColor;
        }

        /// <summary>
        /// Spawns particles at a rate until its budget of living particles is reached.
        /// </summary>
        private class Emitter
        {
            public Vector2 SecPerSpawn, SpawnDirection, SpawnNoiseAngle, StartLife;
            public Vector2 StartScale, EndScale, StartSpeed, EndSpeed, RelPosition;
            public Color StartColor1, StartColor2, EndColor1, EndColor2;
            public int Budget;
            public Texture2D Texture;
            public float TimeToSpawn;
            public readonly List<Particle> Particles = new List<Particle>();
        }

        private readonly List<Emitter> emitters = new List<Emitter>();
        private readonly Random random = new Random();

        /// <summary>
        /// Where the emitters sit, in screen space.
        /// </summary>
        public Vector2 Position { get; set; }

        /// <summary>
        /// True to send the particles left of the emitters, false to send them right.
        /// </summary>
        public bool goLeft { get; set; }

        public ParticleSystem(Vector2 size)
        {
        }

        public void AddEmitter(Vector2 secPerSpawn, Vector2 spawnDirection, Vector2 spawnNoiseAngle, Vector2 startLife,
            Vector2 startScale, Vector2 endScale, Color startColor1, Color startColor2, Color endColor1, Color endColor2,
            Vector2 startSpeed, Vector2 endSpeed, int budget, Vector2 relPosition, Texture2D particleSprite)
        {
            Emitter emitter = new Emitter();
            emitter.SecPerSpawn = secPerSpawn;
            emitter.SpawnDirection = spawnDirection;
            emitter.SpawnNoiseAngle = spawnNoiseAngle;
            emitter.StartLife = startLife;
            emitter.StartScale = startScale;
            emitter.EndScale = endScale;
            emitter.StartColor1 = startColor1;
            emitter.StartColor2 = startColor2;
            emitter.EndColor1 = endColor1;
            emitter.EndColor2 = endColor2;
            emitter.StartSpeed = startSpeed;
            emitter.EndSpeed = endSpeed;
            emitter.Budget = budget;
            emitter.RelPosition = relPosition;
            emitter.Texture = particleSprite;
            emitters.Add(emitter);
        }

        /// <summary>
        /// Ages and moves every particle, removes the dead ones and spawns new ones.
        /// </summary>
        public void Update(float dt)
        {
            foreach (Emitter emitter in emitters)
            {
                for (int i = emitter.Particles.Count - 1; i >= 0; i--)
                {
                    Particle particle = emitter.Particles[i];
                    particle.Age += dt;
                    if (particle.Age >= particle.Life)
                    {
                        emitter.Particles.RemoveAt(i);
                        continue;
                    }
                    float speed = MathHelper.Lerp(particle.StartSpeed, particle.EndSpeed, particle.Age / particle.Life);
                    particle.Position += particle.Direction * speed * dt;
                }

                emitter.TimeToSpawn -= dt;
                while (emitter.TimeToSpawn <= 0)
                {
                    emitter.TimeToSpawn += Pick(emitter.SecPerSpawn);
                    if (emitter.Particles.Count < emitter.Budget)
                        emitter.Particles.Add(Spawn(emitter));
                }
            }
        }

        /// <summary>
        /// Drops every particle.
        /// </summary>
        public void Clear()
        {
            foreach (Emitter emitter in emitters)
                emitter.Particles.Clear();
        }

        /// <summary>
        /// Draws the particles inside the caller's batch, scaled and offset; their size also follows
        /// PlayerState.flamethrowerscale.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int scale, Vector2 offset)
        {
            foreach (Emitter emitter in emitters)
            {
                Vector2 origin = new Vector2(emitter.Texture.Width / 2f, emitter.Texture.Height / 2f);
                foreach (Particle particle in emitter.Particles)
                {
                    float t = particle.Age / particle.Life;
                    float pixels = MathHelper.Lerp(particle.StartScale, particle.EndScale, t) * scale * PlayerState.flamethrowerscale;
                    Color color = Color.Lerp(particle.StartColor, particle.EndColor, t);
                    spriteBatch.Draw(emitter.Texture, particle.Position * scale + offset, null, color, 0f, origin,
                        pixels / emitter.Texture.Width, SpriteEffects.None, 0f);
                }
            }
        }

        /// <summary>
        /// The number of living particles.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (Emitter emitter in emitters)
                    count += emitter.Particles.Count;
                return count;
            }
        }

        private Particle Spawn(Emitter emitter)
        {
            Vector2 direction = emitter.SpawnDirection;
            direction.X = goLeft ? -Math.Abs(direction.X) : Math.Abs(direction.X);
            float angle = Pick(emitter.SpawnNoiseAngle);

            Particle particle = new Particle();
            particle.Position = Position + emitter.RelPosition;
            particle.Direction = Vector2.Transform(direction, Matrix.CreateRotationZ(angle));
            particle.Life = Pick(emitter.StartLife);
            particle.StartScale = Pick(emitter.StartScale);
            particle.EndScale = Pick(emitter.EndScale);
            particle.StartSpeed = Pick(emitter.StartSpeed);
            particle.EndSpeed = Pick(emitter.EndSpeed);
            particle.StartColor = Color.Lerp(emitter.StartColor1, emitter.StartColor2, (float)random.NextDouble());
            particle.EndColor = Color.Lerp(emitter.EndColor1, emitter.EndColor2, (float)random.NextDouble());
            return particle;
        }

        private float Pick(Vector2 range)
        {
            return MathHelper.Lerp(range.X, range.Y, (float)random.NextDouble());
        }
    }
}
