// Stand-in for the host platform's route entity (the link between two networks).
using System;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBORoute : IBOEntity
    {
        Guid EndPoint1 { get; set; }

        Guid EndPoint2 { get; set; }

        bool UsePrivateAddressFrom1To2 { get; set; }

        bool UsePrivateAddressFrom2To1 { get; set; }

        NetworkTransports SupportedTransports { get; set; }
    }
}
