/*
 * Logging provider for Microsoft.Extensions.Logging that discards everything: each logger it
 * creates reports every level as disabled, ignores Log calls and hands out one shared no-op scope.
 */
using Microsoft.Extensions.Logging;

namespace SYLAVEL.Logg;

public sealed class NullLoggerProvider : ILoggerProvider
{
    private bool _disposed;

    public Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName)
    {
        return new NullLogger();
    }

    public void Dispose()
    {
        // Dispose only records the flag; a repeated call returns early.
        if (_disposed)
        {
            return;
        }

        _disposed = true;
    }

    private sealed class NullLogger : Microsoft.Extensions.Logging.ILogger
    {
        IDisposable? Microsoft.Extensions.Logging.ILogger.BeginScope<TState>(TState state)
        {
            return NullScope.Instance;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // Returning false lets callers skip building the message at all.
            return false;
        }

        public void Log<TState>(
            LogLevel logLevel,
            EventId eventId,
            TState state,
            Exception? exception,
            Func<TState, Exception?, string> formatter
        )
        {
        }
    }

    private sealed class NullScope: IDisposable
    {
        private NullScope()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// One instance serves every scope, since disposing it does nothing.
        /// </summary>
        public static readonly NullScope Instance = new();
    }
}
