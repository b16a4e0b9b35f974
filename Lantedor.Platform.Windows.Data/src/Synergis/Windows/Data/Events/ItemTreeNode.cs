namespace Lantedor.Synergis.Windows.Data.Events
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    using Lantedor.Collections;

    #endregion 

    /// <summary>
    /// This class represents a item tree node.
    /// </summary>
    public class ItemTreeNode : DependencyObject
    {
        #region Static Fields

        /// <summary>
        /// The has children property.
        /// </summary>
        public static readonly DependencyProperty HasChildrenProperty = DependencyProperty.Register(
            "HasChildren", typeof(bool), typeof(ItemTreeNode), new PropertyMetadata(false));

        /// <summary>
        /// The is expanded property.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            "IsExpanded", typeof(bool), typeof(ItemTreeNode), new PropertyMetadata(false));

        /// <summary>
        /// The is partial checked property.
        /// </summary>
        public static readonly DependencyProperty IsPartialCheckedProperty = DependencyProperty.Register(
            "IsPartialChecked", typeof(bool), typeof(ItemTreeNode), new PropertyMetadata(false));

        /// <summary>
        /// The is selected property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            "IsSelected", typeof(bool), typeof(ItemTreeNode), new PropertyMetadata(false, OnPropertyIsSelectedChanged));

        /// <summary>
        /// The priority property.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty = DependencyProperty.Register(
            "Priority", typeof(int), typeof(ItemTreeNode), new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// Icon property key.
        /// </summary>
        private static readonly DependencyPropertyKey IconPropertyKey = DependencyProperty.RegisterReadOnly(
            "Icon", typeof(ImageSource), typeof(ItemTreeNode), new PropertyMetadata(null));

        /// <summary>
        /// The text property key.
        /// </summary>
        private static readonly DependencyPropertyKey TextPropertyKey = DependencyProperty.RegisterReadOnly(
            "Text", typeof(string), typeof(ItemTreeNode), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = TextPropertyKey.DependencyProperty;

        #endregion 
        #region Fields

        /// <summary>
        /// List of child item nodes.
        /// </summary>
        protected readonly RangeObservableCollection<ItemTreeNode> m_items = new RangeObservableCollection<ItemTreeNode>();

        /// <summary>
        /// Collection view of item nodes.
        /// </summary>
        protected readonly ListCollectionView m_itemsView;

        /// <summary>
        /// Internal check.
        /// </summary>
        protected bool m_internalCheck;

        #endregion 
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTreeNode"/> class.
        /// </summary>
        public ItemTreeNode()
        {
            // The view may be null if the collection has no default view; InitializeItemsSorting
            // checks for this.
            m_itemsView = CollectionViewSource.GetDefaultView(m_items) as ListCollectionView;
            InitializeItemsSorting();
            m_items.CollectionChanged += OnItemsCollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemTreeNode"/> class.
        /// </summary>
        /// <param name="parent">Parent item node.</param>
        public ItemTreeNode(ItemTreeNode parent)
            : this()
        {
            // Parent is only recorded here; the child is not added to the parent's items.
            Parent = parent;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ItemTreeNode"/> class. 
        /// </summary>
        ~ItemTreeNode()
        {
            m_items.CollectionChanged -= OnItemsCollectionChanged;
        }

        #endregion 
        #region Properties

        /// <summary>
        /// Gets a value indicating whether item has children.
        /// </summary>
        /// <value><c>true</c> if has children; otherwise, <c>false</c>.</value>
        public bool HasChildren
        {
            get
            {
                return (bool)GetValue(HasChildrenProperty);
            }

            private set
            {
                SetValue(HasChildrenProperty, value);
            }
        }

        /// <summary>
        /// Gets the text icon.
        /// </summary>
        /// <value>The text.</value>
        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconPropertyKey.DependencyProperty);
            }

            set
            {
                SetValue(IconPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether item is expanded.
        /// </summary>
        /// <value><c>true</c> if is expanded; otherwise, <c>false</c>.</value>
        public bool IsExpanded
        {
            get
            {
                return (bool)GetValue(IsExpandedProperty);
            }

            set
            {
                SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether item has a partial checked state.
        /// </summary>
        /// <value><c>true</c> if is partial checked; otherwise, <c>false</c>.</value>
        public bool IsPartialChecked
        {
            get
            {
                return (bool)GetValue(IsPartialCheckedProperty);
            }

            set
            {
                SetValue(IsPartialCheckedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether item is selected.
        /// </summary>
        /// <value><c>true</c> if is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(IsSelectedProperty);
            }

            set
            {
                SetValue(IsSelectedProperty, value);
            }
        }

        /// <summary>
        /// Gets the items collection.
        /// </summary>
        /// <value>The items.</value>
        public ListCollectionView Items => m_itemsView;

        /// <summary>
        /// Gets the level of this node in the tree.
        /// </summary>
        /// <value>The level.</value>
        public int Level
        {
            get
            {
                // A root node has level 0 and each ancestor adds 1.
                int level = 0;
                ItemTreeNode parent = Parent;
                while (parent != null)
                {
                    level++;
                    parent = parent.Parent;
                }

                return level;
            }
        }

        /// <summary>
        /// Gets or sets the parent node.
        /// </summary>
        /// <value>The parent node.</value>
        public ItemTreeNode Parent { get; set; }

        /// <summary>
        /// Gets or sets the priority used to sort items in the collection.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority
        {
            get { return (int)GetValue(PriorityProperty); }

            set { SetValue(PriorityProperty, value); }
        }

        /// <summary>
        /// Gets the text if exists
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return (string)GetValue(TextPropertyKey.DependencyProperty);
            }

            set
            {
                SetValue(TextPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets the tree node items.
        /// </summary>
        /// <value>The tree node items.</value>
        public RangeObservableCollection<ItemTreeNode> TreeNodeItems
        {
            get
            {
                return m_items;
            }
        }

        #endregion 
        #region Methods

        /// <summary>
        /// Called when the property [is selected changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The
        /// <see cref="System.Windows.DependencyPropertyChangedEventArgs"/>
        /// instance
        /// containing the event data.</param>
        private static void OnPropertyIsSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var node = sender as ItemTreeNode;
            if (node != null)
            {
                node.OnIsSelectedChanged();
            }
        }

        /// <summary>
        /// Called when is selected property changed.
        /// </summary>
        protected virtual void OnIsSelectedChanged()
        {
            // The flag stops a loop: a parent pushes its state down to its children, and a child's
            // change would otherwise call back up into this parent.
            if (!m_internalCheck)
            {
                m_internalCheck = true;
                // This walks the sorted view, so children are updated in display order.
                foreach (ItemTreeNode child in Items)
                {
                    child.IsSelected = IsSelected;
                }

                m_internalCheck = false;
            }
        }

        /// <summary>
        /// Handles the CollectionChanged event of the m_items control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="notifyCollectionChangedEventArgs">
        /// The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/>
        /// instance containing the event data.
        /// </param>
        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            HasChildren = TreeNodeItems.Count > 0;
        }

        /// <summary>
        /// Adds the child item to this node.
        /// </summary>
        /// <param name="child">The child item node.</param>
        public void Add(ItemTreeNode child)
        {
            m_items.Add(child);
        }

        /// <summary>
        /// Adds a range of items to this node.
        /// </summary>
        /// <param name="children">The children item nodes.</param>
        public void AddRange(IEnumerable<ItemTreeNode> children)
        {
            TreeNodeItems.AddRange(children);
        }

        /// <summary>
        /// Removes the specified child from the node.
        /// </summary>
        /// <param name="child">The child item node.</param>
        public void Remove(ItemTreeNode child)
        {
            m_items.Remove(child);
        }

        /// <summary>
        /// Removes the range of child from the node.
        /// </summary>
        /// <param name="children">The children.</param>
        public void Remove(IEnumerable<ItemTreeNode> children)
        {
            TreeNodeItems.Remove(children);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var type = GetType();
            return string.Format("{0} : {1} (Count={2})", type.Name, Text, m_items.Count);
        }

        /// <summary>
        /// Updates the state of the check.
        /// </summary>
        public virtual void UpdateCheckState()
        {
            int count = 0;
            // Counts selected children through the view; with no children, count is 0 and the node
            // becomes unselected.
            foreach (ItemTreeNode child in Items)
            {
                if (child.IsSelected)
                {
                    ++count;
                }
            }

            if (!m_internalCheck)
            {
                // With the flag set, setting IsSelected below does not push the value back down to
                // the children.
                m_internalCheck = true;
                // The node counts as selected when at least one child is selected, for example
                // when 2 of 3 are.
                IsSelected = count > 0;
                // The second call finds the flag set and takes the other branch, so the partial
                // state is computed after IsSelected is settled.
                UpdateCheckState();
                m_internalCheck = false;
            }
            else
            {
                // Partial means some but not all children are selected: 2 of 3 gives true, while 0
                // of 3 or 3 of 3 gives false.
                IsPartialChecked = (count > 0) && (count < m_items.Count);
            }
        }

        /// <summary>
        /// Initializes the items sorting.
        /// </summary>
        protected virtual void InitializeItemsSorting()
        {
            if (m_itemsView != null)
            {
                // Lower priority comes first and text breaks ties, so nodes that keep the default
                // int.MaxValue priority are sorted by name after any prioritized nodes.
                m_itemsView.SortDescriptions.Add(new SortDescription(PriorityProperty.Name, ListSortDirection.Ascending));
                m_itemsView.SortDescriptions.Add(new SortDescription(TextProperty.Name, ListSortDirection.Ascending));
                // Live sorting moves a child again when its Priority or Text changes after it was
                // added.
                m_itemsView.IsLiveSorting = true;
                m_itemsView.LiveSortingProperties.Add(PriorityProperty.Name);
                m_itemsView.LiveSortingProperties.Add(TextProperty.Name);
            }
        }

        #endregion 
    }
}
