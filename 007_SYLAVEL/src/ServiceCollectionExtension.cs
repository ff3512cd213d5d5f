/*
 * Registers the SYLAVEL implementations with Microsoft dependency injection as transient services.
 */
using Microsoft.Extensions.DependencyInjection;

namespace SYLAVEL;

public static class ServiceCollectionExtension
{
    public static IServiceCollection AddSylavelServices(this IServiceCollection services)
    {
        // Transient means each resolve creates a new instance.
        services.AddTransient<IKjørejobbDirigent, KjørejobbDirigent>();
        services.AddTransient<INPKUnityRegistrator, SYLAVELUnityRegistrator>();
        
        // Returning the same collection lets callers chain further registrations.
        return services;
    }
}
