namespace Lantedor.StreamManagement.Configuration
{
    /// <summary>
    /// An interface for StreamReceptionParameters
    /// </summary>
    public interface IBaseStreamReceptionParameters
    {
        /// <summary>
        /// Gets or sets the number of concurrent ReceiveAsync.
        /// </summary>
        int ConcurrentReceiveAsync { get;set; }

        /// <summary>
        /// Gets or sets the size of the buffer.
        /// </summary>
        int NetworkReaderBufferSize { get; set; }

        /// <summary>
        /// Gets or sets the timeout to declare bitrate reduction.
        /// </summary>
        int InitialReceptionCheckTimeout { get; set; }

        /// <summary>
        /// Gets or sets the tolerance in milliseconds from the original
        /// server-side timestamp before beeing late.
        /// </summary>
        int ReceptionCheckTimeout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the received buffer
        /// should be copied before being passed to the stream source or 
        /// if the ownership of the buffer should be given from the stream reception
        /// layer to the stream source.
        /// This is an optimization for TCP streams.
        /// </summary>
        bool CopyReceptionBuffer { get; set; }
    }
}
