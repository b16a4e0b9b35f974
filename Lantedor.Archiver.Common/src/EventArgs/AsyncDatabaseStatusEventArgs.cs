namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Indicates if MSMQ is down.
    /// </summary>
    public class AsyncDatabaseStatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// Values are explicit so the numeric form stays stable if the members are reordered.
        /// </summary>
        public enum MSMQStatus
        {
            Up = 0,
            Down = 1
        }

        public MSMQStatus Status { get; set; }
    }
}
