// Stand-in for the host platform's Lantedor.Platform.Interfaces.Reporting.IPrintReportSupportsMap (a report that prints a map of its rows and waits for it to be drawn).
namespace Lantedor.Platform.Interfaces.Reporting
{
    public interface IPrintReportSupportsMap
    {
        void ResetMapReadyEvent();

        void SubscribeMapReadyEvent();

        void UnsubscribeMapReadyEvent();

        /// <summary>Waits until the map is drawn, at most the given time.</summary>
        void WaitForMapReadyEvent(int milliseconds);
    }
}
