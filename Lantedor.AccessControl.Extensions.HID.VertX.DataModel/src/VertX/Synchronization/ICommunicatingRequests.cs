namespace VertX.Synchronization
{
    /// <summary>
    /// Communicating requests.
    /// </summary>
    public interface ICommunicatingRequests
    {
        /// <summary>
        /// Traces a message.
        /// </summary>
        void Trace(string message);
    }
}
