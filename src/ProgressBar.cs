/*
 * Holds the HUD health and energy textures and copies the player's current and maximum HP and
 * energy into public fields on each Update, where callers read them to draw the bars.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace ThatOrangeGuy
{
    class ProgressBar
    {
        public Texture2D healthFilled;
        public Texture2D healthEmpty;
        public Texture2D energyEmpty;
        public Texture2D energyFilled;
        public int maxHp;
        public int currHp;
        public float currEnergy;
        public float maxEnergy;
        Level level;

        public ProgressBar(Level lev)
        {
            level = lev;
            this.healthFilled = level.Content.Load<Texture2D>("Sprites\\healthfilled");
            this.healthEmpty = level.Content.Load<Texture2D>("Sprites\\healthempty");
            this.energyEmpty = level.Content.Load<Texture2D>("Sprites\\energyempty");
            this.energyFilled = level.Content.Load<Texture2D>("Sprites\\energyfilled");

        }

        public void Update(GameTime gameTime)
        {
            // When the level or its player is missing, the fields keep their last values, which
            // are zero before the first successful copy.
            if (level != null && level.Player != null)
            {
                maxHp = level.Player.MaxHP;
                currHp = level.Player.HP;
                currEnergy = level.Player.CurrentEnergy;
                maxEnergy = level.Player.MaxEnergy;
            }
        }
    }
}
