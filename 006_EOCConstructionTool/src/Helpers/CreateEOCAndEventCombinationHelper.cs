/*
 * Builds a link between an EOC and an event from their ids and the given main flag, rule type and
 * rule number. Loop number and assignment order are left for the caller to set.
 */
namespace EOCConstructionTool.Helpers
{
    public static class CreateEOCAndEventCombinationHelper
    {
        public static EOCAndEventCombination CreateEOCAndEventCombination(EOC currentEOC, EventData currentEvent, int isMainEvent, string ruleType, long ruleNumber)
        {
            return new EOCAndEventCombination
            {
                EOCId = currentEOC.EOCId,
                EventId = currentEvent.EventId,
                IsMainEvent = isMainEvent,
                RuleType = ruleType,
                RuleNumber = ruleNumber
            };
        }
    }
}
