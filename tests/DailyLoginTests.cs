/*
 * Checks the daily login component against the stub host by setting the clock to exact ticks and
 * reading the letters it sends and the things it places on a shared 10 by 10 home map. Host resets
 * the def database, the letter stack and that map before building each component, and Tick jumps
 * to a chosen day, hour and tick offset. The tests cover when a drop fires, which defs enter the
 * pool, how stack sizes follow the day's budget and item value, and how the last reward day is
 * saved and loaded.
 */
using System;
using System.IO;
using System.Linq;
using DailyLoginRewards;
using RimWorld;
using Verse;
using Xunit;

// The host's state is static: all tests stand in one class, so xunit runs them one at a time.
public class DailyLoginTests
{
    /// <summary>
    /// Host keeps this map's size, so its centre stays at (5, 0, 5).
    /// </summary>
    private static readonly Map home = new Map { Size = new IntVec3(10, 1, 10) };

    // Sets the host up and makes the component as it does.
    private static GameComponent_DailyLogin Host(Map map, params ThingDef[] defs)
    {
        DefDatabase<ThingDef>.AllDefsListForReading.Clear();
        DefDatabase<ThingDef>.AllDefsListForReading.AddRange(defs);
        // Home is emptied even when another map or no map is passed, so each test starts with no
        // things on it.
        Find.LetterStack.letters.Clear();
        home.things.Clear();
        Find.CurrentMap = map;
        Find.AnyPlayerHomeMap = map;
        return new GameComponent_DailyLogin(new Game());
    }

    private static void Tick(GameComponent_DailyLogin component, int day, int hour, int extraTicks = 0)
    {
        // Sets the clock outright rather than advancing it: day 10, hour 9 gives 600000 + 22500 =
        // 622500.
        Find.TickManager.TicksGame = day * GenDate.TicksPerDay + hour * GenDate.TicksPerHour + extraTicks;
        component.GameComponentTick();
    }

    private static ThingDef Steel(float value = 1f, int stackLimit = 100)
    {
        return new ThingDef { label = "steel", BaseMarketValue = value, stackLimit = stackLimit };
    }

    [Fact]
    public void DailyDropPlacesStacksNearCentreAndSendsLetter()
    {
        GameComponent_DailyLogin component = Host(home, Steel());
        Tick(component, 10, 9);

        // Day 10: 52 / 9 rounds to 6; the stacks lie around (5, 5).
        Assert.Equal(9, home.things.Count);
        // The stub takes the nearest empty cell for each stack, so nine stacks fill the 3 by 3
        // block round the centre.
        Assert.All(home.things, t => Assert.True(Math.Abs(t.Position.x - 5) <= 1 && Math.Abs(t.Position.z - 5) <= 1));
        Letter letter = Assert.Single(Find.LetterStack.letters);
        Assert.Same(LetterDefOf.PositiveEvent, letter.def);
        Assert.Equal("Daily Supply Drop", letter.label);
        Assert.Equal("New items have been delivered to your colony:\n" + string.Concat(Enumerable.Repeat("- Steel x6\n", 9)), letter.text);
        Assert.Equal(10, component.lastRewardDay);
    }

    [Fact]
    public void UnluckyWhenNoStackIsDrawn()
    {
        // Here 52 / 9 / 1e9 rounds to zero items, so no stack is drawn.
        GameComponent_DailyLogin component = Host(home, Steel(1e9f));
        Tick(component, 10, 9);

        Letter letter = Assert.Single(Find.LetterStack.letters);
        Assert.Same(LetterDefOf.NegativeEvent, letter.def);
        Assert.Equal("Daily Supply Drop: Unlucky!", letter.label);
        Assert.Empty(home.things);
    }

