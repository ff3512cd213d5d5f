/*
 * Sets up log4net from a log4net.config file beside the application binaries and registers
 * SylavelLogger as the singleton ISylavelLogger. AddSylavelLogger publishes the log folder as a
 * global property and loads the XML configuration into the entry assembly's repository. It then
 * registers the custom KONFIGURASJON level and gives colored console appenders on the root logger
 * a color per level. Configuration must come before the colors, since the appenders only exist
 * once the file is loaded.
 */
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace SYLAVEL.Logg {
    public static class LoggerServiceCollectionExtension {
        /// <summary>
        /// Same name and value as the level in SylavelLogger; the level-map lookup below is by this
        /// name.
        /// </summary>
        private static readonly Level KonfigLevel = new Level(21000, "KONFIGURASJON");
        public static IServiceCollection AddSylavelLogger(this IServiceCollection services, IConfiguration config) {
            var mappesti = config.GetValue<string>("LoggFilMappesti");

            // Falls back to a fixed folder when the setting is missing or empty.
            if (string.IsNullOrEmpty(mappesti)) {
                mappesti = @"c:\SYLAVEL.Logg";
            }
            // Set before Configure so any reference to this property in log4net.config is resolved
            // when the appenders are built.
            GlobalContext.Properties["LogDirectory"] = mappesti;
            var log4netConfigFileInfo = new System.IO.FileInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config"));
            var log = LogManager.GetRepository(System.Reflection.Assembly.GetEntryAssembly());
                    
            XmlConfigurator.Configure(log, log4netConfigFileInfo);
            AddLogLevelKonfig(log);
            services.AddSingleton<ISylavelLogger, SylavelLogger>();
            return services;
        }

        private static void AddLogLevelKonfig(ILoggerRepository logRepository) {
            // Throws InvalidCastException if the repository is not a log4net Hierarchy.
            var hierarchy = (Hierarchy)logRepository;
            

            // Only added when absent, so calling AddSylavelLogger more than once does not register
            // the level twice.
            if (hierarchy.LevelMap[KonfigLevel.Name] == null) {
                hierarchy.LevelMap.Add(KonfigLevel);
            }
            AddLogLevelKonfig(hierarchy);
        }

        private static void AddLogLevelKonfig(Hierarchy hierarchy) {
            // Only appenders attached directly to the root logger are considered; other appenders
            // keep their configured colors.
            foreach (IAppender appender in hierarchy.Root.Appenders) {
                if (appender is ManagedColoredConsoleAppender consoleAppender) {
                    AddLevelConsoleColors(consoleAppender, Level.Error, ConsoleColor.White, ConsoleColor.Red);
                    AddLevelConsoleColors(consoleAppender, Level.Debug, ConsoleColor.Yellow, ConsoleColor.Black);
                    AddLevelConsoleColors(consoleAppender, Level.Info, ConsoleColor.White, ConsoleColor.Black);
                    AddLevelConsoleColors(consoleAppender, KonfigLevel, ConsoleColor.Green, ConsoleColor.Black);
                    // The appender builds its level-to-color table in ActivateOptions, so the
                    // mappings added above take effect only after this call.
                    consoleAppender.ActivateOptions();
                }
            }
        }
        private static void AddLevelConsoleColors(ManagedColoredConsoleAppender consoleAppender, Level level, ConsoleColor foreColor, ConsoleColor backColor) {
            consoleAppender.AddMapping(new ManagedColoredConsoleAppender.LevelColors() { Level = level, ForeColor = foreColor, BackColor = backColor });
        }
    }
}
