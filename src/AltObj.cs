/*
 * Builds level objects from an ObjType and a tile cell. Each branch loads a texture through the
 * level's content manager, registers animations from a sprite sheet, picks the starting animation
 * and places the object relative to the bottom-centre of the cell's bounds from Level.GetBounds.
 * AddBoss handles bear, cat and fly; AddObj handles the other listed types; each returns null for
 * a type it has no branch for. The tutorial branches share level.tutorialCount, so the order in
 * which tutorial objects are created decides which numbered image each one loads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ThatOrangeGuy
{
    /// <summary>
    /// All the work happens in the static factories, which need no instance of this class.
    /// </summary>
    class AltObj
    {
        public AltObj()
        {
        }




        /// <summary>
        /// Returns a Boss only for bear, cat and fly, and null for any other type, including those
        /// AddObj builds, so a caller must use the right factory or check for null.
        /// </summary>
        public static Boss AddBoss(Level level, int x, int y, ObjType type)
        {
            if(type == ObjType.bear)
            {
                Bear bear = new Bear(level, level.Content.Load<Texture2D>("Sprites/Bear/Bear"));
                bear.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 512, 431, 2, 1.5f);
                bear.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Position is the sprite's top-left corner, so moving the tile's bottom-centre back
                // by half the width and the whole height stands the bear on the tile floor.
                bear.Position = position - new Vector2(bear.Sprite.Width / 2, bear.Sprite.Height);
                // Target is set to the same point as Position, so both start equal; the cat branch
                // does the same.
                bear.Target = position - new Vector2(bear.Sprite.Width / 2, bear.Sprite.Height);
                bear.CommonGameObjectName = CommonGameObject.bear;

                return bear;
            }
            else if(type == ObjType.cat)
            {
                CatBoss cat = new CatBoss(level, level.Content.Load<Texture2D>("Sprites/Boss2/catspin"));
                // Both animations come from one sheet, at y offsets 0 and 126, and the last
                // argument of each call names the other animation.
                cat.Sprite.AddAnimation(PlayerState.StrLeft, 0, 0, 256, 125, 4, 0.1f, PlayerState.StrRight);
                cat.Sprite.AddAnimation(PlayerState.StrRight, 0, 126, 256, 125, 4, 0.1f, PlayerState.StrLeft);
                cat.Sprite.CurrentAnimation = PlayerState.StrLeft;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // For example, if the tile's bottom-centre is (400, 512) and the sprite reports
                // its 256x125 frame size, the top-left becomes (272, 387), so the bottom edge
                // meets the floor.
                cat.Position = position - new Vector2(cat.Sprite.Width / 2, cat.Sprite.Height);
                cat.Target = position - new Vector2(cat.Sprite.Width / 2, cat.Sprite.Height);
                cat.CommonGameObjectName = CommonGameObject.cat;
                return cat;
            }
            else if (type == ObjType.fly)
            {
                Flyer1 bandit = new Flyer1(level, level.Content.Load<Texture2D>("Sprites/Flyer1/Idle"));
                bandit.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 100, 45, 1, 0.1f);
                bandit.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Only the height is subtracted, and it is subtracted twice. The left edge sits on
                // the tile's centre line and the bottom edge is one sprite height above the floor.
                // IsMoving starts false, and no Target is set here.
                bandit.Position = position - new Vector2(0, bandit.Sprite.Height * 2);
                bandit.IsMoving = false;

                return bandit;
            }

            return null;
        }


        /// <summary>
        /// Returns a GameObject for each type listed below and null for anything else, including
        /// bear, cat and fly. The ContentManager caches assets by name, so objects that load the
        /// same name, such as Tiles/Spikes2, share one texture.
        /// </summary>
        public static GameObject AddObj(Level level, int x, int y, ObjType type)
        {
            if(type == ObjType.leftbelt)
            {
                LeftBelt leftbelt = new LeftBelt(level, level.Content.Load<Texture2D>("Sprites/LeftBelt"));
                leftbelt.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 128, 48, 9, 0.1f);
                leftbelt.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Only 32 pixels come off x and nothing comes off y. The belt's top edge therefore
                // lies on the tile's bottom line, with its left edge 32 pixels left of centre. The
                // right belt below is placed the same way.
                leftbelt.Position = position - new Vector2(32f, 0);
                leftbelt.IsMoving = false;

                return leftbelt;
            }else if(type == ObjType.rightbelt)
            {
                RightBelt rightbelt = new RightBelt(level, level.Content.Load<Texture2D>("Sprites/RightBelt"));
                rightbelt.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 128, 48, 9, 0.1f);
                rightbelt.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                rightbelt.Position = position - new Vector2(32f, 0);
                rightbelt.IsMoving = false;

                return rightbelt;
            }
            else if (type == ObjType.spring)
            {
                Spring spring = new Spring(level, level.Content.Load<Texture2D>("Sprites/Spring"));
                spring.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 64, 74, 1, 0.2f);
                spring.Sprite.AddAnimation(PlayerState.StrTouch, 0, 75, 64, 74, 1, 0.2f);

                spring.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Position is the top-left corner, so subtracting half the width and nearly the
                // full height stands the 74-pixel spring on the floor, its bottom 10 pixels
                // overlapping the floor tile.
                spring.Position = position - new Vector2(spring.Sprite.Width / 2, spring.Sprite.Height - 10);

                return spring;
            }
            else if (type == ObjType.exitflare)
            {
                ExitFlare exitflare = new ExitFlare(level, level.Content.Load<Texture2D>("Sprites/ExitFlare"));
                exitflare.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 83, 107, 8, 0.25f);
                
                exitflare.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // The top edge ends up half the height minus 10 above the floor line. For a
                // 107-pixel-high sprite, about 43 pixels stand above the floor and the rest lies
                // below it.
                exitflare.Position = position - new Vector2(exitflare.Sprite.Width / 2, exitflare.Sprite.Height / 2 - 10);

                return exitflare;
            }
            else if (type == ObjType.rocket)
            {
                Rocket rocket = new Rocket(level, level.Content.Load<Texture2D>("Sprites/IdleRocket"));
                rocket.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 150, 100, 1, 0.1f);
                rocket.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Here the vertical offset is half the height plus 20. A 100-pixel rocket's top is
                // 70 pixels above the floor line, and its lower 30 pixels fall below it.
                rocket.Position = position - new Vector2(rocket.Sprite.Width / 2, rocket.Sprite.Height / 2 + 20);

                return rocket;
            }
            else if (type == ObjType.sheep)
            {
                Sheep sheep = new Sheep(level, level.Content.Load<Texture2D>("Sprites/IdleSheep"));
                sheep.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 100, 100, 1, 0.1f);
                sheep.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // With half the height plus 40, a 100-pixel sheep's top is 90 pixels above the
                // floor line, and its bottom 10 pixels lie below it.
                sheep.Position = position - new Vector2(sheep.Sprite.Width / 2, sheep.Sprite.Height / 2 + 40);

                return sheep;
            }
            else if (type == ObjType.movingspike)
            {
                MovingSpike movspike = new MovingSpike(level, level.Content.Load<Texture2D>("Tiles/Spikes2"));
                movspike.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 64, 64, 1, 0.1f);
                movspike.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // The full width is subtracted, so the spike's right edge lines up with the tile
                // centre. The idle spike subtracts half the width and is centred instead. With a
                // bottom-centre of (320, 256) and a 64x64 sprite, this gives (256, 192), against
                // (288, 192) for the idle spike.
                movspike.Position = position - new Vector2(movspike.Sprite.Width, movspike.Sprite.Height);

                return movspike;
            }
            else if (type == ObjType.idlespike)
            {
                IdleSpike idlespike = new IdleSpike(level, level.Content.Load<Texture2D>("Tiles/Spikes2"));
                idlespike.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 64, 64, 1, 0.1f);
                idlespike.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                idlespike.Position = position - new Vector2(idlespike.Sprite.Width / 2, idlespike.Sprite.Height);

                return idlespike;
            }
            else if (type == ObjType.movingspikefast)
            {
                MovingSpikeFast movspike = new MovingSpikeFast(level, level.Content.Load<Texture2D>("Tiles/Spikes2"));
                movspike.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 64, 64, 1, 0.1f);
                movspike.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // The fast spike is offset by the full width too, matching the moving spike rather
                // than the idle one.
                movspike.Position = position - new Vector2(movspike.Sprite.Width, movspike.Sprite.Height);

                return movspike;
            }
            else if(type == ObjType.jumpmessage)
            {
                JumpMessage jumpmessage = new JumpMessage(level, level.Content.Load<Texture2D>("Sprites/JumpMsg"));
                jumpmessage.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 300, 232, 1, 0.1f);
                jumpmessage.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                jumpmessage.Position = position - new Vector2(jumpmessage.Sprite.Width / 2, jumpmessage.Sprite.Height);

                return jumpmessage;
            }
            else if (type == ObjType.checkpoint)
            {
                Checkpoint checkpoint = new Checkpoint(level, level.Content.Load<Texture2D>("Sprites/checkpoint"));
                checkpoint.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 64, 64, 8, 0.15f);
                // The touch animation comes from the row at y offset 65, but only the default
                // animation is made current here, as with the spring.
                checkpoint.Sprite.AddAnimation(PlayerState.StrTouch, 0, 65, 64, 64, 8, 0.15f);
                checkpoint.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                checkpoint.Position = position - new Vector2(checkpoint.Sprite.Width / 2, checkpoint.Sprite.Height);

                return checkpoint;
            }else if (type == ObjType.coin)
            {
                Coin coin = new Coin(level, level.Content.Load<Texture2D>("GfxEffects/skullspin"));
                coin.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 60, 60, 17, 0.15f);

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Subtracting half of each dimension centres the coin on the tile's bottom-centre
                // point, half above the floor line and half below it.
                coin.Position = position - new Vector2(coin.Sprite.Width / 2, coin.Sprite.Height / 2);

                return coin;
            }
            else if (type == ObjType.tutorial)
            {
                string filename = "Tutorial/tutorial";
                string imgname = String.Empty;
                // The shared counter is raised before use, so the first tutorial object loads
                // Tutorial/tutorial1, the second tutorial2, and so on. Nothing here resets the
                // counter.
                level.tutorialCount = level.tutorialCount + 1;
                imgname = filename + level.tutorialCount;
                TutorialObj tutorial = new TutorialObj(level, level.Content.Load<Texture2D>(imgname));
                tutorial.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 300, 232, 1, 0.1f);
                tutorial.Sprite.CurrentAnimation = PlayerState.StrDefault;


                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                tutorial.Position = position - new Vector2(tutorial.Sprite.Width / 2, tutorial.Sprite.Height);

                return tutorial;
            }else if(type == ObjType.lockeddor)
            {
                // Built as a TutorialObj like the tutorial signs, but with a fixed texture and
                // without touching tutorialCount.
                TutorialObj tutorial = new TutorialObj(level, level.Content.Load<Texture2D>("Sprites/lockeddoor"));
                tutorial.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 73, 107, 1, 0.1f);
                tutorial.Sprite.CurrentAnimation = PlayerState.StrDefault;


                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Same vertical rule as the exit flare: the top edge is half the height minus 10
                // above the floor line. For the 107-pixel frame, about 43 pixels stand above the
                // floor.
                tutorial.Position = position - new Vector2(tutorial.Sprite.Width / 2, tutorial.Sprite.Height/2 - 10);

                return tutorial;
            }
            else if (type == ObjType.tutorialend)
            {
                string filename = "Tutorial/tutorialend";
                string imgname = String.Empty;
                level.tutorialCount = level.tutorialCount + 1;
                // Because tutorial and tutorialend share the counter, a tutorialend created after
                // two tutorial objects loads Tutorial/tutorialend3, not tutorialend1.
                imgname = filename + level.tutorialCount;
                TutorialObj tut = new TutorialObj(level, level.Content.Load<Texture2D>(imgname));
                tut.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 300, 232, 1, 0.1f);
                tut.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                tut.Position = position - new Vector2(tut.Sprite.Width / 2, tut.Sprite.Height);
                return tut;
            }
            else if (type == ObjType.trialendboss)
            {
                TutorialObj tut = new TutorialObj(level, level.Content.Load<Texture2D>("Sprites/bosspoundground"));
                // The three animations sit at y offsets 0, 434 and 868 of one sheet. Each call's
                // last argument names the next, linking default to "2", "2" to "3", and "3" back
                // to default.
                tut.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 677, 434, 3, 0.1f, "2");
                tut.Sprite.AddAnimation("2", 0, 434, 677, 434, 3, 0.1f, "3");
                tut.Sprite.AddAnimation("3", 0, 868, 677, 434, 3, 0.1f, PlayerState.StrDefault);
                
                tut.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                // Subtracting the height minus 24 sinks the bottom 24 pixels of the sprite below
                // the floor line.
                tut.Position = position - new Vector2(tut.Sprite.Width / 2, tut.Sprite.Height - 24);
                return tut;
            }
            else if (type == ObjType.nofloorwarning)
            {
                // Loads tutorial10 by a fixed name and leaves tutorialCount alone, so it does not
                // shift the numbering of other tutorial objects.
                TutorialObj tut = new TutorialObj(level, level.Content.Load<Texture2D>("Tutorial/tutorial10"));
                tut.Sprite.AddAnimation(PlayerState.StrDefault, 0, 0, 300, 232, 1, 0.1f);
                tut.Sprite.CurrentAnimation = PlayerState.StrDefault;

                Vector2 position = level.GetBounds(x, y).GetBottomCenter();
                tut.Position = position - new Vector2(tut.Sprite.Width / 2, tut.Sprite.Height);
                return tut;
            }
            else
            {
                return null;
            }
        }
    }
}
