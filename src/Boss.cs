using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// A level object with hit points that hurts the player on contact, shows a health bar when
    /// hit and can fire bullets on a timer. Intervals are counted down in milliseconds.
    /// </summary>
    class Boss : GameObject
    {
        public int HP;
        public int MaxHp;
        public int Damage;
        /// <summary>
        /// While positive, hits from the player do no damage.
        /// </summary>
        public float InvulnerabilityInterval;
        /// <summary>
        /// While positive, the boss is drawn in the hit colour.
        /// </summary>
        public float FlashInterval;
        public BossHealthbar bossHealthBar;

        /// <summary>
        /// Keeps the boss updating after it leaves the screen.
        /// </summary>
        public bool AdvanceBeyondLeftSide { get; set; }

        public bool IsChangingStates;
        public bool IsFollowingPath;
        public bool IsShooting;

        const int maxBullets = 10;
        const float bulletSpeed = 10;
        const float TimeBetweenShots = 1500;
        Bullet[] bullets = new Bullet[maxBullets];
        float ShootInterval = TimeBetweenShots;

        public Boss(Level lvl, Texture2D texture)
            : base(lvl, texture)
        {
            bossHealthBar = new BossHealthbar(lvl, this);
            // A pool of bullets like Enemy's; a shot takes the first free one.
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new Bullet(lvl, lvl.Content.Load<Texture2D>("Sprites/bulletwhite"));
                bullets[i].Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 15, 15, 1, 0.1f);
                bullets[i].Sprite.Tint = Color.Gold;
            }
        }

        /// <summary>
        /// Counts the intervals down, fires while IsShooting and moves the shots. Runs on after
        /// death too; a dead boss neither hurts nor fires.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (InvulnerabilityInterval > 0)
            {
                InvulnerabilityInterval -= elapsed;
            }
            if (FlashInterval > 0)
            {
                FlashInterval -= elapsed;
            }
            bossHealthBar.Update(gameTime);
            if (IsShooting && Alive)
            {
                ShootInterval -= elapsed;
                if (ShootInterval <= 0)
                {
                    ShootInterval = TimeBetweenShots;
                    FireWeapon();
                }
            }
            UpdateWeapon(gameTime);
            base.Update(gameTime);
        }

        /// <summary>
        /// Contact with the player's hit box costs the player Damage; Level applies the player's
        /// invulnerability.
        /// </summary>
        public override void HandlePlayerCollisions(GameTime gameTime)
        {
            if (BoundingBox.Intersects(level.Player.HitBox))
            {
                level.BossDamagePlayer(level.Player, this);
            }
        }

        public void Killed(Player killedBy)
        {
            Alive = false;
        }

        /// <summary>
        /// Fires one bullet from the middle of the sprite at the middle of the player's hit box,
        /// if IsShooting and a bullet is free.
        /// </summary>
        public virtual void FireWeapon()
        {
            if (!IsShooting)
            {
                return;
            }
            Vector2 centre = Position + new Vector2(Sprite.Width / 2, Sprite.Height / 2);
            Vector2 aim = Vector2.Normalize(level.Player.HitBox.Center.ToVector2() - centre);
            for (int i = 0; i < maxBullets; i++)
            {
                if (!bullets[i].Alive)
                {
                    bullets[i].Alive = true;
                    bullets[i].Position = centre;
                    bullets[i].Target = aim * bulletSpeed;
                    PlayerState.PlaySound(SoundList.bullet);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the live bullets by their per-frame velocity; walls and spikes stop them, and one
        /// that hits the player hurts him and is spent.
        /// </summary>
        public void UpdateWeapon(GameTime gameTime)
        {
            for (int i = 0; i < maxBullets; i++)
            {
                Bullet bullet = bullets[i];
                if (!bullet.Alive)
                {
                    continue;
                }
                bullet.WasFired = true;
                bullet.Position += bullet.Target;
                bullet.Update(gameTime);

                Rectangle bounds = bullet.BoundingBox;
                TileCollision collision = level.GetCollision((int)Math.Floor((float)bounds.Center.X / Tile.Width), (int)Math.Floor((float)bounds.Center.Y / Tile.Height));
                if (collision == TileCollision.Impassable || collision == TileCollision.InstantDeath)
                {
                    bullet.KillBullet(false);
                }
                else if (level.Player.IsAlive && bounds.Intersects(level.Player.HitBox))
                {
                    bullet.KillBullet(true);
                    level.BossDamagePlayer(level.Player, this);
                }
            }
        }

        public void DrawWeapon(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < maxBullets; i++)
            {
                if (bullets[i].Alive)
                {
                    bullets[i].Draw(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Draws the boss (red while flashing from a hit), its health bar and its shots.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            Sprite.Tint = FlashInterval > 0 ? Color.Red : Color.White;
            base.Draw(spriteBatch);
            bossHealthBar.Draw(spriteBatch);
            DrawWeapon(spriteBatch);
        }

        public override void Dispose()
        {
            bossHealthBar.Dispose();
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i].Dispose();
            }
            base.Dispose();
        }
    }
}
