using Lantedor.Sentinel.Resources;
using System;
using System.Linq;
using Lantedor.Synergis.Windows.Data.Converters;
using System.Text;
using System.Windows.Controls;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Filter control making possible to select a time range
    /// </summary>
    public partial class DateTimeFilter : FilterBase
    {
        #region Public Members

        /// <summary>
        /// Zero as the default minimum means the multi-day warning in UpdateWarnings fires for any
        /// span over several days, unless a config raises the minimum to a full day or more.
        /// </summary>
        public static readonly System.TimeSpan DefaultMinimumOffset = System.TimeSpan.Zero;
        /// <summary>
        /// TimeSpan.MaxValue leaves the maximum effectively unbounded until SetParameters supplies
        /// a config.
        /// </summary>
        public static readonly System.TimeSpan DefaultMaximumOffset = System.TimeSpan.MaxValue;
        public static readonly System.TimeSpan DefaultInitialOffset = System.TimeSpan.FromHours(1);
        public static readonly bool DefaultIsDayFilter = false;

        /// <summary>
        /// Depencency property of the MinimumOffset property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty MinimumOffsetProperty = System.Windows.DependencyProperty.Register("MinimumOffset", typeof(System.TimeSpan), typeof(DateTimeFilter),new System.Windows.PropertyMetadata(DefaultMinimumOffset));

        /// <summary>
        /// Depencency property of the MaximumOffset property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty MaximumOffsetProperty = System.Windows.DependencyProperty.Register("MaximumOffset", typeof(System.TimeSpan), typeof(DateTimeFilter), new System.Windows.PropertyMetadata(DefaultMaximumOffset));

        /// <summary>
        /// Depencency property of the InitialOffset property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty InitialOffsetProperty = System.Windows.DependencyProperty.Register("InitialOffset", typeof(System.TimeSpan), typeof(DateTimeFilter), new System.Windows.UIPropertyMetadata(DefaultInitialOffset));

        /// <summary>
        /// Depencency property of the IsDayFilter property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsDayFilterProperty = System.Windows.DependencyProperty.Register("IsDayFilter", typeof(bool), typeof(DateTimeFilter), new System.Windows.UIPropertyMetadata(DefaultIsDayFilter));

        /// <summary>
        /// Dependency property for the IsFutureDateSupported property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsFutureDateSupportedProperty = System.Windows.DependencyProperty.Register("IsFutureDateSupported", typeof(bool), typeof(DateTimeFilter), new System.Windows.UIPropertyMetadata(false));

        /// <summary>
        /// Flags absolueTimeFrom and absoluteTimeTo to bet set true/false
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsFromTimeSetProperty =  System.Windows.DependencyProperty.Register("IsFromTimeSet",typeof(bool), typeof(DateTimeFilter), new System.Windows.PropertyMetadata(false, OnTimeSetPropertyChanged));

        /// <summary>
        /// Flags absolueTimeFrom and absoluteTimeTo to bet set true/false
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsToTimeSetProperty = System.Windows.DependencyProperty.Register("IsToTimeSet", typeof(bool), typeof(DateTimeFilter),new System.Windows.PropertyMetadata(false, OnTimeSetPropertyChanged));

        /// <summary>
        /// Dependency property for the DateTimeFilterType property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TimeFilterTypeProperty = System.Windows.DependencyProperty.Register("TimeFilterType", typeof(DateTimeRangeType), typeof(DateTimeFilter), new System.Windows.PropertyMetadata(DateTimeRangeType.Relative, OnTimeFilterTypePropertyChanged));

        /// <summary>
        /// Determines if filter supports a future date
        /// </summary>
        public bool IsFutureDateSupported
        {
            get { return (bool)GetValue(IsFutureDateSupportedProperty); }
            set { SetValue(IsFutureDateSupportedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum offset.
        /// </summary>
        /// <value>
        /// The minimum offset.
        /// </value>
        public System.TimeSpan MinimumOffset
        {
            get { return (System.TimeSpan)GetValue(MinimumOffsetProperty); }
            set { SetValue(MinimumOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum offset.
        /// </summary>
        /// <value>
        /// The maximum offset.
        /// </value>
        public System.TimeSpan MaximumOffset
        {
            get { return (System.TimeSpan)GetValue(MaximumOffsetProperty); }
            set { SetValue(MaximumOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the initial offset.
        /// </summary>
        /// <value>
        /// The initial offset.
        /// </value>
        public System.TimeSpan InitialOffset
        {
            get { return (System.TimeSpan)GetValue(InitialOffsetProperty); }
            set { SetValue(InitialOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is day filter.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is day filter; otherwise, <c>false</c>.
        /// </value>
        public bool IsDayFilter
        {
            get { return (bool)GetValue(IsDayFilterProperty); }
            set { SetValue(IsDayFilterProperty, value); }
        }

        /// <summary>
        /// Property that tells us if we are setting the from time long or short(only hour/minutes)
        /// </summary>
        public bool IsFromTimeSet
        {
            get { return (bool)GetValue(IsFromTimeSetProperty); }
            set { SetValue(IsFromTimeSetProperty, value); }
        }

        /// <summary>
        /// Property that tells us if we are setting the to time long or short(only hour/minutes)
        /// </summary>
        public bool IsToTimeSet
        {
            get { return (bool)GetValue(IsToTimeSetProperty); }
            set { SetValue(IsToTimeSetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the time unit.
        /// </summary>
        public RelativeTimeUnit TimeUnit
        {
            get { return m_picker.TimeUnit; }
            set { m_picker.TimeUnit = value; }
        }

        /// <summary>
        /// Gets or sets the type of a date time range.
        /// </summary>
        /// <value>The type of a date time range.</value>
        public DateTimeRangeType TimeFilterType
        {
            get { return (DateTimeRangeType)GetValue(TimeFilterTypeProperty); }
            set { SetValue(TimeFilterTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the day segment in the UI is visible
        /// </summary>
        public bool IsDayVisible
        {
            get { return m_picker.IsDayVisible; }
            set { m_picker.IsDayVisible = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the month segment in the UI is visible
        /// </summary>
        public bool IsMonthVisible
        {
            get { return m_picker.IsMonthVisible; }
            set { m_picker.IsMonthVisible = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the year segment in the UI is visible.
        /// </summary>
        public bool IsYearVisible
        {
            get { return m_picker.IsYearVisible; }
            set { m_picker.IsYearVisible = value; }
        }

        /// <summary>
        /// Hard until SetParameters receives a WarningMode. It is passed to the not-applied,
        /// multi-day and generic invalid-state warnings.
        /// </summary>
        private WarningMode m_warningMode = WarningMode.Hard;
        #endregion Public Members

        #region Private Members
        private Lantedor.Synergis.Common.Interfaces.Services.ITimeZoneService m_tzService;
        #endregion

        #region Construction

        /// <summary>
        /// Public constructor
        /// </summary>
        public DateTimeFilter()
        {
            InitializeComponent();
            m_picker.PropertyChanged += OnPickerPropertyChanged;
        }

        /// <summary>
        /// Reset the filter to its initial value.
        /// </summary>
        public override void Reset()
        {
            m_picker.Reset();
        }

        /// <summary>
        /// Initialize the value
        /// </summary>
        protected override void InitializeValue()
        {
            // Without a workspace, no time-zone service is attached, so the picker keeps its own
            // time zone and never hears about later zone changes.
            if (Workspace != null)
            {
                m_picker.CanDeactivate = Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact;
                m_tzService = Workspace.Services.Get<ITimeZoneService>();
                if (m_tzService != null)
                {
                    m_picker.TimeZone = m_tzService.TimeZone;
                    // This subscription is removed in Dispose. The handler reads m_tzService, so
                    // the field must stay set for as long as the subscription lives.
                    m_tzService.Modified += OnTimeZoneService_Modified;
                }
            }

            // Any other value, including null, leaves the picker in whatever state it already
            // holds. IsStateValid is still forced to true below.
            if (Value is DateTimeCriteria)
            {
                DateTimeCriteria vDateTimeCriteria = (DateTimeCriteria)Value;
                if (vDateTimeCriteria.IsAbsolute)
                {
                    m_picker.CurrentTimeRangeType = DateTimeRangeType.Absolute;
                    // This repeats the check just above and is always true here.
                    if (vDateTimeCriteria.IsAbsolute)
                    {
                        m_picker.IsFrom = vDateTimeCriteria.IsFrom;
                        m_picker.IsTo = vDateTimeCriteria.IsTo;
                        m_picker.TimeFrom = vDateTimeCriteria.FromTime;
                        m_picker.TimeTo = vDateTimeCriteria.ToTime;
                        m_picker.IsFromTimeSet = vDateTimeCriteria.IsFromTimeSet;
                        m_picker.IsToTimeSet = vDateTimeCriteria.IsToTimeSet;
                    }
                }
                else if (vDateTimeCriteria.IsRelativeInFuture)
                {
                    m_picker.CurrentTimeRangeType = DateTimeRangeType.RelativeInFuture;
                    m_picker.QuantaFuture = vDateTimeCriteria.Quanta;
                    m_picker.TimeUnitFuture = vDateTimeCriteria.TimeUnit;
                }
                else
                {
                    m_picker.CurrentTimeRangeType = DateTimeRangeType.Relative;
                    m_picker.Quanta = vDateTimeCriteria.Quanta;
                    m_picker.TimeUnit = vDateTimeCriteria.TimeUnit;
                }
            }

            IsStateValid = true;
        }

        /// <summary>
        /// Refreshes the value.
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();

            DateTimeCriteria vDateTimeCriteria;
            if (m_picker.CurrentTimeRangeType == DateTimeRangeType.Absolute)
            {
                // IsFromTimeSet and IsToTimeSet come from this control's dependency properties,
                // not from the picker. InitializeValue writes the criteria's flags to the picker
                // only, so the two can differ.
                vDateTimeCriteria = new DateTimeCriteria(m_picker.TimeFrom, m_picker.TimeTo, m_picker.IsFrom, m_picker.IsTo, IsFromTimeSet, IsToTimeSet);
            }
            else if (m_picker.CurrentTimeRangeType == DateTimeRangeType.Relative)
            {
                vDateTimeCriteria = new DateTimeCriteria(m_picker.Quanta, m_picker.TimeUnit);
            }
            else if (m_picker.CurrentTimeRangeType == DateTimeRangeType.RelativeInFuture)
            {
                vDateTimeCriteria = new DateTimeCriteria(m_picker.QuantaFuture, m_picker.TimeUnitFuture, true);
            }
            else
            {
                vDateTimeCriteria = null;
            }

            // Validity must be set before Value, because assigning Value may trigger base logic
            // that reads IsStateValid. The summary is refreshed last so it reflects the new Value.
            IsStateValid = m_picker.IsValid;
            Value = vDateTimeCriteria;
            UpdateSummary();
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Updates the warning messages
        /// </summary>
        protected override void UpdateWarnings()
        {
            Warnings.Clear();

            // TimeSpan.Compare returns -1, 0 or 1, so rc 0 or 1 means MinimumOffset is at least
            // one day. With a minimum of 36 hours rc is 1, and a multi-day span no longer warns.
            int rc = TimeSpan.Compare(MinimumOffset, TimeSpan.FromDays(1));
            bool bMoreThanDay = (rc == 0 || rc == 1);

            // This warning is raised when the filter is not applied at all, or when the range
            // crosses day boundaries while the configured minimum is under one day. Both cases use
            // the configured warning mode.
            if (!(IsApplied) || (m_picker.SpanOverMultipleDays && !bMoreThanDay))
            {
                Warnings.Add(new Lantedor.Synergis.Common.Interfaces.Reporting.Warning(Title, TLanguage.GetString(3262), m_warningMode));
            }

            // IsStateValid is copied from m_picker.IsValid in RefreshValue and OnIsAppliedChanged.
            // An out-of-range picker gets its own message, and any other invalid state gets the
            // generic one.
            if (!IsStateValid)
            {
                if (!m_picker.IsWithinRange)
                {
                    // This warning is built without m_warningMode, so it takes whatever default
                    // severity Warning applies, not the mode set through SetParameters.
                    Warnings.Add(new Lantedor.Synergis.Common.Interfaces.Reporting.Warning(Title, TLanguage.GetString(4569)));
                }
                else
                {
                    Warnings.Add(new Lantedor.Synergis.Common.Interfaces.Reporting.Warning(Title, TLanguage.GetString(1529), m_warningMode));
                }
            }
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        public override void SetParameters(params object[] objParams)
        {
            // Only a null array throws. Null elements and parameters of unknown types are skipped.
            if (objParams == null)
                throw new ArgumentNullException();

            foreach (object objParam in objParams)
            {
                if (objParam is System.Type)
                {
                    System.Type type = (System.Type)objParam;

                    // Only strict subclasses are accepted. Passing typeof(DateTimeFilterConfig)
                    // itself is ignored, and each type needs a public parameterless constructor
                    // for Activator.
                    if (type.IsSubclassOf(typeof(DateTimeFilterConfig)))
                    {
                        // When several config types are passed, the last one wins, because each
                        // overwrites all five properties.
                        DateTimeFilterConfig config = (DateTimeFilterConfig)System.Activator.CreateInstance(type);
                        if (config != null)
                        {
                            MinimumOffset = config.MinimumOffset;
                            MaximumOffset = config.MaximumOffset;
                            InitialOffset = config.InitialOffset;
                            IsDayFilter = config.IsDayFilter;
                            IsFutureDateSupported = config.IsFutureDateSupported;
                        }
                    }
                }
                else if (objParam is WarningMode)
                {
                    m_warningMode = (WarningMode)objParam;
                }
            }
        }

        /// <summary>
        /// Updates the criterias summary.
        /// </summary>
        protected override void UpdateSummary()
        {
            // When the filter is unapplied, has no proxy, or has no value, it shows a fixed
            // resource string instead of building a summary from the criteria.
            if (!IsApplied || Proxy == null || Value == null)
            {
                Summary = Lantedor.Sentinel.Resources.TLanguage.GetString(5712);
            }
            else
            {
                DateTimeCriteria vDateTimeCriteria = Value as DateTimeCriteria;
                if (vDateTimeCriteria != null)
                {
                    // The compact product variant gets the short form. Either way only the first
                    // entry of the returned collection is shown.
                    var summary = Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.IsSecurityCenterCompact ?
                        vDateTimeCriteria.GetShortSummary(Proxy) :
                        vDateTimeCriteria.GetSummary(Proxy);

                    if (summary.Count > 0)
                    {
                        Summary = summary.Values.FirstOrDefault();
                    }
                    else
                    {
                        Summary = null;
                    }
                }
                else
                {
                    Summary = null;
                }
            }
        }

        /// <summary>
        /// Called when [is applied changed].
        /// </summary>
        protected override void OnIsAppliedChanged()
        {
            base.OnIsAppliedChanged();
            IsStateValid = m_picker.IsValid;
        }

        /// <summary>
        /// Every picker change rebuilds Value, validity and summary, so the criteria always mirrors
        /// the picker.
        /// </summary>
        private void OnPickerPropertyChanged(object sender, System.EventArgs e)
        {
            RefreshValue();
        }

        /// <summary>
        /// Updates the summary of the filter when the property FromTimeSet/ToTimeSet changes.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnTimeSetPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var picker = d as DateTimeFilter;
            if (picker != null)
            {
                picker.UpdateSummary();
            }
        }

        /// <summary>
        /// Triggers the property changed.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnTimeFilterTypePropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var picker = d as DateTimeFilter;
            if (picker != null)
            {
                // Choosing All switches the filter off, and any other type switches it on.
                picker.IsApplied = picker.TimeFilterType != DateTimeRangeType.All;
            }
        }

        private void OnTimeZoneService_Modified(object sender, System.EventArgs e)
        {
            m_picker.TimeZone = m_tzService.TimeZone;
        }

        /// <summary>Releases resources used by this instance</summary>
        /// <param name="disposing">If this method was called from the Dispose method.</param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed first. The picker handler is then removed before disposal, so a
            // late PropertyChanged cannot call RefreshValue on a disposed picker.
            base.Dispose(disposing);

            if (disposing)
            {
                if (m_picker != null)
                {
                    m_picker.PropertyChanged -= OnPickerPropertyChanged;
                    m_picker.Dispose();
                    m_picker = null;
                }
                if (m_tzService != null)
                {
                    // Unsubscribing matters here because the service comes from the workspace and
                    // can outlive this control, which would otherwise keep the control alive.
                    m_tzService.Modified -= OnTimeZoneService_Modified;
                    m_tzService = null;
                }
            }

        }
        #endregion
    }
}
