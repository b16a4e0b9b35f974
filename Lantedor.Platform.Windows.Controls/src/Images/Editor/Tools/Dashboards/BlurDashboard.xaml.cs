/*
 * Settings panel for a blur or mask tool in the image editor. Its dependency properties hold the
 * blur strength, the mask color, the choice between blur and mask, and the rectangle mode, and
 * changes to them raise DashboardValueUpdated so listeners can refresh. Between Activate and
 * Deactivate it listens to the BlurTool's cropping box events. Adding a box sets CanApply, which
 * enables the Apply and Cancel commands and starts timed attempts to move keyboard focus to the
 * Apply button. While the blur slider is being dragged, BlurValue changes stay silent, and one
 * update is raised when the drag starts and another when it ends.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor.Tools.Dashboards
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using Lantedor.Windows.Controls.SurfaceEditor.Thumbs;

    /// <summary>
    /// Interaction logic for BlurDashboard.xaml
    /// </summary>
    public sealed partial class BlurDashboard : ToolDashboard
    {
        #region Fields

        public static readonly DependencyProperty CanApplyProperty = DependencyProperty.Register("CanApply", typeof(bool), typeof(BlurDashboard), new UIPropertyMetadata(false, OnPropertyCanApplyChanged));
        /// <summary>
        /// Defaults to 50, the middle of the 0-100 range given on BlurValue.
        /// </summary>
        public static readonly DependencyProperty BlurValueProperty = DependencyProperty.Register("BlurValue", typeof(double), typeof(BlurDashboard), new PropertyMetadata(50.0, OnPropertyBlurValueChanged));
        public static readonly DependencyProperty ShouldUseRectangleToolProperty = DependencyProperty.Register("ShouldUseRectangleTool", typeof(bool), typeof(BlurDashboard), new PropertyMetadata(true, OnPropertyShouldUseRectangleToolChanged));
        public static readonly DependencyProperty MaskColorProperty = DependencyProperty.Register("MaskColor", typeof(Color), typeof(BlurDashboard), new PropertyMetadata(Colors.DodgerBlue, OnPropertyMaskColorChanged));
        public static readonly DependencyProperty ShouldUseBlurProperty = DependencyProperty.Register("ShouldUseBlur", typeof(bool), typeof(BlurDashboard), new PropertyMetadata(true, OnPropertyShouldUseBlurValueChanged));
        /// <summary>
        /// Wait between focus attempts. With s_maxGiveFocusAttempt at 10, a sequence that keeps
        /// failing ticks 11 times, with the counter at 0 through 10, so it gives up after roughly
        /// 1.1 seconds.
        /// </summary>
        private static readonly TimeSpan ApplyButtonFocusCaptureDelay = TimeSpan.FromMilliseconds(100);
        private static readonly int s_maxGiveFocusAttempt = 10;
        /// <summary>
        /// The CanExecute handlers below enable both commands only while CanApply is true.
        /// </summary>
        public static RoutedCommand ApplyCommand = new RoutedCommand("ApplyCommand", typeof(BlurDashboard));
        public static RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(BlurDashboard));

        /// <summary>
        /// Created on the first focus request, and detached and dropped again in Deactivate.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer applyButtonFocusCaptureTimer;
        /// <summary>
        /// Retries used in the current focus sequence. It is reset to 0 each time a new sequence
        /// starts.
        /// </summary>
        private int m_giveFocusAttempt;
        /// <summary>
        /// True while a focus sequence is running, so further requests do not restart the timer or
        /// reset the counter.
        /// </summary>
        private bool m_isTryingToGiveFocus;
        private readonly BlurTool m_tool;

        #endregion

        #region Events

        /// <summary>
        /// Event to notify that the Apply button has been pressed.
        /// </summary>
        public event EventHandler<EventArgs> ApplyRequested;

        /// <summary>
        /// Event to notify that the Cancel button has been pressed.
        /// </summary>
        public event EventHandler<EventArgs> CancelRequested;

        /// <summary>
        /// Event to notify that the dashboard value has been updated.
        /// </summary>
        public event EventHandler<EventArgs> DashboardValueUpdated;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the Apply button is enabled.
        /// </summary>
        public bool CanApply
        {
            get { return (bool)GetValue(CanApplyProperty); }
            set { SetValue(CanApplyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the blur (0-100).
        /// </summary>
        public double BlurValue
        {
            get { return (double)GetValue(BlurValueProperty); }
            set { SetValue(BlurValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use rectangle tool on apply.
        /// </summary>
        public bool ShouldUseRectangleTool
        {
            get { return (bool)GetValue(ShouldUseRectangleToolProperty); }
            set { SetValue(ShouldUseRectangleToolProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mask color.
        /// </summary>
        public Color MaskColor
        {
            get { return (Color)GetValue(MaskColorProperty); }
            set { SetValue(MaskColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use blur or mask.
        /// </summary>
        public bool ShouldUseBlur
        {
            get { return (bool)GetValue(ShouldUseBlurProperty); }
            set { SetValue(ShouldUseBlurProperty, value); }
        }

        /// <summary>
        /// Set and cleared by the slider's preview mouse handlers. While it is true, BlurValue
        /// changes do not raise DashboardValueUpdated.
        /// </summary>
        public bool IsMovingBlurLevelSlider { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The tool may be null, because the subscribe and unsubscribe helpers check for it before
        /// attaching handlers.
        /// </summary>
        internal BlurDashboard(BlurTool tool)
        {
            m_tool = tool;
            this.InitializeComponent();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Each static property callback casts the sender and forwards to the instance. A sender of
        /// any other type is ignored.
        /// </summary>
        private static void OnPropertyCanApplyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BlurDashboard dashboard = d as BlurDashboard;
            if (dashboard != null)
            {
                dashboard.OnPropertyCanApplyChanged((bool)e.NewValue);
            }
        }

        private static void OnPropertyBlurValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BlurDashboard dashboard = d as BlurDashboard;
            // Skipping updates during a drag means listeners are not notified on every slider
            // step. BlurSliderPreviewMouseUp raises one update carrying the final value.
            if (dashboard != null && !dashboard.IsMovingBlurLevelSlider)
            {
                dashboard.OnDashboardValueChanged();
            }
        }

        private static void OnPropertyShouldUseBlurValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BlurDashboard dashboard = d as BlurDashboard;
            if (dashboard != null)
            {
                dashboard.OnDashboardValueChanged();
            }
        }

        private static void OnPropertyShouldUseRectangleToolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BlurDashboard dashboard = d as BlurDashboard;
            if (dashboard != null)
            {
                dashboard.OnDashboardValueChanged();
            }
        }

        private static void OnPropertyMaskColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BlurDashboard dashboard = d as BlurDashboard;
            if (dashboard != null)
            {
                dashboard.OnDashboardValueChanged();
            }
        }

        /// <summary>
        /// Raises the ApplyRequested event.
        /// </summary>
        private void OnApplyRequested()
        {
            if (this.ApplyRequested != null)
            {
                this.ApplyRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the CancelRequested event.
        /// </summary>
        private void OnCancelRequested()
        {
            if (this.CancelRequested != null)
            {
                this.CancelRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the DashboardValueUpdated event.
        /// </summary>
        private void OnDashboardValueChanged()
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler<EventArgs> handler = this.DashboardValueUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnApplyButtonFocusCaptureTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped first so each retry is an explicit restart below, and a
            // successful attempt leaves it stopped.
            this.applyButtonFocusCaptureTimer.Stop();
            bool focusSet = m_applyButton.Focus();
            // Re-queries CanExecute so the Apply and Cancel enabled states catch up with CanApply.
            CommandManager.InvalidateRequerySuggested();
            // For example, if the first tick fails with the counter at 0, the counter becomes 1
            // and the timer restarts. A failure with the counter already at 10, or any success,
            // ends the sequence.
            if (!focusSet && m_giveFocusAttempt < s_maxGiveFocusAttempt)
            {
                m_giveFocusAttempt++;
                this.applyButtonFocusCaptureTimer.Start();
            }
            else
            {
                m_isTryingToGiveFocus = false;
            }
        }

        private void OnApplyCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanApply;
        }

        private void OnApplyCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.OnApplyRequested();
        }

        private void OnCancelCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Cancel uses the same gate as Apply, so it is unavailable until a box exists.
            e.CanExecute = CanApply;
        }

        private void OnCancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.OnCancelRequested();
        }

        private void OnCroppingBoxAdded(object sender, EventArgs args)
        {
            // Setting CanApply to true reaches OnPropertyCanApplyChanged through the property
            // callback, and that starts the focus attempts.
            this.CanApply = true;
        }

        private void OnCroppingBoxRemoved(object sender, EventArgs args)
        {
            this.CanApply = false;
        }

        private void OnCroppingBoxResized(object sender, ResizedEventArgs args)
        {
            // The resize handler requests focus only when the resize did not come from the mouse.
            if (args.Origin != ChangeOrigin.Mouse)
            {
                // Give focus to the Apply button only when resizing has not started or ended by mouse action
                GiveFocusToApplyButton(true);
            }
        }

        private void OnPropertyCanApplyChanged(bool canApply)
        {
            if (canApply)
            {
                // Only a change to true starts a focus attempt. Losing CanApply does not stop a
                // sequence that is already running, but GiveFocusToApplyButton checks CanApply
                // before starting a new one.
                GiveFocusToApplyButton();
            }
        }

        private void BlurSliderPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is set before the update, so listeners see that a drag is in progress.
            this.IsMovingBlurLevelSlider = true;
            this.OnDashboardValueChanged();
        }

        private void BlurSliderPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The flag is cleared before the update, so this notification carries the settled
            // value.
            this.IsMovingBlurLevelSlider = false;
            this.OnDashboardValueChanged();
        }
        #endregion

        #region Internal methods

        internal override void Activate(ITool tool)
        {
            this.SubscribeAll();
            // This raises DashboardValueUpdated only if the value was false, because the callback
            // fires only on an actual change.
            this.ShouldUseRectangleTool = true;
        }

        internal override void Deactivate()
        {
            // Unsubscribing from the tool events means cropping box events no longer change
            // CanApply once the dashboard is inactive.
            this.UnsubscribeAll();
            if (this.applyButtonFocusCaptureTimer != null)
            {
                // The timer is detached and stopped so no pending tick touches m_applyButton after
                // deactivation.
                this.applyButtonFocusCaptureTimer.Tick -= OnApplyButtonFocusCaptureTimerTick;
                this.applyButtonFocusCaptureTimer.Stop();
                this.applyButtonFocusCaptureTimer = null;
            }
            // Cleared so the next activation can start a fresh focus sequence.
            m_isTryingToGiveFocus = false;
        }

        internal void GiveFocusToApplyButton(bool hasHighestPriority = false)
        {
            // Nothing happens when no box exists, when the button already has keyboard focus, or
            // when a sequence is already running.
            if (!this.CanApply)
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

            if (this.applyButtonFocusCaptureTimer == null)
            {
                this.applyButtonFocusCaptureTimer = new System.Windows.Threading.DispatcherTimer();
                this.applyButtonFocusCaptureTimer.Tick += OnApplyButtonFocusCaptureTimerTick;
                this.applyButtonFocusCaptureTimer.Interval = ApplyButtonFocusCaptureDelay;
            }

            // The flag is checked again under the lock before the counter is reset and the timer
            // started, so one sequence starts at a time.
            lock (this.applyButtonFocusCaptureTimer)
            {
                if (!m_isTryingToGiveFocus)
                {
                    m_giveFocusAttempt = 0;
                    m_isTryingToGiveFocus = true;
                    this.applyButtonFocusCaptureTimer.Start();
                }
            }
        }


        /// <summary>
        /// Forces the command to evaluate their CanExecute state.
        /// </summary>
        public void ReevaluateApply()
        {
            // Lets callers refresh the commands' enabled state when something outside this control
            // changes it.
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Activate and Deactivate call this pair, so each handler is attached and detached in
        /// matching sets.
        /// </summary>
        private void SubscribeAll()
        {
            this.SubscribeFromTool();
        }

        private void SubscribeFromTool()
        {
            if (this.m_tool != null)
            {
                this.m_tool.CroppingBoxAdded += this.OnCroppingBoxAdded;
                this.m_tool.CroppingBoxRemoved += this.OnCroppingBoxRemoved;
                this.m_tool.CroppingBoxResized += this.OnCroppingBoxResized;
            }
        }

        private void UnsubscribeAll()
        {
            this.UnsubscribeFromTool();
        }

        private void UnsubscribeFromTool()
        {
            if (this.m_tool != null)
            {
                this.m_tool.CroppingBoxAdded -= this.OnCroppingBoxAdded;
                this.m_tool.CroppingBoxRemoved -= this.OnCroppingBoxRemoved;
                this.m_tool.CroppingBoxResized -= this.OnCroppingBoxResized;
            }
        }

        private void OnButtonColorPickerClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.ShowColorPicker();
        }

        private void ShowColorPicker()
        {
            // The dialog opens centred on the hosting window and starts from the current
            // MaskColor.
            using (var dialog = new ColorPickerDlg())
            {
                dialog.Owner = System.Windows.Window.GetWindow(this);
                dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                dialog.StartingColor = this.MaskColor;
                if (
                    dialog.ShowDialog().GetValueOrDefault())
                {
                    // Only a true dialog result changes MaskColor, and that raises
                    // DashboardValueUpdated through the property callback. A false or null result
                    // leaves the color as it was.
                    this.MaskColor = dialog.SelectedColor;
                }
            }
        }

        #endregion


    }
}
