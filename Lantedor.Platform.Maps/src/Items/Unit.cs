/*
 * Serves as an abstract base for map items bound to a unit entity, and keeps a list of the entity
 * ids linked to that unit. The list is rebuilt through MapsHelper on initialization and whenever
 * the entity id changes, but only when there is an entity id and a map host. Otherwise the
 * previous list, or null, is kept. A single click only selects the item, and double clicks are
 * left unhandled.
 */
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Maps = Lantedor.Platform.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Sentinel.Resources;
using Lantedor.Platform.Maps.Common;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Maps.Dialogs;
using Lantedor.Platform.Common;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Platform.Maps.Items
{
    public abstract class Unit : EntityMapItem
    {
        #region Fields
        /// <summary>
        /// Null until the first refresh meets its conditions, so readers must allow for null.
        /// </summary>
        protected System.Collections.Generic.List<Guid> m_linkedEntities;

        #endregion

        #region Construction

        public Unit()
        {
        }

        public Unit(Guid entityId)
            : base(entityId)
        {
        }


        public Unit(Lantedor.Platform.Maps.MapObjects.MOUnit unit) : base(unit)
        {
        }


        protected override void OnEntityIdChanged()
        {
            base.OnEntityIdChanged();
            // Refreshes the linked list for the entity that is now bound.
            UpdateLinkedEntities();
        }


        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);

            // To have the linked entities even before the polygon is selected once after launching the Sentinel application.
            UpdateLinkedEntities();
        }

        #endregion

        #region IMapObjectControl

        protected override void FillMapObject(Platform.Interfaces.Maps.IMapObject obj)
        {
            // Adds nothing beyond the base class filling.
            base.FillMapObject(obj);
        }


        protected override bool HandleDoubleClick()
        {
            // Returning false leaves double clicks unhandled by units.
            return false;
        }


        protected override bool HandleSingleClick()
        {
            // A click only selects the unit when it is hosted, bound to an entity and not yet
            // selected. Otherwise it returns false and leaves the click unhandled.
            if (MapHost != null &&
                EntityId != Guid.Empty &&
                !IsSelected)
            {
                MapHost.SelectItem(this, true);
                return true;
            }

            return false;
        }

        #endregion

        #region Private Methods

        private void UpdateLinkedEntities()
        {
            // Without an entity id or a host the lookup is skipped, so an id change made before
            // hosting keeps the old list.
            if (m_entityId != Guid.Empty && MapHost != null)
            {
                m_linkedEntities = MapsHelper.GetLinkedEntities(Proxy, m_entityId);
            }
        }


        #endregion


    }
}
