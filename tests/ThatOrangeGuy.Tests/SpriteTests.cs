using System;
using Microsoft.Xna.Framework;
using Xunit;

namespace ThatOrangeGuy.Tests
{
    /// <summary>
    /// The rules under sprites: frames cut from a sheet, animations handing over, moving toward a
    /// target.
    /// </summary>
    public class SpriteTests
    {
        static GameTime Step(double seconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(seconds));
        }

        [Fact]
        public void FramesAreCutLeftToRightAndAnEndedAnimationHandsOverToItsNext()
        {
            SpriteAnimation cat = new SpriteAnimation(null);
            cat.AddAnimation("left", 0, 0, 256, 125, 4, 0.1f, "right");
            cat.AddAnimation("right", 0, 126, 256, 125, 4, 0.1f, "left");
            cat.AddAnimation("idle", 10, 20, 30, 40, 2, 0.5f);

            Assert.Equal("left", cat.CurrentAnimation);
            Assert.Equal(new Rectangle(0, 0, 256, 125), cat.FrameRectangle);
            cat.Update(Step(0.25));
            Assert.Equal(new Rectangle(512, 0, 256, 125), cat.FrameRectangle);
            cat.Update(Step(0.2));
            Assert.Equal("right", cat.CurrentAnimation);
            Assert.Equal(new Rectangle(0, 126, 256, 125), cat.FrameRectangle);

            // Naming the playing animation keeps its frame; another one starts from its first,
            // and one without a next animation loops.
            cat.Update(Step(0.1));
            cat.CurrentAnimation = "right";
            Assert.Equal(new Rectangle(256, 126, 256, 125), cat.FrameRectangle);
            cat.CurrentAnimation = "idle";
            Assert.Equal(new Rectangle(10, 20, 30, 40), cat.FrameRectangle);
            Assert.Equal(30, cat.Width);
            cat.Update(Step(1.1));
            Assert.Equal("idle", cat.CurrentAnimation);
            Assert.Equal(new Rectangle(10, 20, 30, 40), cat.FrameRectangle);

            cat.IsAnimating = false;
            cat.Update(Step(0.5));
            Assert.Equal(new Rectangle(10, 20, 30, 40), cat.FrameRectangle);
        }

        [Fact]
        public void ASpriteStepsTowardItsTargetOnlyWhileMoving()
        {
            MobileSprite sprite = new MobileSprite(null);
            sprite.Sprite.AddAnimation("default", 0, 0, 20, 10, 1, 0.1f);
            sprite.Position = new Vector2(100, 50);
            sprite.Target = new Vector2(100, 80);
            sprite.Speed = 8;

            sprite.Update(Step(0.016));
            Assert.Equal(new Vector2(100, 50), sprite.Position);

            sprite.IsMoving = true;
            sprite.Update(Step(0.016));
            Assert.Equal(new Vector2(100, 58), sprite.Sprite.Position);
            Assert.Equal(new Rectangle(100, 58, 20, 10), sprite.BoundingBox);
            for (int i = 0; i < 5; i++)
            {
                sprite.Update(Step(0.016));
            }
            Assert.Equal(new Vector2(100, 80), sprite.Position);
        }
    }
}
