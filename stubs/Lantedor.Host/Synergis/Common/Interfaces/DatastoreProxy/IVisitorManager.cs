// Stand-in for the host platform's datastore proxy: the visitors.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IVisitorManager
    {
        /// <summary>The visitor of that id, or null.</summary>
        IBOVisitor GetVisitor(Guid visitorGuid);
    }
}
