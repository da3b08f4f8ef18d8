using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Bouncy.Engine;

namespace Bouncy.Library
{
    public static class Utility
    {
        public static float ViewportWidth;
        public static float ViewportHeight;

        /// <summary>
        /// One generator serves both RandomNext and Shuffle. A new Random made for each call could
        /// repeat the same sequence when calls fall within the same clock tick.
        /// </summary>
        static readonly Random random = new Random();
        public static int RandomNext(
            int min,
            int max)
        {
            // The max is exclusive, so RandomNext(0, 3) returns 0, 1 or 2. Equal bounds return
            // min, and a min above max throws.
            return random.Next(
                min, max);
        }

        //http://stackoverflow.com/questions/273313/randomize-a-listt/1262619#1262619
        public static IList<T> Shuffle<T>(
            this IList<T> input)
        {
            // ret is the same list object, so the shuffle reorders the caller's list in place. The
            // return value only allows chaining.
            var ret = input;

            for (int i = ret.Count - 1;
                i > 0;
                --i)
            {
                // k ranges over 0..i inclusive, so an element may stay where it is, and every
                // ordering is equally likely. With three items, 3 choices then 2 choices give 6
                // equal outcomes.
                int k = random.Next(
                    0, i + 1);

                T temp = ret[i];
                ret[i] = ret[k];
                ret[k] = temp;
            }

            return ret;
        }

        /// <summary>
        /// Copies this sequence into a list and randomizes the copy.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="input"></param>
        /// <returns></returns>
        public static IList<T> ShuffleCopy<T>(
            this IEnumerable<T> input)
        {
            return new List<T>(
                input).Shuffle();
        }

        /// <summary>
        /// Simple print method.
        /// </summary>
        /// <typeparam name="T">input type</typeparam>
        /// <param name="list">list to print</param>
        public static void Print<T>(this IList<T> list)
        {
            foreach (var item in list)
            {
            }
        }

        /// <summary>
        /// Hides a derived class
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">the list to hide</param>
        public static void Hide<T>(this IList<T> list) where T : IVisible
        {
            foreach (var item in list)
            {
                item.Hide();
            }
        }

        /// <summary>
        /// Shows a derived class
        /// </summary>
        /// <typeparam name="T">the derived class</typeparam>
        /// <param name="list">the list to show</param>
        /// <param name="yPoints">the list of y points</param>
        public static void Show<T>(this IList<T> list, List<float> yPoints) where T : IVisible
        {
            var i = 0;
            foreach (var item in list)
            {
                // yPoints needs at least as many entries as the list, and item i takes yPoints[i].
                item.Show(yPoints[i]);

                i++;
            }
        }

        public static void Deactivate<T>(this IList<T> list) where T : IDeactivatable
        {
            foreach (var item in list)
            {
                item.Deactivate();
            }
        }

        public static GameData UpgradeGameData(this LegacyGameData oldGameData)
        {            
            return new GameData()
            {
                Sound = oldGameData.Sound
                , Rated = oldGameData.Rated
                , HiScore = oldGameData.HiScore
                , LastDateActive = oldGameData.LastDateActive
                , PlayCount = oldGameData.PlayCount
                , RatePrompt = oldGameData.RatePrompt
                , IsLegacy = true
            };
        }

        /// <summary>
        /// This method is for checking if the gameData is from APR 29, 2014 and before the new GameData was used.
        /// </summary>
        /// <param name="gameData"></param>
        /// <returns></returns>
        public static bool LegacyCheck(this GameData gameData)
        {
            // A null save is reported as not legacy.
            if (gameData == null) return false;

            var legacyCutoff = new DateTime(2014, 4, 29, 8, 05, 0);
            // Only a save last active strictly before the cutoff counts as legacy. One stamped
            // exactly at the cutoff does not.
            return gameData.LastDateActive < legacyCutoff;
        }
    }
}
