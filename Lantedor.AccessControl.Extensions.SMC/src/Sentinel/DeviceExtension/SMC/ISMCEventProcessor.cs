namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using global::SMC.Protocol.HostEvents;

    /// <summary>
    ///     处理事件的接口
    /// </summary>
    public interface ISMCEventProcessor
    {
        /// <summary>
        ///     处理实时主机事件
        /// </summary>
        /// <param name="events">The events.</param>
        Task ProcessLiveEventsAsync(IEnumerable<Live> events);

        /// <summary>
        ///     处理离线主机事件
        /// </summary>
        /// <param name="events">事件</param>
        Task ProcessOfflineEventsAsync(IEnumerable<AccessControlEvent> events);

        /// <summary>
        ///     Messages the batch acknowledged.
        /// </summary>
        /// <param name="idBatch">The identifier batch.</param>
        void MessageBatchAcknowledged(Guid idBatch);

        /// <summary>
        ///     Messages the batch failed.
        /// </summary>
        /// <param name="idBatch">The identifier batch.</param>
        void MessageBatchFailed(Guid idBatch, string reason);
    }
}
