/*
 * A WPF filter that edits a single SpecificTimeCriteria through its SpecificTime and IsNow
 * properties. Each change to either property is written into the held criteria before
 * OnValueChanged is raised, and RefreshValue publishes that same criteria object as Value.
 * InitializeValue adopts an existing criteria and pushes its values back into the properties.
 */
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel;
using System;
using System.Windows;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
	/// <summary>
	/// Interaction logic for SpecificTimeFilter.xaml
	/// </summary>
	public partial class SpecificTimeFilter : FilterBase
	{
		/// <summary>
		/// These defaults match a new SpecificTimeCriteria. DateTime.Now here is fixed when the
		/// property is registered.
		/// </summary>
		public static readonly DependencyProperty SpecificTimeProperty = DependencyProperty.Register("SpecificTime", typeof(DateTime), typeof(SpecificTimeFilter), new PropertyMetadata(DateTime.Now, OnPropertyAnyChanged));

		public static readonly DependencyProperty IsNowProperty = DependencyProperty.Register("IsNow", typeof(bool), typeof(SpecificTimeFilter), new PropertyMetadata(true, OnPropertyAnyChanged));

		/// <summary>
		/// This one instance is mutated in place and handed out as Value, so holders of Value see
		/// later edits.
		/// </summary>
		private SpecificTimeCriteria m_criteria = new SpecificTimeCriteria();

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

		public SpecificTimeFilter()
		{
			InitializeComponent();
		}

		private static void OnPropertyAnyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is SpecificTimeFilter specificTimeFilter)
			{
				specificTimeFilter.OnAnyChanged();
			}
		}

		protected void OnAnyChanged()
		{
			// Both SpecificTime and IsNow are copied into the criteria before raising OnValueChanged.
			m_criteria.SpecificTime = SpecificTime;
			m_criteria.IsNow = IsNow;
			OnValueChanged();
		}

		public override void Reset()
		{
			SpecificTime = DateTime.Now;
			// Setting each property runs OnAnyChanged if its value actually changes.
			IsNow = true;
		}

		protected override void InitializeValue()
		{
			base.InitializeValue();
			if (base.Value is SpecificTimeCriteria)
			{
				// The incoming criteria object itself is adopted, not a copy.
				m_criteria = (SpecificTimeCriteria)base.Value;
				// IsNow is captured first because setting SpecificTime runs OnAnyChanged, which
				// overwrites m_criteria.IsNow with the control's current IsNow. The next line then
				// restores the loaded value.
				bool isNow = m_criteria.IsNow;
				SpecificTime = m_criteria.SpecificTime;
				IsNow = isNow;
			}
			// State is validated even when Value held no SpecificTimeCriteria.
			ValidateState();
		}

		protected override void RefreshValue()
		{
			base.RefreshValue();
			base.Value = m_criteria;
		}
	}
}
