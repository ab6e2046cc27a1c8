// Stand-in for the host game's API, not the game's code: defs, materials, things, maps and placing.
using System.Collections.Generic;
using Verse;

namespace Verse
{
    public enum ThingCategory
    {
        Item,
        Building
    }

    public enum DrawerType
    {
        None,
        RealtimeOnly
    }

    public enum ThingPlaceMode
    {
        Near
    }

    public class ThingDef
    {
        public string label;
        public ThingCategory category = ThingCategory.Item;
        public DrawerType drawerType = DrawerType.RealtimeOnly;
        public int stackLimit = 1;
        public float BaseMarketValue { get; set; }
        public bool IsCorpse { get; set; }
        public int costStuffCount;
        // Materials it can be made from.
        public List<ThingDef> stuffs = new List<ThingDef>();
    }

    public static class DefDatabase<T>
    {
        public static List<T> AllDefsListForReading = new List<T>();
    }

    public class Thing
    {
        public ThingDef def;
        public ThingDef Stuff;
        public int stackCount = 1;
        public IntVec3 Position;
    }

    public static class ThingMaker
    {
        public static Thing MakeThing(ThingDef def, ThingDef stuff) => new Thing { def = def, Stuff = stuff };
    }

    public struct IntVec3
    {
        public int x;
        public int y;
        public int z;

        public IntVec3(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
    }

    public class Map
    {
        public int Tile;
        public IntVec3 Size;
        public List<Thing> things = new List<Thing>();

        public IntVec3 Center => new IntVec3(Size.x / 2, 0, Size.z / 2);
    }

    public static class GenPlace
    {
        // Takes the free cell nearest to the given one.
        public static bool TryPlaceThing(Thing thing, IntVec3 cell, Map map, ThingPlaceMode mode)
        {
            // Unlike the game, this ignores the mode and never merges into a stack already lying
            // there: each cell holds one thing, and a full map gives false.
            int best = int.MaxValue;
            for (int x = 0; x < map.Size.x; x++)
            {
                for (int z = 0; z < map.Size.z; z++)
                {
                    IntVec3 free = new IntVec3(x, 0, z);
                    int distance = (x - cell.x) * (x - cell.x) + (z - cell.z) * (z - cell.z);
                    if (distance < best && !map.things.Exists(t => t.Position.Equals(free)))
                    {
                        best = distance;
                        thing.Position = free;
                    }
                }
            }
            if (best == int.MaxValue)
            {
                return false;
            }
            map.things.Add(thing);
            return true;
        }
    }
}

namespace RimWorld
{
    public class StatDef
    {
    }

    public static class StatDefOf
    {
        public static StatDef MarketValue = new StatDef();
    }

    public static class StatExtension
    {
        // Market value, with that of the material.
        public static float GetStatValueAbstract(this ThingDef def, StatDef stat, ThingDef stuff) => def.BaseMarketValue + (stuff == null ? 0f : def.costStuffCount * stuff.BaseMarketValue);
    }

    public static class GenStuff
    {
        public static ThingDef RandomStuffFor(ThingDef def) => def.stuffs.Count == 0 ? null : def.stuffs.RandomElement();
    }
}
