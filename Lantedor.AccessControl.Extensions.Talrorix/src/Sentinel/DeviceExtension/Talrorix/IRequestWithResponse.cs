using System.Collections.Generic;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// A generic request version with response.
    /// </summary>
    /// <seealso cref="AcceptTypes" />
    public interface IRequestWithResponse
    {
        /// <summary>
        /// Gets the accept HTTP headers.
        /// </summary>
        /// <value>
        /// The IEnumerable.
        /// </value>
        IEnumerable<string> AcceptTypes { get; }
    }
}
