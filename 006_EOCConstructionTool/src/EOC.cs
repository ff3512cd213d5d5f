/*
 * Carries one EOC: its period (unit type, unit number, year), its date range, details of its main
 * event and the ids of its events. Every constructor call takes the next value of a static counter
 * that is never reset, so ids stay unique within the process across Execute runs.
 */
using System;
using System.Collections.Generic;

namespace EOCConstructionTool
{
    public class EOC
    {
        private static long IdTeller { get; set; }

        static EOC()
        {
            IdTeller = 1;
        }

        public EOC()
        {
            EOCId = IdTeller++;
        }

        public long EOCId { get; set; }

        public string EOCMainEventCode { get; set; }

        public DateTime EOCStartDate { get; set; }

        public DateTime? EOCEndDate { get; set; }

        public string EOCUnitType { get; set; }

        public int Year { get; set; }

        public int EOCUnitNumber { get; set; }

        public List<long> EventIds { get; set; }

        public DateTime EOCMainEventStartDate { get; set; }

        public DateTime? EOCMainEventEndDate { get; set; }

        public DateTime MinEventStartDate { get; set; }

        public DateTime? MaxEventEndDate { get; set; }
    }
}
