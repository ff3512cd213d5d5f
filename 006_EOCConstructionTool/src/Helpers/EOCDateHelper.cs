/*
 * Maps dates to the bounds of year, month, tertile or open periods, matching the period name
 * case-insensitively; a null period throws. SetYear just returns the year of a date, or null.
 */
using System;

namespace EOCConstructionTool.Helpers
{
    public static class EOCDateHelper
    {
        public const string Year = "year";
        public const string Tertile = "tertile";
        public const string Month = "month";
        public const string Open = "open";

        public static int? SetYear(DateTime? endDate)
        {
            if (endDate == null)
            {
                return null;
            }

            return endDate.Value.Year;
        }

        public static DateTime SetStartDate(DateTime startDate, string period)
        {
            switch (period.ToLowerInvariant())
            {
                case Year:
                    // Year, month and tertile starts fall at midnight, so the time of day is
                    // dropped; 2024-06-10 14:00 gives 2024-06-01 for month and 2024-05-01 for
                    // tertile.
                    return new DateTime(startDate.Year, 1, 1);
                case Month:
                    return new DateTime(startDate.Year, startDate.Month, 1);
                case Tertile:
                    if (startDate.Month >= 1 && startDate.Month <= 4)
                    {
                        return new DateTime(startDate.Year, 1, 1);
                    }

                    if (startDate.Month >= 5 && startDate.Month <= 8)
                    {
                        return new DateTime(startDate.Year, 5, 1);
                    }

                    if (startDate.Month >= 9 && startDate.Month <= 12)
                    {
                        return new DateTime(startDate.Year, 9, 1);
                    }

                    break;
                case Open:
                    // Open keeps the date as given; an unknown period falls through to
                    // DateTime.MinValue.
                    return startDate;
            }

            return DateTime.MinValue;
        }

        public static DateTime SetEndDate(DateTime? endDate, string period, DateTime startDate)
        {
            // A missing end date falls back to the start date.
            var endDateResult = endDate ?? startDate;

            switch (period.ToLowerInvariant())
            {
                case Year:
                    // Ends also fall at midnight of the last day, so an event later on 31 December
                    // lies after this end.
                    return new DateTime(endDateResult.Year, 12, 31);
                case Month:
                    // DaysInMonth gives the true last day, for example 29 for February 2024 and 28
                    // for February 2023.
                    return new DateTime(endDateResult.Year, endDateResult.Month, DateTime.DaysInMonth(endDateResult.Year, endDateResult.Month));
                case Tertile:
                    // Tertiles end on 30 April, 31 August and 31 December.
                    if (endDateResult.Month >= 1 && endDateResult.Month <= 4)
                    {
                        return new DateTime(endDateResult.Year, 4, 30);
                    }

                    if (endDateResult.Month >= 5 && endDateResult.Month <= 8)
                    {
                        return new DateTime(endDateResult.Year, 8, 31);
                    }

                    if (endDateResult.Month >= 9 && endDateResult.Month <= 12)
                    {
                        return new DateTime(endDateResult.Year, 12, 31);
                    }

                    break;

                case Open:
                    // Open returns the end as given; an unknown period falls through to
                    // DateTime.MaxValue.
                    return endDateResult;
            }

            return DateTime.MaxValue;
        }
    }
}
