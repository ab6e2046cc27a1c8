// Stand-in for the host game's API, not the game's code: letters and their targets.
using System.Collections.Generic;
using RimWorld.Planet;

namespace Verse
{
    public struct TaggedString
    {
        private readonly string text;

        public TaggedString(string text)
        {
            this.text = text;
        }

        public static implicit operator TaggedString(string text) => new TaggedString(text);

        public static implicit operator string(TaggedString tagged) => tagged.text;

        public override string ToString() => text;
    }

    public class LetterDef
    {
    }

    public class Letter
    {
        public TaggedString label;
        public TaggedString text;
        public LetterDef def;
        public GlobalTargetInfo target;
    }

    // Keeps each letter it receives, for the host's part to show.
    public class LetterStack
    {
        public List<Letter> letters = new List<Letter>();

        public void ReceiveLetter(TaggedString label, TaggedString text, LetterDef def, GlobalTargetInfo target)
        {
            letters.Add(new Letter { label = label, text = text, def = def, target = target });
        }
    }
}

namespace RimWorld
{
    public static class LetterDefOf
    {
        public static Verse.LetterDef PositiveEvent = new Verse.LetterDef();
        public static Verse.LetterDef NegativeEvent = new Verse.LetterDef();
    }
}

namespace RimWorld.Planet
{
    public struct GlobalTargetInfo
    {
        public Verse.IntVec3 Cell;
        public Verse.Map Map;

        public GlobalTargetInfo(Verse.IntVec3 cell, Verse.Map map)
        {
            Cell = cell;
            Map = map;
        }
    }
}
