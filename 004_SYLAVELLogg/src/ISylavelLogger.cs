/*
 * Logging contract: text or object messages at info, debug and configuration levels, errors with
 * an exception, and process memory reports.
 */
namespace SYLAVEL.Logg
{
    public interface ISylavelLogger
    {
        void Info(string melding);
        void Info(object obj);

        void Error(string melding, Exception ex);

        void Debug(string melding);
        void Debug(object obj);

        void LogMemory(string melding);

        void Konfig(string melding);
        void Konfig(object obj);



    }
}
