// Stand-in for the host platform's area business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOArea : IBOEntity
    {
    }
}
