/*
 * Defines a stationary hazard that never walks and periodically shoots a vertical flame column
 * upward. It reuses the Enemy update and weapon cycle with IsMoving false and IsFlaming true, and
 * substitutes its own flame sheet, flame placement and a one-pixel hit box. Its Draw shows only
 * the sprite and the flame, with no health bar, burn tint or overlay.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace ThatOrangeGuy
{
    class FirePit : Enemy
    {
       /// <summary>
       /// The base constructor has already run InitializeFlame and InitializeBullets, so
       /// ShootInterval holds the base 1500 ms. The first burst comes after that, and later bursts
       /// wait 6000 ms.
       /// </summary>
       public FirePit(Level level, Vector2 position, string spriteSet) : base(level, position, spriteSet)
        {
            //initial fire pit stats
            HP = 99999;
            MaxHp = HP;
            Damage = 20;
            IsShooting = false;
            TimeBetweenShots = 6000;
            IsFlaming = true;

            MoveSpeed = 0;
            IsMoving = false;
        }

       /// <summary>
       /// A 1 by 1 point placed 15 units below the usual top-left corner.
       /// </summary>
       public override Rectangle BoundingRectangle
       {
           get
           {
               int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
               int top = (int)Math.Round(Position.Y - sprite.Origin.Y+15) + localBounds.Y;

               return new Rectangle(left, top, 1, 1);
           }
       }
       /// <summary>
       /// Both facings give the same spot: 10 units left of the position and the sprite height plus
       /// 80 units above it.
       /// </summary>
       public override void GetFlamePosition()
       {
           if (direction.Equals(FaceDirection.Left))
           {
               flame.Position = new Vector2(Position.X - 10,
                                            Position.Y - sprite.Animation.FrameHeight - 80);
           }
           else if (direction.Equals(FaceDirection.Right))
           {
               flame.Position = new Vector2(Position.X  - 10,
                                            Position.Y - sprite.Animation.FrameHeight - 80);
           }
       }

       /// <summary>
       /// Creates the flame whether or not IsFlaming is set, since that flag is still false while
       /// the base constructor calls this. The sheet holds twelve 20 by 108 frames.
       /// </summary>
       public override void InitializeFlame(Level level) 
       {
               flame = new Flame(level, level.Content.Load<Texture2D>("Sprites/verticalflame"));
               flame.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 20, 108, 12, 0.125f);
               flame.Sprite.CurrentAnimation = PlayerState.StrDefault;
       }


       /// <summary>
       /// There is no null check here; it relies on the flame made during construction. Each firing
       /// resets the flame to the default animation.
       /// </summary>
       public override void UpdateFlameAttack(GameTime gameTime)
       {
           if (flame.Alive)
           {
               if (!flame.WasFired)
               {
                   flame.WasFired = true;
                   flame.TimeToLive = 1500.0f;
                   flame.Sprite.CurrentAnimation = PlayerState.StrDefault;
               }
               GetFlamePosition();
               flame.Update(gameTime);
           }
       }

       /// <summary>
       /// Unlike the base Draw, this neither clears flame_effect nor draws the health bar.
       /// </summary>
       public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
       {
           if (!IsAlive)
           {
               sprite.PlayAnimation(dieAnimation); 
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
           // Draw flame sprite / animation.
           SpriteEffects effects = ((int)direction > 0) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
           sprite.Draw(gameTime, spriteBatch, Position, effects);
           DrawFlame(spriteBatch);
       }
    }
}
