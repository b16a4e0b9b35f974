using System;
using System.Collections.Generic;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// One REST request to the unit: verb, path below the unit's base address, settings and optional body.
    /// </summary>
    public interface IRequest
    {
        Method Method { get; }

        /// <summary>Path below the communicator's RequestBase, e.g. "/Controller/Serial".</summary>
        string Uri { get; }

        DateTime CreationTime { get; }

        RequestSettings Settings { get; }

        /// <summary>The body, or null when the request carries none.</summary>
        IBodyProvider Body { get; }
    }

    /// <summary>
    /// A request that expects a response body of the given media types.
    /// </summary>
    public interface IRequestWithResponse : IRequest
    {
        IEnumerable<string> AcceptTypes { get; }
    }

    /// <summary>
    /// A request whose response is parsed into a <typeparamref name="T"/>.
    /// </summary>
    public interface IRequestWithResponseParser<T> : IRequestWithResponse
    {
        IResponseParser<T> ResponseParser { get; }
    }
}
