/*
 * Polls the game clock and, once per new in-game day when the local hour is 9 or later, builds a
 * batch of item stacks whose value scales with elapsed days, places them near the center of a
 * player home map, and sends a letter. GameComponentTick gates on day and hour,
 * TriggerRewardIncident places the items and writes the letter, and GenerateValueBalancedSupplies
 * builds the items. lastRewardDay is the only state kept between calls, and it is saved with the
 * game so that reloading does not repeat a day's drop.
 */
using RimWorld;
using RimWorld.Planet;
using Verse;
using System.Collections.Generic;
using System;

namespace DailyLoginRewards
{
    public class GameComponent_DailyLogin : GameComponent
    {
        /// <summary>
        /// Day index of the last drop. Starting at 1 means the first drop waits until at least two
        /// full days have passed.
        /// </summary>
        public int lastRewardDay = 1;

        public GameComponent_DailyLogin(Game game)
        {
        }

        public override void ExposeData()
        {
            base.ExposeData();
            // The default of 1 matches the field initializer, so a save without this key behaves
            // like a new game.
            Scribe_Values.Look(ref lastRewardDay, "lastRewardDay", 1);
        }

        public override void GameComponentTick()
        {
            base.GameComponentTick();

            // Check every 250 ticks
            if (Find.TickManager.TicksGame % 250 == 0)
            {
                int currentTick = Find.TickManager.TicksGame;
                int currentDay = GenDate.DaysPassedAt(currentTick);

                if (currentDay > lastRewardDay)
                {
                    // Only dispense after 09:00 local time
                    int tile = 0;
                    // The hour is read at the viewed map's tile, or at tile 0 when no map is open,
                    // while the drop goes to any home map.
                    if (Find.CurrentMap != null)
                    {
                        tile = Find.CurrentMap.Tile;
                    }

                    int hour = GenLocalDate.HourOfDay(tile);

                    // For example, on day 3 the check at hour 8 does nothing and the first check
                    // at hour 9 or later fires. The day is recorded even when
                    // TriggerRewardIncident returns early, so that day's drop is skipped, not
                    // retried.
                    if (hour >= 9)
                    {
                        TriggerRewardIncident();
                        // Update day, so it waits until next day to dispense again
                        lastRewardDay = currentDay;
                    }
                }
            }
        }

        private void TriggerRewardIncident()
        {
            Map map = Find.AnyPlayerHomeMap;
            // Without a home map there are no items and no letter.
            if (map == null)
            {
                return;
            }

            IntVec3 dropSpot = map.Center;

            List<Thing> things = GenerateValueBalancedSupplies(map);

            // Only drop if there are valid things that fit into the budget
            if (things.Count > 0)
            {
                string rewardText = "";
                // Each stack adds one line of the form "- Label xCount" to the letter text.
                for (int i = 0; i < things.Count; i++)
                {
                    string label = things[i].def.label.CapitalizeFirst();
                    int count = things[i].stackCount;
                    rewardText = rewardText + "- " + label + " x" + count + "\n";
                }

                for (int i = 0; i < things.Count; i++)
                {
                    // Near mode places each stack on a nearby free cell around the center. The
                    // return value is not checked.
                    GenPlace.TryPlaceThing(things[i], dropSpot, map, ThingPlaceMode.Near);
                }

                TaggedString title = "Daily Supply Drop";
                TaggedString body = "New items have been delivered to your colony:\n" + rewardText;

                GlobalTargetInfo target = new GlobalTargetInfo(dropSpot, map);
                Find.LetterStack.ReceiveLetter(title, body, RimWorld.LetterDefOf.PositiveEvent, target);
            }
            else
            {
                TaggedString title = "Daily Supply Drop: Unlucky!";
                TaggedString body = "Unfortunately, all of the items that were randomly selected to drop today were too valuable for your colony's progression on this map, so no items were dropped today.\n\nKeep developing your colony and you'll have better odds to obtain rewards.\n\nBetter luck next time!";

                GlobalTargetInfo target = new GlobalTargetInfo(dropSpot, map);
                Find.LetterStack.ReceiveLetter(title, body, RimWorld.LetterDefOf.NegativeEvent, target);
            }
        }

