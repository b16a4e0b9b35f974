using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    ///  TimeSpan filter.
    /// </summary>
    public partial class TimeSpanFilter : FilterBase
    {
        #region Dependency Property

        /// <summary>QuantaProperty.</summary>
        public static readonly DependencyProperty QuantaProperty =
            DependencyProperty.Register("Quanta", typeof(int), typeof(TimeSpanFilter),
            new PropertyMetadata(1, OnPropertiesChanged));

        /// <summary>TimeUnitProperty.</summary>
        public static readonly DependencyProperty TimeUnitProperty =
            DependencyProperty.Register("TimeUnit", typeof(RelativeTimeUnit), typeof(TimeSpanFilter),
            new PropertyMetadata(RelativeTimeUnit.Days, OnPropertiesChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Quanta.
        /// </summary>
        public int Quanta
        {
            get { return (int) GetValue(QuantaProperty); }
            set { SetValue(QuantaProperty, value); }
        }

        /// <summary>
        /// Gets or sets the TimeUnit.
        /// </summary>
        public RelativeTimeUnit TimeUnit
        {
            get { return (RelativeTimeUnit) GetValue(TimeUnitProperty); }
            set { SetValue(TimeUnitProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TimeSpanFilter()
        {
            InitializeComponent();
            InitializeResources();
        }

        /// <summary>
        /// Initialize Resources.
        /// </summary>
        private void InitializeResources()
        {
            InitializeTimeUnitCombo();
        }

        /// <summary>
        /// Initializes and selects the current TimeUnit.
        /// </summary>
        private void InitializeTimeUnitCombo()
        {
            // The current value is saved before ItemsSource is replaced, because the SelectedItem
            // binding can reset TimeUnit when the items change.
            RelativeTimeUnit timeUnit = TimeUnit;
            m_comboTimeUnit.ItemsSource = new List<RelativeTimeUnit>
            {
                RelativeTimeUnit.Years,
                RelativeTimeUnit.Months,
                RelativeTimeUnit.Weeks,
                RelativeTimeUnit.Days,
                RelativeTimeUnit.Hours,
                RelativeTimeUnit.Minutes,
                RelativeTimeUnit.Seconds
            };

            // Set this after the control dependency properties are changed.
            // Otherwise the control will reset them back to their previous value.
            SetCurrentValue(TimeUnitProperty, timeUnit);
        }

        #endregion

        /// <summary>
        /// Initializes the value.
        /// </summary>
        protected override void InitializeValue()
        {
            if (Value is TimeSpanCriteria)
            {
                var timeSpanCriteria = ((TimeSpanCriteria) Value);
                Quanta = timeSpanCriteria.Quanta;
                TimeUnit = timeSpanCriteria.TimeUnit;
            }

            // By calling this we override the generic filter. We don't need them anymore
            IsStateValid = true;
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="objParams">The obj params.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when <paramref name="objParams"/> is null.
        /// </exception>
        public override void SetParameters(params object[] objParams)
        {
            // The parameters are only null-checked. Any other content is ignored.
            if (objParams == null)
            {
                throw new ArgumentNullException();
            }
        }

        /// <summary>
        /// Refreshes the value.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // A new criteria object is built on each refresh, so any earlier Value instance is not
            // changed.
            Value = new TimeSpanCriteria(Quanta, TimeUnit);
            UpdateSummary();
        }

        /// <summary>
        /// Updates the Summary.
        /// </summary>
        protected override void UpdateSummary()
        {
            // Shows "All" when the filter is not applied, or when there is no proxy or no value to
            // summarise.
            if (!IsApplied ||
                Proxy == null ||
                Value == null)
            {
                Summary = TLanguage.GetString(5712); //All
                return;
            }

            var timeSpanCriteria = Value as TimeSpanCriteria;
            if (timeSpanCriteria == null)
            {
                Summary = null;
                return;
            }

            var criteriaSummary = timeSpanCriteria.GetSummary(Proxy);
            Summary = criteriaSummary.Values.FirstOrDefault();
        }

        #region Events

        /// <summary>
        ///  Informs when properties changed
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var filter = d as TimeSpanFilter;
            if (filter != null)
            {
                filter.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Refreshes the value once the control is loaded.
        /// </summary>
        protected void OnPropertiesChanged()
        {
            // Property changes made before the control loads, for example in InitializeValue, do
            // not rebuild Value.
            if (IsLoaded)
            {
                RefreshValue();
            }
        }

        #endregion
    }
}
