using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Wraps a request so that it is sent once only (door commands: a late repeat would be worse than none).
    /// </summary>
    public class NoRetryRequest : IRequest
    {
        public NoRetryRequest(IRequest request)
        {
            Request = request;
            Settings = request.Settings.With(retryAttempts: 0);
        }

        public IRequest Request { get; }
        public Method Method => Request.Method;
        public string Uri => Request.Uri;
        public DateTime CreationTime => Request.CreationTime;
        public RequestSettings Settings { get; }
        public IBodyProvider Body => Request.Body;

        public override string ToString() => $"{Request} (no retry)";
    }
}
