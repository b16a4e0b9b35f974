/*
 * Represents a reader access point as a map item. It resolves the access point business object
 * from the datastore proxy by entity id, declares which entities and fields to prefetch, and
 * decides from incoming entity updates whether a refresh is needed. Update combines the reader's
 * own running state with its device's to pick a state brush and online flag, then refreshes the
 * icon and state-color visibility. A single click selects the item and, when a device is linked,
 * shows a lazily built command button whose command depends on reader side and lock state;
 * clicking that button or deselecting hides the notification. State colors come from the map
 * object, or fall back to defaults built from DeviceState color attributes.
 */
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform;
using Lantedor.Platform.Common;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Data.StateColors;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Windows.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Platform.Maps.Items
{
    using EntityTypeCollection = Lantedor.Synergis.Common.Config.EntityTypeCollection;
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    [Lantedor.Synergis.Common.Enumerations.MapLayer("{4DA65FED-9207-4093-90ED-15FA75E9B305}", 572, 2850)]
    [Lantedor.Synergis.Common.Config.Enumerations.FeatureAvailability(new string[]
    {
        "3b68e4de-4e4e-406f-9212-41f340717a6a"
    })]
    public class Reader : EntityMapItem
    {
        // Backs IsStateColorVisible and is set by Init and Update from ColorHelper; it is
        // registered without metadata, so its default is false.
        public static readonly DependencyProperty IsStateColorVisibleProperty = DependencyProperty.Register("IsStateColorVisible", typeof(bool), typeof(Reader));

        // Cached access point business object, looked up by EntityId in OnEntityIdChanged and
        // Initialize. It stays null until a proxy is available, and Update and EnsureContentBuilt
        // do nothing while it is null.
        private IBOAccessPoint m_boAccessPoint;

        // Created on first selection by EnsureContentBuilt and reused afterwards; unsubscribed and
        // disposed in Dispose.
        private WorkspaceCommandButton m_shuntButton;

        public bool IsStateColorVisible
        {
            get
            {
                return (bool)GetValue(IsStateColorVisibleProperty);
            }
            set
            {
                SetValue(IsStateColorVisibleProperty, value);
            }
        }

        // Returns the same layer id as the MapLayer attribute on the class.
        public override Guid LayerId
        {
            get
            {
                return new Guid("{4DA65FED-9207-4093-90ED-15FA75E9B305}");
            }
        }

        // Builds a new collection on every read, holding the Device entity type with a single byte
        // value.
        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                EntityTypeCollection entityTypeCollection = new EntityTypeCollection();
                entityTypeCollection.Add(EntityType.Device, new byte[]
                {
                    1
                });
                return entityTypeCollection;
            }
        }

        public override Guid Type
        {
            get
            {
                return EntityTypeId.Reader;
            }
        }

        protected override bool SupportHideEvents
        {
            get
            {
                return false;
            }
        }

        // Points the default style key at Reader so WPF resolves the Reader template, which
        // OnApplyTemplate searches for PART_Ellipse.
        static Reader()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Reader), new FrameworkPropertyMetadata(typeof(Reader)));
        }

        // Every constructor calls Init. Without a map object, Init gets null, so the state-color
        // list starts empty and is filled with defaults.
        public Reader()
        {
            Init(null);
        }

        public Reader(Guid entityId) : base(entityId)
        {
            Init(null);
        }

        public Reader(MOReader accessPoint) : base(accessPoint)
        {
            Init(accessPoint);
        }

        // The Click handler is removed before disposal, so the button keeps no reference back to
        // this item.
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_shuntButton != null)
            {
                m_shuntButton.Click -= OnShuntButtonClicked;
                m_shuntButton.Dispose();
                m_shuntButton = null;
            }
            base.Dispose(disposing);
        }

        public override void OnApplyTemplate()
        {
            // Set before the base call. It is null when there is no template or no Ellipse named
            // PART_Ellipse.
            base.EllipseSelection = (base.Template?.FindName("PART_Ellipse", this) as Ellipse);
            base.OnApplyTemplate();
        }

        protected override void OnEntityIdChanged()
        {
            if (Proxy != null)
            {
                // Refreshes the cached business object when the id changes; without a proxy the
                // previous value is kept.
                m_boAccessPoint = Proxy.EntityManager.GetEntity<IBOAccessPoint>(EntityId);
            }
            base.OnEntityIdChanged();
        }

        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);
            // Only a MOReader map object triggers this refresh: any open notification is hidden,
            // state colors are re-read from the map object (or defaulted), and the background
            // state is recomputed.
            MOReader mOReader = this.MapObject as MOReader;
            if (mOReader != null)
            {
                if (MapHost != null)
                {
                    MapHost.HideNotification(this);
                }
                Init(mOReader);
                UpdateBackgroundState();
            }
        }

        private void OnShuntButtonClicked(object sender, RoutedEventArgs e)
        {
            // Closes the popup once the command button has been clicked.
            MapHost?.HideNotification(this);
        }

        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            if (workspace != null)
            {
                m_boAccessPoint = workspace.Proxy.EntityManager.GetEntity<IBOAccessPoint>(EntityId);
            }
        }

        // Adds to the base answer. For this reader's own id, a name change or a custom icon that
        // differs from the one last shown requires an update; for the linked device, door or
        // elevator, a running-state change does. For example, an update for the door id carrying
        // RunningStates returns true even if the base returned false. When m_boAccessPoint is
        // null, the ?. comparisons are against null and never match.
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            bool result = base.IsUpdateRequired(updateData);
            if (updateData.EntityGuid == m_entityId)
            {
                result |= updateData.ValidFlag.HasFlag(ValidFlags.Name);
                // Unlike the name check, this ignores the update's flags and compares the cached
                // object's icon with m_customIconId directly.
                result |= (m_boAccessPoint != null && m_boAccessPoint.CustomIcon != m_customIconId);
            }
            if (updateData.EntityGuid == m_boAccessPoint?.Device || updateData.EntityGuid == m_boAccessPoint?.Door || updateData.EntityGuid == m_boAccessPoint?.Elevator)
            {
                result |= updateData.ValidFlag.HasFlag(ValidFlags.RunningStates);
            }
            return result;
        }

        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            return new List<PrefetchQueryData>
            {
                new PrefetchQueryData(m_entityId, ValidFlags.RunningStates | ValidFlags.Name | ValidFlags.CustomIcon | ValidFlags.StateColors | ValidFlags.Base | ValidFlags.DeviceStates)
            };
        }

        // Uses the cached business object, or looks it up from the given proxy without caching it.
        // Returns null rather than an empty list when there is no proxy, no entity, or neither a
        // device nor a door is linked; the elevator is not prefetched here.
        public override IEnumerable<PrefetchQueryData> PrefetchExtended(IDatastoreProxy proxy)
        {
            if (proxy != null)
            {
                IBOAccessPoint iBOAccessPoint = m_boAccessPoint ?? proxy.EntityManager.GetEntity<IBOAccessPoint>(m_entityId);
                if (iBOAccessPoint != null)
                {
                    List<PrefetchQueryData> list = new List<PrefetchQueryData>();
                    if (iBOAccessPoint.Device != Guid.Empty)
                    {
                        list.Add(new PrefetchQueryData(iBOAccessPoint.Device, ValidFlags.Base | ValidFlags.RunningStates | ValidFlags.Capabilities));
                    }
                    if (iBOAccessPoint.Door != Guid.Empty)
                    {
                        list.Add(new PrefetchQueryData(iBOAccessPoint.Door, ValidFlags.DeviceStates));
                    }
                    if (list.Count > 0)
                    {
                        return list;
                    }
                }
            }
            return null;
        }

        public override bool SupportsEvent(FieldsCollection fields)
        {
            return false;
        }

        public override void Update(EventUpdateData updateData)
        {
            // Nothing is refreshed unless the user is logged on and the access point is resolved.
            if (Proxy == null || !Proxy.Login.IsLoggedOn)
            {
                return;
            }
            if (m_boAccessPoint == null)
            {
                return;
            }
            Guid device = m_boAccessPoint.Device;
            RunningState runningState = m_boAccessPoint.RunningState;
            // The device state starts as Offline, so a reader with no device, or whose device
            // entity can't be found, is shown offline.
            RunningState runningState2 = RunningState.Offline;
            if (device != Guid.Empty)
            {
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(device);
                if (entity != null)
                {
                    runningState2 = entity.RunningState;
                }
            }
            // Offline outranks Warning: with the reader at Warning and the device Offline, the
            // offline brush is used. When neither state is Offline or Warning, the color is
            // cleared to transparent.
            if (runningState == RunningState.Offline || runningState2 == RunningState.Offline)
            {
                StateColor = OfflineStateBrush;
            }
            else if (runningState == RunningState.Warning || runningState2 == RunningState.Warning)
            {
                StateColor = WarningStateBrush;
            }
            else
            {
                StateColor = Brushes.Transparent;
            }
            // Readers are never shown in maintenance; each Update clears the flag.
            IsInMaintenance = false;
            IsOnline = (runningState != RunningState.Offline && runningState2 != RunningState.Offline);
            Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false);
            IsStateColorVisible = ColorHelper.GetAccessPointStateVisibility(Proxy, m_entityId, ItemStateColors);
            RefreshCustomIcon();
            UpdateBackgroundState();
        }

        protected override IMapObject CreateMapObject()
        {
            return new MOReader();
        }

        protected override bool HandleDoubleClick()
        {
            return true;
        }

        protected override bool HandleSingleClick()
        {
            // Returns true when it showed or hid content itself. It returns false when there is no
            // map host, or when the item is selected but has no enabled button, e.g.
            // EnsureContentBuilt created none because no device is linked.
            bool result = false;
            if (MapHost != null)
            {
                MapHost.SelectItem(this, true);
                if (IsSelected)
                {
                    EnsureContentBuilt();
                    if (m_shuntButton != null && m_shuntButton.IsEnabled)
                    {
                        MapHost.DisplayContent(this, m_shuntButton, null, false, true, false);
                        result = true;
                    }
                }
                else
                {
                    // The item was deselected, so its open notification is closed.
                    MapHost.HideNotification(this);
                    result = true;
                }
            }
            return result;
        }

        protected override async Task UpdateToolTipText()
        {
            // When not logged on, the tooltip is left unchanged.
            if (Proxy != null && Proxy.Login.IsLoggedOn)
            {
                string toolTip = string.Empty;
                // The name lookup runs on a pool thread; ToolTipText is assigned after the await,
                // which resumes on the captured synchronization context.
                await Task.Run(delegate
                {
                    toolTip = EntityHelper.GetFullEntityName(Proxy, m_boAccessPoint);
                });
                ToolTipText = toolTip;
            }
        }

        private void EnsureContentBuilt()
        {
            // Skipped in the designer, while the access point is unresolved, or when no device is
            // linked.
            if (base.IsInDesignerMode || m_boAccessPoint == null || m_boAccessPoint.Device == Guid.Empty)
            {
                return;
            }
            if (m_shuntButton == null)
            {
                m_shuntButton = new WorkspaceCommandButton();
                m_shuntButton.Initialize(base.Workspace);
                m_shuntButton.HideLabel = false;
                m_shuntButton.Click += OnShuntButtonClicked;
                // The command parameter is the door or elevator id, chosen by the parent type; any
                // other parent type leaves it unset.
                if (m_boAccessPoint.ParentAccessPointType == EntityType.Door)
                {
                    m_shuntButton.Parameter = m_boAccessPoint.Door;
                }
                else if (m_boAccessPoint.ParentAccessPointType == EntityType.Elevator)
                {
                    m_shuntButton.Parameter = m_boAccessPoint.Elevator;
                }
            }
            // Recomputed on every call so the command tracks the current lock state. Out side with
            // Lock gives ShuntDoorReaderOut, and Out otherwise gives RemoveShuntDoorReaderOut. Any
            // side other than Out uses the In commands with the same lock rule.
            if (m_boAccessPoint.AccessPointSide == AccessPointSide.Out)
            {
                if (m_boAccessPoint.DeviceState == DeviceState.Lock)
                {
                    m_shuntButton.CommandUp = WorkspaceCommands.ShuntDoorReaderOut;
                }
                else
                {
                    m_shuntButton.CommandUp = WorkspaceCommands.RemoveShuntDoorReaderOut;
                }
            }
            else if (m_boAccessPoint.DeviceState == DeviceState.Lock)
            {
                m_shuntButton.CommandUp = WorkspaceCommands.ShuntDoorReaderIn;
            }
            else
            {
                m_shuntButton.CommandUp = WorkspaceCommands.RemoveShuntDoorReaderIn;
            }
        }

        private void Init(MOReader accessPoint)
        {
            if (!base.IsInDesignerMode)
            {
                IsStateColorVisible = ColorHelper.GetAccessPointStateVisibility(Proxy, m_entityId, ItemStateColors);
            }
            // Map object colors replace the list; a null object or null StateColors gives a new
            // empty list, which is then filled with defaults.
            ItemStateColors = (accessPoint?.StateColors ?? new List<IStateColor>());
            if (ItemStateColors.Count == 0)
            {
                SetDefaultStateColors();
            }
        }

        private void SetDefaultStateColors()
        {
            // Takes every DeviceState except Momentary and pairs each with its integer value. Each
            // state with a ColorAttribute gets a visible color entry; states without one get none.
            // Example: a state with int value 2 and attribute ARGB 255,0,128,0 yields State 2 with
            // that opaque color.
            List<DeviceState> list = EnumerableExtras.Cast<DeviceState>(Enum.GetValues(typeof(DeviceState))).ToList<DeviceState>();
            list.Remove(DeviceState.Momentary);
            foreach (Tuple<int, object> current in (from state in list
                                                    select new Tuple<int, object>((int)state, state)).ToList())
            {
                StateColor stateColor = new StateColor();
                ColorAttribute attributeOfType = (current.Item2 as Enum).GetAttributeOfType<ColorAttribute>();
                if (attributeOfType != null)
                {
                    stateColor.Color = System.Windows.Media.Color.FromArgb(attributeOfType.A, attributeOfType.R, attributeOfType.G, attributeOfType.B);
                    stateColor.State = current.Item1;
                    stateColor.Visible = true;
                    ItemStateColors.Add(stateColor);
                }
            }
        }
    }
}
