/*
 * Defines a boss enemy with 1000 HP that switches between fast and slow movement and fires both a
 * single cannon shot and a four-way diagonal spread. On death, Update adds a burst of effects
 * once. While alive, it cycles MoveSpeed on a 2000 countdown, ticks its timers, calls
 * AttackWithWeapon and then base.Update. The constructor sets both IsBeaming and IsShooting, so
 * one FireWeapon call can arm up to five bullets from the pool that InitializeBullets builds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace ThatOrangeGuy
{
    class Walrus : Enemy
    {
        private float JumpInterval;
        /// <summary>
        /// Guards the death effects so they are added only once; the rest of the dead branch runs
        /// on every Update.
        /// </summary>
        private bool explodeOnce;
        public Walrus(Level level, Vector2 position, string spriteSet)
            : base(level, position, spriteSet)
        {
            HP = 1000;
            MaxHp = HP;
            Damage = 25;
            MoveSpeed = 100f;
            MaxWaitTime = 0.1f;
            IsShooting = true;
            IsBeaming = true; //leave this at true
            // Applies only to the diagonal spread; the single beam shot moves at beamSpeed.
            bulletSpeed = 2.5f;
            IsFollower = false;
            TimeBetweenShots = 2000;
            // Called after IsBeaming is set, so the boss bullets are tinted green.
            setBulletTint();
            explodeOnce = true;
        }

        public override void LoadContent(string spriteSet)
        {
            // Base loading runs first with the bare set name, because the parameter is rewritten
            // below. The run animation is then replaced with one built from the Run texture.
            base.LoadContent(spriteSet);
            //Update sprite set path to match current sprites directory
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.3f, true);
        }

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // On the first dead frame, the explosions and sound are added. On that frame and every
            // later Update, LevelCompleted is called and the rest of this method is skipped.
            if (!IsAlive)
            {
                if (explodeOnce)
                {
                    explodeOnce = false;
                    // Five big explosions are stacked from 100 to 350 units above the position,
                    // shifted left by 80 to 130.
                    Level.AddGfxEffect(new Vector2(Position.X - 100, Position.Y - 150), GfxEffectType.bigexplosion);
                    Level.AddGfxEffect(new Vector2(Position.X - 80, Position.Y - 100), GfxEffectType.bigexplosion);
                    Level.AddGfxEffect(new Vector2(Position.X - 130, Position.Y - 200), GfxEffectType.bigexplosion);
                    Level.AddGfxEffect(new Vector2(Position.X - 110, Position.Y - 250), GfxEffectType.bigexplosion);
                    Level.AddGfxEffect(new Vector2(Position.X - 100, Position.Y - 350), GfxEffectType.bigexplosion);
                    PlayerState.PlaySound(SoundList.explosion);
                }
                Level.LevelCompleted();
                return;
            }
            // JumpInterval starts at 0, so the first live frame resets it to 2000 without changing
            // MoveSpeed. After that, roughly the first 1000 runs at speed 300 and the next 1000 at
            // 128, and the cycle repeats.
            if (JumpInterval > 1000)
            {
                MoveSpeed = 300;
            }
            else if (JumpInterval > 0)
            {
                MoveSpeed = 128;
            }
            else if (JumpInterval <= 0)
            {
                JumpInterval = 2000;
                // At each cycle reset, a burning walrus stops burning and three black smoke puffs
                // are placed near the flame effect's position.
                if (isOnFire)
                {
                    isOnFire = false;
                    Level.AddGfxEffect(new Vector2(flame_effect.Position.X + 10, flame_effect.Position.Y + 90), GfxEffectType.blacksmoke);
                    Level.AddGfxEffect(new Vector2(flame_effect.Position.X + 15, flame_effect.Position.Y + 80), GfxEffectType.blacksmoke);
                    Level.AddGfxEffect(new Vector2(flame_effect.Position.X + 20, flame_effect.Position.Y + 100), GfxEffectType.blacksmoke);
                }
            }
            JumpInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (InvulnerabilityInterval > 0)
            {
                InvulnerabilityInterval -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            }
            healthBar.Update(gameTime);
            // The attack runs before base.Update, so firing uses this frame's state from before
            // base.Update changes anything.
            AttackWithWeapon(gameTime);

            base.Update(gameTime);
        } 

        public override void FireWeapon()
        {
            if (IsBeaming)
            {               
                bool fired = false;
                // The loop stops once the first idle bullet within maxBullets is armed. That
                // bullet travels horizontally at beamSpeed from Position.X minus half the frame
                // width plus 195 (left) or plus 250 (right), 60 above half-height, with a smoke
                // puff placed next to it.
                for (int i = 0; i < maxBullets && !fired; i++)
                {
                    Bullet bullet = bullets[i];
                    if (!bullet.Alive)
                    {
                        bullet.Alive = true;
                        if (direction.Equals(FaceDirection.Left))
                        {
                            bullet.Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 195, Position.Y - (sprite.Animation.FrameHeight / 2) - 60);
                            bullet.Target = new Vector2(-1, 0f) * beamSpeed;
                            Level.AddGfxEffect(new Vector2(bullet.Position.X + 10, bullet.Position.Y - 20), GfxEffectType.smokeexplosion);
                        }
                        else if (direction.Equals(FaceDirection.Right))
                        {
                            bullet.Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 250, Position.Y - (sprite.Animation.FrameHeight / 2) - 60);
                            bullet.Target = new Vector2(1, 0f) * beamSpeed;
                            Level.AddGfxEffect(new Vector2(bullet.Position.X + 10, bullet.Position.Y - 20), GfxEffectType.smokeexplosion);
                        }
                        fired = true;
                        PlayerState.PlaySound(SoundList.cannon);
                    }
                }               
            }
            if (IsShooting)
            {
                // The spread needs four idle bullets at once or it is skipped. The beam shot above
                // may already have taken one, so a full five-bullet attack needs five free
                // bullets.
                int bulletCount = 4;

                int count = 0;
                Bullet[] current = new Bullet[bulletCount];
                for (int i = 0; i < bullets.Length; i++)
                {
                    Bullet bullet = bullets[i];
                    if (!bullet.Alive)
                    {
                        current[count] = bullet;
                        count++;
                    }
                    if (count == bulletCount)
                    {
                        break;
                    }
                }
                if (count == bulletCount)
                {
                    // All four bullets leave one point and take the diagonals (-1,-1), (-1,1),
                    // (1,-1) and (1,1) scaled by bulletSpeed. Facing only moves the muzzle X from
                    // +180 to +250. With bulletSpeed 2.5, each bullet moves 2.5 on each axis.
                    if (direction == FaceDirection.Left)
                    {
                        current.ElementAt(0).Alive = true;
                        current.ElementAt(0).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 180, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(0).Target = new Vector2(-1, -1) * bulletSpeed;

                        current.ElementAt(1).Alive = true;
                        current.ElementAt(1).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 180, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(1).Target = new Vector2(-1, 1) * bulletSpeed;

                        current.ElementAt(2).Alive = true;
                        current.ElementAt(2).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 180, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(2).Target = new Vector2(1, -1) * bulletSpeed;

                        current.ElementAt(3).Alive = true;
                        current.ElementAt(3).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 180, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(3).Target = new Vector2(1, 1) * bulletSpeed;
                        Level.AddGfxEffect(new Vector2(current.ElementAt(0).Position.X + 10, current.ElementAt(0).Position.Y - 20), GfxEffectType.smokeexplosion);
                    }
                    else if (direction == FaceDirection.Right)
                    {
                        current.ElementAt(0).Alive = true;
                        current.ElementAt(0).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 250, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(0).Target = new Vector2(-1, -1) * bulletSpeed;

                        current.ElementAt(1).Alive = true;
                        current.ElementAt(1).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 250, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(1).Target = new Vector2(-1, 1) * bulletSpeed;

                        current.ElementAt(2).Alive = true;
                        current.ElementAt(2).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 250, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(2).Target = new Vector2(1, -1) * bulletSpeed;

                        current.ElementAt(3).Alive = true;
                        current.ElementAt(3).Position = new Vector2(Position.X - (sprite.Animation.FrameWidth / 2) + 250, Position.Y - (sprite.Animation.FrameHeight / 2) + 20);
                        current.ElementAt(3).Target = new Vector2(1, 1) * bulletSpeed;
                        Level.AddGfxEffect(new Vector2(current.ElementAt(0).Position.X + 10, current.ElementAt(0).Position.Y - 20), GfxEffectType.smokeexplosion);
                    }
                    PlayerState.PlaySound(SoundList.cannon);
                }
            }
        }

        public override void InitializeBullets(Level level)
        {
            // Replaces the inherited pool with maxBullets bullets drawn from the SmallCannon
            // texture. Each one is given a default animation and set to it. ShootInterval is then
            // seeded from TimeBetweenShots.
            bullets = new Bullet[maxBullets];
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new Bullet(level, level.Content.Load<Texture2D>("Sprites/SmallCannon"));
                bullets[i].Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 30, 30, 1, 0.1f);
                bullets[i].Sprite.CurrentAnimation = PlayerState.StrDefault;
            }
            ShootInterval = TimeBetweenShots;
        }
    }
}
