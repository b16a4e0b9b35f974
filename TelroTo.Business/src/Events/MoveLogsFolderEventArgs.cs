/*
 * Settable old and new logs folder strings; unlike its neighbours it doesn't derive from
 * EventArgs.
 */
namespace TelroTo.Business.Events
{
    public class MoveLogsFolderEventArgs
    {
        public string OldLogsFolder { get; set; }
        public string NewLogsFolder { get; set; }
    }
}
