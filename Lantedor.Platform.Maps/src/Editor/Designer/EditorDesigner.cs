using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Diagnostics;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Maps.Editor.Tools.EditorDesignerTools;
using Lantedor.Platform.Maps.Editor.ToolbarItems;
using Lantedor.Platform.Maps.Editor.ToolCategories;
using Lantedor.Platform.Maps.Editor.Widgets;
using Lantedor.Platform.Resources;
using Lantedor.Platform.Resources.Provider;
using Lantedor.Platform.Windows.Controls;
using Lantedor.VideoSurveillance.Interfaces.Controls;
using Lantedor.VideoSurveillance.Interfaces.Services;
using Lantedor.Workspace;
using Enumerable = System.Linq.Enumerable;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Lantedor.Platform.Maps.Items;

namespace Lantedor.Platform.Maps.Editor.Designer
{
    /// <summary>
    /// Designer control hosting the editing surface, tools, widgets and the video preview.
    /// </summary>
    public class EditorDesigner : Control, IDisposable
    {

        #region Static Fields

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsBottomPaneVisible"/>.
        /// </summary>
        public static readonly DependencyProperty IsBottomPaneVisibleProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsDesignSurfaceVisible"/>.
        /// </summary>
        public static readonly DependencyProperty IsDesignSurfaceVisibleProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsDirty"/>.
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsEditable"/>.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsLeftPaneVisible"/>.
        /// </summary>
        public static readonly DependencyProperty IsLeftPaneVisibleProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsToolBarVisible"/>.
        /// </summary>
        public static readonly DependencyProperty IsToolBarVisibleProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsMenuVisible"/>.
        /// </summary>
        public static readonly DependencyProperty IsMenuVisibleProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="SelectedTool"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedToolProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="SurfaceEditor"/>.
        /// </summary>
        public static readonly DependencyProperty SurfaceEditorProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="SurfaceEditorOverlay"/>.
        /// </summary>
        public static readonly DependencyProperty SurfaceEditorOverlayProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="ToolbarItems"/>.
        /// </summary>
        public static readonly DependencyProperty ToolbarItemsProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="MenuItems"/>.
        /// </summary>
        public static readonly DependencyProperty MenuItemsProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="Title"/>.
        /// </summary>
        public static readonly DependencyProperty TitleProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="ToolCategories"/>.
        /// </summary>
        public static readonly DependencyProperty ToolCategoriesProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="Widgets"/>.
        /// </summary>
        public static readonly DependencyProperty WidgetsProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="BrowserContent"/>.
        /// </summary>
        public static readonly DependencyProperty BrowserContentProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="VideoPreviewContent"/>.
        /// </summary>
        public static readonly DependencyProperty VideoPreviewContentProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsPreviewVideoEnable"/>.
        /// </summary>
        public static readonly DependencyProperty IsPreviewVideoEnableProperty;

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> for <see cref="IsInPreviewVideoMode"/>.
        /// </summary>
        public static readonly DependencyProperty IsInPreviewVideoModeProperty;
        #endregion

        #region Fields
        private Button m_previewVideoButton;
        private Window m_expandedWindow;
        /// <summary>
        /// Guid.Empty means no camera is selected, and nothing is previewed.
        /// </summary>
        private Guid m_cameraGuidSelected;
        /// <summary>
        /// True while the video is shown in the expanded window rather than inline. While it is
        /// true, the inline content is left untouched on close and dispose, and the preview button
        /// stays visible.
        /// </summary>
        private bool m_previewMinimized;
        /// <summary>
        /// Owned by this control. It is disposed when replaced in ShowPreviewVideo or when the
        /// designer is disposed.
        /// </summary>
        private IEntityPreviewControl m_innerPreviewControl;
        private readonly List<object> m_logicalItems = new List<object>();
        #endregion

        #region Properties
        /// <summary>
        /// Define if the toggle button appears able or disable
        /// </summary>
        public bool IsPreviewVideoEnable
        {
            get { return (bool)GetValue(IsPreviewVideoEnableProperty); }
            set { SetValue(IsPreviewVideoEnableProperty, value);}
        }

