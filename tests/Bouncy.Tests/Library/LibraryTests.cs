/*
 * Unit tests for Animation frame stepping, Sprite sheet layout and animation choice, particle
 * colouring, and Utility's shuffle and legacy helpers. With each step equal to the 100 ms frame
 * time, every Update moves exactly one frame, so the expected sequences can be traced step by
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bouncy.Library;
using Bouncy.ParticleEngine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Bouncy.Tests
{
    public class AnimationTests
    {
        /// <summary>
        /// The default step of 100 ms matches the frame time used by every animation here.
        /// </summary>
        static List<int> Frames(Animation animation, int steps, int ms = 100)
        {
            var frames = new List<int>();
            for (int i = 0; i < steps; i++)
            {
                animation.Update(ms);
                frames.Add(animation.CurrentFrame);
            }
            return frames;
        }

        [Fact]
        public void EachTypeActsAtTheEndOfARun()
        {
            var loop = new Animation("loop", 0, 2, 100, AnimationType.Loop);
            loop.Play();
            // Loop over frames 0 to 2 starting at 0 gives 1, 2, then wraps to 0 and 1, and keeps
            // playing.
            Assert.Equal(new[] { 1, 2, 0, 1 }, Frames(loop, 4));
            Assert.True(loop.IsPlaying);

            var once = new Animation("once", 1, 2, 100, AnimationType.Once);
            once.Play();
            // Once over frames 1 to 2 gives 2, then returns to 1 and stops.
            Assert.Equal(new[] { 2, 1 }, Frames(once, 2));
            Assert.False(once.IsPlaying);

            // The ends swap and the reversed pass steps at once, then Reset restores the range.
            var viceVersa = new Animation("vv", 0, 2, 100, AnimationType.ViceVersa);
            viceVersa.Play();
            Assert.Equal(new[] { 1, 2, 2 }, Frames(viceVersa, 3));
            // A 0 ms update still steps the reversed pass, from 2 to 1.
            Assert.Equal(new[] { 1 }, Frames(viceVersa, 1, 0));
            viceVersa.Reset();
            viceVersa.Play();
            // After Reset the range runs forward again, so the first step gives 1.
            Assert.Equal(new[] { 1 }, Frames(viceVersa, 1));

            var flip = new Animation("flip", 0, 1, 100, AnimationType.OnceThenFlip);
            Assert.True(flip.IsLookingLeft);
            flip.Play();
            Frames(flip, 2);
            Assert.False(flip.IsPlaying);
            // OnceThenFlip starts looking left and faces the other way once its run stops.
            Assert.False(flip.IsLookingLeft);
        }

        [Fact]
        public void PauseHoldsTheFrameUntilResume()
        {
            var animation = new Animation("walk", 0, 5, 100, AnimationType.Loop);
            animation.Play();
            Frames(animation, 1);
            animation.pause();
            // While paused, two 100 ms updates both leave frame 1. Resume goes on to 2.
            Assert.Equal(new[] { 1, 1 }, Frames(animation, 2));
            animation.Resume();
            Assert.Equal(new[] { 2 }, Frames(animation, 1));
        }
    }

    public class SpriteTests
    {
        class SheetSprite : Sprite
        {
            public SheetSprite(Texture2D texture, int frames, int columns, int rows)
                : base(texture, new Vector2(200, 50), frames, columns, rows, 1f) { }

            public int Frame { get { return frame; } }
            public Point Offset(int cell) { return new Point(FrameOffsetX(cell), FrameOffsetY(cell)); }
        }

        static GameTime Step(int ms)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(ms));
        }

        [Fact]
        public void CellsAndBoundsComeFromTheSheetLayout()
        {
            // A 400x200 sheet with 4 columns and 2 rows gives 100x100 cells. Cell 5 is column 1,
            // row 1, at (100, 100); cell 3 is column 3, row 0, at (300, 0). The bounds are the
            // position less half a cell, (200 - 50, 50 - 50) = (150, 0).
            var sprite = new SheetSprite(Gfx.Texture(400, 200), 8, 4, 2);
            Assert.Equal(new Point(100, 100), sprite.Offset(5));
            Assert.Equal(new Point(300, 0), sprite.Offset(3));
            Assert.Equal(new Rectangle(150, 0, 100, 100), sprite.BoundingRectangle);
            Assert.Equal(new Vector2(100, 100), sprite.Size);
        }

        [Fact]
        public void AnimationIsChosenByNameAndAnUnknownNameStopsIt()
        {
            var sprite = new SheetSprite(Gfx.Texture(400, 100), 4, 4, 1);
            sprite.AddAnimation(new Animation("idle", 0, 0, 100, AnimationType.Loop));
            sprite.AddAnimation(new Animation("run", 2, 3, 100, AnimationType.Loop));

            sprite.SetCurrentAnimation("run");
            sprite.Update(Step(100));
            // Run covers frames 2 to 3, and its first update shows 2.
            Assert.Equal(2, sprite.Frame);
            sprite.Update(Step(100));
            Assert.Equal(3, sprite.Frame);

            sprite.SetCurrentAnimation("jump");
            sprite.Update(Step(100));
            // An unknown name stops the animation, so the frame stays at 3.
            Assert.Equal(3, sprite.Frame);
        }
    }

    public class ParticleTests
    {
        [Fact]
        public void ParticlesAreDrawnInTheColourOfTheirSettings() => Gfx.Run(() =>
        {
            var boom = new ParticleSystem(Gfx.Game, "Particles/BitExplosion");
            boom.Initialize();
            Vector4 colour = boom.ParticleSettings.Color;
            // Pure red makes any green or blue in the output a sign that the settings colour was
            // not used. The finally block puts the old colour back even when an assert fails.
            boom.ParticleSettings.Color = new Vector4(1, 0, 0, 1);
            var target = new RenderTarget2D(Gfx.Game.GraphicsDevice, 128, 128);
            try
            {
                boom.AddParticles(new Vector2(64, 64), Vector2.Zero);
                // A 0.05 s update starts the new particles before the draw.
                boom.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05)));
                Gfx.Game.GraphicsDevice.SetRenderTarget(target);
                Gfx.Game.GraphicsDevice.Clear(Color.Black);
                boom.Draw(new GameTime());
                Gfx.Game.GraphicsDevice.SetRenderTarget(null);
                var pixels = new Color[128 * 128];
                target.GetData(pixels);
                Assert.Contains(pixels, p => p.R > 0);
                // Some pixel is red, and since the clear colour is black, none has green or blue.
                Assert.All(pixels, p => Assert.Equal(0, p.G + p.B));
            }
            finally
            {
                boom.ParticleSettings.Color = colour;
                target.Dispose();
            }
        });
    }

    public class UtilityTests
    {
        [Fact]
        public void ShuffleReordersTheSameListKeepingEveryItem()
        {
            var items = Enumerable.Range(0, 20).ToList();
            var shuffled = items.Shuffle();
            // Shuffle reorders the list in place and returns that same list. Sorting gives back
            // all twenty items.
            Assert.Same(items, shuffled);
            Assert.Equal(Enumerable.Range(0, 20), items.OrderBy(i => i));
        }

        [Fact]
        public void OnlyASaveBeforeTheCutOffIsLegacy()
        {
            var cutOff = new DateTime(2014, 4, 29, 8, 5, 0);
            // Null is not legacy, the cut-off instant itself is not legacy, and one second before
            // it is.
            Assert.False(Utility.LegacyCheck(null));
            Assert.False(new GameData { LastDateActive = cutOff }.LegacyCheck());
            Assert.True(new GameData { LastDateActive = cutOff.AddSeconds(-1) }.LegacyCheck());
        }

        [Fact]
        public void UpgradeKeepsTheOldRecordsAndMarksThemLegacy()
        {
            var date = new DateTime(2014, 1, 2);
            var old = new LegacyGameData { Sound = false, Rated = true, HiScore = 42, LastDateActive = date, PlayCount = 7, RatePrompt = true };
            var data = old.UpgradeGameData();
            Assert.False(data.Sound);
            Assert.True(data.Rated && data.RatePrompt && data.IsLegacy);
            Assert.Equal(42, data.HiScore);
            // The old record sets no CamoHiScore, so the upgrade leaves it at 0. All the given
            // fields carry over and IsLegacy is set.
            Assert.Equal(0, data.CamoHiScore);
            Assert.Equal(7, data.PlayCount);
            Assert.Equal(date, data.LastDateActive);
        }
    }
}
