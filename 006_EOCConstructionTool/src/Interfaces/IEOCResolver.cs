/*
 * Contract for a component that turns a list of events into an EOCResult.
 */
using System.Collections.Generic;

namespace EOCConstructionTool.Interfaces
{
    public interface IEOCResolver
    {
        EOCResult Execute(List<EventData> events);
    }
}
