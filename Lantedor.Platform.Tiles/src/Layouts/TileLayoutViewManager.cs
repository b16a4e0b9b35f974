/*
 * Splits a WPF grid between a report row and a canvas row for the active tile layout, and turns a
 * pane mode into a visibility for XAML. The manager binds its own DataContext to a parent element.
 * On the first context whose monitor's active page is a TileLayout, it subscribes to that layout's
 * pane commands, binds the gripper's visibility to the inverse of ShowTilesOnly, and applies the
 * layout's saved mode or heights. After that, commands, gripper drags and the public toggle
 * methods rewrite both row heights and set LayoutMode, whose change callback copies the mode onto
 * the layout and raises LayoutModeChanged. Former heights are kept so that returning to both
 * panes, or leaving tiles-only mode, can bring back the last split.
 */
namespace Lantedor.Synergis.Tiles.Layouts
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Lantedor.Epsilon.Common.Interfaces;
    using Lantedor.Epsilon.Common.Interfaces.Monitors;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Windows.Controls;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.Tiles;
    using Lantedor.Synergis.Tiles.Canvases;
    using Lantedor.Windows.Data.Converters;
    using System.ComponentModel;
    using System.Linq;
    using Lantedor.Workspace.Commands;

    /// <summary>
    /// Manage view mode for Tile layout. 
    /// </summary>
    public class TileLayoutViewManager : FrameworkElement, IDisposable
    {
        #region Static members

        /// <summary>
        /// The defaults give a 1* to 3* split, so the report gets a quarter of the grid height
        /// whenever both panes are restored from the defaults.
        /// </summary>
        private static readonly GridLength DefaultReportPaneHeight = new GridLength(1.0, GridUnitType.Star);
        private static readonly GridLength DefaultCanvastPaneHeight = new GridLength(3.0, GridUnitType.Star);

        /// <summary>
        /// <see cref="LayoutModeProperty"/>
        /// </summary>
        public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.Register("LayoutMode", typeof(TileLayoutPaneViews), typeof(TileLayoutViewManager),
                                                                                                   new PropertyMetadata(TileLayoutPaneViews.Both, OnPropertyLayoutModeChanged));
        #endregion

        #region Instance members



        /// <summary>
        /// The caller supplies both rows, and their heights are changed in place. The public toggle
        /// and gripper methods read these rows without a null check, so they need both rows to be
        /// supplied.
        /// </summary>
        private readonly RowDefinition m_rowCanvas;
        private readonly RowDefinition m_rowReport;

        /// <summary>
        /// Zero serves as the height of whichever pane is hidden, and as the threshold against
        /// which GripperDragCompleted compares truncated actual heights.
        /// </summary>
        private const int CollapsedCanvasSize = 0;
        /// <summary>
        /// These come from the untyped gripper argument, so at most one of them is non-null. If the
        /// argument is neither type, both stay null and no visibility binding is made.
        /// </summary>
        private GripperBar m_gripperBar;
        private GridSplitter m_gridSplitter;
        private TileLayout m_layout;
        /// <summary>
        /// Set at the end of the first successful registration. Later DataContext changes are
        /// ignored, so the manager stays attached to the first TileLayout it found.
        /// </summary>
        private bool m_registered;
        /// <summary>
        /// Snapshots of the row heights taken before collapsing to one pane or entering tiles-only
        /// mode. ToggleBothPanes and leaving tiles-only mode restore from them.
        /// </summary>
        private GridLength m_rowCanvasFormerLength;
        private GridLength m_rowReportFormerLength;

        #endregion

        #region Properties

        /// <summary>
        /// Get/set if commands in the page are enabled.
        /// </summary>
        public bool CommandsEnabled {get; set;}

        /// <summary>
        /// Get/set if report is enabled.
        /// </summary>
        public bool ReportEnabled { get; set; }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        /// <value>The workspace.</value>
        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Get/set the layout mode.
        /// </summary>
        public TileLayoutPaneViews LayoutMode
        {
            // Backed by the dependency property, so assigning a different value runs
            // OnPropertyLayoutModeChanged. Assigning the current value again raises nothing.
            get => (TileLayoutPaneViews)GetValue(LayoutModeProperty);
            set => SetValue(LayoutModeProperty, value);
        }

        #endregion

        #region Events

        /// <summary>
        /// Fires when <see cref="LayoutMode"/> has changed.
        /// </summary>
        public event EventHandler<EventArgs> LayoutModeChanged;

        #endregion

        #region Constructors / destructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="element">Parent element.</param>
        /// <param name="workspace">Workspace.</param>
        /// <param name="gripper">Gripper can be of type <see cref="GripperBar"/> or <see cref="GridSplitter"/>.</param>
        /// <param name="rowReport">Row definition for report.</param>
        /// <param name="rowCanvas">Row definition for canvas.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="workspace"/> is null.</exception>
        public TileLayoutViewManager(FrameworkElement element, IWorkspace workspace, object gripper, RowDefinition rowReport, RowDefinition rowCanvas)
        {
            // Only the workspace is checked here. The element, rows and gripper may be null, with
            // the consequences described on the fields.
            if (workspace == null)
            {
                throw new ArgumentNullException(nameof(workspace));
            }

            Workspace = workspace;

            m_rowCanvas = rowCanvas;
            m_rowReport = rowReport;

            // Each as-cast yields null for the other type, which decides which control receives
            // the visibility binding later.
            m_gripperBar = gripper as GripperBar;
            m_gridSplitter = gripper as GridSplitter;

            // Seeding with the defaults means a ToggleBothPanes call made before any snapshot
            // still restores the 1:3 split.
            m_rowReportFormerLength = DefaultReportPaneHeight;
            m_rowCanvasFormerLength = DefaultCanvastPaneHeight;

            // Mirrors the parent element's DataContext onto this element, so a context change on
            // the parent reaches the handler subscribed below.
            var binding = new Binding
            {
                Source = element,
                Path = new PropertyPath(DataContextProperty)
            };
            SetBinding(DataContextProperty, binding);

            DataContextChanged += OnTileLayoutViewManager_DataContextChanged;

            // Both flags start enabled. Callers can clear them to disable the pane commands or
            // suppress the report pane.
            CommandsEnabled = true;
            ReportEnabled = true;
        }

        /// <summary>
        /// Dispose this object.
        /// </summary>
        public void Dispose()
        {
            // Removes every hook added in the data context handler, so the layout no longer calls
            // back into this manager.
            DataContextChanged -= OnTileLayoutViewManager_DataContextChanged;
            if (m_layout != null)
            {
                m_layout.ShowOnlyCanvasPaneCanExecute -= OnCommandShowOnlyCanvasPaneCanExecute;
                m_layout.ShowOnlyReportPaneCanExecute -= OnCommandShowOnlyReportPaneCanExecute;
                m_layout.ShowReportAndCanvasPaneCanExecute -= OnCommandShowReportAndCanvasPaneCanExecute;

                m_layout.ShowOnlyCanvasPaneExecute -= OnCommandShowOnlyCanvasPaneExecuted;
                m_layout.ShowOnlyReportPaneExecute -= OnCommandShowOnlyReportPaneExecuted;
                m_layout.ShowReportAndCanvasPaneExecute -= OnCommandShowCanvasAndReportPaneExecuted;

                // Uses the same descriptor as the registration so that the value-changed handler
                // added there is released.
                var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(TileLayout.ShowTilesOnlyProperty, typeof(TileLayout));
                if (dependencyPropertyDescriptor != null)
                {
                    dependencyPropertyDescriptor.RemoveValueChanged(m_layout, OnPropertyShowTilesOnlyChanged);
                }
                m_layout = null;
            }
            // Dropping the gripper references means a later data context pass cannot bind to them.
            m_gripperBar = null;
            m_gridSplitter = null;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Callback from <see cref="LayoutModeProperty"/>.
        /// </summary>
        /// <param name="d">Instance.</param>
        /// <param name="e">Event args.</param>
        private static void OnPropertyLayoutModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The static callback receives the instance as d and forwards to it.
            var tileLayoutViewManager = d as TileLayoutViewManager;
            tileLayoutViewManager?.OnLayoutModeChanged();
        }

        private void OnLayoutModeChanged()
        {
            if (m_layout != null)
            {
                // Keeps the layout's TileLayoutPaneView in step with this mode. Listeners then get
                // the event with null arguments.
                m_layout.TileLayoutPaneView = LayoutMode;
            }
            LayoutModeChanged?.Invoke(this, null);
        }

        /// <summary>
        /// This command steps through the three modes in turn rather than only showing both panes.
        /// </summary>
        private void OnCommandShowCanvasAndReportPaneExecuted(ExecuteCommandEventArgs args)
        {
            CycleCanvasReportAndBoth();
        }

        private void OnCommandShowOnlyCanvasPaneCanExecute(EvaluateCommandEventArgs e)
        {
            // The command is available only if commands are enabled, the report row currently has
            // rendered height, and the workspace grants ChangeTilePattern. It is therefore
            // disabled once the canvas-only view is showing. Without a report row, only
            // CommandsEnabled counts.
            e.CanExecute = CommandsEnabled;
            if (m_rowReport != null)
            {
                e.CanExecute = e.CanExecute && m_rowReport.ActualHeight > 0 && CommandsEnabled && Workspace.Privileges.HasPrivilege(Privilege.ChangeTilePattern);
            }

            // Marking the event handled keeps other evaluators from overriding the result.
            e.Handled = true;
        }

        private void OnCommandShowOnlyCanvasPaneExecuted(ExecuteCommandEventArgs args)
        {
            ToggleCanvasPane();
        }

        private void OnCommandShowOnlyReportPaneCanExecute(EvaluateCommandEventArgs e)
        {
            e.CanExecute = CommandsEnabled;
            if (m_rowCanvas != null)
            {
                // This mirrors the canvas-only check. It is disabled while the canvas row has no
                // rendered height, meaning report-only is already showing.
                e.CanExecute = e.CanExecute && m_rowCanvas.ActualHeight > 0 && Workspace.Privileges.HasPrivilege(Privilege.ChangeTilePattern);
            }

            e.Handled = true;
        }

        private void OnCommandShowOnlyReportPaneExecuted(ExecuteCommandEventArgs args)
        {
            ToggleReportPane();
        }

        private void OnCommandShowReportAndCanvasPaneCanExecute(EvaluateCommandEventArgs e)
        {
            e.CanExecute = CommandsEnabled;
            // This has no height condition, so the command stays available in every mode when the
            // privilege is held.
            e.CanExecute = e.CanExecute && Workspace.Privileges.HasPrivilege(Privilege.ChangeTilePattern);

            e.Handled = true;
        }

        private void OnPropertyShowTilesOnlyChanged(object tileLayout, EventArgs args)
        {
            // The sender is used when it is a TileLayout. Otherwise the active page of the
            // workspace's active monitor is tried.
            var tileLayoutFromArgs = tileLayout as TileLayout;

            var tileLayoutToUse = tileLayoutFromArgs ?? Workspace.ActiveMonitor.ActivePage as TileLayout;

            if (tileLayoutToUse == null || m_rowReport == null || m_rowCanvas == null)
            {
                return;
            }

            // Entering tiles-only mode snapshots the split, collapses the report to zero pixels
            // and gives the canvas all the space. Leaving it restores the snapshot.
            if (tileLayoutToUse.ShowTilesOnly)
            {
                m_rowReportFormerLength = m_rowReport.Height;
                m_rowCanvasFormerLength = m_rowCanvas.Height;
                m_rowReport.Height = new GridLength(CollapsedCanvasSize);
                m_rowCanvas.Height = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                m_rowReport.Height = m_rowReportFormerLength;
                m_rowCanvas.Height = m_rowCanvasFormerLength;
            }
        }

        private void OnTileLayoutViewManager_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Registration happens once. Repeating it would add the layout's event handlers a
            // second time.
            if (m_registered)
            {
                return;
            }

            // The layout is cleared before the checks, so a context without a TileLayout leaves no
            // stale layout behind.
            m_layout = null;
            var context = e.NewValue as IMonitorContext;
            if (context == null)
            {
                return;
            }

            m_layout = context.Monitor.ActivePage as TileLayout;
            if (m_layout == null)
            {
                return;
            }

            // One-way and inverted: the gripper is hidden while the layout shows tiles only, and
            // visible otherwise.
            var binding = new Binding
            {
                Source = m_layout,
                Path = new PropertyPath(TileLayout.ShowTilesOnlyProperty),
                Converter = new BoolToVisibilityConverter {Inverted = true},
                Mode = BindingMode.OneWay
            };

            // These handlers route the layout's pane commands to the toggle methods and let this
            // manager decide whether they can run.
            m_layout.ShowOnlyCanvasPaneCanExecute += OnCommandShowOnlyCanvasPaneCanExecute;
            m_layout.ShowOnlyReportPaneCanExecute += OnCommandShowOnlyReportPaneCanExecute;
            m_layout.ShowReportAndCanvasPaneCanExecute += OnCommandShowReportAndCanvasPaneCanExecute;

            m_layout.ShowOnlyCanvasPaneExecute += OnCommandShowOnlyCanvasPaneExecuted;
            m_layout.ShowOnlyReportPaneExecute += OnCommandShowOnlyReportPaneExecuted;
            m_layout.ShowReportAndCanvasPaneExecute += OnCommandShowCanvasAndReportPaneExecuted;

            // A GripperBar takes precedence over a GridSplitter for the visibility binding.
            if (m_gripperBar != null)
            {
                m_gripperBar.SetBinding(VisibilityProperty, binding);
            }
            else if (m_gridSplitter != null)
            {
                m_gridSplitter.SetBinding(VisibilityProperty, binding);
            }

            // Applies the pane mode stored on the layout.
            if (m_layout.TileLayoutPaneView == TileLayoutPaneViews.Canvas)
            {
                // Only switch to the canvas pane when the monitor actually holds a tile canvas
                if (context.Monitor.SharedComponents[Epsilon.Common.Interfaces.SharedComponents.SharedComponents.TileCanvas].
                    FirstOrDefault() != null)
                {
                    ToggleCanvasPane();
                }
            }
            else if (m_layout.TileLayoutPaneView == TileLayoutPaneViews.Report)
            {
                // If the report is disabled, ToggleReportPane does nothing and the rows keep their
                // current heights.
                ToggleReportPane();
            }
            else if (m_layout.CanvasHeight != -1 && m_layout.ReportHeight != -1)
            {
                if (ReportEnabled)
                {
                    m_rowReport.Height = new GridLength(m_layout.ReportHeight, GridUnitType.Star);
                    m_rowCanvas.Height = new GridLength(m_layout.CanvasHeight, GridUnitType.Star);
                }
                else
                {
                    // With the report disabled, only the canvas weight is applied and the report
                    // row gets no space.
                    m_rowReport.Height = new GridLength(0, GridUnitType.Star);
                    m_rowCanvas.Height = new GridLength(m_layout.CanvasHeight, GridUnitType.Star);
                }
            }

            // Assigning a local value here replaces the visibility binding set above, so the
            // splitter stays collapsed.
            if (!ReportEnabled && m_gridSplitter != null)
            {
                m_gridSplitter.Visibility = Visibility.Collapsed;
            }

            // Snapshots the restored heights so that later toggles and tiles-only exits return to
            // this split.
            m_rowReportFormerLength = m_rowReport.Height;
            m_rowCanvasFormerLength = m_rowCanvas.Height;

            // Applies the current ShowTilesOnly state now, because the value-changed hook added
            // below reports only future changes. When ShowTilesOnly is false, this restores the
            // heights just snapshotted, so nothing changes.
            RefreshTilesOnly();

            var dependencyPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(TileLayout.ShowTilesOnlyProperty, typeof(TileLayout));
            if (dependencyPropertyDescriptor != null)
            {
                dependencyPropertyDescriptor.AddValueChanged(m_layout, OnPropertyShowTilesOnlyChanged);
            }

            // Set only after a TileLayout was found and wired. Any earlier return leaves
            // registration open for the next context.
            m_registered = true;
        }

        private void RefreshTilesOnly()
        {
            // Passes the stored layout explicitly, so the active-page fallback is not used.
            OnPropertyShowTilesOnlyChanged(m_layout, EventArgs.Empty);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Toggle panes.  First time the panes are shown, they reflect the default settings.
        /// After, the settings are remembered until the panes are set back.
        /// </summary>
        public void EnsureReportPaneIsVisible()
        {
            // Both panes are restored only when the report is at most 1 pixel tall and the canvas
            // has height. If neither row has been laid out yet, both are zero and nothing happens.
            if (m_rowReport.ActualHeight <= 1 && m_rowCanvas.ActualHeight > 0)
            {
                ToggleBothPanes();
            }
        }

        /// <summary>
        /// Toggle Canvas and Report panes
        /// </summary>
        public void CycleCanvasReportAndBoth()
        {
            // Cycles Both, then Canvas, then Report, then Both. The split is snapshotted only when
            // leaving Both. With the report disabled, the step from Canvas calls a no-op
            // ToggleReportPane, so the cycle stays on Canvas.
            if (LayoutMode == TileLayoutPaneViews.Both)
            {
                m_rowReportFormerLength = m_rowReport.Height;
                m_rowCanvasFormerLength = m_rowCanvas.Height;
                ToggleCanvasPane();
            }
            else if (LayoutMode == TileLayoutPaneViews.Canvas)
            {
                ToggleReportPane();
            }
            else
            {
                // Report mode, or any other mode, moves back to both panes.
                ToggleBothPanes();
            }
        }

        /// <summary>
        /// Canvas pane only.
        /// </summary>
        public void ToggleCanvasPane()
        {
            // Zero star for the report and one star for the canvas gives the canvas the whole grid
            // height.
            m_rowReport.Height = new GridLength(CollapsedCanvasSize, GridUnitType.Star);
            m_rowCanvas.Height = new GridLength(1, GridUnitType.Star);
            // Setting the mode runs the change callback, which updates the layout and raises
            // LayoutModeChanged.
            LayoutMode = TileLayoutPaneViews.Canvas;
        }

        /// <summary>
        /// Report pane only.
        /// </summary>
        public void ToggleReportPane()
        {
            // When the report is disabled, this does nothing and leaves both the heights and
            // LayoutMode unchanged.
            if (ReportEnabled)
            {
                m_rowReport.Height = new GridLength(1, GridUnitType.Star);
                m_rowCanvas.Height = new GridLength(CollapsedCanvasSize, GridUnitType.Star);
                LayoutMode = TileLayoutPaneViews.Report;
            }
        }

        /// <summary>
        /// Both panes
        /// </summary>
        public void ToggleBothPanes()
        {
            if (ReportEnabled)
            {
                // A snapshot with either side at 0* comes from a single-pane view, so the 1:3
                // defaults are used instead. GridLength equality compares both value and unit, so
                // a zero-pixel height saved during tiles-only mode does not match here.
                if (m_rowReportFormerLength == new GridLength(CollapsedCanvasSize, GridUnitType.Star) ||
                    m_rowCanvasFormerLength == new GridLength(CollapsedCanvasSize, GridUnitType.Star))
                {
                    m_rowReport.Height = DefaultReportPaneHeight;
                    m_rowCanvas.Height = DefaultCanvastPaneHeight;
                }
                else
                {
                    m_rowReport.Height = m_rowReportFormerLength;
                    m_rowCanvas.Height = m_rowCanvasFormerLength;
                }
                // Inside the ReportEnabled check, so LayoutMode never becomes Both while the
                // report is disabled.
                LayoutMode = TileLayoutPaneViews.Both;
            }
        }

        /// <summary>
        /// Save gripper pane sizing after the user drags the gripper.
        /// </summary>
        public void GripperDragCompleted()
        {
            // The int cast truncates, so a row under one pixel tall (for example 0.7, which
            // becomes 0) counts as collapsed.
            if ((int)m_rowCanvas.ActualHeight == CollapsedCanvasSize)
            {
                ToggleReportPane();
            }
            else if ((int)m_rowReport.ActualHeight == CollapsedCanvasSize)
            {
                ToggleCanvasPane();
            }
            else
            {
                // Dragged to a mixed position
                LayoutMode = TileLayoutPaneViews.Both;
                m_rowReportFormerLength = m_rowReport.Height;
                m_rowCanvasFormerLength = m_rowCanvas.Height;
            }

            // The actual pixel heights are saved on the layout, where the data context handler
            // reads them back as star weights.
            if (m_layout != null)
            {
                // Save settings in the configuration
                m_layout.ReportHeight = m_rowReport.ActualHeight;
                m_layout.CanvasHeight = m_rowCanvas.ActualHeight;
            }
        }

        /// <summary>
        /// Change the gripper layout while the user is dragging it.
        /// </summary>
        /// <param name="verticalChange">The amount of pixels that the mouse move.</param>
        public void GripperDragDelta(double verticalChange)
        {
            //Take 20 as the limit to hide as minimum size was too low to be visible
            // Switch to canvas pane only
            //Reported pane is almost 0, switch to canvas only
            if (m_rowReport.ActualHeight < 20)
            {
                // With the report under 20 pixels, any change below 20, including any negative
                // change, collapses the report.
                if (verticalChange < 20)
                {
                    ToggleCanvasPane();
                }
            }
            // Switched to report pane only
            else if (m_rowCanvas.ActualHeight < 20)
            {
                // If the canvas still has some height, a change below 20 collapses it. If its
                // height is already zero, report-only applies only for changes above -20. For
                // example, a change of -25 leaves the current mode as it is.
                if ((m_rowCanvas.ActualHeight > 0 && verticalChange < 20) ||
                    (m_rowCanvas.ActualHeight <= 0 && verticalChange > -20))

                {
                    ToggleReportPane();
                }
            }
            else
            {
                // Switched to mixed view
                LayoutMode = TileLayoutPaneViews.Both;
            }
        }
        #endregion
    }

    /// <summary>
    /// Converter for visibility of panes.  If visibility matches against the value it returns as 
    /// visible, else collapsed.
    /// </summary>
    [ValueConversion(typeof(TileLayoutPaneViews), typeof(Visibility))]
    public sealed class TileLayoutModeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converter for visibility of panes.  If visibility matches against the value it returns as 
        /// visible, else collapsed.
        /// </summary>
        /// <param name="value">An enum of type <see cref="TileLayoutPaneViews"/> </param>
        /// <param name="targetType">Target type must be of <see cref="Visibility"/></param>
        /// <param name="parameter">The enum (as string) to be matched; anything else returns collapsed.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>See <see cref="Convert"/>.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a TileLayoutPaneViews yields Collapsed.
            if (value is TileLayoutPaneViews)
            {
                var enumValue = (TileLayoutPaneViews)value;
                if (parameter != null)
                {
                    // The parameter is compared by its string, so both a XAML string such as
                    // "Report" and an enum value match. For example, the value Canvas with the
                    // parameter "Canvas" gives Visible, while the parameter "Both" gives
                    // Collapsed.
                    if (parameter.ToString() == TileLayoutPaneViews.Report.ToString())
                    {
                        return (enumValue == TileLayoutPaneViews.Report) ? Visibility.Visible : Visibility.Collapsed;
                    }

                    if (parameter.ToString() == TileLayoutPaneViews.Canvas.ToString())
                    {
                        return (enumValue == TileLayoutPaneViews.Canvas) ? Visibility.Visible : Visibility.Collapsed;
                    }

                    if (parameter.ToString() == TileLayoutPaneViews.Both.ToString())
                    {
                        return (enumValue == TileLayoutPaneViews.Both) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            // This is reached for a null or unrecognized parameter, and for any non-enum value.
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <returns>Never returns.</returns>
        /// <exception cref="NotSupportedException">Always thrown; this converter only converts one way.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter supports only one-way bindings, so a two-way binding would throw here.
            throw new NotSupportedException();
        }
        #endregion
    }
}
