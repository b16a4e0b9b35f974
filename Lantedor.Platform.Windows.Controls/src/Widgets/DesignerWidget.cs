namespace Lantedor.Platform.Windows.Controls.Widgets
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;

    /// <summary>
    /// Base class for the designer widgets
    /// </summary>
    public class DesignerWidget : ContentControl, IDisposable
    {
        #region Data members

        /// <summary> SelectedItem dependency property </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(DesignerWidget), new PropertyMetadata(null, OnPropertySelectedItemChanged));

        /// <summary> SelectedItems dependency property </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(DesignerWidget), new PropertyMetadata(null, OnPropertySelectedItemsChanged));

        /// <summary> Title dependency property </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(DesignerWidget));

        // Optimize multi selection differences between the different widgets.
        bool m_isRefreshing;

        // Optimize control visibility by setting selection manually
        protected bool m_isSyncing;

        #endregion

        #region Properties

        /// <summary> The currently selected item in designer </summary>
        public object SelectedItem
        {
            get
            {
                return (object)GetValue(SelectedItemProperty);
            }
            set
            {
                SetValue(SelectedItemProperty, value);
            }
        }

        /// <summary> All the items that have been selected in designer </summary>
        public ObservableCollection<object> SelectedItems
        {
            get
            {
                return (ObservableCollection<object>)GetValue(SelectedItemsProperty);
            }
            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }

        /// <summary> The title of the widget </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// The current designer
        /// </summary>
        protected Designer Designer { get; private set; }

        /// <summary>
        /// The host framework workspace
        /// </summary>
        protected IWorkspace Workspace { get; private set; }

        #endregion

        #region Events

        /// <summary> Event raised when a configuration in the widgets has changed </summary>
        public event EventHandler<EventArgs> ConfigurationChanged;

        #endregion

        #region Constructors

        static DesignerWidget()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DesignerWidget), new FrameworkPropertyMetadata(typeof(DesignerWidget)));
        }

        /// <summary> Constructor </summary>
        public DesignerWidget()
        {
            // Assigning the property runs OnSelectedItemsChanged once, with an empty list, from
            // the base constructor. Overrides therefore run before the derived constructor body
            // and must cope with controls that do not exist yet.
            SelectedItems = new ObservableCollection<object>();
            // Adds and removes inside the collection are handled the same way as a replaced
            // collection; the property-changed handler subscribes to each assigned collection.
        }

        #endregion

        #region Members

        /// <summary>
        /// Dispose widget
        /// </summary>
        public virtual void Dispose()
        {
            if (SelectedItems != null)
            {
                SelectedItems.CollectionChanged -= OnSelectedItemsCollectionChanged;
            }
        }

        private static void OnPropertySelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as DesignerWidget;
            if (widget != null)
            {
                var oldItems = e.OldValue as ObservableCollection<object>;
                if (oldItems != null)
                {
                    oldItems.CollectionChanged -= widget.OnSelectedItemsCollectionChanged;
                }

                var newItems = e.NewValue as ObservableCollection<object>;
                if (newItems != null)
                {
                    newItems.CollectionChanged += widget.OnSelectedItemsCollectionChanged;
                }

                // While the widget loads values from the new selection, FireConfigurationChanged
                // stays silent, so loading is not reported as a user edit.
                widget.m_isRefreshing = true;
                widget.OnSelectedItemsChanged();
                widget.m_isRefreshing = false;
            }
        }

        private static void OnPropertySelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var widget = d as DesignerWidget;
            // When SelectedItem is only being kept in step with SelectedItems, the
            // single-selection handler is skipped; OnSelectedItemsChanged handles that case.
            if (widget != null && !widget.m_isSyncing)
            {
                widget.m_isRefreshing = true;
                widget.OnSelectedItemChanged();
                widget.m_isRefreshing = false;
            }
        }

        /// <summary> Single selection changed </summary>
        protected virtual void OnSelectedItemChanged()
        {
        }

        void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            m_isRefreshing = true;
            OnSelectedItemsChanged();
            m_isRefreshing = false;
        }

        /// <summary> Multi selection changed </summary>
        protected virtual void OnSelectedItemsChanged()
        {
            // Set so that the SelectedItem change below does not reach OnSelectedItemChanged.
            m_isSyncing = true;

            // SelectedItem follows the first item of the multi selection; a null or empty list
            // clears it.
            if (SelectedItems != null && SelectedItems.Any())
            {
                SelectedItem = SelectedItems.FirstOrDefault();
            }
            else
            {
                SelectedItem = null;
            }

            m_isSyncing = false;
        }

        /// <summary> Initialize the designer widget </summary>
        public virtual void Initialize()
        {
            // Nothing to initialize by default
        }

        /// <summary> Initialize the designer widget </summary>
        public void Initialize(IWorkspace workspace, Designer designer)
        {
            // Workspace and Designer are set before the virtual Initialize so overrides can use
            // them.
            Workspace = workspace;
            Designer = designer;
            Initialize();
        }

        /// <summary> Change the visibility of the widget </summary>
        /// <param name="isVisible">Is visible</param>
        public void SetVisibility(bool isVisible)
        {
            // Collapsed rather than Hidden, so a hidden widget takes no space in the panel.
            Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary> Notify the host that something changed in the widgets </summary>
        protected void FireConfigurationChanged()
        {
            // No event is raised while a selection is being loaded or when nothing is selected.
            if (m_isRefreshing || SelectedItem == null)
            {
                return;
            }

            if (ConfigurationChanged != null)
            {
                ConfigurationChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
