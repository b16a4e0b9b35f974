/*
 * Draws an intrusion input as a map device that reacts to the input's alarm and bypass states and
 * shows a details panel when clicked. Update queues an icon refresh on the dispatcher, then
 * UpdateState reads the device entity into IsAlarmStateActive and IsInputInBypassedState. A change
 * to IsAlarmStateActive restarts a pulsing animation on the alarm ellipse. That animation is built
 * in OnApplyTemplate once the template parts are found. The device entity is looked up lazily and
 * cached. The IntrusionInputInfo panel is built once, either at Initialize or on the first click,
 * and is refreshed from UpdateState, FillMapObject and HandleSingleClick.
 */
namespace Lantedor.Platform.Maps.Items
{
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.IntrusionDetection.Common.Enumerations;
    using Lantedor.Mapping.Interface;
    using Lantedor.Platform.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Controls;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Sentinel.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Utils;
    using Lantedor.Windows.Controls;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using IBOIntrusionInputDevice = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOIntrusionInputDevice;

    /// <summary>
    /// An intrusion input device
    /// </summary>
    [MapLayer("{B58EC961-8673-4E09-B86C-E61654B48DAB}", 99, 900)]
    public class IntrusionInput : Device
    {
        /// <summary>
        /// Identifies the <see cref="InputAlarmEllipse"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InputAlarmEllipseProperty =
            DependencyProperty.Register("InputAlarmEllipse", typeof(Ellipse), typeof(Device));

