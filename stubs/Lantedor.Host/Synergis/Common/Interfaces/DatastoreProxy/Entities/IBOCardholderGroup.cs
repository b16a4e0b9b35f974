// Stand-in for the host platform's cardholder group business object.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCardholderGroup : IBOEntity
    {
    }
}
