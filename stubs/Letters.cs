// Stand-in for the host game's API, not the game's code: letters and their targets.
using System.Collections.Generic;
using RimWorld.Planet;
using Verse;

namespace Verse
{
    public struct TaggedString
    {
        public string text;

        public static implicit operator TaggedString(string text) => new TaggedString { text = text };

        public static implicit operator string(TaggedString tagged) => tagged.text;
    }

    public class LetterDef
    {
    }

    public class Letter
    {
        public string label;
        public string text;
        public LetterDef def;
        public GlobalTargetInfo target;
    }

    public class LetterStack
    {
        public List<Letter> letters = new List<Letter>();

        public void ReceiveLetter(TaggedString label, TaggedString text, LetterDef def, GlobalTargetInfo target)
        {
            // This stub only records the letter; the game also shows it on screen.
            letters.Add(new Letter { label = label, text = text, def = def, target = target });
        }
    }
}

namespace RimWorld
{
    public static class LetterDefOf
    {
        public static LetterDef PositiveEvent = new LetterDef();
        public static LetterDef NegativeEvent = new LetterDef();
    }
}

namespace RimWorld.Planet
{
    public struct GlobalTargetInfo
    {
        public IntVec3 Cell;
        public Map Map;

        public GlobalTargetInfo(IntVec3 cell, Map map)
        {
            Cell = cell;
            Map = map;
        }
    }
}
