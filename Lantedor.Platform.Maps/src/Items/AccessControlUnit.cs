/*
 * Shows an access control unit as a map item on a fixed layer, drawing its icon and clickable
 * ellipse from the WPF control template. When an update arrives, Update reads the unit's entity
 * through Proxy and swaps in its custom icon or falls back to the template's "UnitImage" bitmap.
 * SupportsEvent decides which event field sets concern this unit, matching on its own id or on the
 * ids in m_linkedEntities. CreateMapObject supplies the matching MOAccessControlUnit map object.
 */
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Routables.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Access control unit (ACU)
    /// </summary>
    [MapLayer("{C8039958-3DDF-4B53-9F3E-FA527C432B98}", 104, 2900)]
    public class AccessControlUnit : Unit
    {
        /// <summary>
        /// Gets the layer identifier.
        /// </summary>
        public override Guid LayerId => new Guid("{C8039958-3DDF-4B53-9F3E-FA527C432B98}");

        /// <summary>
        /// Gets the list of linked entities
        /// </summary>
        public override IList<Guid> LinkedEntities => m_linkedEntities;

        /// <summary>
        /// Gets the list of supported entity types.
        /// </summary>
        public override IList<EntityType> SupportedEntityTypes => new List<EntityType> { EntityType.AccessControlUnit };

        /// <summary>
        /// Gets the type of this item.
        /// </summary>
        public override Guid Type => EntityTypeId.AccessControlUnit;

        /// <summary>
        /// Overriding the default style key makes WPF look up the control template keyed by this
        /// type rather than the Unit base type.
        /// </summary>
        static AccessControlUnit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AccessControlUnit), new FrameworkPropertyMetadata(typeof(AccessControlUnit)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlUnit"/> class.
        /// </summary>
        public AccessControlUnit()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlUnit"/> class.
        /// </summary>
        /// <param name="entityId">Entity identifier</param>
        public AccessControlUnit(Guid entityId)
            : base(entityId)
        {
        }

        /// <summary>
        /// Builds the item from an existing map object by passing it to the Unit base constructor.
        /// </summary>
        public AccessControlUnit(MOAccessControlUnit unit)
            : base(unit)
        {
        }

        public override void OnApplyTemplate()
        {
            // Only an unset Icon takes the template image, so a custom icon assigned before the
            // template is applied is kept.
            if (Icon == null)
            {
                Icon = Template?.Resources["UnitImage"] as BitmapSource;
            }

            // Clickable ellipse
            EllipseSelection = Template?.FindName("PART_Ellipse", this) as Ellipse;

            // The base template logic runs only after Icon and EllipseSelection have been set
            // here.
            base.OnApplyTemplate();
        }

        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);

            if (Proxy == null)
                return;
            
            // The entity is read when the queued action runs, not when Update is called.
            Action action = () =>
            {
                var acu = Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(EntityId);
                if (acu == null)
                    return;

                m_customIconId = acu.CustomIcon;
                // A custom icon wins; with none set, the template image is used, and with no
                // template the current Icon stays.
                if (m_customIconId != Guid.Empty)
                {
                    Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId);
                }
                else
                {
                    if (Template != null)
                    {
                        Icon = Template.Resources["UnitImage"] as BitmapSource;
                    }
                }
            };

            // BeginInvoke queues the action on the control's dispatcher and returns at once, so
            // Icon may change after Update has returned.
            Dispatcher.BeginInvoke(action);
        }

        public override bool SupportsEvent(FieldsCollection fields)
        {
            // 1) Check empty
            // 2) Check identical guid
            // 3) Check accesscontrolunit guid inside fields
            // 4) Check common Source guid

            if (fields == null || Workspace == null || EntityId.Equals(Guid.Empty))
                return false;

            if(base.SupportsEvent(fields))
                return true;

            // A missing field gives Guid.Empty, which can never match here because an empty
            // EntityId already returned false above.
            Guid acuId = fields.GetValueOrDefault<Guid>("AccessControlUnitGuid");
            if (EntityId.Equals(acuId))
                return true;

            Guid sourceId = fields.GetValueOrDefault<Guid>("SourceEntityGuid");
            // For example, a door in m_linkedEntities that raises an event with its id as
            // SourceEntityGuid makes this unit report true.
            if (sourceId != Guid.Empty && m_linkedEntities != null && m_linkedEntities.Contains(sourceId))
                return true;

            return false;
        }

        protected override IMapObject CreateMapObject()
        {
            return new MOAccessControlUnit();
        }
    }
}
