// Stand-in for the host platform's cardholder business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCardholder : IBOEntity
    {
    }
}
