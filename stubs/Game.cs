// Stand-in for the host game's API, not the game's code: the game, its clock and random numbers.
// One time zone serves every tile: the hour depends on the ticks alone.
using System;
using System.Collections.Generic;

namespace Verse
{
    public class Game
    {
    }

    public abstract class GameComponent
    {
        public virtual void GameComponentTick()
        {
        }

        public virtual void ExposeData()
        {
        }
    }

    public class TickManager
    {
        /// <summary>
        /// This is a writable field so the example can pass it by ref; in RimWorld it is a
        /// read-only property.
        /// </summary>
        public int TicksGame;
    }

    public static class Find
    {
        public static TickManager TickManager = new TickManager();
        public static LetterStack LetterStack = new LetterStack();
        public static Map CurrentMap;
        public static Map AnyPlayerHomeMap;
    }

    public static class Rand
    {
        private static readonly Random random = new Random();

        public static float Value => (float)random.NextDouble();

        public static int RangeInclusive(int min, int max) => random.Next(min, max + 1);

        public static T RandomElement<T>(this IList<T> list) => list[RangeInclusive(0, list.Count - 1)];
    }

    public static class GenText
    {
        public static string CapitalizeFirst(this string text) => char.ToUpper(text[0]) + text.Substring(1);
    }
}

namespace RimWorld
{
    public static class GenDate
    {
        public const int TicksPerDay = 60000;
        public const int TicksPerHour = 2500;

        public static int DaysPassedAt(int ticks) => ticks / TicksPerDay;
    }

    public static class GenLocalDate
    {
        public static int HourOfDay(int tile) => Verse.Find.TickManager.TicksGame % GenDate.TicksPerDay / GenDate.TicksPerHour;
    }
}
