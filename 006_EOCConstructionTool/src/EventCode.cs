/*
 * One secondary code attached to an event, checked against EventCode2.
 */
namespace EOCConstructionTool
{
    public class EventCode
    {
        public long EventCodeId { get; set; }

        public long EventId { get; set; }

        public string Code { get; set; }
    }
}
