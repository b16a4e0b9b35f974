using System;
using System.Text;
using System.Xml.Serialization;

using Lantedor.Sentinel.Common.XmlBusinessObjects;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups diagnostic information about the way the unit has reached its current state throught
    /// PING, TCP Read/Write, HTTP layers.
    /// <br />
    /// <para>
    /// Current result does not cover each independent checks but has a higher level roll up of the internal diagnostics.
    /// </para>
    /// <para>
    /// That is to say a failure in reaching through TCP does not imply it could not be reached using HTTP.
    /// </para>
    /// <para>Similarly, it is perfectly possible for the HTTP layer to be unavailable and the unit is still available at the address.</para>
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class PingUnitResult
    {
        /// <summary>
        /// The underlying XML containername. The xml is deserialized as a
        /// means to unit ping supported information to the client.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        readonly PingResultXml m_pingResultXml;
      
        /// <summary>
        /// Authentication result detail.
        /// </summary>        
        public string AuthenticationDetail { get { return m_pingResultXml.AuthenticationDetail; } }

        /// <summary>
        /// Authentication was successful.
        /// </summary>        
        public bool AuthenticationSuccess { get { return m_pingResultXml.AuthenticationSuccess; } }

        /// <summary>
        /// HTTP result detail.
        /// </summary>        
        public string HttpDetail { get { return m_pingResultXml.HttpDetail; } }

        /// <summary>
        /// HTTP access was successful.
        /// </summary>        
        public bool HttpSuccess { get { return m_pingResultXml.HttpSuccess; } }

        /// <summary>
        /// Unit is reachable by HTTP
        /// </summary>        
        public bool HttpSupported { get { return m_pingResultXml.HttpSupported; } }

        /// <summary>
        /// Indicates whether the result succeeded to all previous test
        /// </summary>
        public bool IsSuccessful
        {
            get
            {
                // All four checks must pass; any missing or malformed element makes this throw
                // instead of returning false.
                return PingSuccess && TcpSuccess && HttpSuccess && AuthenticationSuccess;
            }
        }

        /// <summary>
        /// Ping result detail.
        /// </summary>        
        public string PingDetail { get { return m_pingResultXml.PingDetail; } }

        /// <summary>
        /// Ping was successful.
        /// </summary>        
        public bool PingSuccess { get { return m_pingResultXml.PingSuccess; } }

        /// <summary>
        /// TCP result detail.
        /// </summary>        
        public string TcpDetail  { get { return m_pingResultXml.TcpDetail; } }

        /// <summary>
        /// TCP access was successful.
        /// </summary>        
        public bool TcpSuccess  { get { return m_pingResultXml.TcpSuccess; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="s">XML sent by the unit.</param>
        public PingUnitResult(string s = PingResultXml.Default)
        {  
            // deserialize
            m_pingResultXml = (PingResultXml)XmlBusinessObjectBase.Deserialize(s, typeof(PingResultXml), false);
        }

        /// <summary>
        /// Each line calls the success and detail getters, so a malformed element makes ToString
        /// throw too.
        /// </summary>
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();

            buffer.AppendFormat("Ping {0} {1}\r\n", PingSuccess, PingDetail);
            buffer.AppendFormat("Tcp {0} {1}\r\n", TcpSuccess, TcpDetail);
            buffer.AppendFormat("Http {0} {1}\r\n", HttpSuccess, HttpDetail);
            buffer.AppendFormat("Auth {0} {1}\r\n", AuthenticationSuccess, AuthenticationDetail);

            return buffer.ToString();
        }
    }
}
