/*
 * Registers the logger implementation for its interface in a service collection.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace SYLAVEL.Logg
{
    public static class IServiceCollectionExtension
    {
        public static IServiceCollection AddLoggServices(
            this IServiceCollection services,
            IConfiguration konfigurasjon
        )
        {
            // Transient, so each resolution builds a new SYLAVELLogger, which rereads
            // appsettings.json and reconfigures log4net.
            services.AddTransient<INPKLogger, SYLAVELLogger>();

            return services;
        }
    }
}
