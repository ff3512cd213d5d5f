/*
 * Wraps log4net behind a small logging interface: the constructor reads a log folder from
 * appsettings.json, falls back to a fixed path when none is set, publishes that folder to
 * log4net's global context and then configures log4net from log4net.config in the application's
 * base directory. The logging methods forward to one log4net logger. Objects are logged as their
 * type name plus JSON, and memory figures as a multi-line Info entry.
 */
using log4net;
using log4net.Config;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace SYLAVEL.Logg
{
    public interface INPKLogger
    {
        void Info(string melding);
        void Info(object obj);
        void Error(string melding, Exception ex);
        void Debug(string melding);
        void Debug(object obj);

        void LogMemory(string melding);
    }

    public class SYLAVELLogger : INPKLogger
    {
        /// <summary>
        /// Named after the interface type, so every entry carries that logger name whichever class
        /// calls it.
        /// </summary>
        private readonly ILog _log = LogManager.GetLogger(typeof(INPKLogger));
        private IConfiguration _innstillinger { get; }
        /// <summary>
        /// Static, so each new instance overwrites the value seen by all instances.
        /// </summary>
        public static string? LoggFilMappesti { get; set; }

        public SYLAVELLogger()
        {
            // The entry assembly's repository is the one configured at the end of the constructor.
            var repo = LogManager.GetRepository(Assembly.GetEntryAssembly());

            var builder = new ConfigurationBuilder();
            // Throws if appsettings.json is missing from the current directory, because the file
            // is not optional.
            _innstillinger = BuildConfig(builder);

            LoggFilMappesti = _innstillinger.GetValue<string>("LoggFilMappesti");

            if (string.IsNullOrEmpty(LoggFilMappesti))
            {
                LoggFilMappesti = "c:\\SYLAVEL.Logg";
            }

            var log4netconfig = new FileInfo(
                AppDomain.CurrentDomain.BaseDirectory + "\\log4net.config"
            );
            // Stored under the key LogDirectory before Configure runs, so the configuration can
            // read the folder while it is loaded.
            log4net.GlobalContext.Properties["LogDirectory"] = LoggFilMappesti;
            XmlConfigurator.Configure(repo, log4netconfig);
        }

        private static IConfiguration BuildConfig(IConfigurationBuilder builder)
        {
            return builder
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", optional: false, reloadOnChange: false)
                .Build();
        }

        public void Info(string melding)
        {
            _log.Info(melding);
        }

        public void Info(object obj)
        {
            // obj must not be null, since GetType is called on it; the JSON shows what Newtonsoft
            // serializes, normally public members.
            _log.Info("Type: " + obj.GetType().FullName + ", Atributter: " + JsonConvert.SerializeObject(obj));
        }

        public void Error(string melding, Exception ex)
        {
            _log.Error(melding, ex);
        }

        public void Debug(string melding)
        {
            _log.Debug(melding);
        }

        public void Debug(object obj)
        {
            _log.Debug("Type: " + obj.GetType().FullName + ", Atributter: " + JsonConvert.SerializeObject(obj));
        }

        public void LogMemory(string melding)
        {
            Process currentProc = Process.GetCurrentProcess();
            // "N0" formats with group separators and no decimals, so 1234567 prints as 1,234,567
            // under en-US culture.
            var tekst =
                "Minneforbruk; "
                + melding
                + " "
                + Environment.NewLine
                + "PrivateMemorySize64:  "
                + currentProc.PrivateMemorySize64.ToString("N0")
                + Environment.NewLine
                + "MaxWorkingSet: "
                + currentProc.MaxWorkingSet.ToString("N0")
                + Environment.NewLine
                + "PeakWorkingSet64: "
                + currentProc.PeakWorkingSet64.ToString("N0")
                + Environment.NewLine
                + "VirtualMemorySize64: "
                + currentProc.VirtualMemorySize64.ToString("N0")
                + Environment.NewLine
                + "PeakVirtualMemorySize64: "
                + currentProc.PeakVirtualMemorySize64.ToString("N0");

            _log.Info(tekst);
        }
    }
}
