/*
 * Declares a hook that adds registrations to a given Unity container.
 */
using Unity;

namespace SYLAVEL;

public interface INPKUnityRegistrator
{
    void Register(IUnityContainer container);
}
