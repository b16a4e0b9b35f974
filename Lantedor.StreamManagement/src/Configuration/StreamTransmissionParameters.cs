/*
 * Holds the send-side settings of a stream session: how many sends run at once, the multicast
 * loopback and time-to-live values, and one double adjustment each for secure TCP, TCP and UDP.
 * Each value sits in a private field behind a plain get/set property. Every property is marked as
 * a configuration property whose DefaultValue is the matching constant, and as a data member for
 * data contract serialization. The six-argument constructor fills every field from its arguments.
 * The shared Default instance comes from the parameterless constructor, so it carries the fields'
 * starting values, which match the constants.
 */
using System.Runtime.Serialization;

namespace Lantedor.StreamManagement.Configuration
{
    /// <summary>
    /// The class is used to store transmission parameters of stream sessions.
    /// </summary>
    [Lantedor.Configuration.ConfigurationClass]
    [DataContract]
    public sealed class StreamTransmissionParameters
    {
        #region Constants

        /// <summary>
        /// The default value of ConcurrentSendAsync
        /// </summary>
        public const int DefaultConcurrentSendAsync = 2;

        /// <summary>
        /// The default value of MulticastLoopback;
        /// </summary>
        public const int DefaultMulticastLoopback = 1;

        /// <summary>
        /// The default value of MulticastTimeToLive
        /// </summary>
        public const int DefaultMulticastTimeToLive = 64;

        /// <summary>
        /// Default value of TransmittedBytesAdjustmentSecureTcp
        /// </summary>
        public const double DefaultTransmittedBytesAdjustmentSecureTcp = 0;

        /// <summary>
        /// Default value of TransmittedBytesAdjustmentTcp
        /// </summary>
        public const double DefaultTransmittedBytesAdjustmentTcp = 0;

        /// <summary>
        /// Default value of TransmittedBytesAdjustmentUdp
        /// </summary>
        public const double DefaultTransmittedBytesAdjustmentUdp = 0;
        #endregion

        #region Variables

        // The Stream Transmission parameters instance that holds the default values for sending stream.
        public static readonly StreamTransmissionParameters Default = new StreamTransmissionParameters();

        /// <summary>
        /// These initializers give instances built by the parameterless constructor, such as
        /// Default, the values 2, 1 and 64, the same as the Default constants.
        /// </summary>
        private int m_concurrentSendAsync = DefaultConcurrentSendAsync;
        private int m_multicastLoopback = DefaultMulticastLoopback;
        private int m_multicastTimeToLive = DefaultMulticastTimeToLive;
        /// <summary>
        /// These three fields have no initializer, but a double field starts at 0, which matches
        /// the three adjustment constants, so Default reports 0 for each.
        /// </summary>
        private double m_transmittedBytesAdjustmentSecureTcp;
        private double m_transmittedBytesAdjustmentTcp;
        private double m_transmittedBytesAdjustmentUdp;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Gets or sets the number of concurrent SendAsync.
        /// </summary>
        [Lantedor.Configuration.ConfigurationProperty(DefaultValue = DefaultConcurrentSendAsync)]
        [DataMember]
        public int ConcurrentSendAsync
        {
            get { return m_concurrentSendAsync; }
            set { m_concurrentSendAsync = value; }
        }

        /// <summary>
        /// Gets or sets the MulticastLoopback.
        /// </summary>
        [Lantedor.Configuration.ConfigurationProperty(DefaultValue = DefaultMulticastLoopback)]
        [DataMember]
        public int MulticastLoopback
        {
            get { return m_multicastLoopback; }
            set { m_multicastLoopback = value; }
        }

        /// <summary>
        /// Gets or sets the MulticastTimeToLive.
        /// </summary>
        [Lantedor.Configuration.ConfigurationProperty(DefaultValue = DefaultMulticastTimeToLive)]
        [DataMember]
        public int MulticastTimeToLive
        {
            get { return m_multicastTimeToLive; }
            set { m_multicastTimeToLive = value; }
        }
        /// <summary>
        /// Adjustment applied to secure TCP transmissions; the configuration default is 0, and the
        /// setter stores any double as given, with no range check.
        /// </summary>
        [Lantedor.Configuration.ConfigurationProperty(DefaultValue = DefaultTransmittedBytesAdjustmentSecureTcp)]
        [DataMember]
        public double TransmittedBytesAdjustmentSecureTcp
        {
            get { return m_transmittedBytesAdjustmentSecureTcp; }
            set { m_transmittedBytesAdjustmentSecureTcp = value; }
        }

        /// <summary>
        /// Same pattern as the secure TCP adjustment, here for plain TCP, with a configuration
        /// default of 0.
        /// </summary>
        [Lantedor.Configuration.ConfigurationProperty(DefaultValue = DefaultTransmittedBytesAdjustmentTcp)]
        [DataMember]
        public double TransmittedBytesAdjustmentTcp
        {
            get { return m_transmittedBytesAdjustmentTcp; }
            set { m_transmittedBytesAdjustmentTcp = value; }
        }

        /// <summary>
        /// Same pattern again for UDP, with a configuration default of 0.
        /// </summary>
        [Lantedor.Configuration.ConfigurationProperty(DefaultValue = DefaultTransmittedBytesAdjustmentUdp)]
        [DataMember]
        public double TransmittedBytesAdjustmentUdp
        {
            get { return m_transmittedBytesAdjustmentUdp; }
            set { m_transmittedBytesAdjustmentUdp = value; }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Copies each argument into its field without validation, so a zero or negative send count
        /// or time-to-live is kept exactly as passed.
        /// </summary>
        public StreamTransmissionParameters(int concurrentSendAsync, int multicastLoopback, int multicastTimeToLive, double transmittedBytesAdjustmentSecureTcp, double transmittedBytesAdjustmentTcp, double transmittedBytesAdjustmentUdp)
        {
            m_concurrentSendAsync = concurrentSendAsync;
            m_multicastLoopback = multicastLoopback;
            m_multicastTimeToLive = multicastTimeToLive;
            m_transmittedBytesAdjustmentSecureTcp = transmittedBytesAdjustmentSecureTcp;
            m_transmittedBytesAdjustmentTcp = transmittedBytesAdjustmentTcp;
            m_transmittedBytesAdjustmentUdp = transmittedBytesAdjustmentUdp;
        }

        // required for serialization.
        private StreamTransmissionParameters()
        {
        }

        #endregion Constructors

        #region Methods

        public override string ToString()
        {
            // The first format ends with ", " so the two pieces join into one line. For Default
            // this reads "ConcurrentSendAsync: 2, MulticastLoopback: 1, MulticastTimeToLive: 64,
            // StatsCorrectionPercentages SecureTcp: 0, Tcp: 0, Udp: 0". The doubles are formatted
            // with the current culture, so 0.5 may print as 0,5.
            return string.Format("ConcurrentSendAsync: {0}, MulticastLoopback: {1}, MulticastTimeToLive: {2}, ", m_concurrentSendAsync, m_multicastLoopback, m_multicastTimeToLive)
                + string.Format("StatsCorrectionPercentages SecureTcp: {0}, Tcp: {1}, Udp: {2}",
                m_transmittedBytesAdjustmentSecureTcp, m_transmittedBytesAdjustmentTcp, m_transmittedBytesAdjustmentUdp);
        }
        #endregion Methods
    }
}
