/*
 * Snaps a new EOC's dates to the bounds of its period through EOCDateHelper, using the current
 * event's start and end, with the end falling back to the start. It always reports success.
 */
using System;
using System.Collections.Concurrent;
using EOCConstructionTool.Core.Definitions;
using EOCConstructionTool.Helpers;
using EOCConstructionTool.Interfaces;

namespace EOCConstructionTool.EOCFeaturesRules
{
    // ReSharper disable once InconsistentNaming
    // ReSharper disable once ClassNeverInstantiated.Global
    public class SetStartDateTimeAndEndDateTimeRule : ITriggerRule, IDisposable
    {
        public string Description => "Rule for setting EOCStartDate and EOCEndDate when a new EOC is created ";

        public bool Apply(ConcurrentDictionary<long, EOC> eocList, EventData currentEvent, DefinitionsDataStore data, ConcurrentDictionary<long, EOCAndEventCombination> eocAndEventCombinationsList, EOC currentEoc)
        {
            // A unit type other than year, month, tertile or open gives DateTime.MinValue here and
            // DateTime.MaxValue for the end; a tertile event on 2024-06-10 gets the range
            // 2024-05-01 to 2024-08-31.
            currentEoc.EOCStartDate = EOCDateHelper.SetStartDate(currentEvent.EventStartDateTime, currentEoc.EOCUnitType);
            currentEoc.EOCEndDate = EOCDateHelper.SetEndDate(currentEvent.EventEndDateTime, currentEoc.EOCUnitType, currentEvent.EventStartDateTime);

            return true;
        }

        ~SetStartDateTimeAndEndDateTimeRule()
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
