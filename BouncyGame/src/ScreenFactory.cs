/*
 * Builds a screen of the given type through its parameterless constructor, returning null when the
 * type is not a GameScreen.
 */
using System;
using System.Windows;
using Microsoft.Xna.Framework;

namespace Bouncy.Game
{
    public class ScreenFactory : IScreenFactory
    {
        public GameScreen CreateScreen(Type screenType)
        {
            return Activator.CreateInstance(screenType) as GameScreen;
        }
    }
}
