/*
 * Exposes the media player's request channel to extensions under this SDK's IRequestChannel
 * interface. Every member forwards unchanged to the wrapped channel, so handler registration,
 * removal and the Begin/End request pair keep the channel's own behavior.
 */
using System;
using Lantedor.ServiceModel.Publishing.Messaging;
using Lantedor.Sdk.Workflows;

namespace Lantedor.Sdk.Media.Extension.Contract
{
    /// <summary>
    /// Gives an extension the media player's request channel through this SDK's <see cref="IRequestChannel"/>.
    /// </summary>
    internal sealed class RequestChannelAdapter : IRequestChannel
    {
        private readonly RequestChannel m_channel;

        public RequestChannelAdapter(RequestChannel channel)
        {
            // A null channel is rejected here, so the forwarding members never see a null
            // m_channel.
            Guard.ArgumentNotNull(channel, nameof(channel));
            m_channel = channel;
        }

        public void AddRequestHandler<TRequest>(Action<TRequest> handler) => m_channel.AddRequestHandler(handler);

        public void AddRequestHandler<TRequest, TResult>(Func<TRequest, TResult> handler) => m_channel.AddRequestHandler(handler);

        public void AddRequestHandler<TRequest, TResult>(Action<TRequest, RequestCompletion<TResult>> handler) => m_channel.AddRequestHandler(handler);

        public void RemoveRequestHandler<TRequest>() => m_channel.RemoveRequestHandler<TRequest>();

        public IAsyncResult BeginSendRequest<TRequest>(TRequest request, AsyncCallback callback, object state) => m_channel.BeginSendRequest(request, callback, state);

        /// <summary>
        /// Following the Begin/End pattern, the asyncResult passed to either EndSendRequest
        /// overload is the one BeginSendRequest returned.
        /// </summary>
        public void EndSendRequest(IAsyncResult asyncResult) => m_channel.EndSendRequest(asyncResult);

        public TResult EndSendRequest<TResult>(IAsyncResult asyncResult) => m_channel.EndSendRequest<TResult>(asyncResult);
    }
}
