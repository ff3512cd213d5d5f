/*
 * Registers two interface-to-class mappings as transient services, so every resolution creates a
 * new instance.
 */
using Microsoft.Extensions.DependencyInjection;

namespace SYLAVEL
{
    public static class IServiceCollectionExtension
    {
        public static IServiceCollection AddSYLAVELServices(this IServiceCollection services)
        {
            services.AddTransient<IKjørejobbDirigent, KjørejobbDirigent>();
            services.AddTransient<INPKUnityRegistrator, SYLAVELUnityRegistrator>();

            // Returning the same collection lets callers chain further registrations.
            return services;
        }
    }
}
