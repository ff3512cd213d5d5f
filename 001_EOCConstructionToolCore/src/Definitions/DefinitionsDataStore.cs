/*
 * Holds definition data as plain records: a store class groups four settable lists of logic
 * models, trigger rules, event inclusion rules and code-to-cluster pairs. Each record class copies
 * its constructor arguments into public properties. No list is created here, so each stays null
 * until a caller assigns it, and no value is checked or parsed.
 */
using System.Collections.Generic;
using EOCConstructionTool.Core.EOC;

namespace EOCConstructionTool.Core.Definitions
{
    public class DefinitionsDataStore
    {
        public IList<EOCLogic> EOCLogicModels { get; set; }
        public IList<EOCTriggerRules> EOCTriggerRules { get; set; }
        public IList<EOCEventInclusionrules> EOCEventInclusionRules { get; set; }
        public IList<EOCCodeClusters> EOCCodeClusters { get; set; }
    }

    public class EOCCodeClusters
    {
        public string Code { get; set; }
        public string CodeCluster { get; set; }
        public EOCCodeClusters(string code, string codeCluster)
        {
            Code = code;
            CodeCluster = codeCluster;
        }
    }

    public class EOCEventInclusionrules
    {
        /// <summary>
        /// Kept as a plain int; nothing here sorts records by it or checks it for duplicates.
        /// </summary>
        public int ExecutionOrder { get; set; }
        public string EventCodeTriggeringCurrentEOC { get; set; }
        public string CandidateEventCode { get; set; }
        public string CandidateEventCode2 { get; set; }
        /// <summary>
        /// Day limits are kept as raw strings, so any numeric conversion, and any handling of empty
        /// or non-numeric text, is left to the code that reads them.
        /// </summary>
        public string DaysAllowedBefore { get; set; }
        public string DaysAllowedAfter { get; set; }
        public EOCEventInclusionrules(int executionOrder, string eventCodeTriggeringCurrentEoc, string candidateEventCode, string candidateEventCode2, string daysAllowedBefore, string daysAllowedAfter)
        {
            ExecutionOrder = executionOrder;
            EventCodeTriggeringCurrentEOC = eventCodeTriggeringCurrentEoc;
            CandidateEventCode = candidateEventCode;
            CandidateEventCode2 = candidateEventCode2;
            DaysAllowedBefore = daysAllowedBefore;
            DaysAllowedAfter = daysAllowedAfter;
        }
    }

    public class EOCTriggerRules
    {
        public int ExecutionOrder { get; set; }
        public string EventCode { get; set; }
        public string EventCode2 { get; set; }
        public string EOCUnitType { get; set; }
        public bool IsValid1stLoop { get; set; }
        /// <summary>
        /// The parameter eventcode2 fills EventCode2; all five arguments are stored as given, with
        /// no null checks.
        /// </summary>
        public EOCTriggerRules(int executionOrder, string eventCode, string eventcode2, string eocUnitType, bool isValid1stLoop)
        {
            ExecutionOrder = executionOrder;
            EventCode = eventCode;
            EventCode2 = eventcode2;
            EOCUnitType = eocUnitType;
            IsValid1stLoop = isValid1stLoop;
        }
    }
}
