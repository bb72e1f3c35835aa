/*
 * Defines a boss enemy that turns to face the player, bobs up and down on an 18000 ms cycle, and
 * fires from a shared bullet pool. Each FireWeapon call launches one horizontal beam and a pair of
 * diagonal shots. The constructor sets the stats and weapon fields and tints every pooled bullet
 * red. Update runs the per-frame flow in order: death handling, facing, the bob cycle, the
 * invulnerability timer, the health bar, AttackWithWeapon, then burning. This class never calls
 * FireWeapon itself. The beam runs first there, so the bullet it takes is already alive when the
 * spread picks its pair.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ThatOrangeGuy
{
    class Rabbit1 : Enemy
    {
        /// <summary>
        /// JumpInterval counts down in milliseconds through the bob cycle. It starts at 0, so the
        /// first Update reloads it to 18000. explodeOnce lets the death explosion happen on one
        /// frame only.
        /// </summary>
        private float JumpInterval;  private bool explodeOnce;
        public Rabbit1(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet)
        {
            // Set stats
            HP = 270;
            // MaxHp copies the starting HP, so a change to HP above carries over to the maximum.
            MaxHp = HP;
            Damage = 16;
            MoveSpeed = 100f;

            // weapon stuff
            MaxWaitTime = 0.1f;
            IsShooting = true;
            IsBeaming = true;
            bulletSpeed = 1.7f;
            ShootInterval = 2000f;
            TimeBetweenShots = ShootInterval;
            
            isBoss = true;
            explodeOnce = true;
            // Tints indexes 0 to maxBullets - 1, so the pool must hold at least maxBullets entries
            // by the time the base constructor returns.
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i].Sprite.Tint = Color.Red;
            }
        }
        // This defines the rabbit's bounding rectangle
        public override Rectangle BoundingRectangle
        {
            get
            {
                // Example: Position (400, 300), sprite origin (50, 100) and localBounds (10, 20,
                // 60, 80) give left = 350 + 10 = 360 and top = round(300 - 100 - 35) + 20 = 185.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y - 35f) + localBounds.Y;

                // Top moves up 35 but the height grows by only 30. With the example numbers the
                // box is 110 tall, spanning 185 to 295, so its bottom sits 5 pixels above the
                // unshifted 300.
                return new Rectangle(left, top, localBounds.Width, localBounds.Height+30);
            }
        }
        public override void Update(GameTime gameTime)
        {
            // dying
            if (!IsAlive)
            { 
                // death explosion
                if (explodeOnce)
                {
                    explodeOnce = false;
                    // The explosion is placed 100 left of and 150 above Position. explodeOnce is
                    // cleared first, so later dead frames go straight to return.
                    Level.AddGfxEffect(new Vector2(Position.X - 100f, Position.Y - 150f), GfxEffectType.bigexplosion);
                    PlayerState.PlaySound(SoundList.explosion);
                }
                // Once dead, Update returns before movement, timers, the health bar and the
                // weapon, so a dead rabbit neither moves nor fires.
                return; }

            // face the direction the player is in
            if (Level.Player.Position.X < Position.X)
            {
                // When the player's X equals Position.X, neither branch runs and the previous
                // facing stays.
                direction = FaceDirection.Left;
            }
            else if (Level.Player.Position.X > Position.X)
            {
                direction = FaceDirection.Right;
            }
                       
                 
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // jump like it's hyperactive
            
            if (JumpInterval > 15000f)
            { }
            else if (JumpInterval > 12500f)
            { position = Position + new Vector2(0, -1); }
            else if (JumpInterval > 10000f)
            { position = Position + new Vector2(0, 1); }
            else if (JumpInterval > 7500f)
            { position = Position + new Vector2(0, -2); }
            else if (JumpInterval > 5000f)
            { position = Position + new Vector2(0, 0); }
            else if (JumpInterval > 2500f)
            { position = Position + new Vector2(0f, 2); }
            else if (JumpInterval > 0f)
            { position = Position + new Vector2(0, 0); }
            else if (JumpInterval <= 0f)
            {
                // Reached when the countdown is 0 or below, including the very first frame.
                // Reloading 18000 starts a new cycle, and nothing moves on this frame.
                JumpInterval = 18000f;
            }
            // The countdown gives about 3000 ms still, then 2500 ms bands of 1 pixel per frame up,
            // 1 down, 2 up, still, 2 down, and still. Negative Y is upward in XNA screen
            // coordinates. Offsets are per frame, not per millisecond, so the rabbit returns to
            // its start height only if matching up and down bands get equal frame counts.
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            // update invulnerability timer
            if (InvulnerabilityInterval > 0)
            {
                // Counts down only while positive, so it can end at most one frame's milliseconds
                // below zero and then stops changing.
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
            // Beam: takes the first pooled bullet that is not alive, and the loop condition stops
            // after one launch. With no free bullet, nothing fires and no sound plays.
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
                            // Left-facing spawn: half a frame left of Position minus 40 on X, and
                            // half a frame up plus 40 on Y. The smoke puff sits 10 right of and 20
                            // above it.
                            activeBullet.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 40, Position.Y - sprite.Animation.FrameHeight / 2 + 40);
                            activeBullet.Target = new Vector2(-1, 0) * beamSpeed;
                            Level.AddGfxEffect(new Vector2(activeBullet.Position.X + 10, activeBullet.Position.Y - 20), GfxEffectType.smokeexplosion);
                            
                        }
                            // Walking right
                        else if (direction.Equals(FaceDirection.Right))
                        {

                            // Right-facing spawn uses +147 instead of -40 on X, 187 pixels further
                            // right. Its smoke puff is 20 left of and 20 above it.
                            activeBullet.Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 147, Position.Y - sprite.Animation.FrameHeight / 2 + 40);
                            activeBullet.Target = new Vector2(1, 0) * beamSpeed;
                            Level.AddGfxEffect(new Vector2(activeBullet.Position.X - 20, activeBullet.Position.Y - 20), GfxEffectType.smokeexplosion);
                        }
                        fired = true;
                        PlayerState.PlaySound(SoundList.bullet);
                    }
                }
            }


            if (IsShooting)
            {
                // Spread: collects the first two bullets that are not alive, skipping the one the
                // beam just claimed.
                int need = 2;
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
                // Both shots launch only when two free bullets were found. With one or none,
                // nothing fires and no sound plays.
                if (have == need)
                {
                    // Walking left
                    if (direction == FaceDirection.Left)
                    {
                        // Spawn projectile
                        selected.ElementAt(0).Alive = true;
                        selected.ElementAt(0).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 10, Position.Y - sprite.Animation.FrameHeight / 2 + 40);
                        // Both bullets share one spawn point. They split into (-1, -1) and (-1, 1)
                        // times bulletSpeed 1.7, so each component has magnitude 1.7.
                        selected.ElementAt(0).Target = new Vector2(-1, -1) * bulletSpeed;

                        selected.ElementAt(1).Alive = true;
                        selected.ElementAt(1).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 - 10, Position.Y - sprite.Animation.FrameHeight / 2 + 40);
                        selected.ElementAt(1).Target = new Vector2(-1, 1) * bulletSpeed;

                        
                    }
                    // Walking right
                    else if (direction == FaceDirection.Right)
                    {

                        selected.ElementAt(0).Alive = true;
                        // The right-facing pair spawns at +152 instead of -10 on X, 162 pixels
                        // further right, and uses mirrored X directions.
                        selected.ElementAt(0).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 152, Position.Y - sprite.Animation.FrameHeight / 2 + 40);
                        selected.ElementAt(0).Target = new Vector2(1, -1) * bulletSpeed;

                        selected.ElementAt(1).Alive = true;
                        selected.ElementAt(1).Position = new Vector2(Position.X - sprite.Animation.FrameWidth / 2 + 152, Position.Y - sprite.Animation.FrameHeight / 2 + 40);
                        selected.ElementAt(1).Target = new Vector2(1, 1) * bulletSpeed;



                    }
                    
                    PlayerState.PlaySound(SoundList.bullet);
                }
            }
        }
    }
}
