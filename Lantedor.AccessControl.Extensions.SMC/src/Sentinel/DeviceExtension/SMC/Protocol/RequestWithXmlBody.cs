/*
 * Carries an XML body as a UTF-8 StringBody tagged with the protocol 2.0 media type. The XElement
 * constructor serializes the element unformatted and defers to the string constructor.
 */
using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// A request whose body is an XML document in the unit's protocol 2.0.
    /// </summary>
    public class RequestWithXmlBody : IRequest
    {
        /// <summary>
        /// The parsers also use this constant as their accept type, so requests and answers share
        /// one media type string.
        /// </summary>
        public const string XmlContentType = "application/xml; protocol=2.0";

        public RequestWithXmlBody(DateTime creationTime, Method method, string uri, RequestSettings settings, string xml)
        {
            CreationTime = creationTime;
            Method = method;
            Uri = uri;
            Settings = settings;
            Body = new StringBody(XmlContentType, xml);
        }

        public RequestWithXmlBody(DateTime creationTime, Method method, string uri, RequestSettings settings, System.Xml.Linq.XElement xml)
            : this(creationTime, method, uri, settings, xml.ToString(System.Xml.Linq.SaveOptions.DisableFormatting))
        {
        }

        public Method Method { get; }
        public string Uri { get; }
        public DateTime CreationTime { get; }
        public RequestSettings Settings { get; }
        public IBodyProvider Body { get; }

        /// <summary>
        /// Shows only the method and path, never the body.
        /// </summary>
        public override string ToString() => $"{Method} {Uri}";
    }
}
