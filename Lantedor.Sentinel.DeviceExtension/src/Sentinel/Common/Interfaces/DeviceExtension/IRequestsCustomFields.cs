using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// A unit descriptor naming the custom fields its unit wants to receive.
    /// </summary>
    public interface IRequestsCustomFields
    {
        IEnumerable<CustomFieldDefinition> RequestedCustomFields { get; }
    }
}
