/*
 * Shows a camera sequence entity on the map. Clicks are turned into map actions. A single click
 * selects the item and runs the action configured for selection. A double click runs its
 * configured action, or OpenMonitor when none is set. HandleClick loads the sequence's child
 * cameras, sends GOTO presets and hands the cameras to the map host for display. The item also
 * accepts alarm events whose attached entities include any child of the sequence. The icon is
 * taken from the entity's custom icon or from a template image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Sequence map item
    /// </summary>
    [MapLayer("{355FE85B-6377-4B39-BB2E-50D18CA01F82}", 4976, 1600)]
    public class Sequence : EntityMapItem
    {
        /// <summary>
        /// Gets the id of the map layer associated with this kind of entity map item.
        /// </summary>
        public override Guid LayerId
        {
            get
            {
                return new Guid("{355FE85B-6377-4B39-BB2E-50D18CA01F82}");
            }
        }

        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                return new List<EntityType> { EntityType.Sequence };
            }
        }
        /// <summary>
        /// Gets the type.
        /// </summary>
        public override Guid Type
        {
            get
            {
                return EntityTypeId.Sequence;
            }
        }


        /// <summary>
        /// Static constructor
        /// </summary>
        static Sequence()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Sequence), new FrameworkPropertyMetadata(typeof(Sequence)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sequence"/> class.
        /// </summary>
        public Sequence()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sequence"/> class.
        /// </summary>
        /// <param name="entityId">The entity Id.</param>
        public Sequence(Guid entityId)
            : base(entityId)
        {
        }

        public Sequence(MOSequence sequence)
            : base(sequence)
        {
        }

        #region Standard Overrides

        /// <summary>
        /// The OnApplyTemplate operation.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Null when there is no template or it has no element named PART_Ellipse.
            EllipseSelection = this.Template?.FindName("PART_Ellipse", this) as Ellipse;
        }

        /// <summary>
        /// Handles single click
        /// </summary>
        /// <returns>A boolean indicating if the click was handled</returns>
        protected override bool HandleSingleClick()
        {
            // The item is selected even when the action below returns false, for example when no
            // host or sequence is available.
            MapHost?.SelectItem(this, true);
            return HandleClick(GetEntityAction(EntityProperties.OWNERPROPERTYSTR_MapEntityActionOnSelection).GetValueOrDefault(), GetEntityActionMonitorId(EntityProperties.OWNERPROPERTYSTR_MapEntityActionMonitorIdOnSelection));
        }

        /// <summary>
        /// Handless the double click
        /// </summary>
        /// <returns>A boolean indicating if the click was handled</returns>
        protected override bool HandleDoubleClick()
        {
            // An unset double-click action falls back to OpenMonitor, unlike single click, which
            // uses the nullable's default value.
            return HandleClick(GetEntityAction(EntityProperties.OWNERPROPERTYSTR_MapEntityActionOnDoubleClick) ?? MapEntityAction.OpenMonitor, GetEntityActionMonitorId(EntityProperties.OWNERPROPERTYSTR_MapEntityActionMonitorIdOnDoubleClick));
        }

        /// <summary>
        /// Handles a click
        /// </summary>
        /// <param name="action">The action to handle</param>
        /// <param name="monitorId">The monitor id</param>
        /// <returns>A boolean indicating if the click was handled</returns>
        private bool HandleClick(MapEntityAction action, int monitorId)
        {
            // A missing host or the None action ends early and leaves the click unhandled.
            if (MapHost == null || action == MapEntityAction.None)
            {
                return false;
            }

            // The null-conditional call makes a missing proxy give a null sequence, so the null
            // check below covers both cases.
            IBOSequence sequence = Proxy?.EntityManager.GetEntity<IBOSequence>(EntityId);
            if (sequence == null)
            {
                return false;
            }

            List<Guid> displayEntities = new List<Guid>();
            List<ISequenceChild> sequenceChildren = sequence.SequenceChildList;
            // Every child is added to one query as a camera, and that query runs once before the
            // per-child camera lookups below.
            EntityGuidQuery query = new EntityGuidQuery();
            foreach (ISequenceChild child in sequenceChildren)
            {
                query.AddQuery(child.Entity, EntityType.Camera, ValidFlags.EntityConfTableFlags);
            }
            Proxy.EntityManager.ExecuteEntityQuery(query);

            // Only OpenTile and the two monitor actions are handled. Any other action still
            // reaches the final return and reports the click as handled.
            switch (action)
            {
                case MapEntityAction.OpenTile:
                    return OpenTile();
                case MapEntityAction.OpenMonitor:
                case MapEntityAction.OpenMonitorWithHighlights:
                    List<Guid> gotoPreset = new List<Guid>();
                    foreach (ISequenceChild child in sequenceChildren)
                    {
                        // Children whose entity does not exist, or is not a camera, are left out
                        // of both the preset calls and the display list.
                        if (Proxy.EntityManager.EntityExist(child.Entity, true))
                        {
                            IBOCamera camera = Proxy.EntityManager.GetEntity<IBOCamera>(child.Entity);
                            if (camera != null)
                            {
                                // A GOTO preset is sent at most once per camera after one
                                // succeeds. If GotoPreset returns false, a later child with the
                                // same camera tries again.
                                if (!gotoPreset.Contains(child.Entity) && child.Command == PatternPresetCommand.GOTO && camera.GotoPreset(child.CommandNumber))
                                {
                                    gotoPreset.Add(child.Entity);
                                }
                                // Cameras are added once per child, so a camera that appears twice
                                // in the sequence is listed twice.
                                displayEntities.Add(child.Entity);
                            }
                        }
                    }

                    if (action == MapEntityAction.OpenMonitorWithHighlights)
                    {
                        MapHost.DisplayEntities(displayEntities, monitorId, false, true);
                    }
                    else
                    {
                        // For example, monitor id 0 or a workspace that is not set up for several
                        // monitors uses the default display call. An id such as 2 on a
                        // multi-monitor workspace targets that monitor.
                        if (monitorId == 0 || !Workspace.IsMultipleMonitor)
                        {
                            MapHost.DisplayEntities(displayEntities);
                        }
                        else
                        {
                            MapHost.DisplayEntities(displayEntities, monitorId);
                        }
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Initializes the object with a workspace
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <param name="mapInstance">The map instance</param>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);

            if (Proxy != null)
            {
                // The icon is set only when the entity is found. A Guid.Empty custom icon id is
                // still passed through to EntityImage.
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(EntityId);
                if (entity != null)
                {
                    this.Icon = EntityImage.GetLargeImage(Proxy, EntityId, false, false, entity.CustomIcon);
                }
            }
        }

        /// <summary>
        /// Determines if the item supports the given event
        /// </summary>
        /// <param name="fields">The fields</param>
        /// <returns>A boolean indicating if the eventis supported</returns>
        public override bool SupportsEvent(FieldsCollection fields)
        {
            // Without a proxy no entity can be resolved, so the event is rejected before the base
            // check runs.
            if (fields == null || Proxy == null)
            {
                return false;
            }

            if (base.SupportsEvent(fields))
            {
                return true;
            }

            Guid alarmGuid = fields.GetValueOrDefault<Guid>(EventProperties.OWNERPROPERTYSTR_AlarmGuid);
            IBOAlarm alarm = Proxy.EntityManager.GetEntity<IBOAlarm>(alarmGuid);
            IBOSequence sequence = Proxy.EntityManager.GetEntity<IBOSequence>(EntityId);

            // For example, if the alarm has a camera attached and that camera is a child of this
            // sequence, the event is supported. An unknown alarm or sequence gives false.
            if (alarm != null && sequence != null)
            {
                HashSet<Guid> attachedEntities = MapFieldsCollectionHelper.GetAlarmAttachedEntities(Proxy, alarmGuid);

                if (attachedEntities == null)
                {
                    return false;
                }

                return attachedEntities.Any(attachedEntity => sequence.SequenceChildList.Any(s => s.Entity == attachedEntity));
            }

            return false;
        }

        /// <summary>
        /// Updates the map item
        /// </summary>
        /// <param name="updateData">The update data</param>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);
            // The entity lookup and the icon change both run later on the UI thread, after the
            // base update has returned.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (Proxy != null)
                {
                    IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(EntityId);
                    if (entity != null)
                    {
                        m_customIconId = entity.CustomIcon;

                        if (m_customIconId != Guid.Empty)
                        {
                            Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId);
                        }
                        else
                        {
                            // With no custom icon and no template, the current icon is left
                            // unchanged.
                            if (Template != null)
                            {
                                Icon = Template.Resources["CameraSequenceImage"] as BitmapSource;
                            }
                        }
                    }
                }
            }));
        }

        protected override IMapObject CreateMapObject()
        {
            return new MOSequence();
        }

        protected override void FillMapObject(IMapObject obj)
        {
            // Adds nothing to the base fill.
            base.FillMapObject(obj);
        }
        #endregion
    }
}
