using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Collections;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Workspace;

namespace Lantedor.Platform.Maps.Controls
{
    using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    /// <summary>
    /// Base Entity class used
    /// </summary>
    public sealed class LinkEntityItem : DependencyObject
    {
        /// <summary>
        /// <see cref="AlarmCount" />
        /// </summary>
        public static readonly DependencyProperty AlarmCountProperty = DependencyProperty.Register(
            nameof(AlarmCount), typeof(int), typeof(LinkEntityItem), new PropertyMetadata(default(int)));

        /// <summary>
        /// EntityItem property.  This dependency property
        /// holds the underlying entity item.
        /// </summary>
        public static readonly DependencyProperty EntityItemProperty = DependencyProperty.Register(
            nameof(EntityItem), typeof(EntityItem), typeof(LinkEntityItem), new PropertyMetadata(null));

        /// <summary>
        /// Number of alarms linked to this entity.
        /// </summary>
        public int AlarmCount
        {
            get => (int)GetValue(AlarmCountProperty);
            set => SetValue(AlarmCountProperty, value);
        }

        /// <summary>
        /// The underlying item.
        /// </summary>
        public EntityItem EntityItem
        {
            get => (EntityItem)GetValue(EntityItemProperty);
            set => SetValue(EntityItemProperty, value);
        }
    }

    /// <summary>
    /// Interaction logic for LinksBox.xaml
    /// </summary>
    public partial class LinksBox
    {
        #region Dependency properties

        /// <summary>
        /// SelectedEntity Dependency Property
        /// </summary>
        public static readonly DependencyProperty SelectedEntityProperty = DependencyProperty.Register("SelectedEntity", typeof(Guid), typeof(LinksBox),
                                                                                                        new PropertyMetadata(Guid.Empty));

        /// <summary>
        /// Gets or sets the SelectedEntity property.  This dependency property
        /// indicates the selected entity.
        /// </summary>
        public Guid SelectedEntity
        {
            get => (Guid)GetValue(SelectedEntityProperty);
            private set => SetValue(SelectedEntityProperty, value);
        }

        /// <summary>
        /// Backing collection of the entity items.
        /// </summary>
        private readonly SortableObservableCollection<LinkEntityItem> m_entityItems = new SortableObservableCollection<LinkEntityItem>();

        /// <summary>
        /// List of all entity items in this control.
        /// </summary>
        public ReadOnlyObservableCollection<LinkEntityItem> EntityItems { get; }

        /// <summary>
        /// SelectedEntityItem Dependency Property
        /// </summary>
        private static readonly DependencyProperty SelectedEntityItemProperty = DependencyProperty.Register("SelectedEntityItem", typeof(LinkEntityItem), typeof(LinksBox),
                                                                                                        new PropertyMetadata(null, OnPropertySelectedEntityItemChanged));

        /// <summary>
        /// Gets or sets the SelectedEntityItem property.  This dependency property
        /// indicates the selected entity item.
        /// </summary>
        private LinkEntityItem SelectedEntityItem
        {
            get => (LinkEntityItem)GetValue(SelectedEntityItemProperty);
            set => SetValue(SelectedEntityItemProperty, value);
        }

        #endregion Dependency properties

        /// <summary>
        /// Distance the mouse must move before a drag operation starts.
        /// </summary>
        private const double DragStartDistance = 8;

        /// <summary>
        /// Occurs when entity clicked.
        /// </summary>
        public event EventHandler EntityClicked;

        /// <summary>
        /// The workspace
        /// </summary>
        private IWorkspace m_workspace;

        /// <summary>
        /// <c>true</c> when mouse is key down and moving.
        /// </summary>
        private bool m_isDragging;

        /// <summary>
        /// <c>true</c> when mouse down to start drag drop operation.
        /// </summary>
        private bool m_isDragReady;

        /// <summary>
        /// Tell us when the mouse left button is down.
        /// </summary>
        private bool m_isMouseLeftButtonDown;

