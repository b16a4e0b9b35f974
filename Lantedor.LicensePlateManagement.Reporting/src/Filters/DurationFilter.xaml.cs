using System;
using System.Windows;
using Lantedor.Platform.Windows.Controls.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for DurationFilter.xaml
    /// </summary>
    public partial class DurationFilter : FilterBase
    {
        #region Properties

        /// <summary>
        /// The duration property.
        /// </summary>
        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(DurationFilter), new PropertyMetadata(TimeSpan.Zero, OnPropertyDurationChanged));

        /// <summary>
        /// Duration
        /// </summary>
        public TimeSpan Duration
        {
            get => (TimeSpan)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        /// <summary>
        /// This instance is replaced by the loaded criteria in InitializeValue, so later edits
        /// change that loaded object.
        /// </summary>
        private DurationCriteria m_criteria = new DurationCriteria();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DurationFilter"/> class.
        /// </summary>
        public DurationFilter()
        {
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Called when the duration property changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The e.</param>
        private static void OnPropertyDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DurationFilter filter = d as DurationFilter;
            if (filter != null)
            {
                filter.OnDurationChanged();
            }
        }

        /// <summary>
        /// Handles duration changes
        /// </summary>
        protected void OnDurationChanged()
        {
            // The criteria is updated before OnValueChanged so listeners see the new duration.
            m_criteria.Duration = Duration;
            OnValueChanged();
        }

        /// <summary>
        /// Reset 
        /// </summary>
        public override void Reset()
        {
            // Reset sets only the property; the change callback then zeroes the criteria.
            Duration = TimeSpan.Zero;
        }

        /// <summary>
        /// Initialize the value for the filter.
        /// </summary>
        protected override void InitializeValue()
        {
            base.InitializeValue();

            if (Value is DurationCriteria criteria)
            {
                // The loaded criteria is used as is; setting Duration next fires the change
                // callback, which writes the same value back.
                m_criteria = criteria;
                Duration = m_criteria.Duration;
            }

            // A Value that is not a DurationCriteria keeps the current criteria and duration.
            ValidateState();
        }

        /// <summary>
        /// Refreshes the value for the filter.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Value is the same object each time, not a copy.
            Value = m_criteria;
        }

        #endregion
    }
}
