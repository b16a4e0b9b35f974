/*
 * A WPF filter control that lets the user pick either a single point in time (SpecificTime or
 * IsNow) or a time range through m_picker, which can be an absolute from/to range or a relative
 * timeframe. InitializeValue loads an existing SpecificOrRangeTimeCriteria into the picker and the
 * dependency properties. After that, each picker change and each change to IsSpecific, IsNow or
 * SpecificTime calls RefreshValue. RefreshValue builds a fresh criteria as Value and updates the
 * summary. Validation, warnings and the summary each branch on IsSpecific. Dispose detaches the
 * picker and time zone service handlers that the constructor and InitializeValue attached.
 */
using Lantedor;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Reporting;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
	/// <summary>
	/// Interaction logic for SpecificOrRangeTimeFilter.xaml
	/// </summary>
	public partial class SpecificOrRangeTimeFilter : FilterBase
	{
		/// <summary>
		/// The four defaults below seed the offset and day-filter properties until SetParameters
		/// overwrites them from a DateTimeFilterConfig.
		/// </summary>
		public static readonly TimeSpan DefaultMinimumOffset = TimeSpan.Zero;

		public static readonly TimeSpan DefaultMaximumOffset = TimeSpan.MaxValue;

		public static readonly TimeSpan DefaultInitialOffset = TimeSpan.FromHours(1.0);

		public static readonly bool DefaultIsDayFilter = false;

		/// <summary>
		/// In the code shown, only MinimumOffset is read, by UpdateWarnings; the other three are
		/// stored from SetParameters.
		/// </summary>
		public static readonly DependencyProperty MinimumOffsetProperty = DependencyProperty.Register("MinimumOffset", typeof(TimeSpan), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(DefaultMinimumOffset));

		public static readonly DependencyProperty MaximumOffsetProperty = DependencyProperty.Register("MaximumOffset", typeof(TimeSpan), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(DefaultMaximumOffset));

		public static readonly DependencyProperty InitialOffsetProperty = DependencyProperty.Register("InitialOffset", typeof(TimeSpan), typeof(SpecificOrRangeTimeFilter), new UIPropertyMetadata(DefaultInitialOffset));

		public static readonly DependencyProperty IsDayFilterProperty = DependencyProperty.Register("IsDayFilter", typeof(bool), typeof(SpecificOrRangeTimeFilter), new UIPropertyMetadata(DefaultIsDayFilter));

		/// <summary>
		/// Changing IsSpecific, IsNow or SpecificTime runs RefreshValue, so Value is rebuilt on
		/// each edit.
		/// </summary>
		public static readonly DependencyProperty IsSpecificProperty = DependencyProperty.Register("IsSpecific", typeof(bool), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(false, OnPropertiesChanged));

		public static readonly DependencyProperty IsNowProperty = DependencyProperty.Register("IsNow", typeof(bool), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(true, OnPropertiesChanged));

		/// <summary>
		/// The default DateTime.Now is evaluated once, when the property is registered, so it is
		/// the type's load time rather than each control's creation time.
		/// </summary>
		public static readonly DependencyProperty SpecificTimeProperty = DependencyProperty.Register("SpecificTime", typeof(DateTime), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(DateTime.Now, OnPropertiesChanged));

		public static readonly DependencyProperty IsFutureDateSupportedProperty = DependencyProperty.Register("IsFutureDateSupported", typeof(bool), typeof(SpecificOrRangeTimeFilter), new UIPropertyMetadata(false));

		/// <summary>
		/// Changing either time-set flag only refreshes the summary. RefreshValue reads these
		/// filter-level flags, not the picker's, when it builds an absolute range.
		/// </summary>
		public static readonly DependencyProperty IsFromTimeSetProperty = DependencyProperty.Register("IsFromTimeSet", typeof(bool), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(false, OnTimeSetPropertyChanged));

		public static readonly DependencyProperty IsToTimeSetProperty = DependencyProperty.Register("IsToTimeSet", typeof(bool), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(false, OnTimeSetPropertyChanged));

		/// <summary>
		/// Each change to this property recomputes IsApplied: any type other than None makes the
		/// filter applied.
		/// </summary>
		public static readonly DependencyProperty TimeFilterTypeProperty = DependencyProperty.Register("TimeFilterType", typeof(DateTimeRangeType), typeof(SpecificOrRangeTimeFilter), new PropertyMetadata(DateTimeRangeType.TimeFrame, OnTimeFilterTypePropertyChanged));

		/// <summary>
		/// Used for every warning this filter raises; SetParameters can replace it with a
		/// WarningMode argument.
		/// </summary>
		private WarningMode m_warningMode = WarningMode.Warning;

		/// <summary>
		/// Kept so OnTimeZoneService_Modified can read the new zone and Dispose can unsubscribe.
		/// </summary>
		private ITimeZoneService m_tzService;

		public bool IsFutureDateSupported
		{
			get
			{
				return (bool)GetValue(IsFutureDateSupportedProperty);
			}
			set
			{
				SetValue(IsFutureDateSupportedProperty, value);
			}
		}

		public TimeSpan MinimumOffset
		{
			get
			{
				return (TimeSpan)GetValue(MinimumOffsetProperty);
			}
			set
			{
				SetValue(MinimumOffsetProperty, value);
			}
		}

		public TimeSpan MaximumOffset
		{
			get
			{
				return (TimeSpan)GetValue(MaximumOffsetProperty);
			}
			set
			{
				SetValue(MaximumOffsetProperty, value);
			}
		}

		public TimeSpan InitialOffset
		{
			get
			{
				return (TimeSpan)GetValue(InitialOffsetProperty);
			}
			set
			{
				SetValue(InitialOffsetProperty, value);
			}
		}

		public bool IsDayFilter
		{
			get
			{
				return (bool)GetValue(IsDayFilterProperty);
			}
			set
			{
				SetValue(IsDayFilterProperty, value);
			}
		}

		public bool IsFromTimeSet
		{
			get
			{
				return (bool)GetValue(IsFromTimeSetProperty);
			}
			set
			{
				SetValue(IsFromTimeSetProperty, value);
			}
		}

		public bool IsSpecific
		{
			get
			{
				return (bool)GetValue(IsSpecificProperty);
			}
			set
			{
				SetValue(IsSpecificProperty, value);
			}
		}

		public DateTime SpecificTime
		{
			get
			{
				return (DateTime)GetValue(SpecificTimeProperty);
			}
			set
			{
				SetValue(SpecificTimeProperty, value);
			}
		}

		public bool IsToTimeSet
		{
			get
			{
				return (bool)GetValue(IsToTimeSetProperty);
			}
			set
			{
				SetValue(IsToTimeSetProperty, value);
			}
		}

		public bool IsNow
		{
			get
			{
				return (bool)GetValue(IsNowProperty);
			}
			set
			{
				SetValue(IsNowProperty, value);
			}
		}

		public DateTimeRangeType TimeFilterType
		{
			get
			{
				return (DateTimeRangeType)GetValue(TimeFilterTypeProperty);
			}
			set
			{
				SetValue(TimeFilterTypeProperty, value);
			}
		}

		public SpecificOrRangeTimeFilter()
		{
			InitializeComponent();
			// Every picker edit now flows into RefreshValue, which rebuilds Value.
			m_picker.PropertyChanged += OnPickerPropertyChanged;
		}

		public override void Reset()
		{
			// Only the picker is reset; IsSpecific, IsNow and SpecificTime keep their values.
			m_picker.Reset();
		}

		protected override void InitializeValue()
		{
			if (base.Workspace != null)
			{
				// Whether the picker can be deactivated follows the product feature flag.
				m_picker.CanDeactivate = FeatureAvailabilityManager.IsSecurityCenterCompact;
				m_tzService = base.Workspace.Services.Get<ITimeZoneService>();
				if (m_tzService != null)
				{
					m_picker.TimeZone = m_tzService.TimeZone;
					// Later time zone changes are pushed into the picker until Dispose removes
					// this handler.
					m_tzService.Modified += OnTimeZoneService_Modified;
				}
			}
			if (base.Value is SpecificOrRangeTimeCriteria)
			{
				// Value is read once into a local copy. Setting IsSpecific, SpecificTime or IsNow
				// below runs RefreshValue, which replaces base.Value with a criteria built from
				// the partly loaded state. The copy shares its inner criteria objects with the
				// original.
				SpecificOrRangeTimeCriteria specificOrRangeTimeCriteria = new SpecificOrRangeTimeCriteria((SpecificOrRangeTimeCriteria)base.Value);
				IsSpecific = specificOrRangeTimeCriteria.IsSpecificTime;
				if (specificOrRangeTimeCriteria.TimeRange != null)
				{
					DateTimeCriteria timeRange = specificOrRangeTimeCriteria.TimeRange;
					// An absolute range loads as a from/to Range, including which bounds are used
					// and whether their times are set. A relative one loads as a TimeFrame, for
					// example Quanta 1 with TimeUnit Days.
					if (timeRange.IsAbsolute)
					{
						m_picker.CurrentTimeRangeType = DateTimeRangeType.Range;
						if (timeRange.IsAbsolute)
						{
							m_picker.IsFrom = timeRange.IsFrom;
							m_picker.IsTo = timeRange.IsTo;
							m_picker.TimeFrom = timeRange.FromTime;
							m_picker.TimeTo = timeRange.ToTime;
							m_picker.IsFromTimeSet = timeRange.IsFromTimeSet;
							m_picker.IsToTimeSet = timeRange.IsToTimeSet;
						}
					}
					else
					{
						m_picker.CurrentTimeRangeType = DateTimeRangeType.TimeFrame;
						m_picker.Quanta = timeRange.Quanta;
						m_picker.TimeUnit = timeRange.TimeUnit;
					}
				}
				if (specificOrRangeTimeCriteria.SpecificTime != null)
				{
					SpecificTimeCriteria specificTime = specificOrRangeTimeCriteria.SpecificTime;
					SpecificTime = specificTime.SpecificTime;
					IsNow = specificTime.IsNow;
				}
			}
			// The state is marked valid after loading, whatever was loaded.
			base.IsStateValid = true;
		}

		protected override void RefreshValue()
		{
			base.RefreshValue();
			// A Range picker yields an absolute criteria and a TimeFrame picker yields a relative
			// one. Any other type, such as None, leaves TimeRange null.
			DateTimeCriteria dateTimeCriteria = ((m_picker.CurrentTimeRangeType == DateTimeRangeType.Range) ? new DateTimeCriteria(m_picker.TimeFrom, m_picker.TimeTo, m_picker.IsFrom, m_picker.IsTo, IsFromTimeSet, IsToTimeSet) : ((m_picker.CurrentTimeRangeType != DateTimeRangeType.TimeFrame) ? null : new DateTimeCriteria(m_picker.Quanta, m_picker.TimeUnit)));
			// Validity is taken from the picker even in specific-time mode; ValidateState refines
			// it for that mode.
			base.IsStateValid = m_picker.IsValid;
			SpecificOrRangeTimeCriteria specificOrRangeTimeCriteria = new SpecificOrRangeTimeCriteria();
			specificOrRangeTimeCriteria.TimeRange = dateTimeCriteria;
			// The specific-time half is always rebuilt, even in range mode, so toggling IsSpecific
			// keeps the chosen instant.
			specificOrRangeTimeCriteria.SpecificTime = new SpecificTimeCriteria(SpecificTime, IsNow);
			specificOrRangeTimeCriteria.IsSpecificTime = IsSpecific;
			base.Value = specificOrRangeTimeCriteria;
			UpdateSummary();
		}

		protected override void ValidateState()
		{
			// In range mode, validity is whatever the picker reports.
			if (!IsSpecific)
			{
				base.IsStateValid = m_picker.IsValid;
				return;
			}
			// This cast requires Value to already be a SpecificOrRangeTimeCriteria, as
			// RefreshValue sets it. GetSelectedTime returns UTC, so a time one hour ahead of now
			// is invalid. With IsNow, it returns the current instant and records it for the
			// summary.
			DateTime selectedTime = ((SpecificOrRangeTimeCriteria)base.Value).SpecificTime.GetSelectedTime(base.Proxy);
			base.IsStateValid = selectedTime <= DateTime.UtcNow;
		}

		protected override void UpdateWarnings()
		{
			// Warnings are rebuilt from scratch on each call.
			base.Warnings.Clear();
			if (!IsSpecific)
			{
				// TimeSpan.Compare returns -1, 0 or 1, so isAtLeastOneDay means MinimumOffset is
				// one day or more. With the default offset of zero, the comparison gives -1 and
				// isAtLeastOneDay is false.
				int comparison = TimeSpan.Compare(MinimumOffset, TimeSpan.FromDays(1.0));
				bool isAtLeastOneDay = comparison == 0 || comparison == 1;
				// Warning 3262 is added when the filter is not applied. It is also added when the
				// picker spans several days while the minimum offset is under a day.
				if (!base.IsApplied || (m_picker.SpanOverMultipleDays && !isAtLeastOneDay))
				{
					base.Warnings.Add(new Warning(base.Title, TLanguage.GetString(3262), m_warningMode));
				}
				if (!base.IsStateValid)
				{
					// An invalid range gets one of two messages, chosen by whether the picker
					// value lies within its allowed range.
					if (!m_picker.IsWithinRange)
					{
						base.Warnings.Add(new Warning(base.Title, string.Format(TLanguage.GetString(4569), m_warningMode)));
					}
					else
					{
						base.Warnings.Add(new Warning(base.Title, TLanguage.GetString(1529), m_warningMode));
					}
				}
			}
			else if (!base.IsStateValid)
			{
				// In specific mode, the state is invalid only when ValidateState found the
				// selected instant in the future.
				base.Warnings.Add(new Warning(base.Title, TLanguage.GetString(13858), m_warningMode));
			}
		}

		public override void SetParameters(params object[] objParams)
		{
			if (objParams == null)
			{
				throw new ArgumentNullException();
			}
			// Arguments are handled in order, so a later config type or WarningMode overrides an
			// earlier one. Arguments of any other kind are ignored.
			foreach (object obj in objParams)
			{
				if (obj is Type)
				{
					Type type = (Type)obj;
					// IsSubclassOf excludes DateTimeFilterConfig itself, so only derived config
					// types are used. Activator.CreateInstance needs a public parameterless
					// constructor on that type.
					if (type.IsSubclassOf(typeof(DateTimeFilterConfig)))
					{
						DateTimeFilterConfig dateTimeFilterConfig = (DateTimeFilterConfig)Activator.CreateInstance(type);
						if (dateTimeFilterConfig != null)
						{
							MinimumOffset = dateTimeFilterConfig.MinimumOffset;
							MaximumOffset = dateTimeFilterConfig.MaximumOffset;
							InitialOffset = dateTimeFilterConfig.InitialOffset;
							IsDayFilter = dateTimeFilterConfig.IsDayFilter;
							IsFutureDateSupported = dateTimeFilterConfig.IsFutureDateSupported;
						}
					}
				}
				else if (obj is WarningMode)
				{
					m_warningMode = (WarningMode)obj;
				}
			}
		}

		protected override void UpdateSummary()
		{
			// Without application, a proxy or a value, the summary falls back to placeholder text
			// 5712.
			if (!base.IsApplied || base.Proxy == null || base.Value == null)
			{
				base.Summary = TLanguage.GetString(5712);
				return;
			}
			// Value is normally a SpecificOrRangeTimeCriteria; its time range is summarised unless
			// a specific time is chosen, in which case the whole criteria is summarised.
			SpecificOrRangeTimeCriteria specificOrRangeTimeCriteria = base.Value as SpecificOrRangeTimeCriteria;
			bool isSpecificTime = specificOrRangeTimeCriteria != null && specificOrRangeTimeCriteria.IsSpecificTime;
			// Value may also be a plain DateTimeCriteria, which is then used as the range.
			DateTimeCriteria dateTimeCriteria = (specificOrRangeTimeCriteria != null) ? specificOrRangeTimeCriteria.TimeRange : (base.Value as DateTimeCriteria);
			Lantedor.Synergis.Windows.Data.Criterias.Criteria summaryCriteria = isSpecificTime ? (base.Value as Lantedor.Synergis.Windows.Data.Criterias.Criteria) : dateTimeCriteria;
			if (summaryCriteria == null)
			{
				base.Summary = null;
				return;
			}
			// The compact product uses the range's short summary. In that branch, isSpecificTime
			// is false, so dateTimeCriteria is the non-null summaryCriteria.
			Lantedor.Synergis.Windows.Data.Criterias.CriteriaSummary criteriaSummary = ((isSpecificTime || !FeatureAvailabilityManager.IsSecurityCenterCompact) ? summaryCriteria.GetSummary(base.Proxy) : dateTimeCriteria.GetShortSummary(base.Proxy));
			// An empty summary clears the text; otherwise only the first summary value is shown.
			if (criteriaSummary.Count <= 0)
			{
				base.Summary = null;
				return;
			}
			base.Summary = criteriaSummary.Values.FirstOrDefault();
		}

		protected override void OnIsAppliedChanged()
		{
			base.OnIsAppliedChanged();
			// Toggling IsApplied resyncs validity from the picker, whichever mode is active.
			base.IsStateValid = m_picker.IsValid;
		}

		private void OnPickerPropertyChanged(object sender, EventArgs e)
		{
			RefreshValue();
		}

		private static void OnTimeSetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as SpecificOrRangeTimeFilter)?.UpdateSummary();
		}

		private static void OnTimeFilterTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SpecificOrRangeTimeFilter specificOrRangeTimeFilter)
			{
				// For example, switching to None clears IsApplied, and switching to Range or
				// TimeFrame sets it.
				specificOrRangeTimeFilter.IsApplied = specificOrRangeTimeFilter.TimeFilterType != DateTimeRangeType.None;
			}
		}

		private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SpecificOrRangeTimeFilter specificOrRangeTimeFilter)
			{
				specificOrRangeTimeFilter.RefreshValue();
			}
		}

		private void OnTimeZoneService_Modified(object sender, EventArgs e)
		{
			// This handler is only attached when m_tzService was non-null in InitializeValue.
			m_picker.TimeZone = m_tzService.TimeZone;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// The null checks let Dispose run more than once. Detaching the handlers stops the
				// picker and the time zone service from keeping this control reachable. The
				// service is detached but not disposed here.
				if (m_picker != null)
				{
					m_picker.PropertyChanged -= OnPickerPropertyChanged;
					m_picker.Dispose();
					m_picker = null;
				}
				if (m_tzService != null)
				{
					m_tzService.Modified -= OnTimeZoneService_Modified;
					m_tzService = null;
				}
			}
		}
	}
}
