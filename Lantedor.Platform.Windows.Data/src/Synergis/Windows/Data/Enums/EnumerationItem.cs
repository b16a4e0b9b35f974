using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using System.Windows;
using System.Windows.Data;

namespace Lantedor.Synergis.Windows.Data.Enums
{
    /// <summary>
    /// This class wraps a control like a check box next to every entity associated
    /// with the Enumeration.
    /// </summary>
    public class EnumerationItem : DependencyObject
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="IsPartialChecked"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsPartialCheckedProperty =
            DependencyProperty.Register("IsPartialChecked", typeof(bool), typeof(EnumerationItem), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the Is Selected dependency property.
        /// </summary>
        static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(EnumerationItem),
            new PropertyMetadata(false, OnPropertyIsSelectedChanged));

        #endregion Dependency Properties

        #region Constructors

        /// <summary>
        /// Default constructor for Enum possibilities.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public EnumerationItem(String name, Enum value) : this(name, value, SmallImage.None, -1)
        {
        }

        /// <summary>
        /// Default constructor for Enum possibilities.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="smallImage"></param>
        /// <param name="priority"></param>
        public EnumerationItem(String name, Enum value, SmallImage smallImage, int priority)
        {
            // Every constructor ends with Initialize, because AddChild and UpdateCheckState need
            // the collections it creates.
            Name = name;
            Value = value;
            Image = smallImage;
            Priority = priority;
            Initialize();
        }

        /// <summary>
        /// Default constructor for Enum possibilities.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="parentType"></param>
        /// <param name="smallImage"></param>
        /// <param name="priority"></param>
        public EnumerationItem(String name, Enum value, Enum parentType, SmallImage smallImage, int priority)
        {
            Name = name;
            Value = value;
            Priority = priority;
            Image = smallImage;
            ParentType = parentType;
            Initialize();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The list containing the children
        /// </summary>
        private ObservableCollection<EnumerationItem> m_children;

        /// <summary>
        /// The sorted view of the children.
        /// </summary>
        public ListCollectionView Items { get; private set; }

        /// <summary>
        /// The image used for the entity.
        /// </summary>
        public SmallImage Image { get; private set; }

        /// <summary>
        /// Gets or sets whether or is Partially checked.
        /// </summary>
        /// <value>If the value is partially checked.</value>
        public bool IsPartialChecked
        {
            get { return (bool)GetValue(IsPartialCheckedProperty); }
            set { SetValue(IsPartialCheckedProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether or not this item is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The internal Check
        /// </summary>
        protected bool m_internalCheck;

        /// <summary>
        /// The name of the item.
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// The usage this Enum refers to.
        /// </summary>
        public Enum ParentType { get; private set; }

        /// <summary>
        /// The priority in the sorting.
        /// </summary>
        public int Priority { get; private set; }

        /// <summary>
        /// The value.
        /// </summary>
        public Enum Value { get; private set; }

        #endregion Properties

        #region Events

        /// <summary>
        /// Event to notify when the selection state changes.
        /// </summary>
        public event EventHandler IsSelectedChanged;

        #endregion Events

        #region Event Handling

        /// <summary>
        /// Handles when the selection state is changed.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EnumerationItem control = d as EnumerationItem;
            if (control != null)
            {
                // The dependency property callback fires only when the value actually changes, so
                // setting the same value raises no event.
                control.OnIsSelectedChanged();
            }
        }

        /// <summary>
        /// Raises the selection changed event.
        /// </summary>
        void OnIsSelectedChanged()
        {
            if (IsSelectedChanged != null)
            {
                IsSelectedChanged(this, EventArgs.Empty);
            }
        }

        #endregion Event Handling

        #region Methods

        #region Public Methods

        /// <summary>
        /// Add a child to the item.
        /// </summary>
        /// <param name="child"></param>
        public void AddChild(EnumerationItem child)
        {
            m_children.Add(child);
        }

        /// <summary>
        /// Builds an enumeration item from an enumeration flag.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static EnumerationItem BuildEnumerationItem(Enum value)
        {
            var attribute = value.GetEnumerationAttribute();
            // Values without the attribute, or marked not visible, give null, which callers must
            // skip.
            if (attribute != null && attribute.Visible)
            {
                // The display name comes from the language resources through the attribute's
                // ResourceId.
                return new EnumerationItem(TLanguage.GetString(attribute.ResourceId), value, attribute.SmallImage, attribute.Priority);
            }
            return null;
        }

        /// <summary>
        /// Update the check state.
        /// </summary>
        public virtual void UpdateCheckState()
        {
            // Counts over the sorted view, which holds every child since no filter is set on it.
            int checkedItems = 0;
            foreach (EnumerationItem item in Items)
            {
                if (item.IsSelected)
                    checkedItems++;
            }

            // The first call sets IsSelected when every child is selected, then calls itself once
            // with the flag set to update IsPartialChecked. Setting IsSelected can raise
            // IsSelectedChanged, and a handler that calls back in meets the set flag and only
            // updates IsPartialChecked. Example: 2 of 3 children selected gives IsSelected false
            // and IsPartialChecked true.
            if (!m_internalCheck)
            {
                m_internalCheck = true;
                // With no children, 0 equals 0, so an empty item becomes selected and not partial.
                IsSelected = (checkedItems == Items.Count);
                UpdateCheckState();
                m_internalCheck = false;
            }
            else
                IsPartialChecked = (checkedItems > 0 && checkedItems < Items.Count);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Initializes the internal lists and collections.
        /// </summary>
        private void Initialize()
        {
            m_children = new ObservableCollection<EnumerationItem>();
            Items = new ListCollectionView(m_children);
            // Sorted by Priority, then Name. The priority of -1 from the two-argument constructor
            // sorts before any priority of zero or more. The sort names the properties as strings,
            // so renaming either one breaks the sort without a compile error.
            Items.SortDescriptions.Add(new SortDescription("Priority", ListSortDirection.Ascending));
            Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
        }

        #endregion Private Methods

        #endregion Methods
    }
}
