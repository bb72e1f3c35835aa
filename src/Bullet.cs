/*
 * Models a projectile shot by the player, drawn and moved by the GameObject base class. It starts
 * dead, and each Update kills it once its sprite strays 300 pixels past either edge of the
 * camera's view. KillBullet ends a bullet either with a random blood effect and sound or with an
 * explosion effect and sound. The isCannon field only changes which explosion effect is used and
 * where it is placed.
 */
using System;
using System.Linq;

namespace ThatOrangeGuy
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    //bullet class, which is shot from the player
    class Bullet : GameObject
    {
        #region variables
        /// <summary>
        /// Update sets this back to false when it kills an off-screen bullet.
        /// </summary>
        public bool WasFired;
        public Vector2 Delta;
        public Vector2 OrigPos;
        /// <summary>
        /// Picks cannonexplosion over fireballexplosion in ExplodeBulletOnTerrain and moves the
        /// effect 20 pixels right and down.
        /// </summary>
        public bool isCannon;
        #endregion

        /// <summary>
        /// A new bullet is dead and not moving, so it does nothing until other code sets Alive.
        /// </summary>
        public Bullet(Level lvl, Texture2D texture): base(lvl,texture)
        {
            level = lvl;
            Alive = false;
            this.IsMoving = false;

            WasFired = false;
            Delta = Vector2.Zero;
            OrigPos = Vector2.Zero;
            isCannon = false;
            
        }

        public override void Update(GameTime gameTime)
        {
            //kill bullet if it goes off-screen
            int left = (int)level.cameraPosition;
            // Example: a camera at 1000 with SCREENWIDTH 1920 gives left 1000 and right 2920. The
            // bullet is killed at X 700 or less, or at X 3220 or more.
            int right = (int)level.cameraPosition + level.SCREENWIDTH;
            if (this.Alive && (this.Sprite.Position.X <= left-300) || (this.Sprite.Position.X >= right+300))
            {
                WasFired = false;
                this.Alive = false;
            }

            // base.Update runs on every frame, including the frame on which the bullet was just
            // killed.
            base.Update(gameTime);
        }

        public void ExplodeBullet(Vector2 position)
        {
            // Next(0, 3) returns 0, 1 or 2, so the three branches cover every result and each
            // blood effect is equally likely.
            int rand = PlayerState.rand.Next(0, 3);
            if (rand == 0) level.AddGfxEffect(this.Sprite.Position, GfxEffectType.blood1);
            else if (rand == 1) level.AddGfxEffect(this.Sprite.Position, GfxEffectType.blood2);
            else if (rand == 2) level.AddGfxEffect(this.Sprite.Position, GfxEffectType.blood3);

            PlayerState.PlaySound(SoundList.blood);
        }

        public void ExplodeBulletOnTerrain(Vector2 position)
        {
            PlayerState.PlaySound(SoundList.bulletexplode);

            if (!isCannon)
            {
                level.AddGfxEffect(new Vector2(this.Sprite.Position.X, this.Sprite.Position.Y - this.Sprite.Height / 2), GfxEffectType.fireballexplosion);
            }
            else
            {
                int offset = 20; //this is to centralise bullet to effect
                level.AddGfxEffect(new Vector2(this.Sprite.Position.X + offset, this.Sprite.Position.Y - this.Sprite.Height / 2 + offset), GfxEffectType.cannonexplosion);
            }
        }
        
        /// <summary>
        /// The effect is queued before Alive is cleared, so it still uses the sprite's current
        /// position.
        /// </summary>
        public void KillBullet(Boolean isEnemy)
        {
            if (isEnemy) ExplodeBullet(Position);
            else ExplodeBulletOnTerrain(Position);

            this.Alive = false;
        }
    }
}
