// Stand-in for the DRG grouper, which can't be had here. It holds only the members that
// SYLAVEL.Regler calls. Its definition file is its own plain JSON:
//   { "fallback": "470",
//     "drg": [ { "code": "288B", "name": "...", "mdc": "10", "diagnoses": ["E66"], "procedures": ["JDF10"] } ],
//     "dg":  [ { "code": "F32", "varval": "19X99" } ] }
// Execute returns the first "drg" entry, in file order, that one of the case's procedure codes
// or its main diagnosis (the first code of the first pair) leads to; else the fallback code.
// The result's (major) diagnostic category is the "mdc" of the code returned.
// "dg" is read by the rules themselves, not by the stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRG.Core.Types;
using Newtonsoft.Json.Linq;

namespace DRG
{
    public class DrgResolver
    {
        public DefinitionsStore DefinitionsStore { get; private set; }

        public void LoadDefinitionDataFromJsonFile(string jsonDataFilePath)
        {
            var json = JObject.Parse(File.ReadAllText(jsonDataFilePath));
            var store = new DefinitionsStore { FallbackCode = (string)json["fallback"] };
            foreach (var drg in json["drg"] ?? new JArray())
            {
                var entry = new DefinitionsStore.Entry
                {
                    Code = (string)drg["code"],
                    Mdc = (string)drg["mdc"] ?? throw new InvalidDataException("Every code needs its mdc."),
                    Diagnoses = (drg["diagnoses"] ?? new JArray()).Select(d => (string)d).ToList(),
                    Procedures = (drg["procedures"] ?? new JArray()).Select(p => (string)p).ToList()
                };
                store.Entries.Add(entry);
                store.DrgNames[entry.Code] = (string)drg["name"] ?? entry.Code;
            }
            if (store.FallbackCode == null || !store.DrgNames.ContainsKey(store.FallbackCode))
            {
                throw new InvalidDataException("The fallback code must be one of the file's codes.");
            }
            DefinitionsStore = store;
        }

        public DrgGroupingResult Execute(CaseData caseData)
        {
            if (DefinitionsStore == null)
            {
                throw new InvalidOperationException("No definition data loaded.");
            }
            if (!int.TryParse(caseData.Age, out _) || !int.TryParse(caseData.LengthOfStay, out _))
            {
                throw new ArgumentException("Age and LengthOfStay must be whole numbers.");
            }
            var hoveddiagnose = caseData.DiagnoseCodes.OrderBy(d => d.SequenceNo).Select(d => d.Code1).FirstOrDefault();
            var index = DefinitionsStore.Entries.FindIndex(e =>
                e.Procedures.Intersect(caseData.ProcedureCodes).Any() ||
                (hoveddiagnose != null && e.Diagnoses.Contains(hoveddiagnose)));
            var entry = index >= 0 ? DefinitionsStore.Entries[index] : DefinitionsStore.Entries.First(e => e.Code == DefinitionsStore.FallbackCode);
            return new DrgGroupingResult
            {
                Result = entry.Code,
                Code = index >= 0 ? "0" : "1",
                GroupingRule = index >= 0 ? (index + 1).ToString() : "0",
                DiagnosticCategory = entry.Mdc,
                MajorDiagnosticCategory = entry.Mdc,
                ComplicationAndComorbidityLevel = Math.Max(0, caseData.DiagnoseCodes.Count - 1),
                OtherFeatures = string.Empty,
                DiagnosisPropertyCount = caseData.DiagnoseCodes.Count,
                ComplicationPropertyCount = Math.Max(0, caseData.DiagnoseCodes.Count - 1)
            };
        }
    }

    public class DefinitionsStore
    {
        public class Entry
        {
            public string Code;
            public string Mdc;
            public List<string> Diagnoses;
            public List<string> Procedures;
        }

        public Dictionary<string, string> DrgNames { get; } = new Dictionary<string, string>();
        internal List<Entry> Entries { get; } = new List<Entry>();
        internal string FallbackCode { get; set; }
    }

    public class CaseData
    {
        public string Age { get; set; }
        public string Sex { get; set; }
        public string LengthOfStay { get; set; }
        public string DischargeMode { get; set; }
        public List<DiagnosisPair> DiagnoseCodes { get; set; } = new List<DiagnosisPair>();
        public List<string> ProcedureCodes { get; set; } = new List<string>();
    }

    public class DrgGroupingResult
    {
        public string Result { get; set; }
        public string GroupingRule { get; set; }
        public string Code { get; set; }
        public string DiagnosticCategory { get; set; }
        public string MajorDiagnosticCategory { get; set; }
        public int ComplicationAndComorbidityLevel { get; set; }
        public string OtherFeatures { get; set; }
        public int DiagnosisPropertyCount { get; set; }
        public int ComplicationPropertyCount { get; set; }
    }

    /// <summary>
    /// Named by an alias in the rules (S_rtjenesteHReseptOppgj_rsdataEgenskapstilordning_2025);
    /// none of its members is called.
    /// </summary>
    public static class DateUtil
    {
    }
}

namespace DRG.Core.Types
{
    public class DiagnosisPair
    {
        public DiagnosisPair(string code1, string code2, int sequenceNo)
        {
            Code1 = code1;
            Code2 = code2;
            SequenceNo = sequenceNo;
        }

        public string Code1 { get; }
        public string Code2 { get; }
        public int SequenceNo { get; }
    }
}
