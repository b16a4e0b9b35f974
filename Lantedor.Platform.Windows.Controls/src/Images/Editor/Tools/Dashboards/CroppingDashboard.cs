namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards
{
    using Lantedor.Synergis.Windows.Data.FeatureManager;
    using FeatureManager = Lantedor.Synergis.Windows.Data.FeatureManager;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    using Lantedor.Windows.Controls;
    using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;
    using SourceChangedEventArgs = Lantedor.Platform.Windows.Controls.Images.Editor.SourceChangedEventArgs;

    /// <summary>
    /// Cropping tool dashboard interaction logic
    /// </summary>
    /// <seealso cref="ToolDashboard" />
    public sealed partial class CroppingDashboard : ToolDashboard
    {
        #region Constants

        /// <summary>
        /// Upper bound on focus retries. Counting starts at zero and a retry is allowed while the
        /// count is below this, so there are at most 11 ticks, about 1.1 s at the 100 ms interval,
        /// before the attempt is abandoned.
        /// </summary>
        private const int s_maxGiveFocusAttempt = 10;

        #endregion Constants

        #region Static Fields

        /// <summary>
        /// Represents the application's CanApply dependency property.
        /// </summary>
        public static readonly DependencyProperty CanApplyProperty = DependencyProperty.Register(
                                                                                "CanApply",
                                                                                 typeof(bool),
                                                                                 typeof(CroppingDashboard),
                                                                                 new UIPropertyMetadata(false, OnPropertyCanApplyChanged));

        /// <summary>
        /// Represents the application's ICroppingUnit dependency property.
        /// </summary>
        public static readonly DependencyProperty CroppingUnitsProperty = DependencyProperty.Register(
                                                                                "ICroppingUnit",
                                                                                 typeof(ICollection<ICroppingUnit>),
                                                                                 typeof(CroppingDashboard),
                                                                                 new UIPropertyMetadata());

        /// <summary>
        /// Represents the application's CurrentPictureResolution dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentPictureResolutionProperty = DependencyProperty.Register(
                                                                                "CurrentPictureResolution",
                                                                                 typeof(string),
                                                                                 typeof(CroppingDashboard),
                                                                                 new UIPropertyMetadata(String.Empty));

        /// <summary>
        /// Represents the application's IsCroppingProportionsLocked dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCroppingProportionsLockedProperty = DependencyProperty.Register(
                                                                                "IsCroppingProportionsLocked",
                                                                                 typeof(bool),
                                                                                 typeof(CroppingDashboard),
                                                                                 new UIPropertyMetadata(false));

        /// <summary>
        /// Represents the application's OriginalPictureResolution dependency property.
        /// </summary>
        public static readonly DependencyProperty OriginalPictureResolutionProperty = DependencyProperty.Register(
                                                                                "OriginalPictureResolution",
                                                                                 typeof(string),
                                                                                 typeof(CroppingDashboard),
                                                                                 new UIPropertyMetadata(String.Empty));

        /// <summary>
        /// The apply cmd
        /// </summary>
        public static RoutedCommand ApplyCommand = new RoutedCommand("ApplyCommand", typeof(CroppingDashboard));

        /// <summary>
        /// The cancel cmd
        /// </summary>
        public static RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(CroppingDashboard));

        /// <summary>
        /// Pause before each Focus() attempt on the Apply button, so pending layout and event work
        /// runs first.
        /// </summary>
        private static readonly TimeSpan ApplyButtonFocusCaptureDelay = TimeSpan.FromMilliseconds(100d);

        #endregion Static Fields

        #region Instance Fields

        private readonly CroppingTool m_tool;
        /// <summary>
        /// Created on first use by GiveFocusToApplyButton and released in Deactivate.
        /// </summary>
        private DispatcherTimer applyButtonFocusCaptureTimer;
        /// <summary>
        /// Counts retries of the focus sequence that is running now. It is reset only when a new
        /// sequence starts.
        /// </summary>
        private int m_giveFocusAttempt;
        private bool m_isActivated;
        /// <summary>
        /// Cleared while code writes Value, Minimum or Maximum on the numeric controls. Those
        /// writes then do not come back as box resize requests that would resize the box again.
        /// </summary>
        private bool m_isNumControlsValueChangedHandlerEnabled;
        /// <summary>
        /// True from the start of a focus sequence until it succeeds or runs out of attempts. While
        /// true, further requests are ignored.
        /// </summary>
        private bool m_isTryingToGiveFocus;
        private bool m_isUnitsControlsEnabled;

        #endregion Instance Fields

        #region Constructors

        /// <summary>
        /// Activate and Deactivate must be called in pairs, because each Activate adds every event
        /// handler again.
        /// </summary>
        internal CroppingDashboard(CroppingTool tool)
        {
            m_tool = tool;

            // Fills the unit list before the XAML is loaded, so the unit combo box gets a
            // populated list.
            SetupCroppingUnits();

            InitializeComponent();

            if (FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                this.m_btnLock.MinWidth = 36;
            }

            // Must come after InitializeComponent, because the setter touches the numeric
            // controls. The controls start disabled and at zero until a cropping box is added.
            IsUnitsControlsEnabled = false;
        }

        #endregion Constructors

        #region Delegates

        /// <summary>
        /// Matches the ICroppingUnit relative pixel methods. The caller passes the tool's width or
        /// height ratio first and the value in the selected unit last, and gets back a box
        /// dimension.
        /// </summary>
        private delegate double ComputeRelativePixelDel(double sourceOverViewBoxDim, System.Windows.Media.Imaging.BitmapSource source, decimal unitHeight);

        #endregion Delegates

        #region Events

        /// <summary>
        /// The apply requested event
        /// </summary>
        public event EventHandler<EventArgs> ApplyRequested;

        /// <summary>
        /// The cancel requested event
        /// </summary>
        public event EventHandler<EventArgs> CancelRequested;

        /// <summary>
        /// The cropping box size value changed event
        /// </summary>
        public event EventHandler<CroppingBoxSizeValueChangedEventArgs> CroppingBoxSizeValueChanged;

        /// <summary>
        /// The respect AR changed event
        /// </summary>
        public event EventHandler<RespectARChangedEventArgs> RespectARChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance can apply.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can apply; otherwise, <c>false</c>.
        /// </value>
        public bool CanApply
        {
            get { return (bool)GetValue(CroppingDashboard.CanApplyProperty); }
            set { SetValue(CroppingDashboard.CanApplyProperty, value); }
        }

        /// <summary>
        /// Gets the height of the crop.
        /// </summary>
        /// <value>
        /// The height of the crop.
        /// </value>
        public int CropHeight
        {
            get
            {
                // In inches or millimetres the control holds a physical size, so the pixel height
                // is recomputed from the rectangle through a pixel unit and rounded to its digits.
                // In pixels the control value is used directly, and the cast drops any fraction.
                if (this.m_unitsComboBox.SelectedItem is ICroppingUnit cu && !(cu is PixelsCroppingUnit))
                {
                    var pixelCU = new PixelsCroppingUnit();
                    return (int)Decimal.Round(pixelCU.ComputeRealHeight(m_tool.HeightRatio, m_tool.CroppingRectangle,
                        Source), pixelCU.RequiredDecimalDigit);
                }

                return (int)this.m_heightUpDown.Value;
            }
        }

        /// <summary>
        /// Gets or sets the cropping units.
        /// </summary>
        /// <value>
        /// The cropping units.
        /// </value>
        public ICollection<ICroppingUnit> CroppingUnits
        {
            get { return (ICollection<ICroppingUnit>)GetValue(CroppingUnitsProperty); }
            set { SetValue(CroppingUnitsProperty, value); }
        }

        /// <summary>
        /// Gets the width of the crop.
        /// </summary>
        /// <value>
        /// The width of the crop.
        /// </value>
        public int CropWidth
        {
            get
            {
                // Same rule as CropHeight, using the width ratio.
                if (this.m_unitsComboBox.SelectedItem is ICroppingUnit cu && !(cu is PixelsCroppingUnit))
                {
                    var pixelCU = new PixelsCroppingUnit();
                    return (int)Decimal.Round(pixelCU.ComputeRealWidth(m_tool.WidthRatio, m_tool.CroppingRectangle,
                        Source), pixelCU.RequiredDecimalDigit);
                }

                return (int)this.m_widthUpDown.Value;
            }
        }

        /// <summary>
        /// Gets or sets the current picture resolution.
        /// </summary>
        /// <value>
        /// The current picture resolution.
        /// </value>
        public string CurrentPictureResolution
        {
            get { return (string)GetValue(CurrentPictureResolutionProperty); }
            set { SetValue(CurrentPictureResolutionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cropping proportions locked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is cropping proportions locked; otherwise, <c>false</c>.
        /// </value>
        public bool IsCroppingProportionsLocked
        {
            get { return (bool)GetValue(CroppingDashboard.IsCroppingProportionsLockedProperty); }
            set { SetValue(CroppingDashboard.IsCroppingProportionsLockedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the original picture resolution.
        /// </summary>
        /// <value>
        /// The original picture resolution.
        /// </value>
        public string OriginalPictureResolution
        {
            get { return (string)GetValue(OriginalPictureResolutionProperty); }
            set { SetValue(OriginalPictureResolutionProperty, value); }
        }

        private bool IsUnitsControlsEnabled
        {
            get { return m_isUnitsControlsEnabled; }
            // Side effects run on every assignment, even when the value does not change. Enabling
            // recomputes bounds for the selected unit and resets Value to the minimum. Disabling
            // zeroes both controls.
            set
            {
                m_isUnitsControlsEnabled = value;
                m_widthUpDown.IsEnabled = m_isUnitsControlsEnabled;
                m_heightUpDown.IsEnabled = m_isUnitsControlsEnabled;

                if (m_isUnitsControlsEnabled)
                {
                    UpdateMinMaxUnitsControls();
                }
                else
                {
                    ZeroValueUnitsControl();
                }
            }
        }

        private System.Windows.Media.Imaging.BitmapSource Source
        {
            get { return m_tool?.Source; }
        }

        private System.Windows.Media.Imaging.BitmapSource OriginalSource
        {
            get { return m_tool?.OriginalSource; }
        }

        /// <summary>
        /// Set from either numeric control's ManualValueEditStateChanged. It is true while the user
        /// is typing a value rather than stepping.
        /// </summary>
        private bool IsNumUpDownInManualEditMode
        {
            get; set;
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Occurs when the ApplyRequested event is invoked.
        /// </summary>
        private void OnApplyRequested()
        {
            this.ApplyRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the CancelRequested event is invoked.
        /// </summary>
        private void OnCancelRequested()
        {
            this.CancelRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the RespectARChanged is invoked.
        /// </summary>
        /// <param name="args"></param>
        private void OnRespectARChanged(RespectARChangedEventArgs args)
        {
            this.RespectARChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Occurs when the applyButtonFocusCaptureTimer timer tick.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnApplyButtonFocusCaptureTimerTick(object sender, EventArgs e)
        {
            // Stopped first so each tick makes exactly one attempt. The timer is restarted below
            // only for a retry.
            applyButtonFocusCaptureTimer.Stop();
            bool tentativeGetFocus = m_applyButton.Focus();

            // Simulate pressing the Tab key from the Numeric to force Apply Button's IsDefaulted property to be properly reevaluated
            // Alternatively we could do a InvalidateVisual() on some visual... but RequerySuggested is perfectly valid in this context.
            CommandManager.InvalidateRequerySuggested();

            bool canTryAgain = m_giveFocusAttempt < s_maxGiveFocusAttempt;

            // Retries only when Focus() returned false and attempts remain. Any other outcome ends
            // the sequence, so a later call can start a fresh one.
            if (!tentativeGetFocus && canTryAgain)
            {
                m_giveFocusAttempt++;
                applyButtonFocusCaptureTimer.Start();
            }
            else
            {
                m_isTryingToGiveFocus = false;
            }
        }

        /// <summary>
        /// CanApply is true only while a cropping box exists. It is set on add and cleared on
        /// remove.
        /// </summary>
        private void OnApplyCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanApply;
        }

        /// <summary>
        /// Called when [apply command executed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnApplyCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OnApplyRequested();
        }

        /// <summary>
        /// Cancel follows the same flag, so it is disabled whenever there is no cropping box.
        /// </summary>
        private void OnCancelCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanApply;
        }

        /// <summary>
        /// Called when [cancel command executed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ExecutedRoutedEventArgs"/> instance containing the event data.</param>
        private void OnCancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OnCancelRequested();
        }

        /// <summary>
        /// Called when [cropping box changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnCroppingBoxAdded(object sender, EventArgs args)
        {
            // Enabling first sets the bounds and resets Value to the minimum. The rectangle's real
            // size is written afterwards. In the reverse order, the controls would be left at the
            // minimum.
            IsUnitsControlsEnabled = true;
            m_isNumControlsValueChangedHandlerEnabled = false;
            UpdateValueUnitsControls();
            m_isNumControlsValueChangedHandlerEnabled = true;
            // CanApply only raises its change callback on a real change. So the false-to-true step
            // here is what starts moving focus to Apply.
            CanApply = true; // Cropping Box adding/resizing signifies the tool is ready to be applied.
        }

        private void OnCroppingBoxRemoved(object sender, EventArgs args)
        {
            // Zeroes and disables both numeric controls. Clearing CanApply then disables both
            // Apply and Cancel.
            IsUnitsControlsEnabled = false;
            CanApply = false;
        }

        /// <summary>
        /// Called when [cropping box resized].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="ResizedEventArgs"/> instance containing the event data.</param>
        private void OnCroppingBoxResized(object sender, ResizedEventArgs args)
        {
            m_isNumControlsValueChangedHandlerEnabled = false;
            // A resize from outside the dashboard while the user is typing pulls focus to Apply
            // even though a numeric box has it. The focus change itself is deferred by the timer.
            if (IsNumUpDownInManualEditMode && args.Origin != ChangeOrigin.Dash)
            {
                GiveFocusToApplyButton(true);
            }
            UpdateValueUnitsControls();
            m_isNumControlsValueChangedHandlerEnabled = true;
        }

        private void OnCroppingBoxSizeValueChanged(CroppingBoxSizeValueChangedEventArgs args)
        {
            this.CroppingBoxSizeValueChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Called when [cropping unit changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnCroppingUnitChanged(object sender, EventArgs args)
        {
            // UpdateMinMaxUnitsControls writes Value, so the handler stays off for the whole unit
            // switch.
            m_isNumControlsValueChangedHandlerEnabled = false;
            UpdateMinMaxUnitsControls();

            // This part is important to modify back the corresponding width and height values before resizing
            // Otherwise this leads to two discontinuous states, which lead to breaking some bindings (grid length and the physical value)
            if (IsUnitsControlsEnabled)
            {
                UpdateValueUnitsControls();
            }

            // Both size labels are shown in the selected unit, so they are rebuilt on every unit
            // change.
            this.UpdateModifiedPictureSizeUserFeedback();
            this.UpdateOriginalPictureSizeUserFeedback();

            m_isNumControlsValueChangedHandlerEnabled = true;
        }

        /// <summary>
        /// Called when [button lock clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnButtonLockClicked(object sender, RoutedEventArgs e)
        {
            // Toggles the lock and reports the new state to listeners. The button text follows
            // through the XAML DataTrigger.
            if (sender is Button button)
            {
                IsCroppingProportionsLocked = !IsCroppingProportionsLocked;
                OnRespectARChanged(new RespectARChangedEventArgs(IsCroppingProportionsLocked));
            }
        }

        /// <summary>
        /// Called when [num up down preview value changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NumericUpDown.PreviewValueChangedEventArgs" /> instance containing the event data.</param>
        private void OnNumUpDownPreviewValueChanged(object sender, RoutedPreviewValueChangedEventArgs<decimal> e)
        {
            // Ignores changes made by code, and nested changes raised while this handler runs,
            // since the flag is cleared until the end.
            if (!m_isNumControlsValueChangedHandlerEnabled) return;
            m_isNumControlsValueChangedHandlerEnabled = false;
            var cu = m_unitsComboBox.SelectedItem as ICroppingUnit;
            // A value change with no unit selected is not supported.
            if (cu == null)
            {
                throw new NotSupportedException();
            }

            // Get the right relative pixel conversion function
            // as well as the right box dimension then get the value before change
            double ratio;
            double beforeBoxDim;
            ValueChangedDirection direction;
            ComputeRelativePixelDel relativePixelConverter;
            var oldVal = e.OldValue;
            var newVal = e.NewValue;

            // Any sender other than the width control is treated as the height control.
            if (sender == m_widthUpDown)
            {
                ratio = m_tool.WidthRatio;
                beforeBoxDim = m_tool.CroppingRectangle.ActualWidth;
                direction = ValueChangedDirection.Width;
                relativePixelConverter = cu.ComputeRelativePixelWidth;
            }
            else
            {
                ratio = m_tool.HeightRatio;
                beforeBoxDim = m_tool.CroppingRectangle.ActualHeight;
                direction = ValueChangedDirection.Height;
                relativePixelConverter = cu.ComputeRelativePixelHeight;
            }

            // Compute the new value of the dimension to resize
            decimal afterBoxDim;
            // A step moves the box dimension by one. When the ratio is below 1, the step is
            // divided by the ratio. Example: ratio 0.5 and width 200 stepped up gives 200 + 1/0.5
            // = 202.
            if (e.IsIncrement)
            {
                double sign = newVal > oldVal ? 1 : -1;
                if (ratio < 1d)
                {
                    sign = sign / ratio;
                }

                // Only add the value of 1 if the ratio is smaller than 1
                // Meaning we want to add the value only on the smaller size which is also < 1
                // This will be computed correctly because of previous math
                afterBoxDim = (decimal)(beforeBoxDim + sign);
            }
            else
            {
                // A typed value is in the selected unit, so it is converted back to a box
                // dimension before it is requested.
                afterBoxDim = (decimal)relativePixelConverter(ratio, Source, newVal);
            }

            var args = new CroppingBoxSizeValueChangedEventArgs(direction, afterBoxDim);

            // The new size is only requested here. OnCroppingBoxResized rewrites both controls
            // from the rectangle once the box actually resizes.
            OnCroppingBoxSizeValueChanged(args);

            e.Handled = true;
            e.RevertToExplicitValue = false;

            m_isNumControlsValueChangedHandlerEnabled = true;
        }

        /// <summary>
        /// Called when [property can apply changed].
        /// </summary>
        /// <param name="canApply">if set to <c>true</c> [can apply].</param>
        private void OnPropertyCanApplyChanged(bool canApply)
        {
            // Give the focus once cropping proportions are locked in.
            if (canApply)
            {
                // Runs only on a transition to true, because dependency property callbacks fire
                // only when the value changes.
                GiveFocusToApplyButton();
            }
        }

        private void OnSourceChanged(object sender, SourceChangedEventArgs e)
        {
            this.UpdateModifiedPictureSizeUserFeedback();
        }

        /// <summary>
        /// Called when [can apply changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyCanApplyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback is required by the property metadata. It forwards to the
            // instance overload.
            if (d is CroppingDashboard dashboard)
            {
                dashboard.OnPropertyCanApplyChanged((bool)e.NewValue);
            }
        }

        #endregion Methods

        #region ToolDashboard

        internal override void Activate(ITool tool)
        {
            this.SubscribeAll();

            // Must be set before the unit is selected. Selecting can raise SelectionChanged, whose
            // label updates return empty text while not activated.
            m_isActivated = true;

            // Pixels are selected on every activation. If pixels were already selected, no
            // SelectionChanged fires, so the labels are also refreshed explicitly below.
            m_unitsComboBox.SelectedItem = this.SelectCropingUnit(typeof(PixelsCroppingUnit));
            UpdateOriginalPictureSizeUserFeedback();
            UpdateModifiedPictureSizeUserFeedback();
        }

        internal override void Deactivate()
        {
            // Drops the timer so a pending tick cannot move focus after deactivation. The next
            // focus request builds a new one.
            if (this.applyButtonFocusCaptureTimer != null)
            {
                this.applyButtonFocusCaptureTimer.Tick -= this.OnApplyButtonFocusCaptureTimerTick;
                this.applyButtonFocusCaptureTimer.Stop();
                this.applyButtonFocusCaptureTimer = null;
            }
            m_isTryingToGiveFocus = false;

            // Cropping handling.
            m_isActivated = false;
            // After this, the picture size labels compute as empty until the next Activate.
            UnsubscribeAll();
        }

        #endregion ToolDashboard

        #region Helpers

        /// <summary>
        /// Gives the focus to apply button.
        /// </summary>
        internal void GiveFocusToApplyButton(bool hasHighestPriority = false)
        {
            // Nothing to apply, Apply already focused, or a sequence already running: each ends
            // the request.
            if (!CanApply)
            {
                return;
            }

            if (m_applyButton.IsKeyboardFocused)
            {
                return;
            }

            if (m_isTryingToGiveFocus)
            {
                return;
            }

            // hasHighestPriority skips this check, so focus can be taken from a numeric box the
            // user is typing in.
            if (!hasHighestPriority &&
                (m_widthUpDown.IsKeyboardFocusWithin ||
                 m_heightUpDown.IsKeyboardFocusWithin)) //Specialization for CropBox
            {
                // Exception: User is using the numeric controls
                // This is because we don't want to steel keyboard focus (while typing with keyboard)
                // As focus could be at a critical position (enduring the smooth keyboard-only interaction)
                return;
            }

            // Use of the DispatcherTimer with BeginInvoke, as a workaround to a BUG.
            // Whenever we apply the original size, views are not ready in the AoverView control
            // and therefore the Focus() method didn't have any effect.
            // Solution from: http://stackoverflow.com/questions/2861921/the-focus-method-doesnt-work-if-other-events-are-still-listening
            if (applyButtonFocusCaptureTimer == null)
            {
                // Created lazily and reused. A DispatcherTimer ticks on the dispatcher of the
                // thread that created it.
                applyButtonFocusCaptureTimer = new DispatcherTimer();
                applyButtonFocusCaptureTimer.Tick += OnApplyButtonFocusCaptureTimerTick;
                applyButtonFocusCaptureTimer.Interval = ApplyButtonFocusCaptureDelay;
            }

            lock (applyButtonFocusCaptureTimer) // Prevent multithreading problems.
            {
                // The attempt counter is reset only when a new sequence starts, never while one is
                // running.
                if (!m_isTryingToGiveFocus)
                {
                    m_giveFocusAttempt = 0;
                    m_isTryingToGiveFocus = true;
                    applyButtonFocusCaptureTimer.Start();
                }
            }
        }

        /// <summary>
        /// Selects the type of the cropping unit.
        /// </summary>
        /// <typeparam name="T">Specifies a type of cropping unit</typeparam>
        /// <param name="croppingUnitType">Type of the to select</param>
        /// <returns>A cropping unit to select</returns>
        private ICroppingUnit SelectCropingUnit<T>(T croppingUnitType) where T : Type
        {
            // Matches the exact runtime type, so subclasses do not match. Returns null when no
            // unit of that type is in the list.
            return CroppingUnits.FirstOrDefault(unit => unit.GetType() == croppingUnitType);
        }

        /// <summary>
        /// Setups the cropping units.
        /// </summary>
        private void SetupCroppingUnits()
        {
            // The order here is the order shown in the unit combo box, with pixels first.
            CroppingUnits = new List<ICroppingUnit>(3);
            CroppingUnits.Add(new PixelsCroppingUnit());
            CroppingUnits.Add(new InchesCroppingUnit());
            CroppingUnits.Add(new MillimetersCroppingUnit());
        }

        private void SubscribeAll()
        {
            SubscribeFromOwnWidgets();
            SubscribeFromTool();
        }

        private void SubscribeFromOwnWidgets()
        {
            // The controls exist only after InitializeComponent.
            if (m_heightUpDown != null &&
                m_widthUpDown != null)
            {
                m_heightUpDown.PreviewValueChanged += OnNumUpDownPreviewValueChanged;
                m_widthUpDown.PreviewValueChanged += OnNumUpDownPreviewValueChanged;

                m_heightUpDown.ManualValueEditStateChanged += OnNumUpDownManualValueEditStateChanged;
                m_widthUpDown.ManualValueEditStateChanged += OnNumUpDownManualValueEditStateChanged;

            }
        }

        private void OnNumUpDownManualValueEditStateChanged(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            IsNumUpDownInManualEditMode = e.NewValue;
        }

        private void SubscribeFromTool()
        {
            if (m_tool != null)
            {
                m_tool.CroppingBoxAdded += OnCroppingBoxAdded;
                m_tool.CroppingBoxRemoved += OnCroppingBoxRemoved;
                m_tool.CroppingBoxResized += OnCroppingBoxResized;
                m_tool.SourceChanged += OnSourceChanged;
                m_tool.ImageDisplayedChanged += this.OnImageDisplayedChanged;
            }
        }

        private void UnsubscribeAll()
        {
            UnsubscribeFromOwnWidgets();
            UnsubscribeFromTool();
        }

        private void UnsubscribeFromOwnWidgets()
        {
            if (m_heightUpDown != null &&
                m_widthUpDown != null)
            {
                m_heightUpDown.PreviewValueChanged -= OnNumUpDownPreviewValueChanged;
                m_widthUpDown.PreviewValueChanged -= OnNumUpDownPreviewValueChanged;

                m_heightUpDown.ManualValueEditStateChanged -= OnNumUpDownManualValueEditStateChanged;
                m_widthUpDown.ManualValueEditStateChanged -= OnNumUpDownManualValueEditStateChanged;
            }
        }

        private void UnsubscribeFromTool()
        {
            if (m_tool != null)
            {
                m_tool.CroppingBoxAdded -= OnCroppingBoxAdded;
                m_tool.CroppingBoxRemoved -= OnCroppingBoxRemoved;
                m_tool.CroppingBoxResized -= OnCroppingBoxResized;
                m_tool.SourceChanged -= OnSourceChanged;
                m_tool.ImageDisplayedChanged -= this.OnImageDisplayedChanged;
            }
        }

        private void OnImageDisplayedChanged(object sender, EventArgs eventArgs)
        {
            this.UpdateModifiedPictureSizeUserFeedback();
            this.UpdateOriginalPictureSizeUserFeedback();
        }

        /// <summary>
        /// Updates the minimum maximum units controls.
        /// </summary>
        private void UpdateMinMaxUnitsControl(NumericUpDown unitControl, ICroppingUnit cu, double ratio)
        {
            // Bounds and Value are recomputed together. Value is reset to the new minimum, or to 0
            // when disabled. Callers that need the box's size must call UpdateValueUnitsControls
            // afterwards.
            Func<System.Windows.Media.Imaging.BitmapSource, decimal> ComputeMinFunc;
            Func<System.Windows.Media.Imaging.BitmapSource, decimal> ComputeMaxFunc;

            if (unitControl == m_widthUpDown)
            {
                ComputeMinFunc = cu.ComputeMinWidth;
                ComputeMaxFunc = cu.ComputeMaxWidth;
            }
            else if (unitControl == m_heightUpDown)
            {
                ComputeMinFunc = cu.ComputeMinHeight;
                ComputeMaxFunc = cu.ComputeMaxHeight;
            }
            else
            {
                // Only the two numeric controls of this dashboard are accepted.
                throw new ArgumentException();
            }

            unitControl.NumberDecimalDigits = cu.RequiredDecimalDigit;
            unitControl.Increment = 1.0m;
            // Disabled controls get a minimum of 0. The maximum is still taken from the source in
            // both states.
            unitControl.Minimum = IsUnitsControlsEnabled ? Decimal.Round(ComputeMinFunc(Source), cu.RequiredDecimalDigit) : 0.0m;
            unitControl.Maximum = Decimal.Round(ComputeMaxFunc(Source), cu.RequiredDecimalDigit);
            unitControl.Value = IsUnitsControlsEnabled ? Decimal.Round(unitControl.Minimum, cu.RequiredDecimalDigit) : 0.0m;
        }

        /// <summary>
        /// Updates the minimum maximum units controls.
        /// </summary>
        private void UpdateMinMaxUnitsControls()
        {
            m_isNumControlsValueChangedHandlerEnabled = false;
            var cu = m_unitsComboBox.SelectedItem as ICroppingUnit;
            // Without a selected unit or a source, the current bounds and values are left as they
            // are.
            if (cu == null)
            {
                return;
            }


            //This will be computed even if vertical and horizontal min/max are different.
            // Therefore we can compute it right away
            if (Source == null) { return; }

            var widthAR = m_tool.WidthRatio;
            var heightAR = m_tool.HeightRatio;

            UpdateMinMaxUnitsControl(m_widthUpDown, cu, widthAR);
            UpdateMinMaxUnitsControl(m_heightUpDown, cu, heightAR);

            m_isNumControlsValueChangedHandlerEnabled = true;
        }

        /// <summary>
        /// Updates the modified picture size user feedback.
        /// </summary>
        private void UpdateModifiedPictureSizeUserFeedback()
        {
            this.CurrentPictureResolution = this.UpdatePictureSizeUserFeedback(this.Source);
        }

        /// <summary>
        /// Updates the original picture size user feedback.
        /// </summary>
        private void UpdateOriginalPictureSizeUserFeedback()
        {
            this.OriginalPictureResolution = this.UpdatePictureSizeUserFeedback(this.OriginalSource);
        }

        /// <summary>
        /// Updates the picture size user feedback given the source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>A string of the resolution.</returns>
        private string UpdatePictureSizeUserFeedback(System.Windows.Media.Imaging.BitmapSource source)
        {
            // The label is empty while inactive or while no image is displayed.
            if (!m_isActivated || !m_tool.IsImageDisplayed)
            {
                return String.Empty;
            }

            var cu = m_unitsComboBox.SelectedItem as ICroppingUnit;
            if (cu == null)
            {
                throw new Exception();
            }

            // Shown as width and height joined by "x", each rounded to the unit's digits, for
            // example 1920x1080 in pixels. Decimals use the current culture's separator.
            decimal contentWidth = decimal.Round(cu.ComputeMaxWidth(source), cu.RequiredDecimalDigit);
            decimal contentHeight = decimal.Round(cu.ComputeMaxHeight(source), cu.RequiredDecimalDigit);

            return $"{contentWidth}x{contentHeight}";
        }

        /// <summary>
        /// Updates the value units controls.
        /// </summary>
        private void UpdateValueUnitsControls()
        {
            // While the user types with proportions unlocked, the controls are left alone so the
            // typed text is not overwritten. When locked, the other dimension must follow, so both
            // are rewritten.
            if (this.IsNumUpDownInManualEditMode && this.IsCroppingProportionsLocked == false)
            {
                return;
            }

            this.m_isNumControlsValueChangedHandlerEnabled = false;

            var rect = m_tool.CroppingRectangle;
            // Without a rectangle, nothing is written.
            if (rect == null)
            {
                return;
            }

            ComputeDimensionsWithUnits(rect, out var computedWidth, out var computedHeight);

            this.m_widthUpDown.Value = computedWidth;
            this.m_heightUpDown.Value = computedHeight;

            this.m_isNumControlsValueChangedHandlerEnabled = true;
        }

        /// <summary>
        /// Computes the dimensions with the correct units
        /// </summary>
        /// <param name="rect">Point of reference for the picture box</param>
        /// <param name="computedWidth">Product of the conversion of the picture box to the correct unit</param>
        /// <param name="computedHeight">Product of the conversion of the picture box to the correct unit</param>
        private void ComputeDimensionsWithUnits(Rectangle rect, out decimal computedWidth, out decimal computedHeight)
        {
            // Width and height each use their own ratio, and are rounded to the selected unit's
            // number of digits.
            ICroppingUnit cu = m_unitsComboBox.SelectedItem as ICroppingUnit;
            if (cu == null)
            {
                throw new Exception();
            }

            computedWidth = Decimal.Round(cu.ComputeRealWidth(m_tool.WidthRatio, rect, Source), cu.RequiredDecimalDigit);
            computedHeight = Decimal.Round(cu.ComputeRealHeight(m_tool.HeightRatio, rect, Source), cu.RequiredDecimalDigit);
        }

        /// <summary>
        /// Zeroes the value units controls.
        /// </summary>
        private void ZeroValueUnitsControl()
        {
            // Only Minimum and Value are reset. Maximum keeps its last value.
            m_isNumControlsValueChangedHandlerEnabled = false;
            if (m_widthUpDown != null)
            {
                m_widthUpDown.Minimum = 0;
                m_widthUpDown.Value = 0;
                m_widthUpDown.IsEnabled = false;
            }
            if (m_heightUpDown != null)
            {
                m_heightUpDown.Minimum = 0;
                m_heightUpDown.Value = 0;
                m_heightUpDown.IsEnabled = false;
            }
            m_isNumControlsValueChangedHandlerEnabled = true;

        }
        #endregion Helpers
    }
}
