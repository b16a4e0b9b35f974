/*
 * Request carries a verb, a path, a creation time and send settings, with no body. Request<T> adds
 * a parser that reads the response body into a T, and the parser also supplies the media types the
 * request accepts.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// A request without body and without response body (commands, deletions).
    /// </summary>
    public class Request : IRequest
    {
        /// <summary>
        /// Callers pass DateTime.UtcNow as creationTime; the settings' DontRetryAfter window is
        /// counted from it.
        /// </summary>
        public Request(DateTime creationTime, Method method, string uri, RequestSettings settings)
        {
            CreationTime = creationTime;
            Method = method;
            Uri = uri;
            Settings = settings;
        }

        public Method Method { get; }
        public string Uri { get; }
        public DateTime CreationTime { get; }
        public RequestSettings Settings { get; }
        /// <summary>
        /// A null body means nothing is written. Being virtual, a subclass can supply a body.
        /// </summary>
        public virtual IBodyProvider Body => null;

        public override string ToString() => $"{Method} {Uri}";
    }

    /// <summary>
    /// A request whose response body is parsed into a <typeparamref name="T"/>.
    /// </summary>
    public class Request<T> : Request, IRequestWithResponseParser<T>
    {
        public Request(DateTime creationTime, Method method, string uri, RequestSettings settings, IResponseParser<T> responseParser)
            : base(creationTime, method, uri, settings)
        {
            ResponseParser = responseParser;
        }

        public IResponseParser<T> ResponseParser { get; }

        /// <summary>
        /// The accepted types come from the parser, so they match what it can read; a
        /// HostEventsParser, for example, yields only RequestWithXmlBody.XmlContentType.
        /// </summary>
        public IEnumerable<string> AcceptTypes => ResponseParser.AcceptTypes;
    }
}