        /// <summary>
        /// Identifies the <see cref="IsAlarmStateActive"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsAlarmStateActiveProperty = DependencyProperty.Register(
            "IsAlarmStateActive",
            typeof(bool),
            typeof(IntrusionInput),
            new PropertyMetadata(false, OnIsAlarmStateActivePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="IsInputInBypassedState"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInputInBypassedStateProperty =
            DependencyProperty.Register("IsInputInBypassedState", typeof(bool), typeof(IntrusionInput), new PropertyMetadata(false));

        /// <summary>
        /// Set by the Device property on the first lookup that returns an entity. Nothing in this
        /// class clears it, so later reads reuse that same object.
        /// </summary>
        private IBOIntrusionInputDevice m_device;
        /// <summary>
        /// Built by InitializeAnimation when the template is applied. It is null before that and
        /// after disposal, which OnIsAlarmStateActiveChanged checks for.
        /// </summary>
        private Animation m_inputAlarmAnimation;
        /// <summary>
        /// Created at most once by EnsureInputContentBuilt and left null in designer mode, so
        /// callers reach it through null-conditional access.
        /// </summary>
        private IntrusionInputInfo m_inputContent;

        /// <summary>
        /// Initializes static members of the <see cref="IntrusionInput"/> class.
        /// </summary>
        static IntrusionInput()
        {
            // Makes WPF look up the default style keyed on this type, whose template
            // OnApplyTemplate then searches for named parts.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(IntrusionInput), new FrameworkPropertyMetadata(typeof(IntrusionInput)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionInput"/> class.
        /// </summary>
        public IntrusionInput()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionInput"/> class for specified entity.
        /// </summary>
        /// <param name="entityId">
        /// The entity id
        /// </param>
        public IntrusionInput(Guid entityId)
            : base(entityId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntrusionInput"/> class for specified device.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        public IntrusionInput(MODevice device)
            : base(device)
        {
        }

        /// <summary>
        /// Gets or sets the input alarm ellipse.
        /// </summary>
        public Ellipse InputAlarmEllipse
        {
            get
            {
                return (Ellipse)GetValue(InputAlarmEllipseProperty);
            }

            set
            {
                SetValue(InputAlarmEllipseProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets if input is in alarm state
        /// </summary>
        public bool IsAlarmStateActive
        {
            get
            {
                return (bool)GetValue(IsAlarmStateActiveProperty);
            }

            set
            {
                // WPF calls OnIsAlarmStateActivePropertyChanged only when the stored value
                // actually changes, so setting the same value twice does not restart the
                // animation.
                SetValue(IsAlarmStateActiveProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets if the input is bypassed.
        /// </summary>
        /// <remarks>When an input is in bypassed state it represents the <i>shunting</i> of the input so that this input</remarks>
        /// <remarks>is removed from the protected zone.</remarks>
        /// <value>
        /// <c>true</c> if the input is bypassed; otherwise, <c>false</c>.
        /// </value>
        public bool IsInputInBypassedState
        {
            get
            {
                return (bool)GetValue(IsInputInBypassedStateProperty);
            }

            set
            {
                SetValue(IsInputInBypassedStateProperty, value);
            }
        }

        /// <inheritdoc/>
        public override Guid LayerId
        {
            // Matches the GUID given in the MapLayer attribute on this class.
            get { return new Guid("{B58EC961-8673-4E09-B86C-E61654B48DAB}"); }
        }

        /// <inheritdoc/>
        public override IList<EntityType> SupportedEntityTypes
        {
            get
            {
                // A new collection is built on every read; panel units are accepted only with the
                // IntrusionPanel subtype, and input units with any subtype.
                EntityTypeCollection entityTypes = new EntityTypeCollection();
                entityTypes.Add(EntityType.UnitEntity, (byte)UnitEntitySubType.IntrusionPanel);
                entityTypes.Add(EntityType.IntrusionInputUnit);
                return entityTypes;
            }
        }

        /// <summary>
        /// Returns null while Proxy or EntityManager is null or the entity is not found, and looks
        /// it up again on the next access until a result is cached.
        /// </summary>
        private IBOIntrusionInputDevice Device => m_device ?? (m_device = Proxy?.EntityManager?.GetEntity<IBOIntrusionInputDevice>(m_entityId));

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_inputAlarmAnimation != null)
                {
                    // Clears the animation before the reference is dropped, so no track stays
                    // attached to the ellipse after disposal.
                    m_inputAlarmAnimation.Clear();
                    m_inputAlarmAnimation = null;
                }
            }

            base.Dispose(disposing);
        }

        private static void OnIsAlarmStateActivePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is IntrusionInput intrusionInput)
            {
                intrusionInput.OnIsAlarmStateActiveChanged();
            }
        }

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as casts give null when a part is missing or is not an Ellipse;
            // OnIsAlarmStateActiveChanged checks InputAlarmEllipse before it animates.
            EllipseSelection = Template?.FindName("PART_Ellipse", this) as Ellipse;
            InputAlarmEllipse = Template?.FindName("PART_InputAlarmEllipse", this) as Ellipse;
            // Must run after InputAlarmEllipse is assigned, because every animation track targets
            // that ellipse.
            InitializeAnimation();
        }

        /// <inheritdoc/>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            if (MapHost != null)
            {
                // The hand cursor is shown only when the item sits in a map host.
                Cursor = Cursors.Hand;
            }
        }

        private void OnIsAlarmStateActiveChanged()
        {
            if (InputAlarmEllipse != null && m_inputAlarmAnimation != null)
            {
                // Stopping first means a change to inactive halts the pulse, and a change to
                // active restarts it from the beginning.
                m_inputAlarmAnimation.Stop();
                if (IsAlarmStateActive)
                {
                    m_inputAlarmAnimation.Launch(2000, null, false, true);
                }
            }
        }

        /// <inheritdoc/>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);

            // Building the panel here lets UpdateState and the first click use it without waiting.
            EnsureInputContentBuilt();
        }

        /// <inheritdoc/>
        public override bool IsUpdateRequired(EventUpdateData updateData)
        {
            var isUpdateRequired = base.IsUpdateRequired(updateData);

            if (updateData.EntityGuid == m_entityId)
            {
                // Besides the base checks, a UI flag aimed at this input's own entity also
                // triggers an update.
                isUpdateRequired |= updateData.ValidFlag.HasFlag(ValidFlags.UI);
            }

            return isUpdateRequired;
        }

        /// <inheritdoc/>
        public override void Update(EventUpdateData updateData)
        {
            base.Update(updateData);
            // The icon refresh is queued on the UI dispatcher, so it can finish after the
            // synchronous state updates below.
            Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    // Guards RefreshInputIcon, which dereferences Device without a null check.
                    if (Proxy == null || Device == null)
                    {
                        return;
                    }

                    RefreshInputIcon();
                }));

