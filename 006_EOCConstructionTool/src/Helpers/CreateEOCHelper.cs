/*
 * Builds a new EOC from one event, consuming the next EOC id.
 */
using System.Collections.Generic;
using EOCConstructionTool.Core.Definitions;

namespace EOCConstructionTool.Helpers
{
    public static class CreateEOCHelper
    {
        public const string Open = "Open";

        public static EOC CreateEoc(EventData currentEvent, Core.Definitions.EOCTriggerRules triggerRule = null)
        {
            // Unit type comes from the trigger rule, or is Open when there is no rule or the rule
            // has no unit type. A missing end date falls back to the start for EOCEndDate and
            // MaxEventEndDate, but EOCMainEventEndDate keeps the null.
            var eoc = new EOC
            {
                EOCMainEventCode = currentEvent.EventMainCode,
                EOCStartDate = currentEvent.EventStartDateTime,
                EOCEndDate = currentEvent.EventEndDateTime ?? currentEvent.EventStartDateTime,
                EOCUnitType = triggerRule?.EOCUnitType ?? Open, //Set the value to Undefined Open if no unit type found
                EOCMainEventStartDate = currentEvent.EventStartDateTime,
                EOCMainEventEndDate = currentEvent.EventEndDateTime,
                MinEventStartDate = currentEvent.EventStartDateTime,
                MaxEventEndDate = currentEvent.EventEndDateTime ?? currentEvent.EventStartDateTime,
                EventIds = new List<long>()
            };

            // Ids of 0 or less are not recorded, so an event built with only a main code adds
            // nothing.
            if (currentEvent.EventId > 0)
            {
                eoc.EventIds.Add(currentEvent.EventId);
            }

            return eoc;
        }
    }
}