        /// <summary>
        /// Mouse position when the left button went down.
        /// </summary>
        private Point m_ptMouseDown;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinksBox"/> class.
        /// </summary>
        public LinksBox()
        {
            // A read-only view over m_entityItems, so Clear, Add and Sort on the backing list
            // reach the bindings. It is created before InitializeComponent so the XAML can bind to
            // it.
            EntityItems = new ReadOnlyObservableCollection<LinkEntityItem>(m_entityItems);
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the item source.
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <param name="entities">The collection of entity identifiers</param>
        public void Initialize(IWorkspace workspace, System.Collections.Generic.IEnumerable<Guid> entities)
        {
            m_workspace = workspace;
            // Each call replaces the list. Calling Initialize twice never accumulates items.
            m_entityItems.Clear();

            foreach (Guid entity in entities)
            {
                var item = new EntityItem(m_workspace.Proxy, entity);
                // Ids that resolve to EntityType.Unknown are dropped silently. A repeated id
                // produces a repeated row, and AlarmCount stays 0 in this overload.
                if (item.Type != EntityType.Unknown)
                {
                    m_entityItems.Add(new LinkEntityItem{ EntityItem = item });
                }
            }

            // Sorted once after all adds, so rows always appear by name in ascending order,
            // whatever order the ids came in.
            m_entityItems.Sort(i => i.EntityItem.Name, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Initialize the item source.
        /// </summary>
        /// <param name="workspace">The workspace</param>
        /// <param name="entities">The entity identifiers with their alarm counts</param>
        public void Initialize(IWorkspace workspace, System.Collections.Generic.Dictionary<Guid, int> entities)
        {
            m_workspace = workspace;
            m_entityItems.Clear();

            foreach (System.Collections.Generic.KeyValuePair<Guid, int> entityAlarmPair in entities)
            {
                // Dictionary keys are unique, so each entity appears at most once. Its count is
                // copied from the pair's value.
                var item = new EntityItem(m_workspace.Proxy, entityAlarmPair.Key);
                if (item.Type != EntityType.Unknown)
                {
                    m_entityItems.Add(new LinkEntityItem {
                        EntityItem = item,
                        AlarmCount = entityAlarmPair.Value
                    });
                }
            }

            m_entityItems.Sort(i => i.EntityItem.Name, ListSortDirection.Ascending);
        }

        /// <summary>
        /// On entity clicked.
        /// </summary>
        private void OnEntityClicked()
        {
            EntityClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wnen the mouse moved on the list.
        /// </summary>
        /// <param name="e">The e</param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            // Nothing happens unless a press on a list item has armed the drag. Moves that arrive
            // during DoDragDrop are ignored.
            if (m_isDragging || !m_isDragReady)
            {
                return;
            }

            Point mousePos = e.GetPosition(this);
            // The drag starts once either axis moves at least DragStartDistance from the press
            // point. For example, a press at (10,10) and a move to (17,18) starts it, because the
            // Y difference is 8.
            if (System.Math.Abs(m_ptMouseDown.X - mousePos.X) >= DragStartDistance ||
                System.Math.Abs(m_ptMouseDown.Y - mousePos.Y) >= DragStartDistance)
            {
                try
                {
                    if (SelectedEntity != Guid.Empty && m_workspace != null)
                    {
                        ITileContentBuilderService builderService = m_workspace.Services.Get<ITileContentBuilderService>();
                        if (builderService != null)
                        {
                            var dataObject = builderService.BuildDraggableObject(SelectedEntity, this, ContentTypes.Existing);
                            if (dataObject != null)
                            {
                                // The box refuses drops while its own drag is in progress.
                                // m_isDragging makes mouse moves return early until the blocking
                                // DoDragDrop call returns.
                                AllowDrop = false;
                                m_isDragging = true;
                                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Copy);
                            }
                        }
                    }
                }
                finally
                {
                    // This runs whether or not a drag started or an exception was thrown. Once the
                    // threshold is crossed, one press arms at most one drag attempt.
                    AllowDrop = true;
                    m_isDragReady = false;
                    m_isDragging = false;
                }
            }

            base.OnPreviewMouseMove(e);
        }

        /// <summary>
        /// Raises the <see cref="E:GotFocus"/> event
        /// and sets the focus on the list box.
        /// </summary>
        /// <param name="e">Event Data</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Passes focus on to the inner list so keyboard input reaches the rows.
            m_lbEntities.Focus();
        }

        /// <summary>
        /// Called when [property selected entity item changed].
        /// </summary>
        /// <param name="d">DependencyObject</param>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        private static void OnPropertySelectedEntityItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LinksBox obj)
            {
                obj.OnSelectedEntityItemChanged();
            }
        }

        /// <summary>
        /// Wnen the mouse left the list.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e</param>
        private void OnBoxMouseLeft(object sender, MouseEventArgs e)
        {
            // The selection is kept while the button is held, and also when the list has zero or
            // one item.
            if (!m_isMouseLeftButtonDown && m_entityItems.Count > 1)
            {
                m_lbEntities.SelectedItem = null;
            }
        }

        /// <summary>
        /// On list item clicked.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e</param>
        private void OnListItemMouseClicked(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement element && element.Tag is LinkEntityItem item)
            {
                // Set before the drag is armed, because OnSelectedEntityItemChanged clears
                // SelectedEntity whenever m_isDragReady is true.
                m_lbEntities.SelectedItem = item;
                m_isMouseLeftButtonDown   = true;
                // Only the first press records the start point. Capture keeps moves and the button
                // release coming to this control after the pointer leaves the list.
                if (!m_isDragReady)
                {
                    m_isDragReady = true;
                    m_ptMouseDown = e.GetPosition(this);
                    m_lbEntities.CaptureMouse();
                }
            }
        }

        /// <summary>
        /// On list row left mouse button up.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e</param>
        private void OnListItemPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Disarms the drag and releases capture on every release, not only after a click.
            m_isDragReady = false;
            m_lbEntities.ReleaseMouseCapture();

            // EntityClicked is raised only for a release that follows a press on an item, and only
            // when an entity is selected.
            if (m_isMouseLeftButtonDown)
            {
                if (SelectedEntity != Guid.Empty)
                {
                    OnEntityClicked();
                }

                m_isMouseLeftButtonDown = false;
            }
        }

        /// <summary>
        /// On entity selection changed.
        /// </summary>
        private void OnSelectedEntityItemChanged()
        {
            // While a drag is armed or running, and also for a null item, SelectedEntity is set to
            // Guid.Empty rather than updated.
            if (SelectedEntityItem != null && !m_isDragging && !m_isDragReady)
            {
                SelectedEntity = SelectedEntityItem.EntityItem.Guid;
                m_lbEntities.Focus();
            }
            else
            {
                SelectedEntity = Guid.Empty;
            }
        }
    }
}
