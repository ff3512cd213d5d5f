/*
 * Turns a JSON text into a DefinitionsDataStore holding three lists: trigger rules, event
 * inclusion rules and code clusters. All parsing happens in the constructor, which reads the
 * top-level keys "eoctriggerrules", "eoceventinclusionrules" and "eoccodeclusters" and hands each
 * array to a fill method. Each fill method walks its array and builds one definition object per
 * element through the shared field readers. Those readers throw ArgumentException when a required
 * key yields null. GetData returns the store built at construction.
 */
namespace EOCConstructionTool.DefinitionParser
{
    using System;
    using System.Collections.Generic;
    using EOCConstructionTool.Core.Definitions;
    using Newtonsoft.Json;
    public class JsonParser
    {
        /// <summary>
        /// Filled once by the constructor and returned as the same instance by every GetData call,
        /// so all callers share any change made to it.
        /// </summary>
        private DefinitionsDataStore _data;
        public JsonParser(string jsonData)
        {
            _data = new DefinitionsDataStore();
            // Deserializing to object leaves a Newtonsoft token tree, read through dynamic so keys
            // are looked up by string at run time; a missing section makes its fill loop fail
            // rather than give an empty list.
            dynamic jsonObject = JsonConvert.DeserializeObject<object>(jsonData);
            FillEOCTriggerRules(_data, jsonObject["eoctriggerrules"]);
            FillEOCEventInclusionRules(_data, jsonObject["eoceventinclusionrules"]);
            FillEOCCodeClusters(_data, jsonObject["eoccodeclusters"]);
        }

        public DefinitionsDataStore GetData()
        {
            return _data;
        }

        private void FillEOCTriggerRules(DefinitionsDataStore store, dynamic jsonObject)
        {
            // Each fill method assigns a fresh list, so any list already on the store is replaced,
            // not appended to.
            store.EOCTriggerRules = new List<EOCTriggerRules>();

            foreach (var item in jsonObject)
            {
                var executionorder = GetIntegerField(item, "executionorder");
                var eventcode = GetField(item, "eventcode");
                var eventcode2 = GetField(item, "eventcode2");
                var eoctype = GetField(item, "eocunittype");
                // Only the exact text "1" after trimming counts as true; any other value, such as
                // 0 or 2, gives false.
                bool isvalidfirstloop = GetBooleanField(item, "isvalid1stloop");

                var eoctriggerrule = new EOCTriggerRules(executionorder, eventcode, eventcode2, eoctype, isvalidfirstloop);
                store.EOCTriggerRules.Add(eoctriggerrule);
            }
        }

        private void FillEOCEventInclusionRules(DefinitionsDataStore store, dynamic jsonObject)
        {
            store.EOCEventInclusionRules = new List<EOCEventInclusionrules>();

            foreach (var item in jsonObject)
            {
                var executionorder = GetIntegerField(item, "executionorder");
                var eventcodetriggeringcurrenteoc = GetField(item, "eventcodetriggeringcurrenteoc");
                var candidateeventcode = GetField(item, "candidateeventcode");
                var candidateeventcode2 = GetField(item, "candidateeventcode2");
                // Day limits stay as trimmed strings here; no conversion to numbers takes place.
                var daysallowedbefore = GetField(item, "daysallowedbefore");
                var daysallowedafter = GetField(item, "daysallowedafter");

                var eocEventInclusionRule = new EOCEventInclusionrules(executionorder, eventcodetriggeringcurrenteoc, candidateeventcode, candidateeventcode2, daysallowedbefore, daysallowedafter);
                store.EOCEventInclusionRules.Add(eocEventInclusionRule);
            }
        }

        private void FillEOCCodeClusters(DefinitionsDataStore store, dynamic jsonObject)
        {
            store.EOCCodeClusters = new List<EOCCodeClusters>();

            foreach (var item in jsonObject)
            {
                var code = GetField(item, "code");
                var codecluster = GetField(item, "codecluster");

                var eoccodecluster = new EOCCodeClusters(code, codecluster);
                store.EOCCodeClusters.Add(eoccodecluster);
            }
        }

        private string GetField(dynamic jsonObject, string fieldName)
        {
            var value = jsonObject[fieldName];
            // A missing key stops parsing of the whole document with an ArgumentException naming
            // the field, so no partially filled store is handed out.
            if (value == null)
            {
                throw new ArgumentException("Parameter cannot be null", fieldName);
            }
            return value == null ? null : value.ToString().Trim();

        }

        private bool GetBooleanField(dynamic jsonObject, string fieldName)
        {
            var value = jsonObject[fieldName];
            if (value == null)
            {
                throw new ArgumentException("Parameter cannot be null", fieldName);
            }
            return value.ToString().Trim() == "1";

        }

        private int GetIntegerField(dynamic jsonObject, string fieldName)
        {
            var value = jsonObject[fieldName];
            if (value == null)
            {
                throw new ArgumentException("Parameter cannot be null", fieldName);
            }
            // Convert.ToInt32 goes through the token's IConvertible support, so a numeric string
            // such as "3" also yields 3, while non-numeric text throws.
            return Convert.ToInt32(value);
        }
    }
}
