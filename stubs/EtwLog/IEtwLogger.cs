// Stand-in for the product's ETW logging library: an EventSource that takes one message per severity.
namespace EtwLog
{
    public interface IEtwLogger
    {
        void Debug(string msg);
        void DebugException(string msg);
        void Information(string msg);
        void InformationException(string msg);
        void Performance(string msg);
        void PerformanceException(string msg);
        void Warning(string msg);
        void WarningException(string msg);
        void Error(string msg);
        void Fatal(string msg);
        void Assert(string msg);
    }
}
