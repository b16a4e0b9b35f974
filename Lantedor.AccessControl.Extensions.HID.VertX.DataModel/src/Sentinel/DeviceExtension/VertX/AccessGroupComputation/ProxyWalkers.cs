/*
 * Static helpers that walk datastore entities for one controller unit. Rule lookups for
 * cardholders and groups go to two static caches that every caller in the process shares. Readers
 * are the unit's devices of reader type, and the unit's access points are collected from those
 * readers. Elevator floors are kept only when the device behind their output access point sits
 * under the given unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.VertX.AccessGroupComputation
{
    /// <summary>
    /// Helper method to hide the complex and slow processing needed to navigate the datastore
    /// </summary>
    public static class ProxyWalkers
    {
        /// <summary>
        /// One cache instance per process, shared by every caller of the group overload below, so
        /// lookups repeated across syncs reuse its results.
        /// </summary>
        public static readonly GroupsToRulesCache GroupsToRulesCache = new GroupsToRulesCache();
        public static readonly CardholderToRulesCache ChToRulesCache = new CardholderToRulesCache();

        /// <summary>
        /// Delegates to the shared group cache; a null requestTime is passed through unchanged for
        /// the cache to handle.
        /// </summary>
        public static IEnumerable<Guid> GetAllRelatedAccessPointRules(IBOCardholderGroup gr, DateTime? requestTime = null)
        {
            return GroupsToRulesCache.Lookup(gr, requestTime);
        }

        /// <summary>
        /// Cardholder variant of the lookup above, backed by its own static cache, with the same
        /// optional requestTime.
        /// </summary>
        public static IEnumerable<Guid> GetAllRelatedAccessPointRules(IBOCardholder gr, DateTime? requestTime = null)
        {
            return ChToRulesCache.Lookup(gr, requestTime);
        }

        public static IEnumerable<IBODevice> GetAllReaders(IDatastoreProxy proxy, IBOAccessControlUnit unit)
        {
            // Only reader devices of the unit count as readers (as the unit's readers file and doors take them); other
            // device types are left out.
            return unit.Devices.BOEntityOfType<IBODevice>(proxy).Where(dev => dev.DeviceType == DeviceType.Reader);
        }

        /// <summary>
        /// Flattens the access point Guids of every reader into one sequence, then resolves them to
        /// entities through the proxy; nothing is fetched until the result is enumerated.
        /// </summary>
        public static IEnumerable<IBOAccessPoint> GetAllAccessPoints(IDatastoreProxy proxy, IBOAccessControlUnit unit)
        {
            return GetAllReaders(proxy, unit).SelectMany(reader => reader.AccessPoint).BOEntityOfType<IBOAccessPoint>(proxy);
        }

        /// <summary>
        /// This is an iterator method, so the null check and every entity fetch run only when
        /// enumeration starts, not at the call; a null elevator throws on first MoveNext.
        /// </summary>
        public static IEnumerable<IBOAccessPoint> GetAllElevatorFloors(IDatastoreProxy proxy, IBOElevator boElevator, Guid unitGuid)
        {
            Guard.ArgumentNotNull(boElevator, nameof(boElevator));


            foreach (IBOAccessPoint ap in boElevator.Children
                     .BOEntityOfType<IBOAccessPoint>(proxy)
                     .Where(
                         ap =>
                             ap.AccessPointType == AccessPointType.Floor))

            {
                // The floor's output access point is looked up by Guid; a floor whose output point
                // or output device cannot be resolved is skipped rather than failing.
                IBOAccessPoint point = proxy.EntityManager.GetEntity<IBOAccessPoint>(ap.OutputAccessPoint);
                if (point != null)
                {
                    IBODevice output = proxy.EntityManager.GetEntity<IBODevice>(point.Device);
                    if (output != null)
                    {
                        // Keeps only floors whose output device has this unit as its physical
                        // parent; floors driven by another unit's outputs are excluded.
                        if (output.PhysicalParent.Equals(unitGuid))
                        {
                            yield return ap;
                        }
                    }
                }
            }
        }
    }
}
