// Stand-in for the host platform's credential business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCredential : IBOEntity
    {
    }
}
