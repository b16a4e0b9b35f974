// Stand-in for the host platform's repository of custom field values, read from the directory through the proxy.
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.AccessControl.Domain.Interfaces
{
    public class CustomFieldValueRepository
    {
        public CustomFieldValueRepository(IDatastoreProxy proxy)
        {
            Proxy = proxy;
        }

        /// <summary>The directory the values are read from.</summary>
        public IDatastoreProxy Proxy { get; }
    }
}
