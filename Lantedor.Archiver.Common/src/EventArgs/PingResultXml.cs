using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Lantedor.Sentinel.Common.XmlBusinessObjects;

namespace Lantedor.Archiver.Common.EventArgs
{
    /// <summary>
    /// Xml dedicated to serialization and deserialization. Use to
    /// communicate unit communication diagnostics.
    /// </summary>    
    [XmlRoot(ElementName = "DiagnosticParameters")]
    [System.Runtime.Serialization.DataContract]
    public class PingResultXml
    {
        // Default diagnostic result, reporting every check as failed.
        public const string Default =
            "\r\n" +
            "            <DiagnosticParameters>\r\n" +
            "                <PingResult>F:::failed</PingResult>\r\n" +
            "                <TcpResult>F:::failed</TcpResult>\r\n" +
            "                <HttpResult>F:::notsupported</HttpResult>\r\n" +
            "                <AuthenticationResult>F:::STE_LABEL_AUTHENTICATION_UNKNOWN</AuthenticationResult>\r\n" +
            "            </DiagnosticParameters>";

        /// <summary>
        /// Each result reads "&lt;status&gt;:::&lt;detail&gt;"; the status before the separator
        /// decides success, the text after it is the detail.
        /// </summary>
        const string Separator = ":::";
        const string SuccessString = "S";

        /// <summary>
        /// An HTTP detail of exactly "failed" counts as a plain failure, not as lack of HTTP
        /// support.
        /// </summary>
        const string HttpFailure = "failed";
        
        /// <summary>
        /// Returns the detail of <see cref="HttpResult"/>.
        /// </summary>
        [XmlIgnore]          
        public string HttpDetail
        {
            get
            {
                return Details(HttpResult);
            }
        }

        /// <summary>
        /// HTTP authentication layer request returned
        /// </summary>
        [XmlElement("HttpResult")]
        [System.Runtime.Serialization.DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string HttpResult { get; set; }

        /// <summary>
        /// HTTP access was successful.
        /// </summary>
        [XmlIgnore]        
        public bool HttpSuccess
        {
            get
            {
                return Success(HttpResult);
            }
        }

        /// <summary>
        /// Returns the detail of <see cref="PingResult"/>.
        /// </summary>
        [XmlIgnore]        
        public string PingDetail
        {
            get
            {
                return Details(PingResult);
            }
        }

        /// <summary>
        /// Value of the ping result.
        /// </summary>
        [XmlElement("PingResult")]
        [System.Runtime.Serialization.DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string PingResult { get; set; }

        /// <summary>
        /// Ping was successful.
        /// </summary>        
        [XmlIgnore]
        public bool PingSuccess
        {
            get
            {
                return Success(PingResult);
            }
        }

        /// <summary>
        /// Returns the detail of <see cref="TcpResult"/>.
        /// </summary>
        [XmlIgnore]
        public string TcpDetail
        {
            get
            {
                return Details(TcpResult);
            }
        }

        /// <summary>
        /// Value of the TCP access result.
        /// </summary>
        [XmlElement("TcpResult")]
        [System.Runtime.Serialization.DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TcpResult { get; set; }

        /// <summary>
        /// TCP access was successful.
        /// </summary>        
        [XmlIgnore]
        public bool TcpSuccess
        {
            get
            {
                return Success(TcpResult);
            }
        }

        /// <summary>
        /// Value of the authentication result.
        /// </summary>
        [XmlElement("AuthenticationResult")]
        [System.Runtime.Serialization.DataMember]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AuthenticationResult { get; set; }

        /// <summary>
        /// Authentication was successful.
        /// </summary>        
        [XmlIgnore]
        public bool AuthenticationSuccess
        {
            get
            {
                return Success(AuthenticationResult);
            }
        }

        /// <summary>
        /// Returns the detail of <see cref="AuthenticationResult"/>.
        /// </summary>
        [XmlIgnore]
        public string AuthenticationDetail
        {
            get
            {
                return Details(AuthenticationResult);
            }
        }

        [XmlIgnore]
        public bool HttpSupported
        {
            get
            {
                // Supported when HTTP succeeded, or when it failed with an empty detail or
                // "failed". Example: "F:::failed" gives true, "F:::notsupported" gives false.
                if (HttpSuccess)
                {
                    return true;
                }

                string details = HttpDetail;
                return string.IsNullOrEmpty(details) || details == HttpFailure;
            }
        }

        /// <summary>
        /// Contains node not compatible with this assembly but sent by the unit.
        /// </summary>
        [XmlAnyElement]
        public System.Xml.XmlElement[] Compatibility { get; set; }

        /// <summary>
        /// Create an instance of <see cref="PingResultXml"/>.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static PingResultXml Deserialize(string s)
        {
            // The last argument is passed as false; unknown elements land in Compatibility through
            // XmlAnyElement.
            return (PingResultXml) XmlBusinessObjectBase.Deserialize(s, typeof (PingResultXml), false);
        }

        /// <summary>
        /// Returns the part of the result that follows the separator.
        /// </summary>
        public string Details(string result)
        {
            // A null, empty or separator-less result throws ArgumentException, so every detail and
            // success property throws on a missing element.
            if (string.IsNullOrEmpty(result) || result.IndexOf(Separator) == -1)            
            {
                throw new ArgumentException(string.Format("String should contain separator: {0}", Separator));
            }

            // Example: "F:::failed" gives "failed"; only the first separator splits, so later ones
            // stay in the detail.
            return result.Substring(result.IndexOf(Separator) + Separator.Length);
        }

        /// <summary>
        /// Reports success for the specified protocol tested.
        /// </summary>
        public bool Success(string result)
        {
            if(string.IsNullOrEmpty(result) || result.IndexOf(Separator)== -1)
            {
                throw new ArgumentException(string.Format("String should contain separator: {0}",Separator));
            }

            // The status is compared without regard to case. Example: "s:::ok" succeeds,
            // "F:::failed" does not.
            return result.Substring(0, result.IndexOf(Separator)).ToUpperInvariant().CompareTo(SuccessString) == 0;
        }
    }
}
