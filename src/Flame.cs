/*
 * Implements a flamethrower particle that stays alive only while it is fired, on screen and has
 * time left. Each Update first kills it once it leaves the camera's horizontal span, with no extra
 * margin. It then counts TimeToLive down by the elapsed milliseconds. Once that time is spent, the
 * particle is marked dead and parked at (-1, -1) before the base GameObject update runs.
 */
namespace ThatOrangeGuy
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    //the flamethrower class that draws particles
    class Flame : GameObject
    {
        #region variables
        //flame vars
        public float TimeToLive;
        /// <summary>
        /// Set back to false on every path that kills the flame.
        /// </summary>
        public bool WasFired;
        public Vector2 Delta;
        public Vector2 OrigPos;
        #endregion

        public Flame(Level lvl, Texture2D texture): base(lvl,texture)
        {
            level = lvl;
            Alive = false;
            this.IsMoving = false;

            TimeToLive = 0;
            WasFired = false;

            Delta = Vector2.Zero;
            OrigPos = Vector2.Zero;
            
        }

        public override void Update(GameTime gameTime)
        {
            int left = (int)level.cameraPosition;
            int right = (int)level.cameraPosition + level.SCREENWIDTH; 
            // The bounds are the exact screen edges. Bullet uses a 300-pixel margin instead.
            if (this.Alive && (this.Sprite.Position.X <= left)|| (this.Sprite.Position.X >= right))
            {
                WasFired = false;
                this.Alive = false;
                TimeToLive = 0;
            }

            // The countdown only runs for a flame that is both fired and alive.
            if (WasFired && this.Alive)
            {
                if (TimeToLive > 0)
                {
                    // Example: TimeToLive 10 with a 16 ms frame drops to -6. The flame is killed
                    // on the next frame, not on this one.
                    TimeToLive -= (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                }
                else if (TimeToLive <= 0)
                {
                    WasFired = false;
                    this.Alive = false;
                    TimeToLive = 0;
                    // (-1, -1) parks the dead flame away from the play area.
                    Position = new Vector2(-1, -1);
                }
            }

            base.Update(gameTime);
        }

        
    }
}
