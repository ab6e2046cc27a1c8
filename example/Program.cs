// The host's part: fills the defs, makes a home map, ticks the component and saves the game.
using System;
using System.Collections.Generic;
using System.IO;
using DailyLoginRewards;
using RimWorld;
using Verse;

if (args.Length < 1 || !int.TryParse(args[0], out int days))
{
    Console.WriteLine("usage: example DAYS [SAVE]");
    return 1;
}

List<ThingDef> defs = DefDatabase<ThingDef>.AllDefsListForReading;
defs.Add(new ThingDef { label = "wood", BaseMarketValue = 1.2f, stackLimit = 75 });
defs.Add(new ThingDef { label = "steel", BaseMarketValue = 1.9f, stackLimit = 75 });
defs.Add(new ThingDef { label = "simple meal", BaseMarketValue = 15f, stackLimit = 10 });
defs.Add(new ThingDef { label = "rifle", BaseMarketValue = 350f });
defs.Add(new ThingDef { label = "armor vest", BaseMarketValue = 900f });
// Each of these the mod leaves out.
defs.Add(new ThingDef { label = "wall", BaseMarketValue = 10f, category = ThingCategory.Building });
defs.Add(new ThingDef { label = "corpse", BaseMarketValue = 50f, IsCorpse = true });
defs.Add(new ThingDef { label = "hidden", BaseMarketValue = 5f, drawerType = DrawerType.None });
defs.Add(new ThingDef { label = "dust", BaseMarketValue = 0.1f, stackLimit = 75 });

Map map = new Map { Size = new IntVec3(15, 1, 15) };
Find.CurrentMap = map;
Find.AnyPlayerHomeMap = map;
GameComponent_DailyLogin component = new GameComponent_DailyLogin(new Game());
Action expose = () =>
{
    Scribe_Values.Look(ref Find.TickManager.TicksGame, "ticksGame", 0);
    component.ExposeData();
};
string save = args.Length > 1 ? args[1] : null;
if (save != null && File.Exists(save))
{
    Scribe.Load(save, expose);
}

List<Letter> letters = Find.LetterStack.letters;
int end = Find.TickManager.TicksGame + days * GenDate.TicksPerDay;
while (Find.TickManager.TicksGame < end)
{
    Find.TickManager.TicksGame++;
    int shown = letters.Count;
    component.GameComponentTick();
    for (int i = shown; i < letters.Count; i++)
    {
        int ticks = Find.TickManager.TicksGame;
        Console.WriteLine("Day " + GenDate.DaysPassedAt(ticks) + ", " + GenDate.HourOfDay(ticks, map.Tile) + ":00: " + letters[i].label);
        Console.WriteLine(letters[i].text);
        foreach (Thing thing in map.things)
        {
            Console.WriteLine("  " + thing.def.label + " x" + thing.stackCount + " at " + thing.Position);
        }
    }
}

if (save != null)
{
    Scribe.Save(save, expose);
}
return 0;
