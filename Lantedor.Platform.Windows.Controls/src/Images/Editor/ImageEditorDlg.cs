/*
 * Hosts a modal WPF editing session for one bitmap, in which tools change the image and the dialog
 * keeps an undo history on disk. Tool types are registered by id in SetupDictionaries, and
 * ActivateTool creates a new instance for each activation. The active tool reports new pixels
 * through ContentModified, which replaces Source and queues a PNG snapshot. UndoManager<string>
 * stores temp-file paths rather than bitmaps, and every access to it is queued on a dedicated
 * worker thread; results come back to the UI through the Dispatcher. The close paths share
 * m_isClosing so that a modified image is prompted for at most once, and Save As exports the image
 * and writes an audit trail entry.
 */
using Lantedor.Platform.Common.Core.Actions;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Windows.Controls.Images.Editor.Tools;
using Lantedor.Platform.Windows.Controls.Model;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.AccessConnector;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Routables.Actions.AuditTrail.ActivityTrailInfo;
using Lantedor.Synergis.Common.Interfaces.AuditTrail;
using Lantedor.Threading;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.CustomWindow;
using Lantedor.Windows.Data.Diagnostics;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    using Directory = System.IO.Directory;
    public partial class ImageEditorDlg : CustomWindow
    {
        /// <summary>
        /// Id of the tool that Reset activates and that the select radio stands for; it is derived
        /// from the ImageTool type so it matches the keys written in SetupDictionaries.
        /// </summary>
        internal static readonly Guid DefaultActiveDashboardEquippedToolId = ToolExtensions.GetId(typeof(ImageTool));

        /// <summary>
        /// Setting a path retitles the window, reads the file size from disk and recomputes the GIF
        /// feature flag.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ImageEditorDlg), new PropertyMetadata(null, OnPropertyFilePathChanged));

        public static readonly DependencyProperty IsApplyAndCloseCommandEnabledProperty = DependencyProperty.Register("IsApplyAndCloseCommandEnabled", typeof(bool), typeof(ImageEditorDlg), new PropertyMetadata(false));

        public static readonly DependencyProperty IsApplyCommandEnabledProperty = DependencyProperty.Register("IsApplyCommandEnabled", typeof(bool), typeof(ImageEditorDlg), new PropertyMetadata(false));

        /// <summary>
        /// The change callback hides the adorner layer while waiting and asks an active BlurTool to
        /// reevaluate its apply state.
        /// </summary>
        public static readonly DependencyProperty IsWaitingProperty = DependencyProperty.Register("IsWaiting", typeof(bool), typeof(ImageEditorDlg), new PropertyMetadata(false, OnIsWaitingChangedCallback));

        public static readonly DependencyProperty IsMaskVisibleProperty = DependencyProperty.Register("IsMaskVisible", typeof(bool), typeof(ImageEditorDlg), new PropertyMetadata(false));

        public static readonly DependencyProperty IsRedoCommandAvailableProperty = DependencyProperty.Register("IsRedoCommandAvailable", typeof(bool), typeof(ImageEditorDlg), new PropertyMetadata(false));

        public static readonly DependencyProperty IsUndoCommandAvailableProperty = DependencyProperty.Register("IsUndoCommandAvailable", typeof(bool), typeof(ImageEditorDlg), new PropertyMetadata(false));

        /// <summary>
        /// Each change raises SourceChanged tagged with the active tool's id and rechecks whether
        /// apply-and-close is enabled.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(BitmapSource), typeof(ImageEditorDlg), new PropertyMetadata(null, OnPropertySourceChanged));

        public static readonly DependencyProperty IsSavingSnapshotProperty = DependencyProperty.Register("IsSavingSnapshot", typeof(bool), typeof(ImageEditorDlg), new UIPropertyMetadata(false));

        /// <summary>
        /// Defaults to true; the constructor turns it off when EntityModel.SavePictureAsJpeg is
        /// set.
        /// </summary>
        public static readonly DependencyProperty IsTransparencyButtonEnabledProperty =
            DependencyProperty.Register(
                                        nameof(IsTransparencyButtonEnabled),
                                        typeof(bool),
                                        typeof(ImageEditorDlg),
                                        new PropertyMetadata(true)
                                       );

        /// <summary>
        /// Becomes true only when the file extension is ".gif" and the active tool is exactly
        /// BrightnessTool or TransparencyTool.
        /// </summary>
        public static readonly DependencyProperty FeatureNotAvailableForGifProperty =
            DependencyProperty.Register(
                                        nameof(FeatureNotAvailableForGif),
                                        typeof(bool),
                                        typeof(ImageEditorDlg),
                                        new PropertyMetadata(false)
                                       );

        /// <summary>
        /// Raised while Ctrl is held with the left mouse button released, and cleared when either
        /// Ctrl key is let go.
        /// </summary>
        public static readonly DependencyProperty IsZoomingProperty =
            DependencyProperty.Register(
                                        nameof(IsZooming),
                                        typeof(bool),
                                        typeof(ImageEditorDlg),
                                        new PropertyMetadata(false)
                                       );

        /// <summary>
        /// Read-only to outsiders; its change callback deactivates the old tool and activates the
        /// new one, so assigning ActiveTool is how a tool gets attached.
        /// </summary>
        private static readonly DependencyPropertyKey ActiveToolPropertyKey = DependencyProperty.RegisterReadOnly("ActiveTool", typeof(ITool), typeof(ImageEditorDlg), new PropertyMetadata(null, OnPropertyActiveToolChanged));

        /// <summary>
        /// StartWaiting only arms a timer. IsWaiting turns true only if StopWaiting has not run
        /// within this delay, so operations shorter than 500 ms never show the wait state.
        /// </summary>
        private static readonly TimeSpan StartWaitingDelay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// The dashboard and tool commands are keys in m_commandToToolId, and OnToolCommandExecuted
        /// resolves the tool id from whichever command fired.
        /// </summary>
        public static RoutedCommand DashboardEquippedBrightnessToolCommand = new RoutedCommand("DashboardEquippedBrightnessToolCommand", typeof(ImageEditorDlg));

        public static RoutedCommand DashboardEquippedCroppingToolCommand = new RoutedCommand("DashboardEquippedCroppingToolCommand", typeof(ImageEditorDlg));

        public static RoutedCommand DashboardEquippedToolCancelOperationCommand = new RoutedCommand("DashboardEquippedToolCancelOperationCommand", typeof(ImageEditorDlg));

        public static RoutedCommand DashboardEquippedToolExitCommand = new RoutedCommand("DashboardEquippedToolExitCommand", typeof(ImageEditorDlg));

        public static RoutedCommand DashboardEquippedTransparencyToolCommand = new RoutedCommand("DashboardEquippedTransparencyToolCommand", typeof(ImageEditorDlg));

        public static RoutedCommand DashboardEquippedBlurToolCommand = new RoutedCommand("DashboardEquippedBlurToolCommand", typeof(ImageEditorDlg));

        public static RoutedCommand DashboardEquippedSelectToolCommand = new RoutedCommand("DashboardEquippedSelectToolCommand", typeof(ImageEditorDlg));

        public static RoutedCommand GeneralApplyAndCloseCommand = new RoutedCommand("GeneralApplyAndCloseCommand", typeof(ImageEditorDlg));

        public static RoutedCommand GeneralCancelCommand = new RoutedCommand("GeneralCancelCommand", typeof(ImageEditorDlg));

        public static RoutedCommand GeneralExitImageEditDlgCommand = new RoutedCommand("GeneralExitImageEditDlgCommand", typeof(ImageEditorDlg));

        public static RoutedCommand GeneralResetCommand = new RoutedCommand("GeneralResetCommand", typeof(ImageEditorDlg));

        public static RoutedCommand GeneralSaveAsCommand = new RoutedCommand("GeneralSaveAsCommand", typeof(ImageEditorDlg));

        public static RoutedCommand ToolFlipHorizontallyCommand = new RoutedCommand("ToolFlipHorizontallyCommand", typeof(ImageEditorDlg));

        public static RoutedCommand ToolFlipVerticallyCommand = new RoutedCommand("ToolFlipVerticallyCommand", typeof(ImageEditorDlg));

        public static RoutedCommand ToolRotateClockwiseCommand = new RoutedCommand("ToolRotateClockwiseCommand", typeof(ImageEditorDlg));

        public static RoutedCommand ToolRotateCounterclockwiseCommand = new RoutedCommand("ToolRotateCounterclockwiseCommand", typeof(ImageEditorDlg));

        /// <summary>
        /// OnUndoManagerCommandExecuted compares e.Command against these two instances to choose
        /// between redo and undo.
        /// </summary>
        public static RoutedCommand UndoManagerRedoCommand = new RoutedCommand("UndoManagerRedoCommand", typeof(ImageEditorDlg));

        public static RoutedCommand UndoManagerUndoCommand = new RoutedCommand("UndoManagerUndoCommand", typeof(ImageEditorDlg));

        /// <summary>
        /// Share of the free space on the temp drive that GetMaxPossibleUndo lets the undo
        /// snapshots use.
        /// </summary>
        private const double FreeSpaceThreshold = 0.7;

        /// <summary>
        /// Temp PNG path of the current image state. Reset and the source-change handler set it on
        /// the UI thread, while AddUndoableImage, Undo and Redo set it on the worker thread. It is
        /// empty after Reset until a save succeeds, and SaveTempFile returns empty on failure.
        /// </summary>
        public string m_sourceFilePath;

        /// <summary>
        /// Routed command to tool id, filled in SetupDictionaries; rotate and flip commands are
        /// included here even though no radio button exists for them.
        /// </summary>
        private Dictionary<ICommand, Guid> m_commandToToolId;

        /// <summary>
        /// Tool id to concrete type; InstanciateTool looks ids up here, so a type missing from this
        /// map can never be activated.
        /// </summary>
        private Dictionary<Guid, Type> m_guidToToolType;

        /// <summary>
        /// True while the active tool holds a change that GenerateModification has not yet
        /// committed; the setter recomputes both apply flags.
        /// </summary>
        private bool m_isActiveToolReadyForModification;

        /// <summary>
        /// Set before closing is triggered from code. OnClosing skips its prompt when it is set,
        /// and OnToolContentModified closes the window once the final modification arrives.
        /// </summary>
        private bool m_isClosing;

        private DispatcherTimer m_startWaitingTimer;

        /// <summary>
        /// Undo/redo bookkeeping and snapshot writes run here at below-normal priority, keeping
        /// disk I/O off the UI thread.
        /// </summary>
        private readonly WorkerThread m_undoredoThread = new WorkerThread("ImageUndoRedoThread", ThreadPriority.BelowNormal);

        /// <summary>
        /// Random folder under the user temp path; SaveTempFile creates it on demand and Reset and
        /// Dispose delete it.
        /// </summary>
        private readonly string m_tempFolder;

        private UndoManager<string> m_undoManager;

        /// <summary>
        /// Bytes that SaveAs writes unchanged when EntityModel.KeepRawImage is set.
        /// </summary>
        private byte[] m_rawImage;

        private readonly IDatastoreProxy m_proxy;
        /// <summary>
        /// Chooses the audit description in BuildImageExportedDescription; None and other unlisted
        /// contexts log nothing.
        /// </summary>
        private readonly ImageExtractorContext m_context;

        /// <summary>
        /// Entity id passed into the activity trail when an export is logged.
        /// </summary>
        private readonly Guid m_entityGuid;

        /// <summary>
        /// Field name added to the audit description in the CardField context, replaced by an empty
        /// string when null.
        /// </summary>
        private readonly string m_typedFieldName;        

        public Canvas ImageSurfaceCanvas => m_image.Canvas;

        public bool IsWaiting
        {
            get => (bool)GetValue(IsWaitingProperty);
            private set => SetValue(IsWaitingProperty, value);
        }

        public bool FeatureNotAvailableForGif
        {
            get => (bool)GetValue(FeatureNotAvailableForGifProperty);
            set => SetValue(FeatureNotAvailableForGifProperty, value);
        }

        public string FilePath
        {
            get => (string)GetValue(FilePathProperty);
            set => SetValue(FilePathProperty, value);
        }

        /// <summary>
        /// Byte size taken from FilePath on a path change, then overwritten by GetMaxPossibleUndo
        /// with the size of the current temp snapshot.
        /// </summary>
        public double FileLength { get; set; }

        public ImageZoom ImageZoom => m_image;

        public bool IsActiveToolReadyForModification
        {
            get
            {
                return m_isActiveToolReadyForModification;
            }
            set
            {
                m_isActiveToolReadyForModification = value;
                this.ValidateIsApplyCommandEnabled();
                this.ValidateIsApplyAndCloseCommandEnabled();
            }
        }

        public bool IsApplyAndCloseCommandEnabled
        {
            get => (bool)GetValue(IsApplyAndCloseCommandEnabledProperty);
            set => SetValue(IsApplyAndCloseCommandEnabledProperty, value);
        }

        public bool IsApplyCommandEnabled
        {
            get => (bool)GetValue(IsApplyCommandEnabledProperty);
            set => SetValue(IsApplyCommandEnabledProperty, value);
        }

        public bool IsMaskVisible
        {
            get => (bool)GetValue(IsMaskVisibleProperty);
            set => SetValue(IsMaskVisibleProperty, value);
        }

        public bool IsRedoCommandAvailable
        {
            get => (bool)GetValue(IsRedoCommandAvailableProperty);
            set => SetValue(IsRedoCommandAvailableProperty, value);
        }

        public bool IsUndoCommandAvailable
        {
            get => (bool)GetValue(IsUndoCommandAvailableProperty);
            set => SetValue(IsUndoCommandAvailableProperty, value);
        }

        public BitmapSource Source
        {
            get => (BitmapSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Internal getter over the read-only key; only the private setter can fire the activation
        /// callback.
        /// </summary>
        internal ITool ActiveTool
        {
            get => (ITool)GetValue(ActiveToolPropertyKey.DependencyProperty);
            private set => SetValue(ActiveToolPropertyKey, value);
        }

        public bool IsSavingSnapshot
        {
            get => (bool)GetValue(IsSavingSnapshotProperty);
            set => SetValue(IsSavingSnapshotProperty, value);
        }

        public bool IsTransparencyButtonEnabled
        {
            get => (bool)GetValue(IsTransparencyButtonEnabledProperty);
            set => SetValue(IsTransparencyButtonEnabledProperty, value);
        }

        public bool IsZooming
        {
            get => (bool)GetValue(IsZoomingProperty);
            set => SetValue(IsZoomingProperty, value);
        }

        internal BitmapSource CapturedSource { get; set; }

        /// <summary>
        /// Pixel dimensions, not device-independent units, so the result is unaffected by DPI or
        /// zoom.
        /// </summary>
        internal Size CurrentSourceResolution
        {
            get
            {
                return new Size(Source.PixelWidth, Source.PixelHeight);
            }
        }

        internal Size OriginalSourceResolution
        {
            get
            {
                return new Size(OriginalSource.PixelWidth, OriginalSource.PixelHeight);
            }
        }

        /// <summary>
        /// Reference comparison. Apply makes the baseline equal to Source, so this reads false
        /// right after Apply until the next change arrives.
        /// </summary>
        private bool IsImagedModified
        {
            get => Source != OriginalSource;            
        }

        public double Rotation { get; set; }

        internal BitmapSource OriginalSource { get; private set; }

        public event EventHandler ImageDisplayedChanged;

        public event EventHandler<SourceChangedEventArgs> SourceChanged;

        public event EventHandler<ViewChangedEventArgs> ViewChanged;

        public event EventHandler WindowSizeChanged;

        /// <summary>
        /// The proxy's logoff is subscribed before InitializeComponent runs. m_image is initialized
        /// only after InitializeComponent, because InitializeComponent creates the named elements
        /// from markup.
        /// </summary>
        public ImageEditorDlg(IDatastoreProxy proxy, BitmapSource image, byte[] rawImage, ImageExtractorContext context = ImageExtractorContext.None, Guid entityGuid = default, string typedFieldName = null)
        {
            m_proxy = proxy;
            m_context = context;
            m_entityGuid = entityGuid;
            m_typedFieldName = typedFieldName;
            Rotation = 0;
            OriginalSource = image;
            m_rawImage = rawImage;
            m_tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            IsTransparencyButtonEnabled = !EntityModel.SavePictureAsJpeg;
            m_startWaitingTimer = new DispatcherTimer();
            m_startWaitingTimer.Tick += OnStartWaitingTimerTick;
            m_startWaitingTimer.Interval = StartWaitingDelay;
            SubscribeProxy();
            InitializeComponent();
            m_image.Initialize(this);
        }

        /// <summary>
        /// The temp folder is deleted on both the disposing and finalizer paths. Tool detachment,
        /// thread disposal and event unsubscription happen only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            DeleteTempFolder();

            if (disposing)
            {
                CancelRendering();
                SizeChanged -= OnWindowSizeChanged;
                UnsubscribeProxy();
                UnsubscribeImage();

                if (m_undoredoThread != null && !m_undoredoThread.Disposed)
                {
                    m_undoredoThread.Dispose();
                }

                if (ActiveTool != null)
                {
                    ActiveTool.Deactivate();
                    ActiveTool.ContentModified -= OnToolContentModified;
                    ActiveTool = null;
                }

                if (m_undoManager != null)
                {
                    m_undoManager.UndoAvailabilityChanged -= OnUndoAvailabilityChanged;
                    m_undoManager.RedoAvailabilityChanged -= OnRedoAvailabilityChanged;
                }

                m_startWaitingTimer.Tick -= OnStartWaitingTimerTick;
                m_startWaitingTimer.Stop();
                m_startWaitingTimer = null;
            }
        }

        /// <summary>
        /// Hiding the adorner layer while waiting keeps tool adorners from being manipulated during
        /// a long render.
        /// </summary>
        private static void OnIsWaitingChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageEditorDlg window = d as ImageEditorDlg;

            if (window != null)
            {
                BlurTool blurTool = window.ActiveTool as BlurTool;
                blurTool?.ReevaluateApply();
                AdornerDecorator adornerDecorator = window.Content as AdornerDecorator;

                if (adornerDecorator?.AdornerLayer != null)
                {
                    adornerDecorator.AdornerLayer.Visibility = window.IsWaiting ? Visibility.Hidden : Visibility.Visible;
                }
            }
        }

        private static void OnPropertyActiveToolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageEditorDlg window = d as ImageEditorDlg;

            if (window != null)
            {
                window.OnActiveToolChanged(e.OldValue as ITool, e.NewValue as ITool);
            }
        }

        /// <summary>
        /// The title is a localized base string, followed by " - " and the file name when a path is
        /// set; FileLength is read from disk only in that case.
        /// </summary>
        private static void OnPropertyFilePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageEditorDlg window = d as ImageEditorDlg;

            if (window != null)
            {
                string title = TLanguage.GetString(8726);

                if (!string.IsNullOrEmpty(window.FilePath))
                {
                    title += " - " + Path.GetFileName(window.FilePath);
                    window.FileLength = new FileInfo(window.FilePath).Length;
                }

                window.Title = title;
                window.UpdateFeatureVisibilityBorder();
            }
        }

        /// <summary>
        /// The extension is compared exactly, case included, and tool types must match exactly, so
        /// derived tool types do not set the flag.
        /// </summary>
        private void UpdateFeatureVisibilityBorder()
        {
            bool isGif = System.IO.Path.GetExtension(FilePath) == ".gif";
            FeatureNotAvailableForGif = isGif && (ActiveTool.GetType() == typeof(BrightnessTool) || ActiveTool.GetType() == typeof(TransparencyTool));
        }

        private static void OnPropertySourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ImageEditorDlg window = d as ImageEditorDlg;

            if (window != null)
            {
                window.OnSourceChanged();
            }
        }

        /// <summary>
        /// Creation of the undo manager is queued on the worker thread ahead of the undo reset that
        /// Reset queues. Dictionaries are built before Reset because Reset activates the default
        /// tool by id.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            this.m_undoredoThread.QueueWorkItem(() => this.SetupUndoManager());
            SetupDictionaries();
            SubscribeImage();
            Reset();
        }

        /// <summary>
        /// Ctrl only enters zoom mode while the left button is up, so pressing Ctrl in the middle
        /// of a drag does not switch the gesture.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if ((e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl) && Mouse.LeftButton == MouseButtonState.Released)
            {
                IsZooming = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                this.IsZooming = false;
            }
        }

        /// <summary>
        /// After Reset empties m_sourceFilePath, the first non-null Source is saved here as the
        /// baseline snapshot that the first undo entry will point back to.
        /// </summary>
        private void OnSourceChanged(SourceChangedEventArgs args)
        {
            this.ValidateIsApplyAndCloseCommandEnabled();

            if (this.SourceChanged != null)
            {
                this.SourceChanged(this, args);
            }

            if (string.IsNullOrEmpty(m_sourceFilePath) && Source != null)
            {
                m_sourceFilePath = this.SaveTempFile(this.Source);
            }
        }

        private void OnViewChanged(object sender, ViewChangedEventArgs e)
        {
            if (this.ViewChanged != null)
            {
                this.ViewChanged(this, e);
            }
        }

        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            if (this.ImageDisplayedChanged != null)
            {
                this.ImageDisplayedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Marks the command executable and handled so that routing stops at this window.
        /// </summary>
        private void OnAlwaysAvailableCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Disabled while the wait state shows, so a render still in progress cannot be committed
        /// and closed.
        /// </summary>
        private void OnApplyAndCloseCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = this.IsApplyAndCloseCommandEnabled && !this.IsWaiting;
            e.Handled = true;
        }

        private void OnApplyAndCloseCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.ApplyAndClose();
            e.Handled = true;
        }

        private void OnCancelEverythingAndExitCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.Cancel();
            e.Handled = true;
        }

        /// <summary>
        /// The old tool is detached before the new one subscribes, so only the current tool's
        /// ContentModified reaches the handler; Activate receives this dialog as host.
        /// </summary>
        private void OnActiveToolChanged(ITool oldTool, ITool newTool)
        {
            if (oldTool != null)
            {
                oldTool.Deactivate();
                oldTool.ContentModified -= this.OnToolContentModified;
                oldTool = null;
            }

            if (newTool != null)
            {
                newTool.ContentModified += this.OnToolContentModified;
                newTool.Activate(this);
            }
        }

        /// <summary>
        /// Guid.Empty marks a source change that happened with no tool active.
        /// </summary>
        private void OnSourceChanged()
        {
            this.OnSourceChanged(new SourceChangedEventArgs(this.ActiveTool == null ? Guid.Empty : this.ActiveTool.GetId(), this.Source));
        }

        /// <summary>
        /// Availability events can arrive from the worker thread, and dependency properties must be
        /// set on the dispatcher thread, so the update is posted there.
        /// </summary>
        private void OnRedoAvailabilityChanged(object sender, AvailabilityChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() => { this.IsRedoCommandAvailable = e.IsAvailable; }));
        }

        private void OnResetCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.Reset();
            e.Handled = true;
        }

        private void OnSaveAsCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.SaveAs();
            e.Handled = true;
        }

        /// <summary>
        /// Stopping the timer makes it one-shot; a later StartWaiting rearms it.
        /// </summary>
        private void OnStartWaitingTimerTick(object sender, EventArgs e)
        {
            m_startWaitingTimer.Stop();
            IsWaiting = true;
        }

        /// <summary>
        /// A tool that is not configurable applies its modification as soon as ActivateTool creates
        /// it. The previous tool id is then activated again, giving a fresh instance of the
        /// previous tool. For example, with CroppingTool active, a clockwise-rotate command creates
        /// a ClockwiseRotater, which generates its modification, and then a new CroppingTool
        /// becomes active.
        /// </summary>
        private void OnToolCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Guid id;

            if (m_commandToToolId.TryGetValue(e.Command, out id))
            {
                var previousActiveToolId = ActiveTool.GetId();
                ITool activeTool = ActivateTool(id);

                if (!activeTool.IsConfigurable())
                {
                    ActivateTool(previousActiveToolId);
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Redo is cleared first, because any new edit invalidates the forward history. The
        /// snapshot is copied into a frozen WriteableBitmap, since frozen bitmaps can be read from
        /// the worker thread. If the copy throws, an error box is shown and a full collection is
        /// forced. A null content still reaches the closing check, so a pending ApplyAndClose
        /// finishes either way.
        /// </summary>
        private void OnToolContentModified(object sender, ContentModifiedEventArgs e)
        {
            BitmapSource content = e.NewContent;

            if (content != null && !this.m_undoredoThread.Disposed)
            {
                this.m_undoredoThread.QueueWorkItem(() => this.m_undoManager.ClearRedo());
                Source = content;

                if (e.AddUndo)
                {
                    try
                    {
                        var freezedImage = new WriteableBitmap(Source);
                        freezedImage.Freeze();
                        this.m_undoredoThread.QueueWorkItem(this.AddUndoableImage, e, freezedImage);
                    }
                    catch (Exception)
                    {
                        EmoMessageBox.Show(TLanguage.GetString(1307), TLanguage.GetString(13667), TLanguage.GetString(2322), EmoMessageBoxImage.Error);
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                }
            }

            if (this.m_isClosing)
            {
                this.CloseImageEditorDlg(true);
            }
        }

        private void OnUndoAvailabilityChanged(object sender, AvailabilityChangedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() => { this.IsUndoCommandAvailable = e.IsAvailable; }));
        }

        /// <summary>
        /// The work is only queued, so the ViewChanged event raised with unchanged zoom factors
        /// fires before the restored image arrives.
        /// </summary>
        private void OnUndoManagerCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == UndoManagerUndoCommand)
            {
                if (this.IsUndoCommandAvailable)
                {
                    m_undoredoThread.QueueWorkItem(this.Undo);
                    this.OnViewChanged(this, new ViewChangedEventArgs(this.m_image.ZoomFactor, this.m_image.ZoomFactor, false));
                    e.Handled = true;
                }
            }
            else if (e.Command == UndoManagerRedoCommand)
            {
                if (this.IsRedoCommandAvailable)
                {
                    m_undoredoThread.QueueWorkItem(this.Redo);
                    this.OnViewChanged(this, new ViewChangedEventArgs(this.m_image.ZoomFactor, this.m_image.ZoomFactor, false));
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Relays the window size change to WindowSizeChanged subscribers.
        /// </summary>
        private void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.WindowSizeChanged != null)
            {
                this.WindowSizeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Radio-style buttons go straight to ActivateTool by type id without going through
        /// m_commandToToolId.
        /// </summary>
        private void OnToolBrightnessClicked(object sender, RoutedEventArgs e)
        {
            this.ActivateTool(ToolExtensions.GetId(typeof(BrightnessTool)));
        }

        private void OnToolCropClicked(object sender, RoutedEventArgs e)
        {
            this.ActivateTool(ToolExtensions.GetId(typeof(CroppingTool)));
        }

        private void OnToolRemoveBackgroundClicked(object sender, RoutedEventArgs e)
        {
            this.ActivateTool(ToolExtensions.GetId(typeof(TransparencyTool)));
        }

        private void OnToolMaskClicked(object sender, RoutedEventArgs e)
        {
            this.ActivateTool(ToolExtensions.GetId(typeof(BlurTool)));
        }

        private void OnToolSelectClicked(object sender, RoutedEventArgs e)
        {
            this.ActivateTool(ToolExtensions.GetId(typeof(ImageTool)));
        }

        private void OnCancelButtonClicked(object sender, RoutedEventArgs e)
        {
            this.CancelRendering();
        }

        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            this.Cancel();
        }

        private static void AskToolToGenerateModification(ITool tool)
        {
            tool.GenerateModification();
        }

        public void AddCommandBinding(CommandBinding cmdBinding)
        {
            this.CommandBindings.Add(cmdBinding);
        }

        /// <summary>
        /// Clamps a requested rectangle into the bitmap, with width and height never below 1.
        /// Example: for a 100x80 source with left -5, top 10, width 120, height 90, left becomes 0.
        /// Then 0+120&gt;100 gives width 100, and 10+90&gt;80 gives height 70, so the result is
        /// (0,10,100,70).
        /// </summary>
        public Int32Rect CreateRectangleSafe(BitmapSource source, int left, int top, int width, int height)
        {
            if (left < 0)
            {
                left = 0;
            }

            if (top < 0)
            {
                top = 0;
            }

            if (left + width > source.PixelWidth)
            {
                width = (int)Math.Floor(source.PixelWidth - (double)left);
            }

            if (width < 1)
            {
                width = 1;
            }

            if (top + height > source.PixelHeight)
            {
                height = (int)Math.Floor(source.PixelHeight - (double)top);
            }

            if (height < 1)
            {
                height = 1;
            }

            return new Int32Rect(left, top, width, height);
        }

        /// <summary>
        /// Reads the element's canvas position and size, fits them to the surface canvas's actual
        /// size and writes the result back. It returns without change when no canvas exists.
        /// </summary>
        public void ClipToBoundaries(FrameworkElement fe, bool clip = true)
        {
            var recSize = new Rect(Canvas.GetLeft(fe), Canvas.GetTop(fe), fe.Width, fe.Height);
            Canvas surfaceCanvas = this.ImageSurfaceCanvas;

            if (surfaceCanvas is null)
                return;

            var limits = new Rect(0, 0, surfaceCanvas.ActualWidth, surfaceCanvas.ActualHeight);
            Rect re = ClipToBoundaries(recSize, limits, clip);
            Canvas.SetLeft(fe, re.X);
            Canvas.SetTop(fe, re.Y);
            fe.Width = re.Width;
            fe.Height = re.Height;
        }

        /// <summary>
        /// Free bytes on the temp drive divided by the current snapshot size, times 0.7. Example:
        /// 10,000,000,000 free bytes and a 5,000,000-byte snapshot give 2000 × 0.7, so 1400. It
        /// runs on the worker thread through AddUndoableImage and also refreshes FileLength.
        /// </summary>
        public int GetMaxPossibleUndo()
        {
            var driveInfo = new DriveInfo(Path.GetTempPath());
            double freeSpace = driveInfo.AvailableFreeSpace;
            this.FileLength = new FileInfo(this.m_sourceFilePath).Length;
            int maxPossibleUndoInPercent = (int)(freeSpace / this.FileLength * FreeSpaceThreshold);
            return maxPossibleUndoInPercent;
        }

        /// <summary>
        /// Renders the zoom control at 96 DPI using its actual size truncated to whole pixels; the
        /// result is frozen so other threads can read it.
        /// </summary>
        public BitmapSource GetViewSnapshot()
        {
            var bmp = new RenderTargetBitmap((int)this.m_image.ActualWidth, (int)this.m_image.ActualHeight, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(this.m_image);
            bmp.Freeze();
            return bmp;
        }

        public void RemoveCommandBinding(CommandBinding cmdBinding)
        {
            this.CommandBindings.Remove(cmdBinding);
        }

        /// <summary>
        /// Waiting shows only after StartWaitingDelay, and StopWaiting both cancels the pending
        /// timer and clears the wait state.
        /// </summary>
        public void StartWaiting()
        {
            this.m_startWaitingTimer.Start();
        }

        public void StopWaiting()
        {
            this.m_startWaitingTimer.Stop();
            this.IsWaiting = false;
        }

        /// <summary>
        /// False until the zoom control exists and has been laid out with a nonzero size.
        /// </summary>
        public bool IsImageDisplayed
        {
            get
            {
                if (m_image == null)
                {
                    return false;
                }

                return m_image.ActualWidth != 0 && m_image.ActualHeight != 0;
            }
        }

        /// <summary>
        /// Holds a reference to the current Source for a tool to compare against later; Reset
        /// clears it.
        /// </summary>
        internal void CaptureSource()
        {
            CapturedSource = Source;
        }

        internal void ResetCapturedSource()
        {
            CapturedSource = null;
        }

        /// <summary>
        /// Logoff is reached through the ITodoRemoveFromProxy interface and routed to Cancel, which
        /// may prompt before closing.
        /// </summary>
        private void SubscribeProxy()
        {
            if (this.m_proxy != null)
            {
                ((ITodoRemoveFromProxy)m_proxy).LoggedOff += this.OnProxyLoggedOff;
            }
        }

        private void UnsubscribeProxy()
        {
            if (this.m_proxy != null)
            {
                ((ITodoRemoveFromProxy)m_proxy).LoggedOff -= this.OnProxyLoggedOff;
            }
        }

        /// <summary>
        /// In clip mode an overflowing edge is trimmed, otherwise the rectangle is moved inside.
        /// Example: rec (-10,5,50,20) in limits (0,0,30,100) with clip gives width 50-10=40 at X 0,
        /// which is then cut to 30. Without clip, X goes to 0 and then to 30-50=-20 with width kept
        /// at 50. Negative sizes end as 0.
        /// </summary>
        private static Rect ClipToBoundaries(Rect rec, Rect limits, bool clip)
        {
            double newWidth = rec.Width;
            double newHeight = rec.Height;

            if (rec.X < limits.X)
            {
                if (clip)
                {
                    newWidth += (rec.X - limits.X);
                }

                rec.X = limits.X;
            }

            if (rec.X + newWidth > limits.X + limits.Width)
            {
                if (clip)
                {
                    newWidth = limits.X + limits.Width - rec.X;
                }
                else
                {
                    rec.X = limits.X + limits.Width - newWidth;
                }
            }

            if (rec.Y < limits.Y)
            {
                if (clip)
                {
                    newHeight += (rec.Y - limits.Y);
                }

                rec.Y = limits.Y;
            }

            if (rec.Y + newHeight > limits.Y + limits.Height)
            {
                if (clip)
                {
                    newHeight = limits.Y + limits.Height - rec.Y;
                }
                else
                {
                    rec.Y = limits.Y + limits.Height - newHeight;
                }
            }

            rec.Width = newWidth >= 0 ? newWidth : 0;
            rec.Height = newHeight >= 0 ? newHeight : 0;
            return rec;
        }

        /// <summary>
        /// An unknown id yields null and leaves ActiveTool as it was. A non-configurable tool
        /// commits its change immediately after attaching. The GIF flag is recomputed in every
        /// case.
        /// </summary>
        private ITool ActivateTool(Guid toolId)
        {
            ITool instance = this.InstanciateTool(toolId);

            if (instance is not null)
            {
                this.ActiveTool = instance;

                if (!instance.IsConfigurable())
                {
                    AskToolToGenerateModification(instance);
                }
            }

            UpdateFeatureVisibilityBorder();
            return instance;
        }

        /// <summary>
        /// The pending change of the active tool is committed first, and the result then becomes
        /// the new baseline for IsImagedModified and Reset.
        /// </summary>
        private void Apply()
        {
            CancelRendering();

            if (this.IsActiveToolReadyForModification)
            {
                ActiveTool.GenerateModification();
            }

            OriginalSource = Source;
        }

        /// <summary>
        /// With a pending tool change, m_isClosing is set before Apply so that
        /// OnToolContentModified closes the window once the change arrives. An already modified
        /// image closes at once with a true result. Otherwise nothing happens.
        /// </summary>
        private void ApplyAndClose()
        {
            CancelRendering();

            if (this.IsActiveToolReadyForModification)
            {
                m_isClosing = true;
                Apply();
            }
            else if (IsImagedModified)
            {
                this.CloseImageEditorDlg(true);
            }
        }

        /// <summary>
        /// The prompt appears only for a modified image. The dialog result is true only when the
        /// answer equals EmoMessageBoxInput.Delete, and an unmodified image closes with false.
        /// </summary>
        private void Cancel()
        {
            CancelRendering();

            bool result = false;

            if (IsImagedModified)
            {
                //prompt the user only if the image has been modified
                var messageBoxResult = EmoMessageBox.Show(TLanguage.GetString(8741), TLanguage.GetString(207), TLanguage.GetString(305), TLanguage.GetString(303), EmoMessageBoxImage.Question, EmoMessageBoxInput.DeleteCancel);
                result = messageBoxResult.Input == EmoMessageBoxInput.Delete;
            }

            this.CloseImageEditorDlg(result);
        }

        private void CancelRendering()
        {
            StopWaiting();

            if (ActiveTool is BlurTool blurTool)
            {
                blurTool.CancelRendering();
            }
        }

        /// <summary>
        /// The first result assigned wins, because DialogResult is set only while it has no value.
        /// m_isClosing is set first so OnClosing does not prompt again.
        /// </summary>
        private void CloseImageEditorDlg(bool? dialogResult)
        {
            m_isClosing = true;
            this.CancelRendering();

            if (!DialogResult.HasValue)
            {
                DialogResult = dialogResult;
            }

            this.Close();
        }

        /// <summary>
        /// Reached when closing was not started through CloseImageEditorDlg, for example from the
        /// title bar. Closing is never cancelled here, and answering Delete applies the pending
        /// work and returns true.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            CancelRendering();

            if (!m_isClosing && IsImagedModified)
            {
                var messageBoxResult = EmoMessageBox.Show(TLanguage.GetString(8741), TLanguage.GetString(207), TLanguage.GetString(305), TLanguage.GetString(303), EmoMessageBoxImage.Question, EmoMessageBoxInput.DeleteCancel);

                if (messageBoxResult.Input == EmoMessageBoxInput.Delete)
                {
                    this.Apply();
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// Failures are traced rather than thrown, because the method runs during Dispose and
        /// Reset.
        /// </summary>
        private void DeleteTempFolder()
        {
            try
            {
                if (Directory.Exists(this.m_tempFolder))
                {
                    Directory.Delete(this.m_tempFolder, true);
                }
            }
            catch (Exception exc)
            {
                ApplicationDiagnostic.Trace("Error while deleting temp folder", exc);
            }
        }

        /// <summary>
        /// Each call builds a new instance through the parameterless constructor and returns null
        /// when the id is unmapped or the created object is not an ITool.
        /// </summary>
        private ITool InstanciateTool(Guid toolId)
        {
            Type type;

            if (m_guidToToolType.TryGetValue(toolId, out type) && type != null)
            {
                var tool = Activator.CreateInstance(type) as ITool;

                if (tool != null)
                {
                    return tool;
                }
            }

            return null;
        }

        /// <summary>
        /// Called from the worker thread, Invoke blocks it until the UI thread has loaded the file.
        /// OnLoad reads the whole file so no handle stays open on the temp file. IgnoreImageCache
        /// forces a fresh read even when the same path was loaded before.
        /// </summary>
        private void LoadTempImage(string filePath)
        {
            base.Dispatcher.Invoke(new Action(() =>
            {
                var binaryImage = new BitmapImage();
                binaryImage.BeginInit();
                binaryImage.CacheOption = BitmapCacheOption.OnLoad;
                binaryImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                binaryImage.UriSource = new Uri(filePath);
                binaryImage.EndInit();
                Source = binaryImage;
            }));
        }

        /// <summary>
        /// The current path goes into the manager, which returns the path of the state to restore;
        /// that path becomes current and is loaded.
        /// </summary>
        private void Redo()
        {
            string redoFilePath = this.m_undoManager.Redo(this.m_sourceFilePath);
            this.m_sourceFilePath = redoFilePath;
            this.LoadTempImage(redoFilePath);
        }

        /// <summary>
        /// Rendering is cancelled first so that no late modification adds an undo after the reset.
        /// Clearing the path and deleting the folder drop every snapshot. Assigning OriginalSource
        /// does not fire a change callback when Source already holds it, so the explicit save below
        /// still creates the baseline snapshot.
        /// </summary>
        private void Reset()
        {
            //Make sure we are not going to add an undo during an operation after the Reset.
            this.CancelRendering();
            m_sourceFilePath = string.Empty;
            this.m_undoredoThread.QueueWorkItem(this.ResetUndoManager); //Reset undo / redo
            DeleteTempFolder();
            IsActiveToolReadyForModification = false;
            this.ResetCapturedSource();
            ActiveTool = ActivateTool(DefaultActiveDashboardEquippedToolId);
            this.m_selectRadio.IsChecked = true;
            Source = OriginalSource;

            if (string.IsNullOrEmpty(m_sourceFilePath) && Source != null)
            {
                m_sourceFilePath = this.SaveTempFile(this.Source);
            }

            this.m_image.ResetZoomFactor();
        }

        /// <summary>
        /// Runs on the worker thread, queued by Reset.
        /// </summary>
        private void ResetUndoManager()
        {
            m_undoManager.Reset();
        }

        /// <summary>
        /// Runs on the worker thread. The new state is always saved, but the previous path is
        /// pushed only while NumberOfUndo+1 is below GetMaxPossibleUndo. With a limit of 1400 and
        /// 1399 entries, the push is skipped, yet the current path still moves to the new file.
        /// </summary>
        private void AddUndoableImage(ContentModifiedEventArgs e, BitmapSource freezedImage)
        {
            if (e.AddUndo)
            {
                string undoImgPath = this.SaveTempFile(freezedImage);

                if (m_undoManager.NumberOfUndo + 1 < GetMaxPossibleUndo())
                {
                    m_undoManager.AddUndo(m_sourceFilePath);
                }

                m_sourceFilePath = undoImgPath;
            }
        }

        /// <summary>
        /// With KeepRawImage, the JPEG filter is preselected and the raw bytes are written as they
        /// are, whatever extension is chosen. Otherwise the encoder follows the extension
        /// case-insensitively: JPEG at quality 80, BMP, or PNG for anything else. After a save, the
        /// export is logged, FilePath switches to the new file and apply-and-close is rechecked.
        /// </summary>
        private void SaveAs()
        {
            CancelRendering();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "PNG|*.png|JPEG|*.jpg; *.jpeg|BMP|*.bmp";
            saveFileDialog.FilterIndex = EntityModel.KeepRawImage ? 2 : 1;

            if (!string.IsNullOrEmpty(FilePath))
            {
                saveFileDialog.FileName = string.Format(TLanguage.GetString(4701), Path.GetFileNameWithoutExtension(FilePath));
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(FilePath);
            }

            bool? result = saveFileDialog.ShowDialog();

            if (result.HasValue && result.Value)
            {
                try
                {
                    string filePath = saveFileDialog.FileName;

                    if (EntityModel.KeepRawImage && m_rawImage != null)
                    {
                        File.WriteAllBytes(filePath, m_rawImage);
                    }
                    else
                    {
                        BitmapEncoder encoder;

                        if (filePath.ToLower().EndsWith(".jpg") || filePath.ToLower().EndsWith(".jpeg"))
                        {
                            encoder = new JpegBitmapEncoder();
                            ((JpegBitmapEncoder)encoder).QualityLevel = 80;
                        }
                        else if (filePath.ToLower().EndsWith(".bmp"))
                        {
                            encoder = new BmpBitmapEncoder();
                        }
                        else
                        {
                            encoder = new PngBitmapEncoder();
                        }

                        encoder.Frames.Add(BitmapFrame.Create(Source));

                        using (FileStream stream = new FileStream(filePath, FileMode.Create))
                        {
                            encoder.Save(stream);
                        }
                    }

                    LogImageExportedActivityTrail(filePath);
                    FilePath = filePath;
                    ValidateIsApplyAndCloseCommandEnabled();

                }
                catch (Exception exc)
                {
                    EmoMessageBox.ShowException(exc);
                }
            }
        }

        /// <summary>
        /// Writes a PNG under a random name and returns its path. Any exception returns an empty
        /// string, which callers store as the current path.
        /// </summary>
        private string SaveTempFile(BitmapSource imageToSave)
        {
            try
            {
                string filePath = Path.Combine(m_tempFolder, Path.GetRandomFileName());

                if (!Directory.Exists(this.m_tempFolder))
                {
                    Directory.CreateDirectory(this.m_tempFolder);
                }

                using (FileStream stream = new FileStream(filePath, FileMode.Create))
                {
                    BitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(imageToSave));
                    encoder.Save(stream);
                }

                return filePath;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Both maps take their ids from GetId on the same types, so a new tool needs an entry in
        /// m_guidToToolType to be created and an entry in m_commandToToolId to be reachable by
        /// command.
        /// </summary>
        private void SetupDictionaries()
        {
            m_commandToToolId = new Dictionary<ICommand, Guid>();
            m_commandToToolId[ToolRotateCounterclockwiseCommand] = typeof(CounterclockwiseRotater).GetId();
            m_commandToToolId[ToolRotateClockwiseCommand] = typeof(ClockwiseRotater).GetId();
            m_commandToToolId[ToolFlipHorizontallyCommand] = typeof(HorizontalFlipper).GetId();
            m_commandToToolId[ToolFlipVerticallyCommand] = typeof(VerticalFlipper).GetId();
            m_commandToToolId[DashboardEquippedBrightnessToolCommand] = typeof(BrightnessTool).GetId();
            m_commandToToolId[DashboardEquippedCroppingToolCommand] = typeof(CroppingTool).GetId();
            m_commandToToolId[DashboardEquippedTransparencyToolCommand] = typeof(TransparencyTool).GetId();
            m_commandToToolId[DashboardEquippedBlurToolCommand] = typeof(BlurTool).GetId();
            m_commandToToolId[DashboardEquippedSelectToolCommand] = typeof(ImageTool).GetId();
            m_guidToToolType = new Dictionary<Guid, Type>();
            m_guidToToolType[typeof(CounterclockwiseRotater).GetId()] = typeof(CounterclockwiseRotater);
            m_guidToToolType[typeof(ClockwiseRotater).GetId()] = typeof(ClockwiseRotater);
            m_guidToToolType[typeof(HorizontalFlipper).GetId()] = typeof(HorizontalFlipper);
            m_guidToToolType[typeof(VerticalFlipper).GetId()] = typeof(VerticalFlipper);
            m_guidToToolType[typeof(BrightnessTool).GetId()] = typeof(BrightnessTool);
            m_guidToToolType[typeof(CroppingTool).GetId()] = typeof(CroppingTool);
            m_guidToToolType[typeof(TransparencyTool).GetId()] = typeof(TransparencyTool);
            m_guidToToolType[typeof(BlurTool).GetId()] = typeof(BlurTool);
            m_guidToToolType[typeof(ImageTool).GetId()] = typeof(ImageTool);
        }

        /// <summary>
        /// Runs on the worker thread, so availability events may be raised there; their handlers
        /// post back to the dispatcher.
        /// </summary>
        private void SetupUndoManager()
        {
            m_undoManager = new UndoManager<string>();
            m_undoManager.UndoAvailabilityChanged += OnUndoAvailabilityChanged;
            m_undoManager.RedoAvailabilityChanged += OnRedoAvailabilityChanged;
        }

        private void SubscribeImage()
        {
            if (this.m_image != null)
            {
                this.m_image.Loaded += this.OnViewLoaded;
                this.m_image.ViewChanged += this.OnViewChanged;
            }
        }

        /// <summary>
        /// The image loads synchronously through Invoke, and then the zoom reset is posted because
        /// the restored image may differ in size from the one shown.
        /// </summary>
        private void Undo()
        {
            string undoFilePath = this.m_undoManager.Undo(this.m_sourceFilePath);
            this.m_sourceFilePath = undoFilePath;
            this.LoadTempImage(undoFilePath);

            //Undo may involves a zoom factor changed
            this.Dispatcher.BeginInvoke((Action) (() =>
            {
                this.m_image.ResetZoomFactor();

            }));
        }

        /// <summary>
        /// Called only from Dispose; it also disposes the zoom control.
        /// </summary>
        private void UnsubscribeImage()
        {
            if (this.m_image != null)
            {
                this.m_image.Loaded -= this.OnViewLoaded;
                this.m_image.ViewChanged -= this.OnViewChanged;
                this.m_image.Dispose();
            }
        }

        /// <summary>
        /// Enabled when the image differs from the baseline or the tool holds an uncommitted
        /// change.
        /// </summary>
        private void ValidateIsApplyAndCloseCommandEnabled()
        {
            this.IsApplyAndCloseCommandEnabled = this.IsImagedModified || this.IsActiveToolReadyForModification;
        }

        /// <summary>
        /// Apply alone depends only on a pending tool change, not on earlier committed edits.
        /// </summary>
        private void ValidateIsApplyCommandEnabled()
        {
            this.IsApplyCommandEnabled = this.IsActiveToolReadyForModification;
        }

        /// <summary>
        /// Each missing piece stops quietly: the audit type disabled, no description for the
        /// context, or no trail info. Otherwise the insert action is sent through the proxy's event
        /// manager.
        /// </summary>
        private void LogImageExportedActivityTrail(string fileName)
        {
            IBOSystemConfiguration systemConfiguration = m_proxy.EntityManager.SystemConfiguration;

            if (systemConfiguration is null || !systemConfiguration.IsEnabledAuditLog(KnownActivityTypes.ImageExported))
            {
                return;
            }

            IDescriptionHelper aditionalInfo = BuildImageExportedDescription(fileName);

            if (aditionalInfo is null)
            {
                return;
            }

            ActivityTrailInfo activityTrailInfo = ActionsHelper.BuildActivityTrailInfo(m_proxy, KnownActivityTypes.ImageExported, m_proxy.CurrentUserGuid, m_entityGuid, aditionalInfo);

            if (activityTrailInfo is null)
            {
                return;
            }

            var action = ActionsHelper.CreateActionInsertActivityTrails(m_proxy, activityTrailInfo);
            m_proxy.EventManager.SendAction(action);
        }

        /// <summary>
        /// Card passes only the file name as argument. CardField passes the field name and then the
        /// file name. Other contexts return null, so nothing is logged.
        /// </summary>
        private IDescriptionHelper BuildImageExportedDescription(string fileName)
        {
            int resid;
            List<string> data;

            switch (m_context)
            {
                case ImageExtractorContext.Card:
                    resid = 18054;
                    data = new List<string> {fileName};
                    break;

                case ImageExtractorContext.CardField:
                    resid = 18053;
                    data = new List<string> { m_typedFieldName ?? string.Empty, fileName };
                    break;

                default: return null;
            }

            return m_proxy.EventManager.BuildDescriptionHelper(data, resid);
        }
    }
}
