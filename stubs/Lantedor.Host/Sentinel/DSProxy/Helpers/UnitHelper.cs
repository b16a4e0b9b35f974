// Stand-in for the host platform's unit helper.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class UnitHelper
    {
        /// <summary>True when the device exists and the unit is its physical parent.</summary>
        public static bool DeviceBelongsToUnit(Guid device, Guid unit, IDatastoreProxy proxy)
        {
            var boDevice = proxy.EntityManager.GetEntity<IBODevice>(device);
            return boDevice != null && boDevice.PhysicalParent == unit;
        }
    }
}
