/*
 * Shows an LPR unit on the map as a fixed item with a field of view. Like the device item, it
 * caches linked entity ids on Initialize and on each entity id change. It also manages its own
 * icon: applying the template supplies a default image when none is set. Each update picks either
 * the entity's custom icon or that template image and assigns it on the UI thread. Single clicks
 * only select the item, and double clicks are left unhandled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// LPR Unit clickable item
    /// </summary>
    [MapLayer("{52BEB288-0162-42DE-B535-A0868C0189DA}", 4285, 2400), FeatureAvailability(new[] { "64436af5-fefd-42f4-a618-9d6c8c564d99" })]
    public class LprUnit : FieldOfViewMapItem
    {
        // Stays null until an entity id and a map host are both present. LinkedEntities passes
        // this value on, null included.
        private List<Guid> m_linkedEntities;

        public override bool IsFixed
        {
            get
            {
                return true;
            }
        }

        public override Guid LayerId => new Guid("{52BEB288-0162-42DE-B535-A0868C0189DA}");

        /// <summary>Gets the IDs of entity associated with the map object.</summary>
        public override IList<Guid> LinkedEntities
        {
            get
            {
                return m_linkedEntities;
            }
        }

        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                return new List<EntityType> { EntityType.LPRUnit };
            }
        }

        public override Guid Type
        {
            get
            {
                return EntityTypeId.LPRUnit;
            }
        }

        static LprUnit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LprUnit), new FrameworkPropertyMetadata(typeof(LprUnit)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LprUnit"/> class.
        /// </summary>
        public LprUnit()
        {
        }

        public LprUnit(Guid entityId)
            : base(entityId)
        {
        }

        public LprUnit(MOLprUnit lprUnit)
            : base(lprUnit)
        {
        }

        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            UpdateLinkedEntities();
        }

        private void UpdateLinkedEntities()
        {
            // If the id is empty or there is no host, the earlier list, or null, is kept.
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

        #region Standard Overrides

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Only fills in the template image when nothing has set an icon yet, so an icon
            // assigned earlier is not overwritten.
            if (Icon == null)
            {
                // The resource lookup result is cast with as, so a missing template or a resource
                // that is not a BitmapSource gives null.
                Icon = Template?.Resources["LprUnitImage"] as BitmapSource;
            }

            EllipseSelection = this.Template?.FindName("PART_Ellipse", this) as System.Windows.Shapes.Ellipse;
        }

        /// <summary>
        /// Updates the map item
        /// </summary>
        /// <param name="updateData">The update data</param>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);

            // Without a proxy only the base update runs. If the entity cannot be found, the stored
            // custom icon id and the icon stay unchanged.
            if (Proxy != null)
            {
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(EntityId);

                if (entity == null)
                {
                    return;
                }

                // The entity's custom icon id is stored on the item so later base logic sees the
                // current value; Guid.Empty means no custom icon.
                m_customIconId = entity.CustomIcon;

                ImageSource icon;
                if (m_customIconId != Guid.Empty)
                {
                    icon = EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId);
                }
                else
                {
                    // With no custom icon the item falls back to the template's LprUnitImage
                    // resource, which is null when there is no template.
                    icon = Template?.Resources["LprUnitImage"] as BitmapSource;
                }

                // A null icon is never assigned, so the previous image stays shown.
                if (icon != null)
                {
                    // The chosen image is captured in a local variable and assigned later on the
                    // UI thread.
                    Dispatcher.BeginInvoke((Action)(() => { Icon = icon; }));
                }
            }
        }

        /// <summary>
        /// Creates a map object.
        /// </summary>
        protected override IMapObject CreateMapObject()
        {
            return new MOLprUnit();
        }

        protected override void FillMapObject(IMapObject obj)
        {
            // Adds nothing to the base fill.
            base.FillMapObject(obj);
        }

        /// <summary>
        /// Handles click events (only single click is handled)
        /// LPR Unit item doesn't have any action for double click
        /// </summary>
        /// <returns><see langword="true"/> if the click was handled, <see langword="false"/> otherwise</returns>
        protected override bool HandleSingleClick()
        {
            // Only acts when the item is not yet selected and has an entity. Otherwise the click
            // is left unhandled.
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
        /// Handles double clicks
        /// </summary>
        /// <returns>A boolean indicating if the click was handled</returns>
        protected override bool HandleDoubleClick()
        {
            // Returning false leaves double clicks unhandled.
            return false;
        }

        protected override void OnPreviewMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            // Only sets the hand cursor when the item is selected or in designer mode, and never
            // resets it.
            if (IsSelected || IsInDesignerMode)
            {
                this.Cursor = System.Windows.Input.Cursors.Hand;
            }
        }
        #endregion

    }
}
