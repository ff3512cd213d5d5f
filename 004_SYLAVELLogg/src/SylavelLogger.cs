/*
 * Implements ISylavelLogger on top of a log4net logger named after this class. Text messages pass
 * straight through. Objects are logged as their full type name plus a JSON serialization made with
 * Newtonsoft.Json. Configuration messages use the custom KONFIGURASJON level. Memory reports read
 * counters from the current process and log them at info.
 */
using System.Diagnostics;
using log4net;
using log4net.Core;
using Newtonsoft.Json;

namespace SYLAVEL.Logg {
    public class SylavelLogger : ISylavelLogger
    {
        

        /// <summary>
        /// Same name and value as the level registered by LoggerServiceCollectionExtension.
        /// </summary>
        private static readonly Level KonfigLevel = new Level(21000, "KONFIGURASJON");
        private readonly ILog _log;

        public SylavelLogger()
        {
            _log = LogManager.GetLogger(typeof(SylavelLogger));
        }

        public void Info(string melding)
        {
            _log.Info(melding);
        }

        public void Info(object obj)
        {
            
            // A null obj throws at GetType. For example, an object of class Ns.P with Id 5 yields
            // "Type: Ns.P, Attributter: {"Id":5}".
            var melding = "Type: " + obj.GetType().FullName + ", Attributter: " + JsonConvert.SerializeObject(obj);
            _log.Info(melding);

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
            
            var melding = "Type: " + obj.GetType().FullName + ", Attributter: " + JsonConvert.SerializeObject(obj);
            _log.Debug(melding);
            
        }

        public void Konfig(string melding)
        {
            // ILog has no method for custom levels, so the underlying ILogger is called directly;
            // typeof(SylavelLogger) marks the wrapper boundary for caller location info, and no
            // exception is attached.
            _log.Logger.Log(typeof(SylavelLogger), KonfigLevel, melding, null);
        }

        public void Konfig(object obj)
        {

            _log.Logger.Log(typeof(SylavelLogger), KonfigLevel,
                "Type: " + obj.GetType().FullName + ", Attributter: " + JsonConvert.SerializeObject(obj), null);

        }
        public void LogMemory(string melding)
        {
            var process = Process.GetCurrentProcess();

            // N0 gives digit grouping with no decimals in the current culture, e.g. 1234567
            // becomes 1,234,567 under en-US.
            var melding2 = $@"Minneforbruk; {melding}
PrivateMemorySize64:  {process.PrivateMemorySize64:N0}
MaxWorkingSet: {process.MaxWorkingSet:N0}
PeakWorkingSet64: {process.PeakWorkingSet64:N0}
VirtualMemorySize64: {process.VirtualMemorySize64:N0}
PeakVirtualMemorySize64: {process.PeakVirtualMemorySize64:N0}";
            _log.Info(melding2);
        }
       
    }
}