        private List<Thing> GenerateValueBalancedSupplies(Map map)
        {
            List<Thing> result = new List<Thing>();
            List<ThingDef> rewardPool = new List<ThingDef>();

            // 1. Filter the global item database for physical, non-corpse items with a market value.
            foreach (ThingDef def in DefDatabase<ThingDef>.AllDefsListForReading)
            {
                if (def.category == ThingCategory.Item && def.BaseMarketValue > 0.1f && !def.IsCorpse)
                {
                    // Skip defs that are never drawn
                    if (def.drawerType == DrawerType.None)
                    {
                        continue;
                    }

                    rewardPool.Add(def);
                }
            }

            // An empty pool produces an empty list, which leads to the "Unlucky" letter.
            if (rewardPool.Count == 0)
            {
                return result;
            }

            // 2. Determine money budget based on time passed
            int currentTick = Find.TickManager.TicksGame;
            int currentDay = GenDate.DaysPassedAt(currentTick);

            // Start: 22, Increase 3 per day, Cap: 250
            float moneyBudget = 22f + (currentDay * 3f);
            // Example: on day 10 the budget is 22 + 30 = 52. The cap of 250 is reached on day 76.
            if (moneyBudget > 250f)
            {
                moneyBudget = 250f;
            }

            // Number of stacks
            int minItems = 9;
            int maxItems = 9;
            // The minimum and maximum are equal, so there are always 9 draws.
            int itemCount = Rand.RangeInclusive(minItems, maxItems);

            // The budget is split evenly across the draws. On day 10 this gives 52 / 9 ≈ 5.78 per
            // draw.
            float maxValuePerItem = moneyBudget / itemCount;

            for (int i = 0; i < itemCount; i++)
            {
                ThingDef selectedDef = rewardPool.RandomElement();
                // A def made from a material gets a random one, and its value counts it.
                ThingDef stuff = GenStuff.RandomStuffFor(selectedDef);

                // 3. Enforce Value Balancing & Randomness
                float baseValue = selectedDef.GetStatValueAbstract(StatDefOf.MarketValue, stuff);
                // A def is drawn uniformly, so cheap and costly items are equally likely to be
                // picked before this check.
                if (baseValue > maxValuePerItem)
                {
                    // Value is greater than budget: probability of obtaining it = maxValuePerItem / ItemValue
                    float probability = maxValuePerItem / baseValue;
                    // Costly items appear as a single unit, with a chance equal to the share
                    // divided by the value. For example, a value of 20 against a share of 5.78
                    // gives about a 29% chance.
                    if (Rand.Value <= probability)
                    {
                        Thing t = ThingMaker.MakeThing(selectedDef, stuff);
                        t.stackCount = 1;
                        result.Add(t);
                    }
                }
                else
                {
                    // Value is less than or equal to the max value allocated
                    // Stack size = maxValuePerItem / ItemValue, clamped to 1 and the stack limit
                    int stackTarget = (int)Math.Round(maxValuePerItem / baseValue);
                    int stackLimit = selectedDef.stackLimit;

                    if (stackTarget < 1)
                    {
                        stackTarget = 1;
                    }
                    // Example: a value of 2 with a share of 5.78 rounds 2.89 to 3, then the stack
                    // is clamped to the def's stack limit.
                    if (stackTarget > stackLimit)
                    {
                        stackTarget = stackLimit;
                    }

                    Thing t = ThingMaker.MakeThing(selectedDef, stuff);
                    t.stackCount = stackTarget;
                    result.Add(t);
                }
            }

            // The list holds between 0 and 9 stacks. Failed rolls on costly items leave gaps.
            return result;
        }
    }
}
