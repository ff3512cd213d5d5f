/*
 * Groups events into EOCs. Execute clears the shared EOC and combination dictionaries and the
 * assignment counter. It runs a first pass with only the trigger rules valid in loop 1, reruns the
 * skipped events with all rules, and retries the ones still skipped against the EOCs that now
 * exist. The leftovers go into one Other EOC per year. All passes write to the same dictionaries,
 * so later passes can join events to EOCs made earlier. Execute throws unless DefinitionsStore was
 * set first, for example by LoadDefinitionDataFromJsonFile.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EOCConstructionTool.Core.Definitions;
using EOCConstructionTool.DefinitionParser;
using EOCConstructionTool.EOCFeaturesRules;
using EOCConstructionTool.EOCInclusionRules;
using EOCConstructionTool.EOCTriggerRules;
using EOCConstructionTool.Helpers;
using EOCConstructionTool.Interfaces;

namespace EOCConstructionTool
{
    public class EOCResolver : IEOCResolver
    {
        /// <summary>
        /// Working set keyed by EOCId; it lives on after a run only until the next Execute clears
        /// it.
        /// </summary>
        public ConcurrentDictionary<long, EOC> EOCList = new ConcurrentDictionary<long, EOC>();

        public ConcurrentDictionary<long, EOCAndEventCombination> EOCAndEventCombinationList = new ConcurrentDictionary<long, EOCAndEventCombination>();

        public DefinitionsDataStore DefinitionsStore;

        /// <summary>
        /// Running count behind AssignmentOrder. It is reset to 0 at each Execute and
        /// pre-incremented, so the first recorded assignment gets 1.
        /// </summary>
        private long _assignmentOrder;

        public void LoadDefinitionDataFromJsonFile(string jsonDataFilePath)
        {
            var text = File.ReadAllText(jsonDataFilePath);

            var definitionParser = new JsonParser(text);

            this.DefinitionsStore = definitionParser.GetData();
        }

        public EOCResult Execute(List<EventData> events)
        {
            _assignmentOrder = 0;
            if (!EOCList.IsEmpty)
            {
                EOCList.Clear();
            }

            if (!EOCAndEventCombinationList.IsEmpty)
            {
                this.EOCAndEventCombinationList.Clear();
            }

            // The check comes after the clearing, so a failed call still leaves both dictionaries
            // empty.
            if (DefinitionsStore == null)
            {
                throw new Exception("No definition data found. Please load definition data before executing EOCConstructionTool");
            }

            var firstLoopData = new DefinitionsDataStore
            {
                EOCCodeClusters = DefinitionsStore.EOCCodeClusters,
                EOCEventInclusionRules = DefinitionsStore.EOCEventInclusionRules,
                EOCLogicModels = DefinitionsStore.EOCLogicModels,
                EOCTriggerRules = DefinitionsStore.EOCTriggerRules.Where(x => x.IsValid1stLoop).ToList()
            };

            // Returns the events that could neither join an EOC nor trigger a new one; the second
            // pass gets those with the full rule set.
            var skippedEvents = ConstructEOCs(events, firstLoopData, 1);

            var secondLoopSkippedEvents = ConstructEOCs(skippedEvents, DefinitionsStore, 2);

            //Second Loop
            foreach (var secondLoopSkippedEvent in secondLoopSkippedEvents.ToList())
            {
                // Iteration runs over a copy, so removing items from the list is allowed; an event
                // skipped early in loop 2 may fit an EOC created later in that loop.
                if (TryAddToExistingEOC(DefinitionsStore, 2, secondLoopSkippedEvent))
                {
                    secondLoopSkippedEvents.Remove(secondLoopSkippedEvent);
                }
            }

            //secondLoopSkippedEvents has the Events which are not constructed in the loops. These events are the other events so combine these events to other EOC
            var otherEvents = secondLoopSkippedEvents.GroupBy(y => (y.EventEndDateTime ?? y.EventStartDateTime).Year, (g => g));
            // Leftovers are grouped by the year of their end date, or of their start date when
            // there is none; leftovers in 2023 and 2024 give two Year-type EOCs whose unit number
            // is the year.
            foreach (var otherEvent in otherEvents)
            {
                var events2 = otherEvent.OrderBy(e => e.EventEvaluationRank).ToList();
                // The EventData built here has only a main code, so its EventId is 0 and CreateEoc
                // records no id; the real event ids are added in the loop below.
                var otherEoc = CreateEOCHelper.CreateEoc(new EventData { EventMainCode = events2[0].EventMainCode });
                otherEoc.Year = otherEvent.Key;
                otherEoc.EOCUnitNumber = otherEvent.Key;
                otherEoc.EOCUnitType = "Year";

                events2 = events2.OrderBy(e => e.EventStartDateTime).ToList();
                otherEoc.EOCStartDate = events2[0].EventStartDateTime;

                events2 = events2.OrderByDescending(e => e.EventEndDateTime).ToList();
                // Descending order puts null end dates last, so this takes the latest end present,
                // or null if no event in the group has one.
                otherEoc.EOCEndDate = events2[0].EventEndDateTime;

                events2 = otherEvent.OrderBy(e => e.EventEvaluationRank).ToList();

                var first = true;
                // The first event in group order is marked as the main event (1) and the rest as
                // 0. All of them get rule type Other, rule number 0 and loop number 99.
                foreach (var otherEventItem in otherEvent)
                {
                    if (first)
                    {
                        var eocAndEventCombination = CreateEOCAndEventCombinationHelper.CreateEOCAndEventCombination(otherEoc, otherEventItem, 1, "Other", 0);
                        eocAndEventCombination.LoopNumber = 99;
                        eocAndEventCombination.AssignmentOrder = this.GetAssigmentOrder();
                        this.EOCAndEventCombinationList.TryAdd(eocAndEventCombination.EOCAndEventCombinationId, eocAndEventCombination);
                        first = false;
                    }
                    else
                    {
                        var eocAndEventCombination = CreateEOCAndEventCombinationHelper.CreateEOCAndEventCombination(otherEoc, otherEventItem, 0, "Other", 0);
                        eocAndEventCombination.LoopNumber = 99;
                        eocAndEventCombination.AssignmentOrder = this.GetAssigmentOrder();
                        this.EOCAndEventCombinationList.TryAdd(eocAndEventCombination.EOCAndEventCombinationId, eocAndEventCombination);
                    }

                    otherEoc.EventIds.Add(otherEventItem.EventId);
                }

                EOCList.TryAdd(otherEoc.EOCId, otherEoc);
            }

            return new EOCResult
            {
                EOCList = this.EOCList.ToDictionary(pair => pair.Key, pair => pair.Value),
                EOCAndEventCombinationList = this.EOCAndEventCombinationList.ToDictionary(pair => pair.Key, pair => pair.Value)
            };
        }

        private List<EventData> ConstructEOCs(List<EventData> events, DefinitionsDataStore data, int loopNumber)
        {
            var skippedEvents = new List<EventData>();
            // Events are taken in ascending evaluation rank. Each one first tries to join an
            // existing EOC and only then tries to create one; with an empty EOCList it goes
            // straight to creation.
            foreach (var currentEvent in events.OrderBy(e => e.EventEvaluationRank))
            {
                if (EOCList.IsEmpty)
                {
                    //Create a new EOC
                    TryCreateNewEOC(data, loopNumber, skippedEvents, currentEvent);
                }
                else
                {
                    //Add the event to the existing EOC
                    if (TryAddToExistingEOC(data, loopNumber, currentEvent) == false)
                    {
                        //Create a new EOC
                        TryCreateNewEOC(data, loopNumber, skippedEvents, currentEvent);
                    }
                }
            }

            return skippedEvents;
        }

        private bool TryAddToExistingEOC(DefinitionsDataStore data, int loopNumber, EventData currentEvent)
        {
            var result = false;
            // EOCs are tried in key enumeration order, and the first whose inclusion rule accepts
            // the event takes it; the break keeps an event in a single EOC.
            foreach (var key in EOCList.Keys)
            {
                using (var inclusionRule = new InclusionRule())
                {
                    result = inclusionRule.Apply(this.EOCList, currentEvent, EOCList[key], data, this.EOCAndEventCombinationList);
                }

                if (result)
                {
                    // The combination with the largest id is treated as the one just recorded for
                    // this event, since ids come from an increasing counter.
                    this.EOCAndEventCombinationList[this.EOCAndEventCombinationList.Keys.Max()].LoopNumber = loopNumber;
                    this.EOCAndEventCombinationList[this.EOCAndEventCombinationList.Keys.Max()].AssignmentOrder = this.GetAssigmentOrder();

                    // Widens the EOC's range to cover the event, as
                    // UpdateStartDateTimeAndEndDateTimeRule does; a null EOC end stays null.
                    if (currentEvent.EventStartDateTime < EOCList[key].EOCStartDate)
                    {
                        EOCList[key].EOCStartDate = currentEvent.EventStartDateTime;
                    }

                    var eventEndDateTime = currentEvent.EventEndDateTime ?? currentEvent.EventStartDateTime;
                    if (eventEndDateTime > EOCList[key].EOCEndDate)
                    {
                        EOCList[key].EOCEndDate = eventEndDateTime;
                    }

                    break;
                }
            }

            return result;
        }

        private void TryCreateNewEOC(DefinitionsDataStore data, int loopNumber, List<EventData> skippedEvents, EventData currentEvent)
        {
            var result = false;
            using (var createEocRule = new CreateEocRule())
            {
                result = createEocRule.Apply(this.EOCList, currentEvent, data, this.EOCAndEventCombinationList, null);
            }

            if (result)
            {
                this.EOCAndEventCombinationList[this.EOCAndEventCombinationList.Keys.Max()].LoopNumber = loopNumber;
                this.EOCAndEventCombinationList[this.EOCAndEventCombinationList.Keys.Max()].AssignmentOrder = this.GetAssigmentOrder();

                // The EOC with the largest id is taken as the one CreateEocRule just added, and
                // its unit number is then set from its dates and unit type.
                using (var setEOCPeriodType = new SetPeriodRule())
                {
                    setEOCPeriodType.Apply(this.EOCList, currentEvent, data, null, this.EOCList[this.EOCList.Keys.Max()]);
                }
            }

            if (result == false)
            {
                // Failed events are collected for the next pass or for the Other grouping.
                skippedEvents.Add(currentEvent);
            }
        }

        private long GetAssigmentOrder()
        {
            this._assignmentOrder++;
            return this._assignmentOrder;
        }
    }
}
