using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Interfaces;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Talrorix-specific communicator.
    /// </summary>
    /// <seealso cref="IRequestSender"/>
    /// <seealso cref="IAsyncDisposable"/>
    public interface ITalrorixCommunicator : ICommunicator
    {
        /// <summary>
        /// Gets the retransmission timeout network contribution due to network delay.
        /// </summary>
        /// <value>
        /// The round trip delay based retransmission timeout contribution value.
        /// </value>
        TimeSpan RetransmissionTimeoutNetworkContribution { get; }

        /// <summary>
        /// Gets the client certificate restricted.
        /// </summary>
        /// <value>
        /// The client certificate restricted.
        /// </value>
        string RestrictedClientCertificate { get; }

        /// <summary>
        /// Called from Hal to add external certificates to the communicator.
        /// </summary>
        /// <param name="pubKey">Public key to add.</param>
        void PinCertificate(string pubKey);

        /// <summary>
        /// Logs in to the unit.
        /// </summary>
        /// <param name="authMechanism">The authentication mechanism.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task representing this operation.</returns>
        Task LoginAsync(AuthenticationMechanism authMechanism, CancellationToken cancellationToken);

        /// <summary>
        /// Processes the return trip time sample by integrating it into the collected data.
        /// </summary>
        /// <param name="sampleDuration">The sample duration.</param>
        /// <param name="sampleScale">The sample value in milliseconds (usually the same as the value, except in unit tests).</param>
        /// <remarks>Full averaging is performed.</remarks>
        void ProcessRttSample(TimeSpan sampleDuration, long sampleScale);

        /// <summary>
        /// Sends the powered by lantedor request and get response.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="result">The result.</param>
        /// <param name="SendAndGetResponse">The send and get response function.</param>
        void SendPoweredByLantedorRequestAndGetResponse(IPoweredByLantedorRequest request, CancellationToken cancellationToken, TaskCompletionSource<System.Net.Http.HttpResponseMessage> result, Func<long, IPoweredByLantedorRequest, CancellationToken?, Task<System.Net.Http.HttpResponseMessage>> SendAndGetResponse);

        /// <summary>
        /// Adds a handler to the event issued when the client decided to upgrade its public key.
        /// </summary>
        event Action<string> OnClientCertificatePublicKeyReceived;

        /// <summary>
        /// Adds a handler to the event issued when client upgraded its certificate.
        /// </summary>
        event Action<string> OnClientCertificateUpgraded;
    }
}
