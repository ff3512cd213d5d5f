/*
 * Wraps a log4net logger behind ILogger. It forwards text at Info, Error and Debug levels, writes
 * objects as their full type name plus JSON, and reports process memory counters. The constructor
 * resolves the log folder, publishes it as the LogDirectory global property, and only then loads
 * the XML configuration, so that configuration can read the folder.
 */
using System;
using System.Configuration;
using System.Diagnostics;

using log4net;
using log4net.Config;
using Newtonsoft.Json;

namespace SYLAVEL.Logg
{
    public class Logger : ILogger
    {
        /// <summary>
        /// Static, so all instances share one value, and each construction overwrites it.
        /// </summary>
        public static string LoggFilMappesti { get; set; }

        private readonly ILog _log = LogManager.GetLogger(typeof(Logger));

        public Logger()
        {
            LoggFilMappesti = ConfigurationManager.AppSettings.Get("LoggFilMappesti");
            // A missing or empty setting falls back to a SYLAVEL.Logg folder at the root of the
            // application's drive, e.g. C:\SYLAVEL.Logg for an app under C:\App.
            if (string.IsNullOrEmpty(LoggFilMappesti))
                LoggFilMappesti = System.IO.Path.Combine(System.IO.Path.GetPathRoot(AppContext.BaseDirectory), "SYLAVEL.Logg");

            // Set before Configure so the folder is known when the configuration is loaded.
            log4net.GlobalContext.Properties["LogDirectory"] = LoggFilMappesti;
            XmlConfigurator.Configure();
        }

        public void Info(string melding)
        {
            _log.Info(melding);
        }

        public void Info(object obj)
        {
            // A null obj throws here, because GetType is called on it.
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
            var proc = Process.GetCurrentProcess();
            // Counters use "N0", so they get the current culture's group separators, e.g. 1234567
            // shows as 1,234,567 under en-US.
            var info = "Minneforbruk; " + melding + " " + Environment.NewLine +
                       "PrivateMemorySize64:  " + proc.PrivateMemorySize64.ToString("N0") + Environment.NewLine +
                       "MaxWorkingSet: " + proc.MaxWorkingSet.ToString("N0") + Environment.NewLine +
                       "PeakWorkingSet64: " + proc.PeakWorkingSet64.ToString("N0") + Environment.NewLine +
                       "VirtualMemorySize64: " + proc.VirtualMemorySize64.ToString("N0") + Environment.NewLine +
                       "PeakVirtualMemorySize64: " + proc.PeakVirtualMemorySize64.ToString("N0");

            _log.Info(info);
        }
    }
}
