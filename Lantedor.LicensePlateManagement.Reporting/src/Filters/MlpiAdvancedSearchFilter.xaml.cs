namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System.Windows;
    using Lantedor.Platform.Windows.Controls.Filters;

    /// <summary>
    /// Advanced Search filter for the <see cref="MlpiMatch"/> dataset.
    /// </summary>
    public partial class MlpiAdvancedSearchFilter : FilterBase
    {
        /// <summary>
        /// Defines and implements a <see cref="DependencyProperty"/> for determining whether to
        /// query only manually removed matches or not.
        /// </summary>
        public static readonly DependencyProperty QueryManuallyRemovedOnlyProperty =
            DependencyProperty.Register(
                "QueryManuallyRemovedOnly",
                typeof(bool),
                typeof(MlpiAdvancedSearchFilter),
                new PropertyMetadata(false, OnPropertyCheckValuesChanged));

        /// <summary>
        /// Gets or sets a value indicating whether to only query manually removed matches or not.
        /// </summary>
        public bool QueryManuallyRemovedOnly
        {
            get { return (bool)GetValue(QueryManuallyRemovedOnlyProperty); }
            set { SetValue(QueryManuallyRemovedOnlyProperty, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MlpiAdvancedSearchFilter"/> class.
        /// </summary>
        public MlpiAdvancedSearchFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the current value of the filter.
        /// </summary>
        protected override void InitializeValue()
        {
            // Null or any other type leaves the property at its current value and Value untouched.
            if (Value is MlpiAdvancedSearchCriteria)
            {
                var criteria = (MlpiAdvancedSearchCriteria)Value;
                // WPF runs the change callback only when the new value differs from the current
                // one, so a stored true rebuilds Value as a new criteria object, while a stored
                // false that matches the current false leaves Value as given.
                QueryManuallyRemovedOnly = criteria.QueryManuallyRemovedOnly;
            }

            // Need to set value initially so that state validity gets set.
            IsStateValid = true;
        }

        /// <summary>
        /// Occurs when check values changes.
        /// </summary>
        private void OnCheckValuesChanged()
        {
            // A new criteria object is built on every change, so bindings on Value see a new
            // reference each time.
            Value = new MlpiAdvancedSearchCriteria(QueryManuallyRemovedOnly);
            // A single flag has no invalid setting, so the filter is valid whichever value is
            // chosen.
            IsStateValid = true;
        }

        /// <summary>
        /// Occurs when properties check values change.
        /// </summary>
        /// <param name="d">The dependency object which this filter is bound to.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertyCheckValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as MlpiAdvancedSearchFilter;

            // The callback is registered only on this class, so the cast fails only for unrelated
            // objects, which are ignored.
            filter?.OnCheckValuesChanged();
        }
    }
}
