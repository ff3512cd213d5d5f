/*
 * Rule that updates the shared EOC dictionary for one event and the current EOC, returning
 * nothing.
 */
using EOCConstructionTool.Core.Definitions;
using System.Collections.Concurrent;

namespace EOCConstructionTool.Interfaces
{
    public interface IFeatureRule : IRule
    {
        void Apply(ConcurrentDictionary<long, EOC> eocList, EventData eventData, EOC currentEoc, DefinitionsDataStore data);
    }
}
