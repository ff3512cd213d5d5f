/*
 * Decides whether an event joins an existing EOC by testing it against the configured inclusion
 * rules in ExecutionOrder. A rule matches only when five checks all pass: the EOC's main code, the
 * event's main code, the same calendar period, a day window around the EOC's main event, and a
 * code in the event's code list. The first matching rule adds the event id to the EOC held in the
 * shared dictionary and records an EOCAndEventCombination. Code checks treat an empty rule field
 * as "no constraint".
 */
using EOCConstructionTool.Core.Definitions;
using EOCConstructionTool.Helpers;
using EOCConstructionTool.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace EOCConstructionTool.EOCInclusionRules
{
    public class InclusionRule : IInclusionRule
    {
        /// <summary>
        /// Lower-case unit type names compared against EOCUnitType after ToLowerInvariant, so the
        /// stored casing does not matter.
        /// </summary>
        public const string Year = "year";
        public const string Tertile = "tertile";
        public const string Month = "month";
        public const string Open = "open";

        public string Description
        {
            get
            {
                return "Rule for EOC event inclusion";
            }
        }

        /// <summary>
        /// applying EOC Inclusion rule 
        /// </summary>
        public bool Apply(ConcurrentDictionary<long, EOC> eocList, EventData eventData, EOC currentEOC,
                           DefinitionsDataStore data, ConcurrentDictionary<long, EOCAndEventCombination> eocAndEventCombinationsList)
        {
            // Rules run in ascending ExecutionOrder, and the loop stops at the first match, so a
            // later rule never applies once an earlier one matched.
            foreach (var rule in data.EOCEventInclusionRules.OrderBy(r => r.ExecutionOrder))
            {
                // The checks are joined with && and run left to right, so each later check runs
                // only if all earlier ones passed.
                if (HasMatchingEOCMainEventCode(currentEOC, rule, data) && HasMatchingCandidateEventCode(eventData, rule, data) && IsWithinSamePeriod(eventData, currentEOC) &&
                    IsWithinInclusionWindow(eventData, currentEOC, rule) && HasMatchingEventCodesInEventCodesList(eventData, rule, data))
                {
                    // The indexer throws KeyNotFoundException if currentEOC.EOCId is not already a
                    // key in eocList.
                    eocList[currentEOC.EOCId].EventIds.Add(eventData.EventId);
                    // The combination records this class's name and the matching rule's
                    // ExecutionOrder.
                    var eocAndEventCombination = CreateEOCAndEventCombinationHelper.CreateEOCAndEventCombination(currentEOC, eventData, 0, nameof(InclusionRule), rule.ExecutionOrder);
                    // TryAdd returns false when that combination id is already present; the event
                    // id was added above either way.
                    return eocAndEventCombinationsList.TryAdd(eocAndEventCombination.EOCAndEventCombinationId, eocAndEventCombination);
                }
            }
            return false;
        }

        /// <summary>
        /// matching of EOC Triggering code
        /// </summary>
        private bool HasMatchingEOCMainEventCode(EOC currentEOC, EOCEventInclusionrules rule, DefinitionsDataStore data)
        {
            // A rule field that equals "" matches every EOC; null is not equal to "" and goes to
            // the lookup.
            if (rule.EventCodeTriggeringCurrentEOC == "")
            {
                return true;
            }
            else
            {
                // Matches only when the lookup for the EOC's main event code returns the rule's
                // own code.
                return rule.EventCodeTriggeringCurrentEOC == EOCCodeClusterHelper.CodeClusterLookup(rule.EventCodeTriggeringCurrentEOC, currentEOC.EOCMainEventCode, data);
            }
        }

        /// <summary>
        /// matching of candidate EOC code
        /// </summary>
        private bool HasMatchingCandidateEventCode(EventData eventData, EOCEventInclusionrules rule, DefinitionsDataStore data)
        {
            if (rule.CandidateEventCode == "")
            {
                return true;
            }
            else
            {
                return rule.CandidateEventCode == EOCCodeClusterHelper.CodeClusterLookup(rule.CandidateEventCode, eventData.EventMainCode, data);
            }
        }

        /// <summary>
        /// checking for matching candidate code in eventcode list
        /// </summary>
        private bool HasMatchingEventCodesInEventCodesList(EventData eventData, EOCEventInclusionrules rule, DefinitionsDataStore data)
        {
            // Passes if any one of the event's codes maps back to CandidateEventCode2; an empty
            // EventCodes list fails unless the field is "".
            if (rule.CandidateEventCode2 == "")
            {
                return true;
            }
            else if (eventData.EventCodes.Count > 0)
            {
                foreach (var eventCode in eventData.EventCodes)
                {
                    if (rule.CandidateEventCode2 == EOCCodeClusterHelper.CodeClusterLookup(rule.CandidateEventCode2, eventCode.Code, data))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// checks if events falls in same EOC Period
        /// </summary>
        private bool IsWithinSamePeriod(EventData eventData, EOC currentEOC)
        {
            // Open EOCs accept events from any date. EOCUnitType must not be null, or
            // ToLowerInvariant throws.
            if (currentEOC.EOCUnitType.ToLowerInvariant() == Open)
            {
                return true;
            }
            else
            {
                DateTime eventDateForPeriod;
                // The event's end date decides its period, falling back to the start date when no
                // end is set.
                eventDateForPeriod = (eventData.EventEndDateTime == null) ? eventData.EventStartDateTime : (DateTime)eventData.EventEndDateTime;
                if (currentEOC.EOCUnitType.ToLowerInvariant() == Year)
                {
                    return eventDateForPeriod.Year == currentEOC.Year;
                }
                else if (currentEOC.EOCUnitType.ToLowerInvariant() == Tertile)
                {
                    // Tertiles split the year into four-month blocks: 1 is January to April, 2 is
                    // May to August, 3 is September to December. For example, an event ending 15
                    // June 2021 fits tertile 2 of year 2021.
                    if (currentEOC.EOCUnitNumber == 1)
                    {
                        return eventDateForPeriod.Year == currentEOC.Year && eventDateForPeriod.Month >= 1 && eventDateForPeriod.Month <= 4;
                    }
                    else if (currentEOC.EOCUnitNumber == 2)
                    {
                        return eventDateForPeriod.Year == currentEOC.Year && eventDateForPeriod.Month >= 5 && eventDateForPeriod.Month <= 8;
                    }
                    else if (currentEOC.EOCUnitNumber == 3)
                    {
                        return eventDateForPeriod.Year == currentEOC.Year && eventDateForPeriod.Month >= 9 && eventDateForPeriod.Month <= 12;
                    }
                }
                else if (currentEOC.EOCUnitType.ToLowerInvariant() == Month)
                {
                    return eventDateForPeriod.Year == currentEOC.Year && eventDateForPeriod.Month == currentEOC.EOCUnitNumber;
                }
            }
            // Reached for an unknown unit type or a tertile number other than 1, 2 or 3.
            return false;

        }

        /// <summary>
        /// checking if events falls within Inclusion rule window
        /// </summary>
        private bool IsWithinInclusionWindow(EventData eventData, EOC currentEOC, EOCEventInclusionrules rule)
        {
            if (rule.DaysAllowedBefore == "" && rule.DaysAllowedAfter == "")
            {
                return true;
            }
            else
            {
                // A side with no day count keeps its MinValue or MaxValue, so that side of the
                // window is unbounded.
                DateTime preStartRange = DateTime.MinValue;
                DateTime postEndRange = DateTime.MaxValue;
                DateTime checkEventStartDate = eventData.EventStartDateTime.Date;
                // All comparisons use whole days, with times dropped by .Date.
                DateTime checkEventEndDate = ((eventData.EventEndDateTime == null) ? eventData.EventStartDateTime : (DateTime)eventData.EventEndDateTime).Date;
                if (rule.DaysAllowedBefore != "")
                {
                    // Convert.ToInt32 throws FormatException if the day count is not numeric.
                    preStartRange = currentEOC.EOCMainEventStartDate.Date.AddDays(-Convert.ToInt32(rule.DaysAllowedBefore));
                }
                if (rule.DaysAllowedAfter != "")
                {
                    // The window ends after the main event's end date, or after its start date
                    // when it has no end.
                    postEndRange = ((currentEOC.EOCMainEventEndDate == null) ? currentEOC.EOCMainEventStartDate.AddDays(Convert.ToInt32(rule.DaysAllowedAfter)) : ((DateTime)currentEOC.EOCMainEventEndDate).AddDays(Convert.ToInt32(rule.DaysAllowedAfter))).Date;
                }
                // Overlap test: the event passes if any day of it falls inside the window. For
                // example, main start 10 March, no end, 5 days before and 10 after give 5 to 20
                // March, so an event from 1 to 6 March passes.
                return checkEventStartDate <= postEndRange && preStartRange <= checkEventEndDate;
            }
        }
        #region IDisposable Support

        /// <summary>
        /// The finalizer routes to Dispose(false).
        /// </summary>
        ~InclusionRule()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Once Dispose has run, the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases nothing here; a derived class can override it to free its own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion

    }
}
