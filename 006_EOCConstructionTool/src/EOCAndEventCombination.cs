/*
 * Links one event to one EOC and records how the link was made: rule type and number, loop and
 * assignment order. Ids come from a static counter starting at 1, as for EOC.
 */
namespace EOCConstructionTool
{
    public class EOCAndEventCombination
    {
        private static long IdTeller { get; set; }

        static EOCAndEventCombination()
        {
            IdTeller = 1;
        }

        public EOCAndEventCombination()
        {
            EOCAndEventCombinationId = IdTeller++;
        }

        public long EOCAndEventCombinationId { get; set; }

        public long EOCId { get; set; }

        public long EventId { get; set; }

        public int IsMainEvent { get; set; }

        public string RuleType { get; set; }

        public long RuleNumber { get; set; }

        public int LoopNumber { get; set; }

        public long AssignmentOrder { get; set; }
    }
}
