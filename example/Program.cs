// The host's part: fills the defs, makes a home map, ticks the component and saves the game.
using System;
using System.Collections.Generic;
using System.IO;
using DailyLoginRewards;
using RimWorld;
using Verse;

// A missing or non-numeric first argument ends the run with exit code 1.
if (args.Length < 1 || !int.TryParse(args[0], out int days))
{
    Console.WriteLine("usage: example DAYS [SAVE]");
    return 1;
}

List<ThingDef> defs = DefDatabase<ThingDef>.AllDefsListForReading;
ThingDef steel = new ThingDef { label = "steel", BaseMarketValue = 1.9f, stackLimit = 75 };
defs.Add(new ThingDef { label = "wood", BaseMarketValue = 1.2f, stackLimit = 75 });
defs.Add(steel);
// The knife's only material is steel, so by the stub's stat a knife is worth 5 + 10 × 1.9 = 24.
defs.Add(new ThingDef { label = "knife", BaseMarketValue = 5f, costStuffCount = 10, stuffs = { steel } });
defs.Add(new ThingDef { label = "simple meal", BaseMarketValue = 15f, stackLimit = 10 });

Map map = new Map { Size = new IntVec3(15, 1, 15) };
Find.CurrentMap = map;
Find.AnyPlayerHomeMap = map;
GameComponent_DailyLogin component = new GameComponent_DailyLogin(new Game());
// One closure serves both saving and loading, so the tick count and the component's fields use the
// same labels each way.
Action expose = () =>
{
    Scribe_Values.Look(ref Find.TickManager.TicksGame, "ticksGame", 0);
    component.ExposeData();
};
string save = args.Length > 1 ? args[1] : null;
// Without an existing save, the clock starts at tick 0.
if (save != null && File.Exists(save))
{
    Scribe.Load(save, expose);
}

List<Letter> letters = Find.LetterStack.letters;
// The run continues from the loaded tick: 3 days from tick 0 end at 180000.
int end = Find.TickManager.TicksGame + days * GenDate.TicksPerDay;
while (Find.TickManager.TicksGame < end)
{
    Find.TickManager.TicksGame++;
    // Counting the letters before the tick lets only those this tick added be printed.
    int shown = letters.Count;
    component.GameComponentTick();
    for (int i = shown; i < letters.Count; i++)
    {
        Console.WriteLine("Day " + GenDate.DaysPassedAt(Find.TickManager.TicksGame) + ", " + GenLocalDate.HourOfDay(map.Tile) + ":00: " + letters[i].label);
        Console.WriteLine(letters[i].text);
        // This lists every thing on the map so far, not only this drop's.
        foreach (Thing thing in map.things)
        {
            Console.WriteLine("  " + thing.Stuff?.label + " " + thing.def.label + " x" + thing.stackCount + " at " + thing.Position);
        }
    }
}

// The save is written whenever a path is given, even a new one, so the next run resumes from here.
if (save != null)
{
    Scribe.Save(save, expose);
}
return 0;
