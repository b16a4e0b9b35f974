/*
 * Declares one factory method that builds the RoutableAction for adding a unit from a datastore
 * proxy, a role, unit info, and partition, area and unit GUIDs.
 */
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Unit;

using System;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    public interface IActionProvider
    {
        RoutableAction CreateActionAddUnit(IDatastoreProxy proxy, IBORole role, AddUnitInfo unitInfo, Guid partitionGuid, Guid areaGuid, Guid unitGuid);
    }
}
