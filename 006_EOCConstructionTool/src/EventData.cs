/*
 * Input event: main code, secondary codes, start and optional end, and the rank that sets the
 * processing order (ascending).
 */
using System;
using System.Collections.Generic;

namespace EOCConstructionTool
{
    public class EventData
    {
        public long EventId { get; set; }

        public string EventMainCode { get; set; }

        public List<EventCode> EventCodes { get; set; }

        public DateTime EventStartDateTime { get; set; }

        public DateTime? EventEndDateTime { get; set; }

        public long EventEvaluationRank { get; set; }
    }
}
