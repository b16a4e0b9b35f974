using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Platform.Common.Core;
using Lantedor.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Colors = System.Windows.Media.Colors;
using Brushes = System.Windows.Media.Brushes;

namespace Lantedor.Platform.Maps.Items
{
    using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
    /// <summary>
    /// Represents a map item which represents a device.
    /// </summary>
    [MapLayer("{B58EC961-8673-4E09-B86C-E61654B48DAB}", priority: 99, zoomMin: 800)]
    public class Device : EntityMapItem
    {
        #region Fields

        /// <summary>
        /// The device type property
        /// </summary>
        public static readonly DependencyProperty DeviceTypeProperty =
            DependencyProperty.Register("DeviceType", typeof (Lantedor.Synergis.Common.Enumerations.DeviceType), typeof (Device),
                                        new PropertyMetadata(Lantedor.Synergis.Common.Enumerations.DeviceType.Invalid));

        /// <summary>
        /// Defines Output Behaviors dependency property
        /// </summary>
        public static readonly DependencyProperty OutputBehaviorsProperty =
            DependencyProperty.Register("OutputBehaviors", typeof (List<OutputBehaviorItem>), typeof (Device), new PropertyMetadata(null));

        /// <summary>
        /// Defined whether the device's input is active or not dependency property
        /// </summary>
        public static readonly DependencyProperty IsActiveInputProperty =
            DependencyProperty.Register("IsActiveInput", typeof (bool), typeof (Device), new PropertyMetadata(false));

        /// <summary>
        /// Defines whether the device is an input or output dependency property
        /// </summary>
        public static readonly DependencyProperty IsInputProperty =
            DependencyProperty.Register("IsInput", typeof (bool), typeof (Device), new PropertyMetadata(false));

        /// <summary>
        /// Defines whether the device's state ellipse is visible.
        /// </summary>
        public static readonly DependencyProperty IsStateEllipseVisibleProperty =
            DependencyProperty.Register("IsStateEllipseVisible", typeof(bool), typeof(Device), new PropertyMetadata(false));

        private FrameworkElement m_popupContent;

        #endregion Fields

        #region Constructors

