// Stand-in for the host platform's Lantedor.Platform.Interfaces.Entities.IInternalConfigurationAccessor (named values kept in an entity's XML data).
using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Interfaces.Entities
{
    public interface IInternalConfigurationAccessor
    {
        /// <summary>The values of the keys the entity holds (keys it does not hold are left out).</summary>
        IDictionary<string, object> GetInternalConfigurationProperties(IEnumerable<string> keys);

        void SetInternalConfigurationProperties(IDictionary<string, object> values);
    }
}
