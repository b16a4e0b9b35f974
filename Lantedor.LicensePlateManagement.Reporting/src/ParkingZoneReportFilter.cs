/*
 * Abstract base filter for the parking zone reports. It holds the parking zone criteria, which are
 * the default filter, and optional plate criteria. SetDefaultFilter takes a Guid; if the id is not
 * a parking zone, it includes every parking zone that lists that id among its LPR units, and in
 * all other cases it defers to the base filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Reporting.AutoVu.Filters;
using Lantedor.Synergis.Reporting.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu
{
    public abstract class ParkingZoneReportFilter : ProxyReportFilter
    {
        #region Properties

        [XmlElement(IsNullable = false)]
        [DefaultFilter]
        [ReportFilter(12999, true, typeof(EntityFilter), EntityType.ParkingZone)]
        public EntityCriteria ParkingZones { get; set; }

        [XmlElement(IsNullable = true)]
        [ReportFilter(4365, false, typeof(PlateFilter), 5, true)]
        public PlateCriteria Plate { get; set; }

        #endregion

        #region Constructors

        protected ParkingZoneReportFilter()
        {
            // ParkingZones always starts non-null, and SetDefaultFilter adds to its included list
            // without a null check.
            ParkingZones = new EntityCriteria();
        }

        #endregion

        #region Methods

        public override bool SetDefaultFilter(object value)
        {
            // Values that are not a Guid, Guid.Empty and ids of actual parking zones all go to the
            // base method below.
            if(value is Guid parkingZoneId)
            {
                if(parkingZoneId != Guid.Empty)
                {
                    var baseEntity = Proxy.EntityManager.GetEntity<IBOEntity>(parkingZoneId);
                    if(baseEntity.EntityTypeData.Type != EntityType.ParkingZone)
                    {
                        //if it's a camera
                        var parkingZonerId = GetParkingZonesByLprUnitId(parkingZoneId);

                        //Add the parking zones that contains the selected Lpr Unit
                        ParkingZones.IncludedEntities.AddRange(parkingZonerId);
                        // This returns true even when no zone contains the unit, which leaves the
                        // included list unchanged.
                        return true;
                    }
                }
            }

            return base.SetDefaultFilter(value);
        }

        /// <summary>
        /// Scans every parking zone with one entity lookup per zone, keeping those whose LPR unit
        /// list contains the id. The order follows GetEntityList, and the list is empty when
        /// nothing matches.
        /// </summary>
        public List<Guid> GetParkingZonesByLprUnitId(Guid id)
        {
            List<Guid> parkingZones = new List<Guid>();
            var parkingZoneGuids = Proxy.EntityManager.GetEntityList(EntityType.ParkingZone);
            foreach(var parkingZoneGuid in parkingZoneGuids)
            {
                var parkingZone = Proxy.EntityManager.GetEntity<IBOParkingZone>(parkingZoneGuid);

                if(parkingZone.ParkingLprUnits.Contains(id))
                {
                    parkingZones.Add(parkingZoneGuid);
                }
            }

            return parkingZones;
        }

        #endregion
    }
}