        static Device()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Device), new FrameworkPropertyMetadata(typeof(Device)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        public Device()
        {
            InitDevice();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="entityId">The entity id.</param>
        public Device(Guid entityId)
            : base(entityId)
        {
            InitDevice();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public Device(MODevice device)
            : base(device)
        {
            InitDevice(device);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [is active input].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is active input]; otherwise, <c>false</c>.
        /// </value>
        public bool IsActiveInput
        {
            get
            {
                return (bool)GetValue(IsActiveInputProperty);
            }
            set
            {
                SetValue(IsActiveInputProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is input.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is input; otherwise, <c>false</c>.
        /// </value>
        public bool IsInput
        {
            get
            {
                return (bool)GetValue(IsInputProperty);
            }
            set
            {
                SetValue(IsInputProperty, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is output.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is output; otherwise, <c>false</c>.
        /// </value>
        public bool IsOutput
        {
            get
            {
                return (DeviceType == DeviceType.Door) || (DeviceType == DeviceType.Elevator) || (DeviceType == DeviceType.Relay);
            }
        }

        /// <summary>
        /// Gets or sets the type of the device
        /// </summary>
        /// <value>The type of the device.</value>
        public Lantedor.Synergis.Common.Enumerations.DeviceType DeviceType
        {
            get
            {
                return (Lantedor.Synergis.Common.Enumerations.DeviceType)GetValue(DeviceTypeProperty);
            }
            set
            {
                SetValue(DeviceTypeProperty, value);
            }
        }

        /// <summary>
        /// Gets the layer id of the current <see cref="IMapItem" />
        /// </summary>
        /// <value>The layer id.</value>
        public override Guid LayerId
        {
            get
            {
                // Must match the GUID in the MapLayer attribute on this class.
                return new Guid("{B58EC961-8673-4E09-B86C-E61654B48DAB}");
            }
        }

        /// <summary>
        /// Gets or sets the output behaviors.
        /// </summary>
        /// <value>The output behaviors.</value>
        public List<OutputBehaviorItem> OutputBehaviors
        {
            get
            {
                return (List<OutputBehaviorItem>)GetValue(OutputBehaviorsProperty);
            }
            set
            {
                SetValue(OutputBehaviorsProperty, value);
            }
        }

        /// <summary>
        /// Gets the item's type
        /// </summary>
        /// <value>The item's type.</value>
        public override Guid Type
        {
            get
            {
                return EntityTypeId.Device;
            }
        }

        /// <summary>
        /// Retrieves the entity types for which custom icons need to be fetched.
        /// </summary>
        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                var entityTypes = new EntityTypeCollection
                {
                    { EntityType.PhysicalEntity, 2, 3, 11, 12, 4 },
                    { EntityType.DeviceGroup }
                };
                return entityTypes;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the state ellipse is visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if the state ellipse is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsStateEllipseVisible
        {
            get
            {
                return (bool)GetValue(IsStateEllipseVisibleProperty);
            }
            set
            {
                SetValue(IsStateEllipseVisibleProperty, value);
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The selection ellipse is optional. It is null when the template has no PART_Ellipse
            // part or when there is no template.
            EllipseSelection = Template?.FindName("PART_Ellipse", this) as Ellipse;
        }

        /// <summary>
        /// Initializes the specified parameter(s)
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="mapInstance"></param>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);

            UpdateDeviceType();
        }

        /// <summary>
        /// Determines whether an update is required for the current item.
        /// </summary>
        /// <param name="updateData">The update data.</param>
        /// <returns>
        ///   <c>true</c> if the specified valid flags is update required; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            // Beyond what the base class watches, occupancy and state-colour changes for this
            // entity also force an update.
            if (base.IsUpdateRequired(updateData) || (updateData.EntityGuid == m_entityId && (updateData.ValidFlag.HasFlag(ValidFlags.OccupancyState) || updateData.ValidFlag.HasFlag(ValidFlags.StateColorUpdateRequired))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Extra pre-fetching if required.
        /// To avoid pagination by timer, do not make synchronous call in this method !
        /// </summary>
        /// <param name="proxy"></param>
        /// <returns><see cref="PrefetchQueryData"/> to fetch extra properties </returns>
        public override IEnumerable<PrefetchQueryData> PrefetchExtended(IDatastoreProxy proxy)
        {
            if (proxy != null)
            {
                var device = proxy.EntityManager.GetEntity<IBOEntity>(m_entityId) as IBODevice;
                // Only doors prefetch their physical parent's states and parent link. The lookup
                // uses the entity cache, so no synchronous server call is made here. Returning
                // null means there is nothing extra to fetch.
                if (device != null && device.DeviceType == DeviceType.Door)
                {
                    return new List<PrefetchQueryData>
                    {
                        new PrefetchQueryData(device.PhysicalParent, ValidFlags.States | ValidFlags.PhysicalParent)
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Triggers the specified output behavior.
        /// </summary>
        /// <param name="item">The output behavior item to trigger.</param>
        public void Trigger(OutputBehaviorItem item)
        {
            // The privilege is checked again here and not only when the popup is built, because
            // this method is public and can be reached without going through the popup.
            if (!Proxy.SecurityManager.IsPrivilegeGranted(Privilege.TriggerOutput, Proxy.CurrentUserGuid, EntityId))
            {
                return;
            }
            var device = Proxy.EntityManager.GetEntity<IBODevice>(EntityId);
            if (device != null)
            {
                // The behavior id must resolve to an existing entity before the trigger is sent.
                // The item is still selected on the map even when it does not resolve.
                var output = Proxy.EntityManager.GetEntity<IBOEntity>(item.OutputBehaviorId);
                if (output != null)
                {
                    device.TriggerOutput(item.OutputBehaviorId);
                }

                if (MapHost != null)
                {
                    MapHost.SelectItem(this, true);
                }
            }
        }

        /// <summary>
        /// Notifies the view that an event has occurred. The view should update its state accordingly.
        /// </summary>
        /// <param name="updateData">The event data.</param>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);
            Action updateIcon = () =>
            {
                if (Proxy != null)
                {
                    IBODevice mofa = Proxy.EntityManager.GetEntity<IBODevice>(EntityId);

                    if (mofa == null)
                        return;

                    // When the physical parent cannot be fetched or does not implement
                    // IBOSupportDevices, output state events count as unsupported.
                    bool supportStateEvents = Proxy.EntityManager.GetEntity<IBOSupportDevices>(mofa.PhysicalParent)?.SupportOutputDeviceStates ?? false;
                    m_customIconId = mofa.CustomIcon;

                    // With a custom icon, the state ellipse is shown for every input, and for
                    // outputs only when the parent reports output states. Without one, it is shown
                    // only for outputs whose parent supports output states.
                    if (m_customIconId != Guid.Empty)
                    { 
                        Icon = EntityImage.GetLargeImage(Proxy, m_entityId, false, false, m_customIconId);
                        IsStateEllipseVisible = IsInput || supportStateEvents;
                    }
                    else
                    {
                        Icon = null;
                        IsStateEllipseVisible = IsOutput && supportStateEvents;
                    }
                }
            };
            // The icon lookup is queued on the dispatcher instead of running inline; UpdateState
            // and UpdateBackgroundState below run before it, so the state colour can change before
            // the icon does.
            Dispatcher.BeginInvoke(updateIcon);

            UpdateState();
            UpdateBackgroundState();
        }
        #endregion Methods

        #region Overriden Methods

        private void EnsureContentBuilt()
        {
            // The popup is built only for outputs that have at least one behavior and only for
            // users allowed to trigger them. Otherwise m_popupContent keeps its earlier value,
            // which may be null, and the click shows nothing.
            bool triggerOutput = Proxy.SecurityManager.IsPrivilegeGranted(Privilege.TriggerOutput, Proxy.CurrentUserGuid, EntityId);

            if (!IsInDesignerMode && IsOutput && OutputBehaviors.Any() && triggerOutput)
            {
                // A new list is created on every selected click, so it always shows the current
                // OutputBehaviors.
                m_popupContent = new OutputTriggerList(Workspace, this);
            }
        }

        private void UpdateDeviceType()
        {
            if (Proxy != null)
            {
                var device = Proxy.EntityManager.GetEntity<IBODevice>(m_entityId);
                if (device != null)
                {
                    DeviceType = device.DeviceType;
                    // Anything that is not a door, elevator or relay is treated as an input.
                    IsInput = !IsOutput;
                }
            }
        }

        /// <summary>
        /// Initializes the device.
        /// </summary>
        protected void InitDevice(MODevice mapObject = null)
        {
            // Device type is resolved first, because IsInput and IsOutput depend on it in the
            // steps that follow.
            UpdateDeviceType();

            // The default green background is replaced by the stored colour only outside designer
            // mode. The stored brush is frozen so it can be shared across threads.
            Background = new SolidColorBrush(Colors.Green);

            if (mapObject == null)
            {
                OutputBehaviors = new List<OutputBehaviorItem>();
                ItemStateColors = new List<IStateColor>();
                IsStateVisible = true;
            }
            else
            {
                // Stored behaviors may be null and fall back to an empty list, so the later Any()
                // calls on OutputBehaviors never meet null. StateColors is not guarded in the same
                // way.
                OutputBehaviors = mapObject.OutputBehaviors?.ToList() ?? new List<OutputBehaviorItem>();
                ItemStateColors = mapObject.StateColors.ToList();

                if (!IsInDesignerMode)
                {
                    Background = new SolidColorBrush(mapObject.Background);
                    Background.Freeze();
                    IsStateVisible = mapObject.IsStateVisible;
                }
                UpdateState();
            }

            // Runs after both branches so that stored colours take precedence. Only states that
            // have no entry yet are filled from the enum's ColorAttribute.
            AddMissingStatesColors();
        }

        private void AddMissingStatesColors()
        {
            foreach (InputState inputState in Enum.GetValues(typeof (InputState)))
            {
                // Input and output states are matched by their integer value alone, so an input
                // and an output state with the same number share one colour entry, and whichever
                // is added first wins.
                if (!ItemStateColors.Any(i => i.State == (int) inputState))
                {
                    var color = inputState.GetAttributeOfType<ColorAttribute>();
                    AddColor(color, (int) inputState);
                }
            }

            foreach (OutputState outputState in Enum.GetValues(typeof (OutputState)))
            {
                if (!ItemStateColors.Any(i => i.State == (int) outputState))
                {
                    var color = outputState.GetAttributeOfType<ColorAttribute>();
                    AddColor(color, (int) outputState);
                }
            }
        }

        private void AddColor(ColorAttribute color, int state)
        {
            // Enum members without a ColorAttribute get no colour entry.
            if (color != null)
            {
                var stateColor = new StateColor
                {
                    Color = Color.FromArgb(color.A, color.R, color.G, color.B),
                    State = state,
                    Visible = true
                };
                ItemStateColors.Add(stateColor);
            }
        }

        /// <summary>
        /// Invoked whenever an unhandled <see cref="DependencyProperty.DoubleClickEvent"/> routed event reaches this class in its route.
        /// </summary>
        /// <returns>Returns true if the event was handled.</returns>
        protected override bool HandleDoubleClick()
        {
            // Double-click is never handled here, so the event continues to the base handling.
            return false;
        }

        /// <summary>
        /// Invoked when an unhandled <see cref="M:System.Windows.Input.Mouse.PreviewMouseMove" /> attached event is raised on this element. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (IsOutput && MapHost != null && OutputBehaviors.Any())
            {
                Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Invoked whenever an unhandled <see cref="MouseButtonDown"/> routed event reaches this class in its route.
        /// </summary>
        /// <returns>Returns true if the event was handled.</returns>
        protected override bool HandleSingleClick()
        {
            bool result = false;
            if (IsOutput && MapHost != null && OutputBehaviors.Any())
            {
                MapHost.SelectItem(this, true);

                // SelectItem may toggle selection. When the item ends up deselected, the popup is
                // hidden and the click still counts as handled.
                if (IsSelected)
                {
                    EnsureContentBuilt();
                    if (m_popupContent != null)
                    {
                        MapHost.DisplayContent(this, m_popupContent, null, false, true);

                        result = true;
                    }
                }
                else
                {
                    MapHost.HideNotification(this);

                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Creates an instance of the <see cref="IMapObject" /> that represents this object in the database.
        /// </summary>
        /// <returns></returns>
        protected override IMapObject CreateMapObject()
        {
            return new MODevice();
        }

        /// <summary>
        /// Called when the entity id has been changed.
        /// </summary>
        protected override void OnEntityIdChanged()
        {
            base.OnEntityIdChanged();
            UpdateDeviceType();
        }
        #endregion Overriden Methods

        #region CallBack

        /// <summary>
        /// Invalidates the elements in the list
        /// </summary>
        protected override void OnInvalidated(MapObjectValidFlags flags, bool isLocalUpdate)
        {
            base.OnInvalidated(flags, isLocalUpdate);
            // On invalidation, any open popup is closed and the item is re-initialised from the
            // map object, so behaviors and colours reflect the saved data.
            if (MapObject is MODevice)
            {
                var device = MapObject as MODevice;
                if (MapHost != null)
                {
                    MapHost.HideNotification(this);
                }
                InitDevice(device);
                UpdateBackgroundState();
            }
        }

        #endregion CallBack

        /// <summary>
        /// Updates this instance.
        /// </summary>
        protected virtual void UpdateState()
        {
            Brush stateColor = null;
            var isActive = false;

            // With no map host, the item is drawn with no state colour and is not marked active.
            if (MapHost == null)
            {
                stateColor = Brushes.Transparent;
            }
            else
            {
                var mofa = Proxy.EntityManager.GetEntity<IBODevice>(m_entityId);

                if (mofa != null)
                {
                    var iState = mofa.InputState;

                    // Device type is re-read on every state update so a type change on the server
                    // is reflected before choosing between the input and output branches below.
                    DeviceType = mofa.DeviceType;
                    IsInput = !IsOutput;

                    if (IsInput)
                    {
                        // Running state overrides the reported input state. A resetting unit is
                        // drawn as offline and a paused one as a warning, whatever the input
                        // itself reports.
                        if (mofa.RunningState == RunningState.Reseting)
                        {
                            iState = InputState.Reseting;
                        }
                        else if (mofa.RunningState == RunningState.Paused)
                        {
                            iState = InputState.Paused;
                        }

                        switch (iState)
                        {
                            case InputState.Active:
                                isActive = true;
                                stateColor = Brushes.Transparent;
                                break;

                            case InputState.Normal:
                            case InputState.NotUsed:
                                stateColor = Brushes.Transparent;
                                break;

                            case InputState.Transition:
                            case InputState.Shunted:
                            case InputState.Paused:
                                stateColor = WarningStateBrush;
                                break;

                            case InputState.Reseting:
                                stateColor = OfflineStateBrush;
                                break;
                        }
                    }

                    if (IsOutput)
                    {
                        var state = mofa.OutputState;
                        // A resetting output is forced to Unknown so it is drawn with the offline
                        // brush. The brush stays transparent when Unknown comes from the device
                        // itself while it is running.
                        var isOffline = mofa.RunningState == RunningState.Reseting;

                        if (isOffline)
                        {
                            state = OutputState.Unknown;
                        }

                        // Output states not listed here leave stateColor null, and that null is
                        // what gets assigned to StateColor.
                        switch (state)
                        {
                            case OutputState.Unknown:
                                stateColor = isOffline ? OfflineStateBrush : Brushes.Transparent;
                                break;

                            case OutputState.Locked:
                            case OutputState.Unlocked:
                               stateColor = Brushes.Transparent;
                                break;
                        }

                        // For outputs, "active" means unlocked. The flag set in the input branch
                        // is overwritten here only when IsOutput holds, and the two branches are
                        // exclusive because IsInput is set to !IsOutput just above.
                        isActive = state == OutputState.Unlocked;
                    }
                }
            }

            // The results are computed on the calling thread, but the dependency properties are
            // only written through the dispatcher, so this method can be called off the UI thread.
            Action setProperties = () =>
            {
                StateColor = stateColor;
                IsActiveInput = isActive;
            };
            Dispatcher.BeginInvoke(setProperties);
        }

        /// <summary>
        /// Fills the map object parameter from the current <see cref="T:Lantedor.Platform.Interfaces.ILocation" />
        /// </summary>
        /// <param name="obj">The object.</param>
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj);

            var device = obj as MODevice;
            if (device != null)
            {
                device.OutputBehaviors = OutputBehaviors.ToList();

                // Only a solid background can be saved; any other brush type leaves the stored
                // colour unchanged.
                var brush = Background as SolidColorBrush;
                if (brush != null)
                {
                    device.Background = brush.Color;
                }
            }
        }
    }
}
