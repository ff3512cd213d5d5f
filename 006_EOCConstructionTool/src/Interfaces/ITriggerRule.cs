/*
 * Rule applied to one event that returns a bool. The combination dictionary and current EOC
 * default to null, so callers may omit them.
 */
using EOCConstructionTool.Core.Definitions;
using System.Collections.Concurrent;

namespace EOCConstructionTool.Interfaces
{
    public interface ITriggerRule : IRule
    {
        bool Apply(ConcurrentDictionary<long, EOC> eocList, EventData eventData,
             DefinitionsDataStore definitions, ConcurrentDictionary<long, EOCAndEventCombination> eocAndEventCombinationList = null, EOC currentEoc = null);

    }
}
