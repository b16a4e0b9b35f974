using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Collections.Generic;
using Lantedor.Platform.Windows.Data.Rules;
using Lantedor.Platform.Correlation.Helpers;

namespace Lantedor.Platform.Windows.Controls.Rules
{
    /// <summary>
    /// Control that is used to set the value of a CategoryConditionModel as a list with the values that the user enters.
    /// </summary>
    public partial class CategoryConditionValue : UserControl
    {
        #region Data

        private readonly ObservableCollection<CategoryItem> _items = new ObservableCollection<CategoryItem>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryConditionValue"/> class.
        /// </summary>
        public CategoryConditionValue()
        {
            // The view wraps _items. Sorting by Title orders the list by the localized text the
            // user sees, not by the stored name.
            _itemsView = new ListCollectionView(_items);
            _itemsView.SortDescriptions.Add(new SortDescription(nameof(CategoryItem.Title), ListSortDirection.Ascending));
            DataContextChanged += OnDataContextChanged;
            // DataContextChanged is hooked up before InitializeComponent, so a data context set
            // while the component is being built is still caught.
            InitializeComponent();
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Gets the collection of category items.
        /// </summary>
        public IList<CategoryItem> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Gets the items view.
        /// </summary>
        public ICollectionView ItemsView
        {
            get { return _itemsView; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Update the value of the model
        /// </summary>
        private void UpdateValue()
        {
            var model = DataContext as CategoryConditionModel;
            if (model != null)
            {
                var categories = new List<string>();
                foreach (var item in _items)
                {
                    if (item.IsChecked)
                    {
                        // The model stores Name, not the localized Title, so a saved value does
                        // not depend on the display language.
                        categories.Add(item.Name);
                    }
                }

                // Every click replaces the whole list with a new one. Unchecking everything leaves
                // an empty list, not null.
                model.Value = categories;
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var model = DataContext as CategoryConditionModel;
            if (model != null)
            {
                // The items are rebuilt from scratch for each new model. A data context that is
                // not a CategoryConditionModel leaves the previous items in place.
                _items.Clear();

                var selectedValues = new HashSet<string>();
                if (model.Value != null)
                {
                    // Duplicate selected values are collapsed by the set. Selected values that do
                    // not appear in Categories are dropped from the list and are lost on the next
                    // click.
                    selectedValues.AddRange(model.Value);
                }

                var categories = model.Categories;
                if (categories != null)
                {
                    foreach (var category in model.Categories)
                    {
                        var item = new CategoryItem(category);
                        item.IsChecked = selectedValues.Contains(category);
                        _items.Add(item);
                    }
                }
            }
        }

        private void OnCheckBoxClick(object sender, RoutedEventArgs e)
        {
            // The click fires after the two-way binding has updated IsChecked, so UpdateValue
            // reads the new state.
            UpdateValue();
        }
        #endregion

        #region CategoryItem class

        /// <summary>
        /// Define an entry in the checkbox list that can appear in the value control.
        /// </summary>
        public sealed class CategoryItem : DependencyObject
        {
            #region Constructor

            /// <summary>
            /// Create a new category item.
            /// </summary>
            /// <param name="category">The category represented by this item.</param>
            public CategoryItem(string category)
            {
                Name = category;
                // The raw category is used as the Title when it cannot be localized.
                Title = category;

                string t;
                if (LocalizationHelper.TryLocalizeSecurityCenter(category, out t))
                {
                    Title = t;
                }
            }

            #endregion

            #region Public Interface

            #region IsChecked

            /// <summary>
            /// Checked property indicates whether this event category
            /// should qualify as a valid value or not.
            /// </summary>
            public static readonly DependencyProperty IsCheckedProperty =
                DependencyProperty.Register("IsChecked", typeof(bool), typeof(CategoryItem), new PropertyMetadata(false));

            /// <summary>
            /// Gets or sets whether the item is checked.
            /// </summary>
            public bool IsChecked
            {
                get { return (bool)this.GetValue(IsCheckedProperty); }
                set { this.SetValue(IsCheckedProperty, value); }
            }

            #endregion

            /// <summary>
            /// Gets the item name.
            /// </summary>
            public string Name { get; }

            /// <summary>
            /// Gets the item title.
            /// </summary>
            public string Title { get; }
            #endregion
        }
        #endregion

        #region
        private readonly ICollectionView _itemsView;
        #endregion
    }
}
