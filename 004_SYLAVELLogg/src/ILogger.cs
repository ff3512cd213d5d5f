/*
 * Contract for logging text, objects, errors with exceptions, and process memory usage.
 */
using System;

namespace SYLAVEL.Logg
{
    public interface ILogger
    {
        void Info(string melding);
        void Info(object obj);
        void Error(string melding, Exception ex );
        void Debug(string melding);
        void Debug(object obj);

        void LogMemory(string melding);
    }
}
