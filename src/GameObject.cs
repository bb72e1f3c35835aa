/*
 * Gives level objects such as spikes, checkpoints, rockets and sheep their effect on the player.
 * Update checks for player contact only while Alive and always lets the base sprite update run.
 * HandlePlayerCollisions chooses the effect from CommonGameObjectName. Rocket and sheep clear
 * Alive on contact so they act once, the checkpoint uses its touched animation as its guard, and
 * spikes keep damaging on every update that overlaps.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ThatOrangeGuy
{
    class GameObject : MobileSprite
    {
        public bool Alive;
        public Level level;
        /// <summary>
        /// Selects which branch of HandlePlayerCollisions applies; any value not listed there gives
        /// the object no collision effect.
        /// </summary>
        public CommonGameObject CommonGameObjectName;
        
        public GameObject(Level lvl, Texture2D texture)
            : base(texture)
        {
            level = lvl;
            Alive = true;
            IsMoving = false;
        }

        public override void Update(GameTime gameTime) // update objects
        {
            if (Alive)
            {
                HandlePlayerCollisions(gameTime);
            }
            base.Update(gameTime);
        }

        public virtual void HandlePlayerCollisions(GameTime gameTime)
        {
            // The 20 damage is applied on every update while the boxes overlap, not once per
            // touch.
            if (CommonGameObjectName == CommonGameObject.spike)
            {
                if (level.Player.HitBox.Intersects(BoundingBox))
                {
                    level.GameObjectDamagePlayer(level.Player, 20);
                }
            }
            else if (CommonGameObjectName == CommonGameObject.checkpoint)
            {
                Rectangle playerbox = level.Player.HitBox;
                // Tests against a rectangle built from the sprite's position and size rather than
                // BoundingBox. The StrTouch check keeps an already touched checkpoint from firing
                // again.
                if (playerbox.Intersects(new Rectangle((int)Sprite.Position.X, (int)Sprite.Position.Y, Sprite.Width, Sprite.Height))
                                && Sprite.CurrentAnimation != PlayerState.StrTouch)
                {
                    level.AddGfxEffectCheckpoint(Position, GfxEffectType.checkpoint);
                    Sprite.CurrentAnimation = PlayerState.StrTouch;
                    // The player respawns at the sprite's bottom centre: a 32x64 sprite at (200,
                    // 300) gives (216, 364).
                    level.Player.spawnPoint =
                        new Vector2(Sprite.Position.X + (Sprite.Width / 2), Sprite.Position.Y + Sprite.Height);
                    PlayerState.PlaySound(SoundList.checkpoint);
                }
            }
            else if (CommonGameObjectName == CommonGameObject.rocket)
            {
                if (level.Player.HitBox.Intersects(BoundingBox))
                {
                    Alive = false; // kill it: play once
                    level.RocketLevel = true;
                    level.Player.sprite.PlayAnimation(level.Player.rocketAnimation);
                    level.CameraAdjustLock = true;
                    PlayerState.PlaySound(SoundList.rocket);
                }
            }
            else if (CommonGameObjectName == CommonGameObject.sheep)
            {
                if (level.Player.HitBox.Intersects(BoundingBox))
                {
                    Alive = false; // kill it: play once
                    level.JumpLevel = true;
                    level.Player.runDustTimer = 100f;
                    level.Player.IsRunningOnEnergy = false;
                    // Ground flags and run state are set before SwitchToJumpMode, so jump mode
                    // starts from a grounded player.
                    level.Player.isOnGround = true;
                    level.Player.wasOnGround = true;
                    level.Player.sprite.PlayAnimation(level.Player.sheepAnimation);
                    level.Player.SwitchToJumpMode();
                    level.CameraAdjustLock = true;
                    PlayerState.PlaySound(SoundList.sheep);
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
