namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Platform.Windows.Data.Actions;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Windows.Data.Events;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Brush = System.Windows.Media.Brush;
    using Brushes = System.Windows.Media.Brushes;
    using Entities = Lantedor.Sentinel.Common.Interfaces.DatastoreProxy.Entities;
    using ControlTemplate = System.Windows.Controls.ControlTemplate;
    using DependencyProperty = System.Windows.DependencyProperty;
    using PropertyMetadata = System.Windows.PropertyMetadata;
    using IWorkspace = Epsilon.Common.Interfaces.Workspace.IWorkspace;
    using Style = System.Windows.Style;

    /// <summary>
    /// Combo box which allows to filter/select an event type.
    /// </summary>
    public class ComboEventBrowser : ContentControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets the data provider.
        /// </summary>
        public IEventBrowserDataProvider DataProvider
        {
            // Most properties forward to the inner browser; after Dispose sets it to null, these
            // accessors throw NullReferenceException.
            get => m_browser.DataProvider;
            set => m_browser.DataProvider = value;
        }

        /// <summary>
        /// Gets or sets the empty selection message.
        /// Only relevant if <see cref="IsEmptySelectionAllowed"/> is true
        /// </summary>
        /// <remarks>
        /// By default, this value is the localized version of the string "Any".
        /// </remarks>
        public string EmptySelectionMessage
        {
            get => (string)GetValue(EmptySelectionMessageProperty);
            set => SetValue(EmptySelectionMessageProperty, value);
        }

        /// <summary>
        /// Gets or sets the selection from which to initiate content.
        /// </summary>
        public EventTypeData EventTypeData
        {
            // Linking to the EventBrowser since it has to
            // do the intialization in other cases.
            get => m_browser.EventTypeData;
            set
            {
                // Forwarded as-is; the browser performs the initialization for this value.
                m_browser.EventTypeData = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the empty selection is allowed.
        /// </summary>
        public bool IsEmptySelectionAllowed
        {
            get => m_browser.IsEmptySelectionAllowed;
            set => m_browser.IsEmptySelectionAllowed = value;
        }

        /// <summary>
        /// Gets a value indicating whether or not the selection is valid.
        /// </summary>
        public bool IsSelectionValid
        {
            get => m_browser.IsSelectionValid;
        }

        /// <summary>
        /// Gets the proxy.
        /// </summary>
        protected IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets or sets the selected entity type.
        /// </summary>
        public EntityType SelectedEntityType
        {
            get => m_browser.SelectedEntityType;
            set => m_browser.SelectedEntityType = value;
        }

        /// <summary>
        /// Gets or sets the selected event item.
        /// </summary>
        public EventTypeItem SelectedEvent
        {
            get => m_browser.SelectedEvent;
            set => m_browser.SelectedEvent = value;
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// Event raised when the type selection has changed.
        /// </summary>
        public event EventHandler EventTypeDataChanged;

        /// <summary>
        /// Event raised when the entity selection has changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion Events

        #region Fields

        /// <summary>
        /// Registers the empty selection message.
        /// </summary>
        public static readonly DependencyProperty EmptySelectionMessageProperty =
            DependencyProperty.Register("EmptySelectionMessage",
                                        typeof(string),
                                        typeof(ComboEventBrowser),
                                        new PropertyMetadata(TLanguage.GetString(494),
                                        OnPropertyEmptySelectionMessageChanged));
        /// <summary>
        /// Loaded once for all instances when the type initializes; it supplies the control
        /// template applied in the constructor.
        /// </summary>
        private static readonly ResourceDictionary ResourcesProvider =
            Application.LoadComponent(new Uri(@"Lantedor.Platform.Windows.Controls;;;Component\EventBrowser/Resources.xaml",
            UriKind.Relative)) as ResourceDictionary;
        /// <summary>
        /// The combo box holds the browser as its only item, so the browser is what appears in the
        /// drop-down.
        /// </summary>
        private readonly ContainerComboBox m_combo = new ContainerComboBox();
        protected EventBrowser m_browser = new EventBrowser();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboEventBrowser" /> class.
        /// </summary>
        public ComboEventBrowser()
        {
            // Caps the browser at 300; since the drop-down height follows the browser's actual
            // height, the drop-down never exceeds 300 either.
            m_browser.MaxHeight = 300;
            m_browser.HorizontalAlignment = HorizontalAlignment.Stretch;
            // The search box is not focused at construction; it gets focus only when the drop-down
            // opens.
            m_browser.IsSearchFocused = false;
            // Handlers are attached before the browser goes into the combo, so no early event is
            // missed.
            SubscribeEntityBrowser();

            m_combo.Items.Add(m_browser);
            Content = m_combo;
            m_combo.Foreground = Brushes.White;
            // Keeps the drop-down open while the user types.
            m_combo.StaysOpenOnEdit = true;
            // Needs a running WPF Application, since the style comes from its resources.
            m_combo.Style = (Style)Application.Current.Resources["PianoGlassComboBox"];
            m_combo.Template = ResourcesProvider["ComboEventBrowserControlTemplate"] as ControlTemplate;
            SubscribeComboBox(); // <---- Hotfix for enabling typing directly into the combo (not in Lantedor.Themes)

            // Must run after the browser is in the combo; it sizes each from the other.
            ApplyBindings();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Release allocated resources.
        /// </summary>
        public void Dispose()
        {
            // Detaches handlers and disposes the browser; the control's forwarding members are
            // unusable afterwards.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeComboBox();

                // After the first call the browser is null, so repeat calls skip this block.
                if (m_browser != null)
                {
                    UnsubscribeEntityBrowser();
                    m_browser.Dispose();
                    m_browser = null;
                }
            }
        }

        /// <summary>
        /// Marks clicks inside the list as handled so they do not bubble on to the combo box.
        /// </summary>
        private static void OnBrowserMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private static void OnBrowserMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Static dependency-property callback; it forwards to the instance so the displayed text
        /// refreshes.
        /// </summary>
        private static void OnPropertyEmptySelectionMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ComboEventBrowser)?.OnEmptySelectionMessageChanged();
        }

        /// <summary>
        /// This will get invoked when the combo box opens
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        /// <remarks>
        /// <para>
        /// By default, the focus is set on the search box
        /// </para>
        /// </remarks>
        protected virtual void OnComboBoxDropDownOpened(object sender, EventArgs e)
        {
            // Virtual so derived controls can choose a different focus target when the list opens.
            m_browser.SearchFocus();
        }

        private void OnBrowserEventTypeDataChanged(object sender, EventArgs e)
        {
            // The combo display is refreshed before listeners are notified, so they see the new
            // text.
            UpdateSelection();
            EventTypeDataChanged?.Invoke(this, e);
        }

        private void OnBrowserSelectionChanged(object sender, EventArgs e)
        {
            // Disabled while the display updates; the drop-down closes on a pick but stays open
            // while a filter is being applied, so typing in search does not dismiss it.
            m_combo.IsEnabled = false;
            UpdateSelection();
            if (!m_browser.IsApplyingFilter)
            {
                m_combo.IsDropDownOpen = false;
            }
            // Re-enabled before SelectionChanged is raised, so handlers find the combo usable.
            m_combo.IsEnabled = true;
            SelectionChanged?.Invoke(this, e);
        }

        private void OnEmptySelectionMessageChanged()
        {
            // Only visible when nothing is selected and empty selection is allowed.
            UpdateSelection();
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="workspace">Current workspace.</param>
        /// <param name="events">List of event types to display.</param>
        /// <param name="dataProvider">Data provider.</param>
        public void Initialize(IWorkspace workspace, IList<EventTypeData> events, IEventBrowserDataProvider dataProvider)
        {
            // Proxy is set first so that display updates triggered by browser initialization pass
            // the Proxy check.
            InitializeInternal(workspace);
            m_browser.Initialize(workspace, events, dataProvider);
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="workspace">Current workspace.</param>
        /// <param name="entityType">Id of the entity type (e.g.:1).</param>
        /// <param name="dataProvider">Data provider.</param>
        public void Initialize(IWorkspace workspace, EntityType entityType, IEventBrowserDataProvider dataProvider)
        {
            InitializeInternal(workspace);
            m_browser.Initialize(workspace, entityType, dataProvider);
        }

        /// <summary>
        /// Initializes the control with all possible event types.
        /// </summary>
        /// <param name="workspace">Current workspace.</param>
        /// <param name="dataProvider">Data provider.</param>
        public void Initialize(IWorkspace workspace, IEventBrowserDataProvider dataProvider)
        {
            // EntityType.Unknown stands for all event types.
            Initialize(
                workspace,
                EntityType.Unknown,
                dataProvider);
        }

        /// <summary>
        /// Clears the current search pattern and resets local and external filters.
        /// </summary>
        public void ClearFilter()
        {
            m_browser.ClearFilter(true, true);
        }

        /// <summary>
        /// Parse the internal data structure and returns all event items.
        /// </summary>
        /// <param name="expand">Expand selection into elementary event types when selecting an Events composite</param>
        public IList<EventTypeItem> GetEvents(bool expand = false)
        {
            // With expand, the tree is flattened depth-first with each parent before its children:
            // composite A with children B and C gives [A, B, C]. Without expand, only the
            // top-level items are returned.
            List<EventTypeItem> output;
            if (expand)
            {
                output = new List<EventTypeItem>();

                foreach (var item in m_browser.EventItems)
                {
                    InsertEventsRecursive(item, ref output);
                }
            }
            else
            {
                // A new list, so callers can change it without touching the browser's items.
                output = new List<EventTypeItem>(m_browser.EventItems);
            }
            return output;
        }

        /// <summary>
        /// Refreshes the entity browser items
        /// </summary>
        public void Refresh()
        {
            m_browser.Refresh();
        }

        private void ApplyBindings()
        {
            // The browser width follows this control's actual width, one-way, so the list matches
            // the combo's width.
            var widthBinding = new System.Windows.Data.Binding();
            widthBinding.Source = this;
            widthBinding.Path = new PropertyPath(ActualWidthProperty);
            widthBinding.Mode = System.Windows.Data.BindingMode.OneWay;
            m_browser.SetBinding(WidthProperty, widthBinding);

            // The drop-down height tracks the browser's actual height, so the popup fits its
            // content, at most 300.
            System.Windows.Data.Binding heightBinding = new System.Windows.Data.Binding();
            heightBinding.Source = m_browser;
            heightBinding.Path = new PropertyPath(ActualHeightProperty);
            heightBinding.Mode = System.Windows.Data.BindingMode.OneWay;
            m_combo.SetBinding(ComboBox.MaxDropDownHeightProperty, heightBinding);
        }

        private void InitializeInternal(IWorkspace workspace)
        {
            Workspace = workspace;
            // Throws NullReferenceException when workspace is null.
            Proxy = workspace.Proxy;
            UpdateSelection();
        }

        /// <summary>
        /// Recursively retrieves all the elementary events from a composite event
        /// </summary>
        /// <param name="item">The composite event</param>
        /// <param name="events">The list of elementary events, which will be updated</param>
        private void InsertEventsRecursive(EventTypeItem item, ref List<EventTypeItem> events)
        {
            // The composite itself is added as well as its children; recursion goes as deep as the
            // event tree.
            events.Add(item);
            foreach (var child in item.Children)
            {
                InsertEventsRecursive(child, ref events);
            }
        }

        private void SubscribeComboBox()
        {
            if (m_combo != null)
            {
                m_combo.DropDownOpened += OnComboBoxDropDownOpened;
            }
        }

        private void SubscribeEntityBrowser()
        {
            if (m_browser != null)
            {
                m_browser.EventTypeDataChanged += OnBrowserEventTypeDataChanged;
                m_browser.MouseLeftButtonDown += OnBrowserMouseLeftButtonDown;
                m_browser.MouseLeftButtonUp += OnBrowserMouseLeftButtonUp;
                m_browser.SelectionChanged += OnBrowserSelectionChanged;
            }
        }

        private void UnsubscribeComboBox()
        {
            if (m_combo != null)
            {
                m_combo.DropDownOpened -= OnComboBoxDropDownOpened;
            }
        }

        /// <summary>
        /// Mirrors SubscribeEntityBrowser handler for handler, so the browser keeps no reference to
        /// this control.
        /// </summary>
        private void UnsubscribeEntityBrowser()
        {
            if (m_browser != null)
            {
                m_browser.EventTypeDataChanged -= OnBrowserEventTypeDataChanged;
                m_browser.MouseLeftButtonDown -= OnBrowserMouseLeftButtonDown;
                m_browser.MouseLeftButtonUp -= OnBrowserMouseLeftButtonUp;
                m_browser.SelectionChanged -= OnBrowserSelectionChanged;
            }
        }

        private void UpdateSelection()
        {
            // Does nothing until Initialize has set Proxy, and nothing after Dispose.
            if (m_browser == null || Proxy == null) return;

            if (m_browser.SelectedEvent != null)
            {
                var selectedEvent = m_browser.SelectedEvent;
                m_combo.DisplayedText = selectedEvent.Name;
                m_combo.DisplayedImage = selectedEvent.Icon;
            }
            else
            {
                // With no selection, shows the empty-selection message only when empty selection
                // is allowed; otherwise the text is blank.
                m_combo.DisplayedText = IsEmptySelectionAllowed ? EmptySelectionMessage : null;
                m_combo.DisplayedImage = null;
            }
            // The tooltip mirrors the displayed text, so truncated names can still be read; no
            // text means no tooltip.
            m_combo.ToolTip = m_combo.DisplayedText;
        }
        #endregion Methods
    }
}
