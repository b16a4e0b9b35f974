namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    using System.Threading.Tasks;



    /// <summary>
    ///     Represents light <see cref="IRequestSender"/>.
    /// </summary>
    public interface ICommunicator : IRequestSender, IAsyncDisposable
    {
        /// <summary>
        /// Base address for interface.
        /// </summary>
        string RequestBase { get; }

        /// <summary>
        /// An action called when the client cert publickey has been received 
        /// </summary>
        event System.Action<string> OnClientCertificatePublicKeyReceived;

        /// <summary>
        /// An action called when the client cert from csr has been upgraded 
        /// </summary>
        event System.Action<string> OnClientCertificateUpgraded;

        /// <summary>
        /// Fixates a certificate for this session
        /// </summary>
        void PinCertificate(string pubKey);

        /// <summary>
        ///     Performs the login using credentials provided in the constructor.
        /// </summary>
        Task LoginAsync();
        /// <summary>
        /// Process a new rtt sample down the pipeline
        /// </summary>
        /// <param name="sampleDuration">Sample duration</param>
        /// <param name="sampleScale">Scale of sample</param>
        void ProcessRttSample(System.TimeSpan sampleDuration, long sampleScale);
    }
}
