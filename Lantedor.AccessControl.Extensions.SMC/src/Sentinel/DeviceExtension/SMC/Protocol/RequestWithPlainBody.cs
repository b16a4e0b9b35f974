using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// A request whose body is a form-encoded or plain text string (login form, output state "true"/"false").
    /// The body is not logged: it may hold credentials.
    /// </summary>
    public class RequestWithPlainBody : IRequest
    {
        public RequestWithPlainBody(DateTime creationTime, Method method, string uri, RequestSettings settings, string body)
        {
            CreationTime = creationTime;
            Method = method;
            Uri = uri;
            Settings = settings;
            Body = new StringBody("application/x-www-form-urlencoded", body, canLogBody: false);
        }

        public Method Method { get; }
        public string Uri { get; }
        public DateTime CreationTime { get; }
        public RequestSettings Settings { get; }
        public IBodyProvider Body { get; }

        public override string ToString() => $"{Method} {Uri}";
    }
}
