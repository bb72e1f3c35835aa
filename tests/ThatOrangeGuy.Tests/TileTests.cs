using System.Collections.Generic;
using Microsoft.Xna.Framework;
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
        [Fact]
        public void IntersectionDepthPushesTheFirstRectangleOutAndIsZeroWhenApart()
        {
            Rectangle player = new Rectangle(0, 0, 40, 80);

            Vector2 fromLeft = player.GetIntersectionDepth(new Rectangle(30, 0, 64, 64));
            Vector2 fromBelow = new Rectangle(100, 70, 40, 80).GetIntersectionDepth(new Rectangle(100, 140, 64, 64));

            Assert.Equal(-10, fromLeft.X);
            Assert.Equal(-10, fromBelow.Y);
            Assert.Equal(Vector2.Zero, new Rectangle(0, 0, 10, 10).GetIntersectionDepth(new Rectangle(10, 0, 10, 10)));
        }

        [Fact]
        public void GroundScanNamesEdgesAndLadderParts()
        {
            PlayerState.tilemapblocks = new List<string>
            {
                "...........",
                ".H...##.#..",
                ".H...####..",
                ".H.........",
                "###########",
            };
            PlayerState.tilechars = new char[11, 5];
            for (int x = 0; x < 11; x++)
                for (int y = 0; y < 5; y++)
                    PlayerState.tilechars[x, y] = '0';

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
        }

        [Fact]
        public void ParticlesAreCappedAtTheBudgetAndDieAfterTheirLife()
        {
            ParticleSystem crowded = NewSystem(0.001f, 400);
            ParticleSystem sparse = NewSystem(1f, 400);

            crowded.Update(1f);
            sparse.Update(0.01f);
            int bornOnce = sparse.Count;
            sparse.Update(0.6f);

            Assert.Equal(400, crowded.Count);
            Assert.Equal(1, bornOnce);
            Assert.Equal(0, sparse.Count);
        }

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
