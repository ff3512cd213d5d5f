/*
 * Computes EOCUnitNumber for an EOC that was just created, from its start date, end date and unit
 * type; the resolver runs it right after a trigger rule creates the EOC. Only currentEoc is read
 * or changed, the other arguments are ignored, and the result is always true.
 */
using System;
using System.Collections.Concurrent;
using EOCConstructionTool.Core.Definitions;
using EOCConstructionTool.Helpers;
using EOCConstructionTool.Interfaces;

namespace EOCConstructionTool.EOCFeaturesRules
{
    // ReSharper disable once InconsistentNaming
    internal class SetPeriodRule : ITriggerRule, IDisposable
    {
        public const string Year = "year";
        public const string Tertile = "tertile";
        public const string Month = "month";
        public const string Open = "open";

        public string Description => "Rule for setting EOCPeriodType and EOCPeriodNumber when a new EOC is created ";

        public bool Apply(ConcurrentDictionary<long, EOC> eocList, EventData currentEvent, DefinitionsDataStore data, ConcurrentDictionary<long, EOCAndEventCombination> eocAndEventCombinationsList, EOC currentEoc)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var startDate = currentEoc.EOCStartDate;
            // An EOC without an end date is treated as ending on its start date.
            var endDate = currentEoc.EOCEndDate ?? currentEoc.EOCStartDate;

            var unitType = currentEoc.EOCUnitType;
            int number = currentEoc.EOCUnitNumber;
            // Unit type is matched case-insensitively; a type matching none of the four keeps the
            // existing EOCUnitNumber, and a null type would throw here.
            if (unitType.ToLowerInvariant() == Year)
            {
                number = currentEoc.EOCStartDate.Year > endDate.Year
                    ? startDate.Year
                    : endDate.Year;
            }
            
            if (unitType.ToLowerInvariant() == Month)
            {
                // The larger month number wins, not the later date: start November 2023 and end
                // February 2024 give 11.
                number = startDate.Month > endDate.Month
                    ? startDate.Month
                    : endDate.Month;
            }

            if (unitType.ToLowerInvariant() == Tertile)
            {
                // Tertile uses whichever date has the higher month number and maps months 1–4 to
                // 1, 5–8 to 2 and 9–12 to 3; a June date gives 2.
                var startMonth = startDate.Month > endDate.Month
                    ? startDate
                    : endDate;

                if (startMonth.Month >= 1 && startMonth.Month <= 4)
                {
                    number = 1;
                }
                if (startMonth.Month >= 5 && startMonth.Month <= 8)
                {
                    number = 2;
                }
                if (startMonth.Month >= 9 && startMonth.Month <= 12)
                {
                    number = 3;
                }
            }

            if (unitType.ToLowerInvariant() == Open)
            {
                number = 0;
            }
            
            currentEoc.EOCUnitNumber = number;

            return true;
        }

        ~SetPeriodRule()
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
