#region

using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Net;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

#endregion

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Parking zone clickable item
    /// </summary>
    [MapLayer("{7F338789-1CA7-42E9-98C8-D2BDA91F8390}", 13005, 2500)]
    public class ParkingZone : EntityMapItem
    {
        /// <summary>
        /// Gets the id of the map layer associated with this kind of entity map item.
        /// </summary>
        public override Guid LayerId => MapsHelper.GetLayerIdForEntityType(EntityType.ParkingZone);

        /// <summary>
        /// Entity supported types
        /// </summary>
        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                return new List<EntityType> { EntityType.ParkingZone };
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public override Guid Type
        {
            get
            {
                return EntityTypeId.ParkingZone;
            }
        }

        /// <summary>
        /// Initializes static members of the <see cref="ParkingZone"/> class.
        /// </summary>
        static ParkingZone()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ParkingZone), new FrameworkPropertyMetadata(typeof(ParkingZone)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParkingZone"/> class.
        /// </summary>
        public ParkingZone()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParkingZone"/> class.
        /// </summary>
        /// <param name="entityId">
        /// The entity Id.
        /// </param>
        public ParkingZone(Guid entityId)
            : base(entityId)
        {
        }

        /// <summary>
        /// Builds the item from an existing parking-zone map object and passes it to the base
        /// class.
        /// </summary>
        public ParkingZone(MOParkingZone parkingZone)
            : base(parkingZone)
        {
        }

        #region IMapObjectView Members
        /// <summary>
        /// Update the Item.
        /// </summary>
        public override void Update(EventUpdateData updateData)
        {
            // The base update runs first and always. The icon refresh below is skipped when there
            // is no proxy to resolve the image from.
            base.Update(updateData);
            if (Proxy == null)
                return;
            // BeginInvoke queues the icon assignment on the item's dispatcher and returns at once,
            // so the new image can be applied after RefreshCustomIcon below has already run.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                this.Icon = EntityImage.GetLargeImage(this.Proxy, this.m_entityId, false);
            }));
            RefreshCustomIcon();
        }
        #endregion

        #region EntityMapItem Overrides
        /// <summary>
        /// Factory used by the base class. It must return the map-object type that matches this
        /// item.
        /// </summary>
        protected override IMapObject CreateMapObject()
        {
            return new MOParkingZone();
        }

        #endregion

    }
}
