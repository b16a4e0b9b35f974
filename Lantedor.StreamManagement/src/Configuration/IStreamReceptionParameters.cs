namespace Lantedor.StreamManagement.Configuration
{
    /// <summary>All the settings of stream reception: the base ones, statistics, timestamping and the socket.</summary>
    public interface IStreamReceptionParameters : IBaseStreamReceptionParameters, IStreamReceptionStatsParameters, IStreamTimestampingParameters
    {
        int MulticastLoopback { get; set; }

        int MulticastTimeToLive { get; set; }

        int SocketReceiveBufferSize { get; set; }
    }
}
