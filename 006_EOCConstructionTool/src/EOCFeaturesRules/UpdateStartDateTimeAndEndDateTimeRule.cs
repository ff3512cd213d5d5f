/*
 * Widens an existing EOC's date range so it covers the current event, never narrowing it, and
 * always returns true; only the event and currentEoc are used.
 */
using System;
using System.Collections.Concurrent;
using EOCConstructionTool.Core.Definitions;
using EOCConstructionTool.Interfaces;
// ReSharper disable PossibleInvalidOperationException

namespace EOCConstructionTool.EOCFeaturesRules
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class UpdateStartDateTimeAndEndDateTimeRule : ITriggerRule, IDisposable
    {
        public string Description => "Update EOCStartDate and EOCEndDate on existing EOC";

        public bool Apply(ConcurrentDictionary<long, EOC> eocList, EventData currentEvent, DefinitionsDataStore data, ConcurrentDictionary<long, EOCAndEventCombination> eocAndEventCombinationList, EOC currentEoc)
        {
            if (currentEvent.EventStartDateTime < currentEoc.EOCStartDate)
            {
                currentEoc.EOCStartDate = currentEvent.EventStartDateTime;
            }

            // An event without an end counts as ending at its start.
            var eventEndDateTime = currentEvent.EventEndDateTime ?? currentEvent.EventStartDateTime;
            // If the EOC has no end date, this lifted comparison is false and the end stays null.
            // For example, an EOC ending 2024-03-31 and an event ending 2024-04-02 move the end to
            // 2024-04-02.
            if (eventEndDateTime > currentEoc.EOCEndDate)
            {
                currentEoc.EOCEndDate = eventEndDateTime;
            }

            return true;
        }

        ~UpdateStartDateTimeAndEndDateTimeRule()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
