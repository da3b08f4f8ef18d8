/*
 * Drives the game's Hero in a Farseer World with no level, stepping the physics by 1/30 s and
 * updating the hero after each step, then checks the hero's events and position. One test puts a
 * spike, shown or hidden, before a wall and checks dying and turning. The other round-trips a
 * hero's data through XmlSerializer into a hero in a second world and checks that both end at the
 * same place.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Bouncy.Engine;
using Bouncy.Engine.Data;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Bouncy.Tests.Engine
{
    public class EngineTests
    {
        Hero NewHero(ref World world, float x)
        {
            var hero = new Hero(Gfx.Texture(80, 40), Gfx.Texture(40, 40), new Vector2(x, 300f));
            // The hero is in Cat1 and collides with Cat2 to Cat4, which covers the spike (Cat2)
            // and the border (Cat4) used below.
            hero.CreateBody(ref world, Category.Cat1, Category.Cat2 | Category.Cat3 | Category.Cat4);
            return hero;
        }

        static void Run(World world, Hero hero, int updates)
        {
            for (int i = 0; i < updates; i++)
            {
                world.Step(1f / 30f);
                // Each update gets 6 ms of elapsed game time, while each physics step covers 1/30
                // s.
                hero.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(6)));
            }
        }

        [Theory, InlineData(true), InlineData(false)]
        public void ShownSpikeKillsOnceHiddenOneLetsTheHeroTurnAtTheWall(bool hidden)
        {
            // Gravity along positive X pushes the hero sideways rather than down.
            var world = new World(new Vector2(0.07f, 0f));
            new Border(ref world, Category.Cat4, Category.Cat1);
            var spike = new Spike(ref world, Gfx.Texture(30, 50), Category.Cat2, false);
            spike.Show(300f);
            if (hidden) spike.Hide();
            var hero = NewHero(ref world, 400f);
            int died = 0, turned = 0;
            hero.OnPlayerDied += (s, e) => died++;
            // Flipping gravity on each turn sends the hero back the other way, so a hero that
            // turned ends left of its start at X 400.
            hero.Bit.OnDirectionChanged += (s, e) => { turned++; world.Gravity = -world.Gravity; };

            Run(world, hero, 100);

            // Over 100 steps, a shown spike must kill the hero exactly once and no turn may
            // happen; a hidden spike must let the hero turn exactly once.
            Assert.Equal(hidden ? 0 : 1, died);
            Assert.Equal(!hidden, hero.IsDead);
            Assert.Equal(hidden ? 1 : 0, turned);
            Assert.Equal(hidden ? MoveDirection.Right : MoveDirection.Left, hero.Bit.Direction);
            Assert.Equal(hidden, hero.Position.X < 400f);
        }

        [Fact]
        public void DeserializeRestoresABouncingHeroAndItsSpeed()
        {
            // This world's gravity points toward negative X, and the copy below starts in a world
            // with opposite gravity at X 100 instead of 240.
            var world = new World(new Vector2(-0.09f, 0f));
            var hero = NewHero(ref world, 240f);
            int moved = 0;
            hero.OnPlayerMove += (s, e) => moved++;
            // A single press starts the hero moving, and OnPlayerMove must fire exactly once for
            // it.
            hero.HandleInput(new TouchCollection(new[] { new TouchLocation(1, TouchLocationState.Pressed, Vector2.Zero) }));
            Run(world, hero, 20);

            var xml = new XmlSerializer(typeof(PlayerBitData));
            var text = new StringWriter();
            xml.Serialize(text, hero.Serialize());
            var copyWorld = new World(new Vector2(0.07f, 0f));
            var copy = NewHero(ref copyWorld, 100f);
            copy.Deserialize((PlayerBitData)xml.Deserialize(new StringReader(text.ToString())));
            // Both heroes then run the same 30 steps, so equal positions are expected to come from
            // the position and speed that Deserialize restored.
            Run(world, hero, 30);
            Run(copyWorld, copy, 30);

            Assert.Equal(1, moved);
            Assert.True(hero.Position.Y < 300f && hero.Position.X < 240f);
            Assert.Equal(hero.Position, copy.Position);
        }
    }
}
