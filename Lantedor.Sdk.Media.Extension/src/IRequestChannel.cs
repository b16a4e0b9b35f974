using System;
using Lantedor.Sdk.Media.Extension.Common;
using Lantedor.Sdk.Workflows;

namespace Lantedor.Sdk.Media.Extension
{
    /// <summary>
    /// Interface that represents a communication channel used to publish request from and to any client, server and many services.
    /// </summary>
    public interface IRequestChannel
    {
        /// <summary>
        /// Add a handler for a specific type of request.
        /// </summary>
        /// <typeparam name="TRequest">Type of request to handle.</typeparam>
        /// <param name="handler">Handler to handle the request.</param>
        void AddRequestHandler<TRequest>(Action<TRequest> handler);

        /// <summary>
        /// Add a handler for a specific type of request.
        /// </summary>
        /// <typeparam name="TRequest">Type of request to handle.</typeparam>
        /// <typeparam name="TResult">Type of result to return.</typeparam>
        /// <param name="handler">Handler to handle the request.</param>
        void AddRequestHandler<TRequest, TResult>(Func<TRequest, TResult> handler);

        /// <summary>
        /// Add a handler for a specific type of request.
        /// </summary>
        /// <typeparam name="TRequest">Type of request to handle.</typeparam>
        /// <typeparam name="TResult">Type of result to return.</typeparam>
        /// <param name="handler">Handler to handle the request.</param>
        void AddRequestHandler<TRequest, TResult>(Action<TRequest, RequestCompletion<TResult>> handler);

        /// <summary>
        /// Removes the handler for a specific type of request if any is registered.
        /// </summary>
        /// <typeparam name="TRequest">Type of request to handle.</typeparam>
        void RemoveRequestHandler<TRequest>();

        /// <summary>
        /// Begins an asynchronous request to be sent to registered handlers.
        /// </summary>
        /// <typeparam name="TRequest">Type of request.</typeparam>
        /// <param name="request">The payload.</param>
        /// <param name="callback">An optional callback to receive notification of completion.</param>
        /// <param name="state">User-provided settings for this asynchronous operation.</param>
        /// <returns>The <see cref="IAsyncResult"/> for this asynchronous operation. You should retain the result to call <see cref="EndSendRequest(IAsyncResult)"/> at a later time.</returns>
        /// <remarks>You must call <see cref="EndSendRequest(IAsyncResult)"/> to finish the operation at a later time.</remarks>
        IAsyncResult BeginSendRequest<TRequest>(TRequest request, AsyncCallback callback, object state);

        /// <summary>
        /// Ends an asynchronous request to be sent to registered handlers.
        /// </summary>
        /// <param name="asyncResult">The <see cref="IAsyncResult"/> for this asynchronous operation. You should retain the result to call <see cref="EndSendRequest(IAsyncResult)"/> at a later time.</param>
        void EndSendRequest(IAsyncResult asyncResult);

        /// <summary>
        /// Ends an asynchronous request to be sent.
        /// </summary>
        /// <typeparam name="TResult">The result value.</typeparam>
        /// <param name="asyncResult">The <see cref="IAsyncResult"/> for this asynchronous operation. You should retain the result to call <see cref="EndSendRequest(IAsyncResult)"/> at a later time.</param>
        /// <returns>The result value for this asynchronous operation.</returns>
        TResult EndSendRequest<TResult>(IAsyncResult asyncResult);
    }

    /// <summary>
    /// List of all exceptions.
    /// </summary>
    public enum SdkMediaExtensionError
    {
        /// <summary>
        /// Unknown error
        /// </summary>
        Unknown,

        /// <summary>
        /// Communication channel closed.
        /// </summary>
        ChannelClosed
    }
}
