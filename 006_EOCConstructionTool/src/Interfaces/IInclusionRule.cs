/*
 * Rule that decides whether an event joins the current EOC. The InclusionRule implementation
 * records matches in both dictionaries and returns the result of adding the combination.
 */
using EOCConstructionTool.Core.Definitions;
using System.Collections.Concurrent;

namespace EOCConstructionTool.Interfaces
{
    public interface IInclusionRule : IRule
    {
        bool Apply(ConcurrentDictionary<long, EOC> eocList, EventData eventData, EOC currentEOC,
                     DefinitionsDataStore definitions, ConcurrentDictionary<long, EOCAndEventCombination> eocAndEventCombinationsList);
    }
}
