/*
 * Shows an LPR device on the map as a fixed item with a field of view. Initialize and every entity
 * id change refresh a cached list of linked entity ids from MapsHelper. SupportsEvent uses that
 * list to accept events raised through a linked camera or device. A single click only selects the
 * item, and double clicks are never handled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Common;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// LPR Device clickable item
    /// </summary>
    public class LprDevice : FieldOfViewMapItem
    {
        /// <summary>
        /// Null until UpdateLinkedEntities runs with an entity id and a map host. LinkedEntities
        /// can therefore return null, which SupportsEvent checks for.
        /// </summary>
        private List<Guid> m_linkedEntities;

        public override Guid LayerId => new Guid("{B58EC961-8673-4E09-B86C-E61654B48DAB}");

        /// <summary>Gets the IDs of entity associated with the map object.</summary>
        public override IList<Guid> LinkedEntities
        {
            get
            {
                return m_linkedEntities;
            }
        }

        public override bool IsFixed
        {
            get
            {
                return true;
            }
        }

        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                return new List<EntityType> { EntityType.LPRDevice };
            }
        }

        public override Guid Type
        {
            get
            {
                return EntityTypeId.LPRDevice;
            }
        }

        static LprDevice()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LprDevice), new FrameworkPropertyMetadata(typeof(LprDevice)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LprDevice"/> class.
        /// </summary>
        public LprDevice()
        {
        }

        public LprDevice(Guid entityId)
            : base(entityId)
        {
        }

        public LprDevice(MOLprDevice device)
            : base(device)
        {
        }

        protected override IMapObject CreateMapObject()
        {
            return new MOLprDevice();
        }

        #region Standard Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Null when there is no template or it has no element named PART_Ellipse.
            EllipseSelection = this.Template?.FindName("PART_Ellipse", this) as System.Windows.Shapes.Ellipse;
        }

        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            UpdateLinkedEntities();
        }

        private void UpdateLinkedEntities()
        {
            // When either condition fails, the list from an earlier call is kept instead of being
            // cleared.
            if (m_entityId != Guid.Empty && MapHost != null)
            {
                m_linkedEntities = MapsHelper.GetLinkedEntities(Proxy, m_entityId);
            }
        }

        protected override void OnEntityIdChanged()
        {
            base.OnEntityIdChanged();
            UpdateLinkedEntities();
        }

        /// <summary>
        /// Checks run in order: null fields are rejected, then any base match wins, then the two
        /// LPR fields are compared with the linked list. An empty Guid in either field never
        /// matches.
        /// </summary>
        public override bool SupportsEvent(FieldsCollection fields)
        {
            if (fields == null)
                return false;

            if (base.SupportsEvent(fields))
            {
                return true;
            }

            Guid camAeTriggeringLprDevice = fields.GetValueOrDefault<Guid>(EventProperties.OWNERPROPERTYSTR_LprDevice);
            if (camAeTriggeringLprDevice != Guid.Empty && m_linkedEntities != null && m_linkedEntities.Contains(camAeTriggeringLprDevice))
            {
                return true;
            }

            Guid carScanTriggeringLprDevice = fields.GetValueOrDefault<Guid>(EventProperties.OWNERPROPERTYSTR_LprCameraDeviceId);
            if (carScanTriggeringLprDevice != Guid.Empty && m_linkedEntities != null && m_linkedEntities.Contains(carScanTriggeringLprDevice))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only acts when the item is not yet selected. Otherwise the click is left unhandled.
        /// </summary>
        protected override bool HandleSingleClick()
        {
            // For example, a click on an unselected item that has an entity and a host selects it
            // and reports the click as handled. A click on an item that is already selected
            // returns false.
            if (MapHost != null
             && EntityId != Guid.Empty
             && !IsSelected)
            {
                MapHost.SelectItem(this, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returning false leaves double clicks to whatever handles unhandled clicks.
        /// </summary>
        protected override bool HandleDoubleClick()
        {
            return false;
        }

        /// <summary>
        /// The base handler is not called. The cursor is only set to a hand here and is otherwise
        /// left as it is.
        /// </summary>
        protected override void OnPreviewMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            if (IsSelected || IsInDesignerMode)
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;
            }
        }
        #endregion

    }
}
