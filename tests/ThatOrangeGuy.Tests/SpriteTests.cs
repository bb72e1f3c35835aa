/*
 * Holds two test classes. SpriteTests drives a SpriteAnimation with no texture by hand-made
 * elapsed times and checks the frame rectangles it reports. LevelObjectTests loads real level
 * files through the shared fixture on the game thread and steps bosses, falling spikes, the
 * flamethrower and moving platforms with fixed 16 ms updates. Each level test disposes its level
 * at the end.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// The rules under sprites: frames cut from a sheet, animations handing over.
    /// </summary>
    public class SpriteTests
    {
        /// <summary>
        /// Only the elapsed time is set, and total game time stays zero.
        /// </summary>
        static GameTime Step(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void FramesAreCutLeftToRightAndAnEndedAnimationHandsOverToItsNext()
        {
            SpriteAnimation cat = new SpriteAnimation(null);
            // The arguments are the first frame's x and y, frame width and height, frame count,
            // seconds per frame and the name of the next animation. Frames sit side by side to the
            // right of the first.
            cat.AddAnimation("left", 0, 0, 256, 125, 4, 0.1f, "right");
            cat.AddAnimation("right", 0, 126, 256, 125, 4, 0.1f, "left");
            cat.AddAnimation("idle", 10, 20, 30, 40, 2, 0.5f);

            // The first animation added becomes the current one.
            Assert.Equal("left", cat.CurrentAnimation);
            Assert.Equal(new Rectangle(0, 0, 256, 125), cat.FrameRectangle);
            // 0.25 s at 0.1 s per frame reaches frame 2, so x = 0 + 2 × 256 = 512.
            cat.Update(Step(0.25));
            Assert.Equal(new Rectangle(512, 0, 256, 125), cat.FrameRectangle);
            // After 0.45 s in total, the fourth frame has ended at 0.4 s, so "left" hands over to
            // "right", which starts at its first frame at y 126.
            cat.Update(Step(0.2));
            Assert.Equal("right", cat.CurrentAnimation);
            Assert.Equal(new Rectangle(0, 126, 256, 125), cat.FrameRectangle);

            // Naming the playing animation keeps its frame; another one starts from its first,
            // and one without a next animation loops.
            cat.Update(Step(0.1));
            // Another 0.1 s has moved "right" to frame 1 at x 256, and naming "right" again leaves
            // it there.
            cat.CurrentAnimation = "right";
            Assert.Equal(new Rectangle(256, 126, 256, 125), cat.FrameRectangle);
            cat.CurrentAnimation = "idle";
            Assert.Equal(new Rectangle(10, 20, 30, 40), cat.FrameRectangle);
            // 1.1 s on two 0.5 s frames runs past the end of the cycle. Since idle has no next
            // animation, it stays current and shows its first frame again.
            cat.Update(Step(1.1));
            Assert.Equal("idle", cat.CurrentAnimation);
            Assert.Equal(new Rectangle(10, 20, 30, 40), cat.FrameRectangle);

            // With IsAnimating off, a full 0.5 s frame passes without changing the frame.
            cat.IsAnimating = false;
            cat.Update(Step(0.5));
            Assert.Equal(new Rectangle(10, 20, 30, 40), cat.FrameRectangle);
        }
    }

    /// <summary>
    /// Bosses, falling spikes and moving platforms in real levels, driven one update at a time.
    /// </summary>
    [Collection("Game")]
    public class LevelObjectTests
    {
        private readonly GameFixture game;

        public LevelObjectTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Here the step is given in milliseconds, not in seconds as in SpriteTests.
        /// </summary>
        static GameTime Step(double milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>
        /// The level index picks both the file "Levels/{index}.txt" and the index passed to Level.
        /// </summary>
        private Level Load(int index)
        {
            return new Level(game.Game.Services, string.Format("Levels/{0}.txt", index), index, PlayerIndex.One, game.Game);
        }

        /// <summary>
        /// Reads Sprite.Tint after a full Begin/Draw/End pass, so the test sees the tint the boss
        /// chose while drawing.
        /// </summary>
        private static Color Drawn(Boss boss)
        {
            SpriteBatch batch = PlayerState.spriteBatch;
            batch.Begin();
            boss.Draw(batch);
            batch.End();
            return boss.Sprite.Tint;
        }

        [Fact]
        public void APlayerBulletHurtsFlashesAndShowsTheBarOfABossAndKillsItAtZero()
        {
            game.OnGame(() =>
            {
                Level level = Load(19);
                Player player = level.Player;
                // Single throws unless level 19 holds exactly one Bear.
                Bear bear = level.Bosses.OfType<Bear>().Single();
                int hp = bear.HP;
                // Revives bullet 0, sets it 100 by 50 pixels from the bear's position, which
                // overlaps the body, and runs the player's bullet collision pass directly.
                Action shoot = () =>
                {
                    player.bullets[0].Alive = true;
                    player.bullets[0].Position = bear.Position + new Vector2(100, 50);
                    player.HandleBulletCollisions();
                };

                shoot();
                // The second shot falls inside the bear's invulnerability, so it loses only one
                // bulletDamage.
                shoot();
                Assert.Equal(hp - player.bulletDamage, bear.HP);
                Assert.Equal(Color.Red, Drawn(bear));
                // One 16 ms update after a hit starts the health bar's interval and syncs its Hp
                // with the bear.
                bear.Update(Step(16));
                Assert.True(bear.bossHealthBar.Interval > 0);
                Assert.Equal(bear.HP, bear.bossHealthBar.Hp);

                // After 100 ms more the hurt tint has worn off back to white.
                bear.Update(Step(100));
                Assert.Equal(Color.White, Drawn(bear));
                // Leaving exactly one bullet's worth of HP makes the next shot bring it to zero.
                bear.HP = player.bulletDamage;
                shoot();
                Assert.False(bear.Alive);
                // A flame on the dead bear hurts it no more.
                int dead = bear.HP;
                // Zeroing the bear's invulnerability rules it out, so only its death can be why
                // the flame does no harm.
                bear.InvulnerabilityInterval = 0;
                player.meleeAttack.Alive = true;
                player.meleeAttack.BoundingBox = bear.BoundingBox;
                player.HandleMeleeCollisions();
                Assert.Equal(dead, bear.HP);
                // DrawBosses is what drops the dead bear from level.Bosses, as the following
                // assert shows.
                PlayerState.spriteBatch.Begin();
                level.DrawBosses(PlayerState.spriteBatch);
                PlayerState.spriteBatch.End();
                Assert.DoesNotContain(bear, level.Bosses);
                level.Dispose();
            });
        }

        [Fact]
        public void ABearShootsAtThePlayerAndItsShotHurtsHim()
        {
            game.OnGame(() =>
            {
                Level level = Load(19);
                Player player = level.Player;
                Bear bear = level.Bosses.OfType<Bear>().Single();
                // On the floor right of the bear, clear of its body.
                player.Position = new Vector2(bear.BoundingBox.Right + 150, 12 * Tile.Height);
                int hp = player.HP;

                // Up to 200 updates of 16 ms, about 3.2 s, stop at the first HP change, so exactly
                // one shot is counted.
                for (int i = 0; i < 200 && player.HP == hp; i++)
                    level.UpdateBosses(Step(16));

                Assert.Equal(hp - bear.Damage, player.HP);
                level.Dispose();
            });
        }

        [Fact]
        public void TouchingABossCostsItsDamageOncePerInvulnerability()
        {
            game.OnGame(() =>
            {
                Level level = Load(29);
                Player player = level.Player;
                CatBoss cat = level.Bosses.OfType<CatBoss>().Single();
                int hp = player.HP;

                // The first update, with the player still at his start away from the cat, costs
                // him nothing.
                cat.Update(Step(16));
                Assert.Equal(hp, player.HP);
                // Putting the player at the cat's bottom centre makes them overlap.
                player.Position = new Vector2(cat.BoundingBox.Center.X, cat.BoundingBox.Bottom);
                cat.Update(Step(16));
                // Two updates in contact cost one Damage, because the first hit makes the player
                // invulnerable.
                cat.Update(Step(16));
                Assert.Equal(hp - cat.Damage, player.HP);
                // Clearing the player's invulnerability lets the very next update hit him again.
                player.InvulnerabilityInterval = 0;
                cat.Update(Step(16));
                Assert.Equal(hp - 2 * cat.Damage, player.HP);
                level.Dispose();
            });
        }

        [Fact]
        public void ASpikeFallsOnlyOnceThePlayerIsUnderItAndHurtsOnContact()
        {
            game.OnGame(() =>
            {
                Level level = Load(0);
                Player player = level.Player;
                // Single requires level 0 to hold exactly one falling object.
                FallingObject spike = level.fallingObjects.Single();
                Vector2 start = spike.Position;
                int hp = player.HP;

                // 30 updates, about 0.48 s, with the player elsewhere leave the spike where it
                // started.
                for (int i = 0; i < 30; i++)
                    level.UpdateFallingObjects(Step(16));
                Assert.Equal(start, spike.Position);

                // Under the spike, standing on the blocks eight tiles below it.
                player.Position = new Vector2(start.X, 11 * Tile.Height);
                // Up to 60 updates stop at the first HP loss, so only one hit is counted.
                for (int i = 0; i < 60 && player.HP == hp; i++)
                    level.UpdateFallingObjects(Step(16));
                Assert.True(spike.Position.Y > start.Y);
                Assert.Equal(hp - spike.Damage, player.HP);

                // Two shots in one frame take it away once.
                player.bullets[0].Alive = player.bullets[1].Alive = true;
                // Both bullets overlap the spike in the same UpdateFallingObjects call, and the
                // spike is removed once, leaving the list empty.
                player.bullets[0].Position = player.bullets[1].Position = spike.Position;
                level.UpdateFallingObjects(Step(16));
                Assert.Empty(level.fallingObjects);
                level.Dispose();
            });
        }

        [Fact]
        public void AFizzlingFlameHitsWhereItBurnsWithTheCameraScrolled()
        {
            game.OnGame(() =>
            {
                Level level = Load(0);
                FlameThrower flame = level.Player.meleeAttack;
                // The player has his animation once he has been drawn.
                level.Draw(Step(16), PlayerState.spriteBatch);
                // With the camera scrolled 300 pixels, the box of the burning flame is recorded,
                // and the flame must keep that box after stopFlamethrower.
                level.cameraPosition = 300;
                flame.startFlamethrower();
                flame.Update(Step(16));
                Rectangle burning = flame.BoundingBox;

                flame.stopFlamethrower();
                flame.Update(Step(16));
                Assert.Equal(burning, flame.BoundingBox);
                level.Dispose();
            });
        }

        [Fact]
        public void ThePlayerRidesAMovingPlatform()
        {
            game.OnGame(() =>
            {
                Level level = Load(0);
                Player player = level.Player;
                MovableTile platform = level.movableTiles.Single();
                // The player moves only once he has been drawn; he drops onto the platform.
                level.Draw(Step(16), PlayerState.spriteBatch);
                // Placed 10 pixels above the platform's top so he drops onto it during the next 10
                // updates.
                player.Position = new Vector2(platform.Position.X, platform.BoundingRectangle.Top - 10);
                for (int i = 0; i < 10; i++)
                    level.Update(Step(16));
                // Both start positions are taken after he has landed.
                float playerStart = player.Position.X;
                int platformStart = (int)platform.Position.X;

                for (int i = 0; i < 40; i++)
                    level.Update(Step(16));

                // The platform's travel is measured in whole pixels. The player's X must change by
                // exactly that amount, and his bottom must sit on the platform's top.
                int moved = (int)platform.Position.X - platformStart;
                Assert.True(moved > 50);
                Assert.Equal(playerStart + moved, player.Position.X);
                Assert.Equal(platform.BoundingRectangle.Top, player.BoundingRectangle.Bottom);
                level.Dispose();
            });
        }
    }
}
