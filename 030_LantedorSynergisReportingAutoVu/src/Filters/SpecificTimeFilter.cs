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
		public static readonly DependencyProperty SpecificTimeProperty = DependencyProperty.Register("SpecificTime", typeof(DateTime), typeof(SpecificTimeFilter), new PropertyMetadata(DateTime.Now, OnPropertyAnyChanged));

		public static readonly DependencyProperty IsNowProperty = DependencyProperty.Register("IsNow", typeof(bool), typeof(SpecificTimeFilter), new PropertyMetadata(true, OnPropertyAnyChanged));

		/// <summary>
		/// Starts as a fresh criteria so Value is never null before InitializeValue runs.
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
			// Only SpecificTime is copied into the criteria; IsNow changes still raise
			// OnValueChanged but leave m_criteria.IsNow unchanged.
			m_criteria.SpecificTime = SpecificTime;
			OnValueChanged();
		}

		/// <summary>
		/// Returns to "now" with the current time preloaded for when the operator picks a specific
		/// moment.
		/// </summary>
		public override void Reset()
		{
			SpecificTime = DateTime.Now;
			IsNow = true;
		}

		protected override void InitializeValue()
		{
			base.InitializeValue();
			if (base.Value is SpecificTimeCriteria)
			{
				// Takes the stored criteria by reference, so later edits change that same object.
				m_criteria = (SpecificTimeCriteria)base.Value;
				SpecificTime = m_criteria.SpecificTime;
				IsNow = m_criteria.IsNow;
			}
			ValidateState();
		}

		protected override void RefreshValue()
		{
			base.RefreshValue();
			// Publishes the same instance each time, not a new one.
			base.Value = m_criteria;
		}
	}
}
