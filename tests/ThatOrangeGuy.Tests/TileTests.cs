/*
 * Checks animation drawing, rectangle intersection depth, Ground's tile naming over PlayerState's
 * map and the particle budget. Drawing tests run inside game.OnGame and render into a 40 × 40
 * target whose pixels are read back. The ground test writes PlayerState.tilemapblocks and
 * tilechars directly before scanning.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ThatOrangeGuyEffects;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// The rules under tiles: collision depth, the tile names of the ground scan and the
    /// flamethrower's particles.
    /// </summary>
    [Collection("Game")]
    public class TileTests
    {
        private readonly GameFixture game;

        public TileTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void ALoopingAnimationStartsAgainAHoldingOneStaysOnItsLastFrameBothStandOnTheirBottomCentre()
        {
            // The strip is 40 × 10 pixels: four 10-pixel frames of these colours from left to
            // right. Pixel i lies in column i % 40 and in frame (i % 40) / 10.
            Color[] frames = { Color.Red, Color.Lime, Color.Blue, Color.White };

            Color[] seen = game.OnGame(() =>
            {
                GraphicsDevice device = game.Game.GraphicsDevice;
                Texture2D strip = new Texture2D(device, 40, 10);
                Color[] pixels = new Color[400];
                for (int i = 0; i < pixels.Length; i++)
                    pixels[i] = frames[(i % 40) / 10];
                strip.SetData(pixels);

                Color[] result = new Color[3];
                int n = 0;
                foreach (bool looping in new[] { true, false })
                {
                    AnimationPlayer player = new AnimationPlayer();
                    player.PlayAnimation(new Animation(strip, 0.1f, looping));
                    // 0.45 s at 0.1 s per frame is frame 4. The looping animation wraps that to
                    // frame 0, which is red, and the holding one stays on frame 3, which is white.
                    Color[] target = Render(device, spriteBatch =>
                        player.Draw(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.45)), spriteBatch, new Vector2(20, 30), SpriteEffects.None));
                    // The 10 × 10 frame drawn with its bottom centre at (20, 30) covers x 15 to 24
                    // and y 20 to 29. Row 25 is inside the frame, while row 15, read only on the
                    // looping pass, lies above it and stays clear.
                    result[n++] = target[25 * 40 + 20];
                    if (looping)
                        result[2] = target[15 * 40 + 20];
                }
                strip.Dispose();
                return result;
            });

            Assert.Equal(Color.Red, seen[0]);
            Assert.Equal(Color.White, seen[1]);
            Assert.Equal(Color.Transparent, seen[2]);
        }

        private static Color[] Render(GraphicsDevice device, Action<SpriteBatch> draw)
        {
            // Clears to transparent and draws with opaque blending and point sampling, so frame
            // colours read back unmixed. The target is unbound before GetData reads it.
            using (RenderTarget2D target = new RenderTarget2D(device, 40, 40))
            using (SpriteBatch spriteBatch = new SpriteBatch(device))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Transparent);
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointClamp);
                draw(spriteBatch);
                spriteBatch.End();
                device.SetRenderTarget(null);
                Color[] pixels = new Color[40 * 40];
                target.GetData(pixels);
                return pixels;
            }
        }

        [Fact]
        public void IntersectionDepthPushesTheFirstRectangleOutAndIsZeroWhenApart()
        {
            Rectangle player = new Rectangle(0, 0, 40, 80);

            // The player spans x 0 to 40 and the tile starts at 30, a 10-pixel overlap, so the
            // depth of -10 pushes the player left.
            Vector2 fromLeft = player.GetIntersectionDepth(new Rectangle(30, 0, 64, 64));
            // y 70 to 150 against a tile starting at 140 overlaps by 10, so the player is pushed
            // up by 10.
            Vector2 fromBelow = new Rectangle(100, 70, 40, 80).GetIntersectionDepth(new Rectangle(100, 140, 64, 64));

            Assert.Equal(-10, fromLeft.X);
            Assert.Equal(-10, fromBelow.Y);
            // Rectangles that only touch at x 10 do not intersect, so the depth is zero.
            Assert.Equal(Vector2.Zero, new Rectangle(0, 0, 10, 10).GetIntersectionDepth(new Rectangle(10, 0, 10, 10)));
        }

        [Fact]
        public void GroundScanNamesEdgesLadderPartsAndDecorations()
        {
            // An 11 × 5 map: '#' marks blocks, and the 'H' column at x 1 is a ladder. The name
            // asserts below follow from this layout.
            PlayerState.tilemapblocks = new List<string>
            {
                "...........",
                ".H...##.#..",
                ".H...####..",
                ".H.........",
                "###########",
            };
            // tilechars is indexed [x, y] and set to '0' everywhere before the scan.
            PlayerState.tilechars = new char[11, 5];
            for (int x = 0; x < 11; x++)
                for (int y = 0; y < 5; y++)
                    PlayerState.tilechars[x, y] = '0';

            // The width and height passed must match the 11 × 5 grid above.
            Ground.scanTileBlocks(11, 5);

            Assert.Equal("Jungle/tile1", Ground.LookupTile("tile", 0, 4, 1));
            Assert.Equal("Jungle/tile6", Ground.LookupTile("tile", 0, 7, 1));
            Assert.Equal("Jungle/tile5", Ground.LookupTile("tile", 0, 9, 1));
            Assert.Equal("Jungle/tile3", Ground.GetTile(0, 5, 1));
            Assert.Equal("Jungle/tile8", Ground.GetTile(0, 5, 2));
            Assert.Equal("Desert/ladder1", Ground.LookupTile("ladder", 10, 1, 1));
            Assert.Equal("Desert/ladder2", Ground.LookupTile("ladder", 10, 1, 2));
            Assert.Equal("Desert/ladder3", Ground.LookupTile("ladder", 10, 1, 3));
            Assert.Null(Ground.LookupTile("tile", 0, 2, 3));
            // The seventh top surface, at x 3, has a decoration above it: 'B' for x % 10 of 3.
            Assert.Equal("Jungle/tileB", Ground.LookupTile("tile", 0, 3, 3));
        }

        [Fact]
        public void ParticlesAreCappedAtTheBudgetAndDieAfterTheirLife()
        {
            // A 0.001 s spawn interval over 1 s asks for about 1000 particles, more than the
            // budget of 400, so Count stops at 400.
            ParticleSystem crowded = NewSystem(0.001f, 400);
            ParticleSystem sparse = NewSystem(1f, 400);

            crowded.Update(1f);
            // With one spawn per second, the first 0.01 s births one particle. The further 0.6 s
            // takes it past its life, while the total of 0.61 s is still short of the next spawn.
            sparse.Update(0.01f);
            int bornOnce = sparse.Count;
            sparse.Update(0.6f);

            Assert.Equal(400, crowded.Count);
            Assert.Equal(1, bornOnce);
            Assert.Equal(0, sparse.Count);
        }

        /// <summary>
        /// Only the spawn interval, used as both minimum and maximum, and the budget vary. Every
        /// other emitter setting is fixed, and the system sits at (500, 500).
        /// </summary>
        private static ParticleSystem NewSystem(float secPerSpawn, int budget)
        {
            ParticleSystem system = new ParticleSystem(new Vector2(500, 500));
            system.AddEmitter(new Vector2(secPerSpawn, secPerSpawn), new Vector2(1, 0), new Vector2(0.07f, -0.15f),
                new Vector2(0.5f, 0.5f), new Vector2(10, 10), new Vector2(20, 20), Color.Yellow, Color.Orange,
                Color.Yellow, Color.Orange, new Vector2(300, 400), new Vector2(200, 220), budget, Vector2.Zero, null);
            return system;
        }
    }
}
