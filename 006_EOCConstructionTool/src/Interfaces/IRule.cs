/*
 * Base for every rule: it exposes a readable Description and is IDisposable.
 */
using System;

namespace EOCConstructionTool.Interfaces
{

    public interface IRule : System.IDisposable
    {
        string Description { get; }
    }
}
