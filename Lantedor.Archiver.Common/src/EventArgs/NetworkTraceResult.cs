using System.Xml.Serialization;

using Lantedor.Sentinel.Common.XmlBusinessObjects;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Groups the result of a network capture performed by the unit.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class NetworkTraceResult
    {
        /// <summary>
        /// The underlying XML container. The xml is deserialized as a
        /// means to bring the unit's capture information to the client.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        readonly NetworkTraceResultXml m_networkTRaceResultXml;

        /// <summary>
        /// Path to the captured file.
        /// </summary>
        public string DumpFile
        {
            // All members read through the deserialized container, which is fixed at construction
            // and never replaced.
            get { return m_networkTRaceResultXml.DumpFile; }
        }

        /// <summary>
        /// Report Status Code.
        /// </summary>
        public int StatusCode
        {
            get { return m_networkTRaceResultXml.StatusCode; }
        }

        /// <summary>
        /// Returns <see cref="DumpFile" /> with a prefix and post fix.
        /// </summary>
        public string DumpFileDetails
        {
            get { return m_networkTRaceResultXml.DumpFileDetail; }
        }

        /// <summary>
        /// Returns <see cref="StatusCode" /> with a prefix and post fix.
        /// </summary>
        public string StatucCodeDetails
        {
            get { return m_networkTRaceResultXml.StatusCodeDetail; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="s">XML sent by the unit.</param>
        public NetworkTraceResult(string s)
        {
            // deserialize
            m_networkTRaceResultXml = (NetworkTraceResultXml)XmlBusinessObjectBase.Deserialize(s, typeof(NetworkTraceResultXml), false);
        }

    }
}
