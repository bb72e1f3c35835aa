/*
 * Defines the final boss of a level: an enemy that faces the player, drifts around a closed loop
 * on an 18000 ms countdown, and fires from a pooled set of bullets. The constructor sets 600 HP,
 * weapon flags and a 1.5 bullet speed, and leaves the bullet tint to the base helper. Update turns
 * to the player and moves through the loop before running timers, the health bar, AttackWithWeapon
 * and burning. On the first dead frame it plays one explosion and calls Level.LevelCompleted.
 * FireWeapon launches a horizontal beam first, then a four-way diagonal burst from bullets still
 * free.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A monster who is impeding our progress.
    /// </summary>
    class Shark : Enemy
    {

        // jump at the level
        private float JumpInterval;

        /// <summary>
        /// Cleared on the first dead frame, so the explosion, its sound and Level.LevelCompleted
        /// all run exactly once.
        /// </summary>
        private bool explodeOnce;
        
           

        // Constructs a shark enemy at the given position with the sprite set by string.
        public Shark(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            // Set stats
            HP = 600;
            // MaxHp mirrors the starting HP, so both begin at 600.
            MaxHp = HP;
            Damage = 8;
            MoveSpeed = 100f;

            // weapon
           
            MaxWaitTime = 0.1f;
            // ShootInterval and TimeBetweenShots are not assigned here, so they keep whatever the
            // base constructor left.
            IsShooting = true;
            IsBeaming = true;
            bulletSpeed = 1.5f;
            isBoss = true;
            // This sets the bullet colour through the base helper.
            setBulletTint();
            // Tinting goes through setBulletTint rather than a loop over the pool.
            explodeOnce = true;
            
        }

        public override Rectangle BoundingRectangle
        {
            get
            {
                // Unlike a vertical shift, left and top use the sprite origin and localBounds
                // directly. Example: Position (400, 300), origin (50, 100) and localBounds (10,
                // 20, 60, 80) give left 360 and top 220.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                // Height is cut by 15, so the example box is 65 tall and ends at 285 instead of
                // 300, trimming only the bottom.
                return new Rectangle(left, top, localBounds.Width, localBounds.Height-15);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // dying
            if (!IsAlive)
            {
                if (explodeOnce)
                {
                    explodeOnce = false;
                    if (direction.Equals(FaceDirection.Left))
                    {
                        // Facing left places the explosion 100 left of Position; facing right it
                        // sits at 80 left. Both are 160 above.
                        Level.AddGfxEffect(new Vector2(Position.X - 100f, Position.Y - 160f), GfxEffectType.bigexplosion);
                    }
                    else
                    {
                        Level.AddGfxEffect(new Vector2(Position.X - 80f, Position.Y - 160f), GfxEffectType.bigexplosion);
                    }

                    
                    PlayerState.PlaySound(SoundList.explosion);
                    // Reporting the level complete happens inside the explodeOnce guard, so it
                    // runs on the first dead frame only.
                    Level.LevelCompleted();   
                }
                // After death every later step is skipped, so the shark stops moving and firing.
                return;
            }
            

            // face the direction the player is in
            if (Level.Player.Position.X < Position.X)
            {
                // With equal X neither branch runs and facing is kept.
                direction = FaceDirection.Left;
            }
            else if (Level.Player.Position.X > Position.X)
            {
                direction = FaceDirection.Right;
            }


            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // check for WIN

            if (!IsAlive)
            { Level.LevelCompleted(); }

            // jump like it's hyperactive
            
            if (JumpInterval > 15000f)
            { }
            else if (JumpInterval > 12500f)
            { position = Position + new Vector2(1, -1); }
            else if (JumpInterval > 10000f)
            { position = Position + new Vector2(-1, 1); }
            else if (JumpInterval > 7500f)
            { position = Position + new Vector2(0, -2); }
            else if (JumpInterval > 5000f)
            { position = Position + new Vector2(-2, 0); }
            else if (JumpInterval > 2500f)
            { position = Position + new Vector2(0, 2); }
            else if (JumpInterval > 0f)
            { position = Position + new Vector2(2, 0); }
            else if (JumpInterval <= 0f)
            { JumpInterval = 18000f; }

            // Milliseconds after the reload to 18000: about 3000 ms still, then 2500 ms bands of
            // (1, -1), (-1, 1), (0, -2), (-2, 0), (0, 2) and (2, 0) per frame. The X steps sum to
            // 0 and the Y steps sum to 0, so the loop closes only when each band gets the same
            // number of frames.
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            // update invulnerability timer
            if (InvulnerabilityInterval > 0)
            {
                // Counts down only while positive, leaving at most one frame's overshoot below
                // zero.
                InvulnerabilityInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }

            // update health bar
            healthBar.Update(gameTime);

            // attack with weapon
            AttackWithWeapon(gameTime);

            // update fire
            updateOnFire(gameTime);
        }
        public override void FireWeapon()
        {
            // Beam: launches the first pooled bullet that is not alive, then the loop condition
            // ends the scan. This branch plays no sound; only a successful burst below does.
            if (IsBeaming)
            {
                bool fired = false;
                for (int i = 0; i < maxBullets && fired == false; i++)
                {
                    Bullet activeBullet = bullets[i];
                    if (!activeBullet.Alive)
                    {
                        // Spawn projectile
                        activeBullet.Alive = true;
                        // Walking left
                        if (direction.Equals(FaceDirection.Left))
                        {
                            // Left spawn is half a frame left of Position plus 22, and half a
                            // frame up plus 25. Its smoke puff sits 30 left of and 20 above it.
                            activeBullet.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 22, Position.Y - sprite.Animation.FrameHeight / 2 + 25);
                            activeBullet.Target = new Vector2(-1, 0) * beamSpeed;
                            Level.AddGfxEffect(new Vector2(activeBullet.Position.X - 30, activeBullet.Position.Y - 20), GfxEffectType.smokeexplosion);
                        }
                            // Walking right
                        else if (direction.Equals(FaceDirection.Right))
                        {
                            // Right spawn uses +170 on X, 148 pixels further right, and its smoke
                            // is offset 20 left and 20 up.
                            activeBullet.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 170, Position.Y - sprite.Animation.FrameHeight / 2 + 25);
                            activeBullet.Target = new Vector2(1, 0) * beamSpeed;
                            Level.AddGfxEffect(new Vector2(activeBullet.Position.X - 20, activeBullet.Position.Y - 20), GfxEffectType.smokeexplosion);
                        }
                        fired = true;
                    }
                }
            }
            if (IsShooting)
            {
                // Burst: needs four free bullets, gathered in pool order after the beam has
                // already claimed one.
                int need = 4;
                int have = 0;
                Bullet[] selected = new Bullet[need];
                for (int i = 0; i < bullets.Length; i++)
                {
                    Bullet activeBullet = bullets[i];
                    if (!activeBullet.Alive)
                    {
                        selected[have] = activeBullet;
                        have++;
                    }
                    if (have == need)
                    {
                        break;
                    }

                }
                // With fewer than four free bullets, the burst, its smoke and its sound are all
                // skipped.
                if (have == need)
                {
                    // Walking left
                    if (direction == FaceDirection.Left)
                    {
                        // Spawn projectile
                        selected.ElementAt(0).Alive = true;
                        selected.ElementAt(0).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 20, Position.Y - sprite.Animation.FrameHeight / 2 - 5);
                        // Both facings fire the same four directions, (-1, -1), (-1, 1), (1, -1)
                        // and (1, 1), each times 1.5. Facing changes only the spawn points.
                        selected.ElementAt(0).Target = new Vector2(-1, -1) * bulletSpeed;

                        selected.ElementAt(1).Alive = true;
                        selected.ElementAt(1).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 42, Position.Y - sprite.Animation.FrameHeight / 2 + 48);
                        selected.ElementAt(1).Target = new Vector2(-1, 1) * bulletSpeed;

                        selected.ElementAt(2).Alive = true;
                        selected.ElementAt(2).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 100, Position.Y - sprite.Animation.FrameHeight / 2 - 15);
                        selected.ElementAt(2).Target = new Vector2(1, -1) * bulletSpeed;

                        selected.ElementAt(3).Alive = true;
                        selected.ElementAt(3).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 108, Position.Y - sprite.Animation.FrameHeight / 2 + 48);
                        selected.ElementAt(3).Target = new Vector2(1, 1) * bulletSpeed;

                        // Each smoke puff is drawn 20 left of and 20 above its bullet's spawn
                        // point.
                        Level.AddGfxEffect(new Vector2(selected.ElementAt(0).Position.X - 20, selected.ElementAt(0).Position.Y - 20), GfxEffectType.smokeexplosion);
                        Level.AddGfxEffect(new Vector2(selected.ElementAt(1).Position.X - 20, selected.ElementAt(1).Position.Y - 20), GfxEffectType.smokeexplosion);
                        Level.AddGfxEffect(new Vector2(selected.ElementAt(2).Position.X - 20, selected.ElementAt(2).Position.Y - 20), GfxEffectType.smokeexplosion);
                        Level.AddGfxEffect(new Vector2(selected.ElementAt(3).Position.X - 20, selected.ElementAt(3).Position.Y - 20), GfxEffectType.smokeexplosion);
                    }
                    // Walking right
                    else if (direction == FaceDirection.Right)
                    {

                        selected.ElementAt(0).Alive = true;
                        // Facing right the spawn points move to X offsets 85, 78, 165 and 150,
                        // against 20, 42, 100 and 108 when facing left.
                        selected.ElementAt(0).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 85, Position.Y - sprite.Animation.FrameHeight / 2 - 20);
                        selected.ElementAt(0).Target = new Vector2(-1, -1) * bulletSpeed;

                        selected.ElementAt(1).Alive = true;
                        selected.ElementAt(1).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 78, Position.Y - sprite.Animation.FrameHeight / 2 + 50);
                        selected.ElementAt(1).Target = new Vector2(-1, 1) * bulletSpeed;

                        selected.ElementAt(2).Alive = true;
                        selected.ElementAt(2).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 165, Position.Y - sprite.Animation.FrameHeight / 2 - 10);
                        selected.ElementAt(2).Target = new Vector2(1, -1) * bulletSpeed;

                        selected.ElementAt(3).Alive = true;
                        selected.ElementAt(3).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 150, Position.Y - sprite.Animation.FrameHeight / 2 + 48);
                        selected.ElementAt(3).Target = new Vector2(1, 1) * bulletSpeed;

                        Level.AddGfxEffect(new Vector2(selected.ElementAt(0).Position.X - 20, selected.ElementAt(0).Position.Y - 20), GfxEffectType.smokeexplosion);
                        Level.AddGfxEffect(new Vector2(selected.ElementAt(1).Position.X - 20, selected.ElementAt(1).Position.Y - 20), GfxEffectType.smokeexplosion);
                        Level.AddGfxEffect(new Vector2(selected.ElementAt(2).Position.X - 20, selected.ElementAt(2).Position.Y - 20), GfxEffectType.smokeexplosion);
                        Level.AddGfxEffect(new Vector2(selected.ElementAt(3).Position.X - 20, selected.ElementAt(3).Position.Y - 20), GfxEffectType.smokeexplosion);

                    }

                    // Plays once per burst, not per bullet, and only when four bullets launched.
                    PlayerState.PlaySound(SoundList.bullet);
                }
            }
        }
    }
}