    [Fact]
    public void NoHomeMapRecordsTheDayWithoutRetrying()
    {
        GameComponent_DailyLogin component = Host(null, Steel());
        Tick(component, 10, 9);
        // The day is recorded even without a home map, so a map added later that day gets nothing.
        Assert.Equal(10, component.lastRewardDay);

        Find.AnyPlayerHomeMap = home;
        Tick(component, 10, 12);
        Assert.Empty(Find.LetterStack.letters);
        Assert.Empty(home.things);
    }

    [Fact]
    public void LastRewardDaySurvivesSaveAndLoad()
    {
        string path = Path.GetTempFileName();
        GameComponent_DailyLogin component = Host(home, Steel());
        Tick(component, 10, 9);
        Scribe.Save(path, component.ExposeData);

        GameComponent_DailyLogin loaded = Host(home, Steel());
        Scribe.Load(path, loaded.ExposeData);
        Tick(loaded, 10, 12);
        Assert.Equal(10, loaded.lastRewardDay);
        Assert.Empty(Find.LetterStack.letters);

        // A save without the key loads as 1.
        Scribe.Save(path, () => { });
        Scribe.Load(path, loaded.ExposeData);
        Assert.Equal(1, loaded.lastRewardDay);
        File.Delete(path);
    }

    [Fact]
    public void NoDropBeforeNineOnAnOldDayOrOffTheBoundary()
    {
        GameComponent_DailyLogin component = Host(home, Steel());
        // Of these ticks only the one exactly at 9:00 of day 10, 622500, drops; 622501 is one tick
        // past it.
        Tick(component, 1, 12);
        Tick(component, 10, 8);
        Tick(component, 10, 9, 1);
        Assert.Empty(Find.LetterStack.letters);

        Tick(component, 10, 9);
        Assert.Single(Find.LetterStack.letters);
    }

    [Fact]
    public void PoolLeavesOutNonItemsCorpsesUndrawnAndWorthlessDefs()
    {
        // Steel at 0.1 would still fill stacks, 52 / 9 / 0.1 ≈ 58 under its limit of 100, so its
        // low value is what keeps it out.
        GameComponent_DailyLogin component = Host(home,
            new ThingDef { label = "wall", BaseMarketValue = 1f, category = ThingCategory.Building },
            new ThingDef { label = "corpse", BaseMarketValue = 1f, IsCorpse = true },
            new ThingDef { label = "hidden", BaseMarketValue = 1f, drawerType = DrawerType.None },
            Steel(0.1f));
        Tick(component, 10, 9);

        Assert.Same(LetterDefOf.NegativeEvent, Assert.Single(Find.LetterStack.letters).def);
        Assert.Empty(home.things);
    }

    [Fact]
    public void MaterialIsGivenAndCountsInTheValue()
    {
        ThingDef gold = Steel();
        GameComponent_DailyLogin component = Host(home, new ThingDef { label = "sword", BaseMarketValue = 1f, stackLimit = 100, costStuffCount = 1, stuffs = { gold } });
        Tick(component, 10, 9);

        // A value of 1 + 1 halves the stack of 6.
        Assert.Equal(9, home.things.Count);
        // 52 / 9 / 2 ≈ 2.9 rounds to 3, and gold is the sword's only material.
        Assert.All(home.things, t => Assert.True(t.Stuff == gold && t.stackCount == 3));
    }

    // Stack = (22 + 3 a day, at most 250) / 9 / value, rounded and held to the stack limit.
    [Theory]
    [InlineData(100, 100, 28)]
    [InlineData(10, 4, 4)]
    public void StackSizeFollowsTheDaysBudget(int day, int stackLimit, int expected)
    {
        // Day 100: 22 + 300 = 322 is held to 250, and 250 / 9 ≈ 27.8 gives 28; day 10: 52 / 9 ≈
        // 5.8 gives 6, held to the limit of 4.
        GameComponent_DailyLogin component = Host(home, Steel(stackLimit: stackLimit));
        Tick(component, day, 9);

        Assert.Equal(9, home.things.Count);
        Assert.All(home.things, t => Assert.Equal(expected, t.stackCount));
    }
}
