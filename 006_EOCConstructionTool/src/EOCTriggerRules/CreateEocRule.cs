/*
 * Decides whether an event starts a new EOC. Trigger rules are tried in ExecutionOrder, and the
 * first one whose two code criteria both match builds the EOC and its main-event link and adds
 * both to the shared dictionaries. It returns false when no rule matches, and currentEOC is
 * ignored.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using EOCConstructionTool.Core.Definitions;
using EOCConstructionTool.Helpers;
using EOCConstructionTool.Interfaces;

namespace EOCConstructionTool.EOCTriggerRules
{
    public class CreateEocRule : ITriggerRule, IDisposable
    {
        private Core.Definitions.EOCTriggerRules rule;

        public string Description => "Rule for creating EOC";

        public bool Apply(ConcurrentDictionary<long, EOC> eocList, EventData eventData, DefinitionsDataStore data, ConcurrentDictionary<long, EOCAndEventCombination> eocAndEventCombinationList, EOC currentEOC)
        {
            var triggerRules = data.EOCTriggerRules.OrderBy(r => r.ExecutionOrder).ToList();
            foreach (var rule in triggerRules)
            {
                if (EvaluationOfTheEventCodeCriterion(eventData, rule, data) && EvaluationOfTheEventCodeCriterion2(eventData, rule, data))
                {
                    var newEoc = CreateEOCHelper.CreateEoc(eventData, rule);
                    // Year comes from the end date, or from the start date when there is none.
                    newEoc.Year = eventData.EventEndDateTime.HasValue ? eventData.EventEndDateTime.Value.Year : eventData.EventStartDateTime.Year;
                    // The event is recorded as the main event (1), with rule type TriggerRule and
                    // the rule's ExecutionOrder as its rule number.
                    var eocAndEventCombination = CreateEOCAndEventCombinationHelper.CreateEOCAndEventCombination(newEoc, eventData, 1, "TriggerRule", rule.ExecutionOrder);
                    // Success needs both additions to go through; the combination is added only
                    // after the EOC was added.
                    if (eocList.TryAdd(newEoc.EOCId, newEoc) && eocAndEventCombinationList.TryAdd(eocAndEventCombination.EOCAndEventCombinationId, eocAndEventCombination))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        ~CreateEocRule()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Evaluate first EventCode criterion for the EOC creation
        /// </summary>
        /// <param name="eventData">Current Event</param>
        /// <param name="rule">Rule</param>
        /// <param name="data">Definition data</param>
        /// <returns>Result</returns>
        private bool EvaluationOfTheEventCodeCriterion(EventData eventData, Core.Definitions.EOCTriggerRules rule, DefinitionsDataStore data)
        {
            // An empty EventCode places no condition on the main code.
            if (rule.EventCode == "")
            {
                return true;
            }

            //It's possible that code is a code clusters so we need to check
            var codeCluster = EOCCodeClusterHelper.CodeClusterLookup(rule.EventCode, eventData.EventMainCode, data);
            // The lookup returns the cluster name when the pair (rule code, main code) is in the
            // cluster table, and the main code itself otherwise. So with a pair (C, a), main code
            // a matches rule code C, while main code b matches only if it equals C.
            if (rule.EventCode == codeCluster)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Evaluate second EventCode criterion for the EOC creation
        /// </summary>
        /// <param name="eventData">Current event</param>
        /// <param name="rule">Rule</param>
        /// <param name="data">Definition data</param>
        /// <returns>Result</returns>
        private bool EvaluationOfTheEventCodeCriterion2(EventData eventData, Core.Definitions.EOCTriggerRules rule, DefinitionsDataStore data)
        {
            // An empty EventCode2 places no condition. Otherwise at least one of the event's
            // secondary codes must match in the same way, and an empty list fails.
            if (rule.EventCode2 == "")
            {
                return true;
            }

            //It's possible that code is a code clusters so we need to check the code cluster
            if (eventData.EventCodes.Count > 0)
            {
                foreach (var eventCode in eventData.EventCodes)
                {
                    var codeCluster = EOCCodeClusterHelper.CodeClusterLookup(rule.EventCode2, eventCode.Code, data);
                    if (rule.EventCode2 == codeCluster)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
            this.rule = null;
        }
    }
}