        /// <summary>
        /// Define if IVideo is in preview mode
        /// </summary>
        public bool IsInPreviewVideoMode
        {
            get {return  (bool)GetValue(IsInPreviewVideoModeProperty); }
            set { SetValue(IsInPreviewVideoModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content of the video preview.
        /// </summary>
        public ContentPresenter VideoPreviewContent
        {
            get { return (ContentPresenter)GetValue(VideoPreviewContentProperty); }
            set { SetValue(VideoPreviewContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the IsDirty.
        /// </summary>
        public bool IsDirty
        {
            get { return (bool)GetValue(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the IsEditable.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected tool.
        /// </summary>
        public EditorDesignerTool SelectedTool
        {
            get { return (EditorDesignerTool)GetValue(SelectedToolProperty); }
            set { SetValue(SelectedToolProperty, value); }
        }

        /// <summary>
        /// Gets or sets the surface editor.
        /// </summary>
        public DesignerEditorCanvas SurfaceEditor
        {
            get { return (DesignerEditorCanvas)GetValue(SurfaceEditorProperty); }
            set { SetValue(SurfaceEditorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the surface editor overlay.
        /// </summary>
        public FrameworkElement SurfaceEditorOverlay
        {
            get { return (FrameworkElement)GetValue(SurfaceEditorOverlayProperty); }
            set { SetValue(SurfaceEditorOverlayProperty, value); }
        }

        /// <summary>
        /// Gets or sets the toolbar items.
        /// </summary>
        public ObservableCollection<EditorDesignerToolbarItem> ToolbarItems
        {
            get { return (ObservableCollection<EditorDesignerToolbarItem>)GetValue(ToolbarItemsProperty); }
            private set { SetValue(ToolbarItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the menu items.
        /// </summary>
        public ObservableCollection<MenuItem> MenuItems
        {
            get { return (ObservableCollection<MenuItem>)GetValue(MenuItemsProperty); }
            private set { SetValue(MenuItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value of the Title.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tool categories.
        /// </summary>
        public ObservableCollection<EditorDesignerToolCategory> ToolCategories
        {
            get { return (ObservableCollection<EditorDesignerToolCategory>)GetValue(ToolCategoriesProperty); }
            private set { SetValue(ToolCategoriesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the widgets.
        /// </summary>
        public ObservableCollection<EditorDesignerWidget> Widgets
        {
            get { return (ObservableCollection<EditorDesignerWidget>)GetValue(WidgetsProperty); }
            private set { SetValue(WidgetsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the browser content.
        /// </summary>
        public FrameworkElement BrowserContent
        {
            get { return (FrameworkElement)GetValue(BrowserContentProperty); }
            set { SetValue(BrowserContentProperty, value); }
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        private bool IsBottomPaneVisible
        {
            get { return (bool)GetValue(IsBottomPaneVisibleProperty); }
            set { SetValue(IsBottomPaneVisibleProperty, value); }
        }
        private bool IsDesignSurfaceVisible
        {
            get { return (bool)GetValue(IsDesignSurfaceVisibleProperty); }
            set { SetValue(IsDesignSurfaceVisibleProperty, value); }
        }
        private bool IsLeftPaneVisible
        {
            get { return (bool)GetValue(IsLeftPaneVisibleProperty); }
            set { SetValue(IsLeftPaneVisibleProperty, value); }
        }
        private bool IsToolBarVisible
        {
            get { return (bool)GetValue(IsToolBarVisibleProperty); }
            set { SetValue(IsToolBarVisibleProperty, value); }
        }
        private bool IsMenuVisible
        {
            get { return (bool)GetValue(IsMenuVisibleProperty); }
            set { SetValue(IsMenuVisibleProperty, value); }
        }
        #endregion

        #region Events
        public event EventHandler<EventArgs> IsDirtyChanged;
        #endregion

        #region Constructors
        static EditorDesigner()
        {
            IsBottomPaneVisibleProperty = DependencyProperty.Register("IsBottomPaneVisible", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false));
            IsDesignSurfaceVisibleProperty = DependencyProperty.Register("IsDesignSurfaceVisible", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false));
            IsDirtyProperty = DependencyProperty.Register("IsDirty", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false, OnPropertyIsDirtyChanged));
            // The change callback does not run for the default value, so the panes stay hidden
            // until IsEditable actually changes or a collection changes.
            IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(true, OnPropertyIsEditableChanged));
            IsLeftPaneVisibleProperty = DependencyProperty.Register("IsLeftPaneVisible", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false));
            IsToolBarVisibleProperty = DependencyProperty.Register("IsToolBarVisible", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false));
            IsMenuVisibleProperty = DependencyProperty.Register("IsMenuVisible", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false));
            SelectedToolProperty = DependencyProperty.Register("SelectedTool", typeof(EditorDesignerTool), typeof(EditorDesigner), new PropertyMetadata(null, OnPropertySelectedToolChanged));
            SurfaceEditorProperty = DependencyProperty.Register("SurfaceEditor", typeof(DesignerEditorCanvas), typeof(EditorDesigner), new PropertyMetadata(null, OnPropertySurfaceEditorChanged));
            SurfaceEditorOverlayProperty = DependencyProperty.Register("SurfaceEditorOverlay", typeof(FrameworkElement), typeof(EditorDesigner), new PropertyMetadata(null));
            ToolbarItemsProperty = DependencyProperty.Register("ToolbarItems", typeof(ObservableCollection<EditorDesignerToolbarItem>), typeof(EditorDesigner));
            MenuItemsProperty = DependencyProperty.Register("MenuItems", typeof(ObservableCollection<MenuItem>), typeof(EditorDesigner));
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(EditorDesigner), new PropertyMetadata(string.Empty));
            ToolCategoriesProperty = DependencyProperty.Register("ToolCategories", typeof(ObservableCollection<EditorDesignerToolCategory>), typeof(EditorDesigner));
            WidgetsProperty = DependencyProperty.Register("Widgets", typeof(ObservableCollection<EditorDesignerWidget>), typeof(EditorDesigner));
            BrowserContentProperty = DependencyProperty.Register("BrowserContent", typeof(FrameworkElement), typeof(EditorDesigner), new PropertyMetadata(null));
            VideoPreviewContentProperty = DependencyProperty.Register("VideoPreviewContent", typeof(ContentPresenter), typeof(EditorDesigner), new PropertyMetadata(null));
            IsPreviewVideoEnableProperty = DependencyProperty.Register("IsPreviewVideoEnable", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false, OnPropertyIsPreviewVideoEnableChanged));
            IsInPreviewVideoModeProperty = DependencyProperty.Register("IsInPreviewVideoMode", typeof(bool), typeof(EditorDesigner), new PropertyMetadata(false,OnPropertyIsInPreviewVideoModeChanged));
            // Makes the control look up its template from the style keyed by its own type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EditorDesigner), new FrameworkPropertyMetadata(typeof(EditorDesigner)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorDesigner"/> class.
        /// </summary>
        public EditorDesigner()
        {
            // Each instance creates its own collections, since the registrations give no default
            // value. The setters are private, so these instances are never replaced and the
            // handlers below stay attached.
            ToolbarItems = new ObservableCollection<EditorDesignerToolbarItem>();
            MenuItems = new ObservableCollection<MenuItem>();
            ToolCategories = new ObservableCollection<EditorDesignerToolCategory>();
            Widgets = new ObservableCollection<EditorDesignerWidget>();

            ToolbarItems.CollectionChanged += OnToolbarItemsCollectionChanged;
            MenuItems.CollectionChanged += OnMenuItemsCollectionChanged;
            ToolCategories.CollectionChanged += OnToolCategoriesCollectionChanged;
            Widgets.CollectionChanged += OnWidgetsCollectionChanged;

            // Created up front so the preview methods can set Content without a null check.
            VideoPreviewContent = new ContentPresenter();
        }
        #endregion

        #region IDisposable Interface Methods
        /// <summary>
        /// Releases the unmanaged resources used by this object and optionally releases the managed resources.
        /// </summary>
        public void Dispose()
        {
            // The template button is unhooked first, because Dispose(bool) does not touch it.
            if (m_previewVideoButton != null)
            {
                m_previewVideoButton.Click -= OnPreviewVideoButtonClicked;
            }
            Dispose(true);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this object and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        public virtual void Dispose(bool disposing)
        {
            // Dispose(false) from the finalizer releases nothing. Tools, widgets and the preview
            // control are released only on an explicit Dispose.
            if (disposing)
            {
                DisposeVideoPreviewControl();
                foreach (EditorDesignerToolCategory toolCategory in ToolCategories)
                {
                    foreach (EditorDesignerTool tool in toolCategory.Tools)
                    {
                        UnsubscribeTool(tool);
                        tool.Dispose();
                    }
                }
                foreach (EditorDesignerWidget widget in Widgets)
                {
                    UnsubscribeWidget(widget);
                    widget.Dispose();
                }
            }
        }
        #endregion

        #region Destructors
        /// <summary>
        /// Destructor.
        /// </summary>
        ~EditorDesigner()
        {
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// Handles the <see cref="E:IsDirtyChanged"/> event.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsDirtyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editorDesigner = d as EditorDesigner;
            if (editorDesigner != null)
            {
                editorDesigner.OnIsDirtyChanged();
            }
        }

        /// <summary>
        /// Handles the <see cref="E:IsEditableChanged"/> event.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyIsEditableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editorDesigner = d as EditorDesigner;
            if (editorDesigner != null)
            {
                editorDesigner.OnIsEditableChanged();
            }
        }

        /// <summary>
        /// Handles the <see cref="E:SelectedToolChanged"/> event.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertySelectedToolChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editorDesigner = d as EditorDesigner;
            if (editorDesigner != null)
            {
                editorDesigner.OnSelectedToolChanged();
            }
        }

        /// <summary>
        /// Handles the <see cref="E:SurfaceEditorChanged"/> event.
        /// </summary>
        /// <param name="d">The <see cref="DependencyObject"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertySurfaceEditorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editorDesigner = d as EditorDesigner;
            if (editorDesigner != null)
            {
                editorDesigner.OnSurfaceEditorChanged(e);
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The converter receives the live category collection, so it can tell which category
            // is currently last as items are added or removed.
            var converter = Template.Resources.Values.OfType<IsLastToolCategoryToVisibilityConverter>().FirstOrDefault();
            if (converter != null)
            {
                converter.Initialize(ToolCategories);
            }
            //We keep a reference on the button
            m_previewVideoButton = Template.FindName("PART_VideoPreviewButton", this) as Button;
            if (m_previewVideoButton != null)
            {
                // The reference is kept so the click handler can be removed in Dispose and the
                // button's state driven from code.
                m_previewVideoButton.Click += OnPreviewVideoButtonClicked;
            }
        }

        private void OnPreviewVideoButtonClicked(object sender, RoutedEventArgs e)
        {
            // The mode is set before the preview is built. The mode callback then hides the button
            // unless the video is minimized.
            IsInPreviewVideoMode = true;
            ShowPreviewVideo();
        }

        private void ShowExpandedVideo()
        {
            //If is in preview mode, we need to close preview control resource and open the expanded window
            var videoService = Workspace.Services.Get<IVideoService>();
            CloseExpandedVideo();
            // The window is kept so CloseExpandedVideo can close it. Without a video service, it
            // is set to null.
            m_expandedWindow =
                videoService?.ShowLiveCameraAndReturnWindow(m_cameraGuidSelected); 
        }

        private void CloseExpandedVideo()
        {
            // Does nothing when no expanded window was opened.
            m_expandedWindow?.Close();
            m_expandedWindow = null;
        }

        private void DisposeVideoPreviewControl()
        {
            //Do to an error with the setter of the designer, we need to verify first if the content is not null
            //Else, the setter will try to find a value for the previous value which will throw an error.
            if (m_innerPreviewControl != null)
            {
                m_innerPreviewControl.Closed -= OnPreviewControlClosed;
                m_innerPreviewControl.Minimized -= OnPreviewControlMinimized;
                // When the video is in the expanded window, the inline content is left as is and
                // only the control is released.
                if (!m_previewMinimized)
                {
                    VideoPreviewContent.Content = null;
                }
                m_innerPreviewControl?.Dispose();
                m_innerPreviewControl = null;
            }
        }

        private void ShowPreviewVideo()
        {
            var videoService = Workspace.Services.Get<IVideoService>();
            if (videoService != null)
            {
                // The previous control is unhooked and disposed before being replaced. Without
                // this, a stale Closed or Minimized from it would still toggle the mode flags
                // here.
                if (m_innerPreviewControl != null)
                {
                    m_innerPreviewControl.Closed -= OnPreviewControlClosed;
                    m_innerPreviewControl.Minimized -= OnPreviewControlMinimized;
                    m_innerPreviewControl.Dispose();
                }

                m_innerPreviewControl = videoService.GetPreviewControl();
                if (m_innerPreviewControl != null)
                {
                    m_innerPreviewControl.Initialize(Workspace);

                    m_innerPreviewControl.Closed += OnPreviewControlClosed;
                    m_innerPreviewControl.Minimized += OnPreviewControlMinimized;
                }

                // With no camera selected (Guid.Empty) the control is still created and hooked up,
                // but it is not shown inline and nothing is previewed.
                if (m_cameraGuidSelected != Guid.Empty && m_innerPreviewControl != null)
                {
                    m_innerPreviewControl.Preview(m_cameraGuidSelected);
                    VideoPreviewContent.Content = m_innerPreviewControl;
                }
            }
        }

        /// <summary>
        /// Each Minimized event toggles where the video is shown. The first one moves it from the
        /// inline preview to the expanded window, and the next one brings it back inline.
        /// IsInPreviewVideoMode is forced true in both directions.
        /// </summary>
        private void OnPreviewControlMinimized(object sender, EventArgs e)
        {
            IsInPreviewVideoMode = true;
            //MODE IN PROGRESS, IVIDEO IS MINIMIZED
            //MODE OPEN, IVIDEO IS NOT MINIMIZED
            if (!m_previewMinimized)
            {
                // The window is opened before the flag is set. ShowExpandedVideo does not read
                // m_previewMinimized, so the order only matters if that changes.
                ShowExpandedVideo();
                m_previewMinimized = true;
            }
            else
            {
                CloseExpandedVideo();
                ShowPreviewVideo();
                m_previewMinimized = false;
            }
        }

        /// <summary>
        /// Closing stops playback and always leaves preview mode and the minimized state. The
        /// inline content is cleared only when the video was inline.
        /// </summary>
        private void OnPreviewControlClosed(object sender, EventArgs e)
        {
            m_innerPreviewControl?.Stop();
            if (!m_previewMinimized)
            {
                VideoPreviewContent.Content = null;
            }
            m_previewMinimized = false;
            IsInPreviewVideoMode = false;
        }

        /// <summary>
        /// Occurs when the content of a <see cref="EditorDesigner.Widgets"/>, <see cref="EditorDesigner.ToolbarItems"/>, <see cref="EditorDesigner.ToolCategories"/> has changed.
        /// </summary>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var newItem in e.NewItems)
                {
                    AddLogicalChild(newItem);
                    m_logicalItems.Add(newItem);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var oldItem in e.OldItems)
                {
                    RemoveLogicalChild(oldItem);
                    m_logicalItems.Remove(oldItem);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no OldItems and this control gives no LogicalChildren, so the
                // items taken in above that none of the three collections still holds are detached.
                foreach (var oldItem in m_logicalItems.Except(ToolbarItems).Except(ToolCategories).Except(Widgets).ToList())
                {
                    RemoveLogicalChild(oldItem);
                    m_logicalItems.Remove(oldItem);
                }
            }
        }

        /// <summary>
        /// Called when <see cref="IsDirty"/> has changed.
        /// </summary>
        private void OnIsDirtyChanged()
        {
            // Raised on every real change in either direction, since the dependency property
            // callback only fires when the value differs.
            if (IsDirtyChanged != null)
            {
                IsDirtyChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when <see cref="IsEditable"/> changed.
        /// </summary>
        private void OnIsEditableChanged()
        {
            // All four pane flags follow IsEditable here. The collection handlers also set the
            // same flags from their item counts, so whichever runs last decides.
            IsMenuVisible = IsEditable;
            IsToolBarVisible = IsEditable;
            IsLeftPaneVisible = IsEditable;
            IsBottomPaneVisible = IsEditable;
        }

        /// <summary>
        /// Called when <see cref="EditorDesigner.SelectedTool"/> has changed.
        /// </summary>
        protected virtual void OnSelectedToolChanged()
        {
            foreach (EditorDesignerToolCategory toolCategory in ToolCategories)
            {
                foreach (EditorDesignerTool tool in toolCategory.Tools)
                {
                    // Only the tool equal to SelectedTool is left selected, and a null
                    // SelectedTool deselects every tool. Setting IsSelected back on the selected
                    // tool re-enters through OnToolIsSelectedChanged with the same value. A
                    // dependency property ignores an unchanged value, so this does not loop.
                    tool.IsSelected = tool.Equals(SelectedTool);
                }
            }
        }

        /// <summary>
        /// Called when <see cref="EditorDesigner.SurfaceEditor"/> has changed.
        /// </summary>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnSurfaceEditorChanged(DependencyPropertyChangedEventArgs e)
        {
            // AddLogicalChild and RemoveLogicalChild ignore null, so setting or clearing the
            // editor for the first time needs no check.
            RemoveLogicalChild(e.OldValue);
            AddLogicalChild(e.NewValue);

            IsDesignSurfaceVisible = SurfaceEditor != null;
        }

        /// <summary>
        /// Called when [tool bar items collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnToolbarItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
            // The toolbar is shown only while it has at least one item.
            IsToolBarVisible = ToolbarItems.Count != 0;
        }

        /// <summary>
        /// Handles the <see cref="E:MenuItemsCollectionChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnMenuItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Menu items are not added as logical children, unlike toolbar items, categories and
            // widgets. Only the menu's visibility follows them.
            IsMenuVisible = MenuItems.Count != 0;
        }

        /// <summary>
        /// Called when [tool is selected changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnToolIsSelectedChanged(object sender, EventArgs e)
        {
            var tool = sender as EditorDesignerTool;
            // Only a tool turning selected is propagated. A tool turning deselected is ignored, so
            // SelectedTool never becomes null from here.
            if (tool != null && tool.IsSelected)
            {
                SelectedTool = tool;
            }
        }

        /// <summary>
        /// Called when [tool categories collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnToolCategoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Logical children are attached before the categories are initialised. Categories
            // added before Initialize(IWorkspace) receive a null workspace.
            OnCollectionChanged(e);

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (EditorDesignerToolCategory toolCategory in e.NewItems)
                {
                    // Only the category itself is initialised here. Its tools are initialised and
                    // subscribed in UpdateTools, which only covers categories present when
                    // Initialize(IWorkspace) runs.
                    toolCategory.Initialize(Workspace, this);
                }
            }

            IsLeftPaneVisible = ToolCategories.Count != 0;
        }

        /// <summary>
        /// Updates the tools.
        /// </summary>
        private void UpdateTools()
        {
            foreach (EditorDesignerToolCategory toolCategory in ToolCategories)
            {
                foreach (EditorDesignerTool tool in toolCategory.Tools)
                {
                    tool.Initialize(Workspace, this);
                    SubscribeTool(tool);
                }
            }
        }

        /// <summary>
        /// Called when [widget configuration changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnWidgetConfigurationChanged(object sender, EventArgs e)
        {
            // Any widget configuration change marks the map unsaved. Clearing the flag is left to
            // the caller.
            IsDirty = true;
        }

        /// <summary>
        /// Called when [widgets collection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnWidgetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Widgets are owned by the designer. Removing one unsubscribes and disposes it, and
            // only Add and Remove are handled here.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (EditorDesignerWidget widget in e.NewItems)
                {
                    widget.Initialize(Workspace, this);
                    SubscribeWidget(widget);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (EditorDesignerWidget widget in e.OldItems)
                {
                    UnsubscribeWidget(widget);
                    widget.Dispose();
                }
            }

            // The logical tree is updated after the widgets are set up or torn down, and the
            // bottom pane is shown only while at least one widget remains.
            OnCollectionChanged(e);

            IsBottomPaneVisible = Widgets.Count != 0;
        }

        /// <summary>
        /// Called from the css view when the toggle button changes is changed
        /// </summary>
        /// <param name="isChecked"></param>
        public void ShowHideVideoPreview(bool isChecked)
        {
            // Only the transitions are acted on. Unchecked to checked opens the inline preview,
            // and checked to unchecked closes the expanded window. A toggle that already matches
            // the mode does nothing. Both operands are bools, so & gives the same result as &&
            // here.
            if(!IsInPreviewVideoMode & isChecked)
            {
                IsInPreviewVideoMode = true;
                ShowPreviewVideo();
                return;
            }
            if(IsInPreviewVideoMode && !isChecked)
            {
                IsInPreviewVideoMode = false;
                CloseExpandedVideo();
            }
        }
        
        /// <summary>
        /// The selection is stored even outside preview mode, so a later preview or expanded window
        /// opens on this camera. Guid.Empty stores the value but shows nothing.
        /// </summary>
        public void ShowPreviewVideoOnIdentityChange(Guid cameraSelectedGuid)
        {
            m_cameraGuidSelected = cameraSelectedGuid;
            if (m_cameraGuidSelected != Guid.Empty && IsInPreviewVideoMode)
            {
                if (!m_previewMinimized)
                    ShowPreviewVideo();
                else
                    ShowExpandedVideo();
            }
        }

        /// <summary>
        /// Method responsible of subscribing to the designer view
        /// Get if button is visible or not
        /// Get the guid of the shown item selected in the browser
        /// Replace content in the preview content
        /// </summary>
        public void OnSelectedItemChanged(object sender, List<FrameworkElement> e)
        {
            // Requires OnApplyTemplate to have found PART_VideoPreviewButton, since the button is
            // dereferenced without a check. The button is re-enabled first, so only a single
            // offline camera below leaves it disabled.
            m_previewVideoButton.IsEnabled = true;
            // An empty or multiple selection clears the inline preview and hides the button, but
            // leaves IsInPreviewVideoMode as it was.
            if (e.Count > 1 || e.Count == 0)
            {
                VideoPreviewContent.Content = null;
                m_previewVideoButton.Visibility = Visibility.Hidden;
            }
            else if (e.Count == 1)
            {
                if (e[0] is Camera item)
                {
                    //Logic here
                    // - Is the button gonna be available
                    // - If we are already in preview mode, we need to show up the new device preview
                    // - If we are not in preview mode, simple to show a button in the properties personal control
                    IsPreviewVideoEnable = true;
                    m_cameraGuidSelected = item.EntityId;
                    // An offline camera still becomes the selected guid, but the button is
                    // disabled for it.
                    m_previewVideoButton.IsEnabled = item.IsOnline;
                    if (IsInPreviewVideoMode)
                    {
                        ShowPreviewVideo();
                    }
                    else
                    {
                        VideoPreviewContent.Content = null;
                        m_previewVideoButton.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // Selecting anything other than a camera leaves preview mode. Through the mode
                    // callback, this also re-evaluates the button visibility.
                    IsPreviewVideoEnable = false;
                    VideoPreviewContent.Content = null;
                    IsInPreviewVideoMode = false;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes the designer with the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // The workspace must be set before the derived Initialize and UpdateTools run, because
            // both may pass it on to categories and tools.
            Workspace = workspace;
            Initialize();
            UpdateTools();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected virtual void Initialize(){ }

        private static void OnPropertyIsPreviewVideoEnableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editorDesigner = d as EditorDesigner;
            if (editorDesigner != null)
            {
                editorDesigner.OnIsPreviewVideoEnableChanged();
            }
        }

        private void OnIsPreviewVideoEnableChanged()
        {
            EvaluateButtonVisibility();
        }

        private void EvaluateButtonVisibility()
        {
            if (m_previewVideoButton != null)
            {
                // && binds tighter than ||, so the button is visible when preview is enabled and
                // not yet in preview mode, or whenever the preview is minimized into the expanded
                // window, whatever the other two flags are.
                if (IsPreviewVideoEnable && !IsInPreviewVideoMode || m_previewMinimized)
                {
                    m_previewVideoButton.Visibility = Visibility.Visible;
                }
                else
                {
                    m_previewVideoButton.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Subscribes the tool.
        /// </summary>
        /// <param name="tool">The tool.</param>
        private void SubscribeTool(EditorDesignerTool tool)
        {

            if (tool != null)
            {
                tool.IsSelectedChanged += OnToolIsSelectedChanged;
            }
        }

        /// <summary>
        /// Subscribes the widget.
        /// </summary>
        /// <param name="widget">The widget.</param>
        private void SubscribeWidget(EditorDesignerWidget widget)
        {
            if (widget != null)
            {
                widget.ConfigurationChanged += OnWidgetConfigurationChanged;
            }
        }

        /// <summary>
        /// Unsubscribes the tool.
        /// </summary>
        /// <param name="tool">The tool.</param>
        private void UnsubscribeTool(EditorDesignerTool tool)
        {
            if (tool != null)
            {
                tool.IsSelectedChanged -= OnToolIsSelectedChanged;
            }
        }

        /// <summary>
        /// Unsubscribed the widget.
        /// </summary>
        /// <param name="widget">The widget.</param>
        private void UnsubscribeWidget(EditorDesignerWidget widget)
        {
            if (widget != null)
            {
                widget.ConfigurationChanged -= OnWidgetConfigurationChanged;
            }
        }

        private static void OnPropertyIsInPreviewVideoModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editorDesigner = d as EditorDesigner;
            if (editorDesigner != null)
            {
                editorDesigner.OnIsInPreviewVideoModeChanged();
            }
        }

        private void OnIsInPreviewVideoModeChanged()
        {
            EvaluateButtonVisibility();
        }
        #endregion
    }
}