            UpdateState();
            UpdateBackgroundState();
            UpdateStatusPanel();
        }

        /// <inheritdoc/>
        protected override void FillMapObject(IMapObject obj)
        {
            base.FillMapObject(obj); // Fills with MapItem data
            if (obj is MODevice)
            {
                // Pushes the current device state and background into the details panel, but only
                // when the target is a MODevice.
                m_inputContent?.UpdateState(Device, Background);
            }
        }

        /// <inheritdoc/>
        protected override bool HandleSingleClick()
        {
            if (MapHost == null)
            {
                return false;
            }

            // IsSelected is read after SelectItem, so the branch follows the selection the host
            // settled on: selected shows the panel, unselected hides the notification.
            MapHost.SelectItem(this);
            if (IsSelected)
            {
                EnsureInputContentBuilt();
                if (m_inputContent == null)
                {
                    // False is returned here only when the panel could not be built, which happens
                    // in designer mode.
                    return false;
                }

                MapHost.DisplayContent(this, m_inputContent);
                // The panel is refreshed right after it is displayed, so it shows the latest
                // device state and background.
                m_inputContent.UpdateState(Device, Background);
            }
            else
            {
                MapHost.HideNotification(this);
            }

            return true;
        }

        /// <inheritdoc/>
        protected override void RefreshCustomIcon()
        {
            base.RefreshCustomIcon();

            // With a custom icon set the state ellipse is shown; RefreshInputIcon may change this
            // again afterwards.
            IsStateEllipseVisible = m_customIconId != Guid.Empty;
        }

        /// <inheritdoc/>
        protected override void UpdateState()
        {
            base.UpdateState();

            // ----- Update intrusion input state & bypassed state
            if (Device != null)
            {
                // Either condition is enough: an AlarmState other than Active with one alarm
                // source still gives true.
                IsAlarmStateActive = Device.AlarmState == InputAlarmState.Active || Device.AlarmSources.Count > 0;
                IsInputInBypassedState = Device.BypassedState == BypassedState.Bypass;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Posted to the dispatcher so the panel is touched on the UI thread whichever
                // thread called UpdateState.
                m_inputContent?.UpdateState(Device, Background);
            }));
        }

        private void EnsureInputContentBuilt()
        {
            if (m_inputContent != null)
            {
                return;
            }

            // In designer mode the field stays null, so every later call runs this check again and
            // builds nothing.
            if (!IsInDesignerMode)
            {
                m_inputContent = new IntrusionInputInfo(Workspace, Device, StateColor);
            }
        }

        private void InitializeAnimation()
        {
            var ease = new QuadraticEase()
            {
                EasingMode = EasingMode.EaseOut,
            };

            // The opacity track runs from the current value to 0, while both scale tracks grow
            // from 0 to 8. The property paths require the ellipse's RenderTransform to be a
            // TransformGroup whose first child is a ScaleTransform.
            m_inputAlarmAnimation = new Animation
            {
                new AnimationTrack(InputAlarmEllipse, OpacityProperty, null, 0.0, ease, false, FillBehavior.Stop),
                new AnimationTrack(InputAlarmEllipse, AnimationType.Double, "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)", 0.0, 8.0, ease, false, FillBehavior.Stop),
                new AnimationTrack(InputAlarmEllipse, AnimationType.Double, "(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)", 0.0, 8.0, ease, false, FillBehavior.Stop),
            };

            // If the alarm became active before the template was applied, the earlier property
            // callback found no animation, so the pulse is started here.
            if (IsAlarmStateActive)
            {
                OnIsAlarmStateActiveChanged();
            }
        }

        private void RefreshInputIcon()
        {
            // The icon and ellipse are reset before RefreshCustomIcon, which may set the ellipse
            // again when a custom icon exists.
            Icon = null;
            IsStateEllipseVisible = false;
            RefreshCustomIcon();

            // A custom icon takes priority over the input-type image.
            if (m_customIconId != Guid.Empty)
            {
                return;
            }

            // An input of type None gets no icon, and its state ellipse stays hidden.
            if (Device.InputType == IntrusionInputType.None)
            {
                return;
            }

            Icon = Device.GetInputTypeImage(ImageSize.Large).ToBitmapSource();
            IsStateEllipseVisible = true;
        }

        /// <summary>
        /// This method update the visibility of the panel displaying the state's color
        /// </summary>
        private void UpdateStatusPanel()
        {
            // Only entity-backed map objects are handled.
            if (!(MapObject is MOEntity))
            {
                return;
            }

            if (IsInDesignerMode)
            {
                // Designer mode always shows the state, whatever ColorHelper would compute in
                // ApplyVisibility.
                IsStateVisible = true;
            }
        }
    }
}
