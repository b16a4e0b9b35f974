// Stand-in for the host platform's mobile application business object (a user's phone running the mobile app).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOMobileApplication : IBOEntity
    {
        /// <summary>The video unit that streams the phone's camera.</summary>
        Guid MobileVideoUnitId { get; }

        double Latitude { get; }

        double Longitude { get; }
    }
}
