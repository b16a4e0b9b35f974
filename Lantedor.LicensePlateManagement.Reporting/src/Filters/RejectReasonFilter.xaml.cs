/*
 * Builds a report filter that lets the user pick reject reasons, shown either as a combo box or as
 * a check-box list over one shared collection. SetParameters chooses the display mode and which
 * reject lists to load, and LoadRejectedLists fills the collection from the license plate
 * management configuration. Each item raises an event when its selection changes, which makes the
 * filter rebuild Value from the selected names. Value then drives the summary text, the warnings
 * and the validity state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Directory.Proxy.Helpers;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
	/// <summary>
	/// Reject Reason filter.
	/// </summary>
	public partial class RejectReasonFilter : FilterBase
	{
		/// <summary>
		/// Chooses which of the two views is shown; the converter at the end of the file maps this
		/// value to visibility.
		/// </summary>
		public enum FilterDisplay
		{
			ComboBox,
			CheckBoxes
		}

		/// <summary>
		/// Values are bit flags and can be combined, e.g. HotlistHit | PermitHit = 5 loads both the
		/// hotlist and the permit reasons.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2217:DoNotMarkEnumsWithFlags")]
		[Flags]
		public enum RejectLists
		{
			HotlistHit = 1,
			OvertimeHit = 2,
			PermitHit = 4,
		}

		#region DependencyProperty

		public static readonly DependencyProperty DisplayProperty = DependencyProperty.Register("Display", typeof(FilterDisplay), typeof(RejectReasonFilter), new UIPropertyMetadata(FilterDisplay.ComboBox));
		public static readonly DependencyProperty SelectedReasonProperty = DependencyProperty.Register("SelectedReason", typeof(RejectedReasonItem), typeof(RejectReasonFilter));

		#endregion

		#region Public properties

		public FilterDisplay Display
		{
			get
			{
				return (FilterDisplay)GetValue(DisplayProperty);
			}
			set
			{
				SetValue(DisplayProperty, value);
			}
		}

		public RejectLists SelectedRejectLists { get; set; }

		/// <summary>
		/// In combo-box mode this is set by GetSelectedItems to the selected item, so it tracks the
		/// combo box's single choice.
		/// </summary>
		private RejectedReasonItem SelectedReason
		{
			get
			{
				return (RejectedReasonItem)GetValue(SelectedReasonProperty);
			}
			set
			{
				SetValue(SelectedReasonProperty, value);
			}
		}

		private const string PlateEditedReason = "Plate edited";
		#endregion

		/// <summary>
		/// The list view and the combo box both use this collection, so selecting an item in either
		/// view updates the same IsSelected flags.
		/// </summary>
		private readonly ObservableCollection<RejectedReasonItem> m_items = new ObservableCollection<RejectedReasonItem>();

		/// <summary>
		/// Initializes a new instance of the <see cref="RejectReasonFilter"/> class.
		/// </summary>
		public RejectReasonFilter()
		{
			InitializeComponent();
			m_lvRejectReasons.ItemsSource = m_items;
			m_cbRejectReasons.ItemsSource = m_items;

			// Subscribed before any item is added, so every item that LoadRejectedLists adds gets
			// its selection handler attached.
			m_items.CollectionChanged += OnCollectionItemsCollectionChanged;
		}

		#region Inherited

		/// <summary>
		/// Initializes the specified workspace.
		/// </summary>
		/// <param name="workspace">The workspace.</param>
		public override void Initialize(IWorkspace workspace)
		{
			if (workspace == null)
			{
				throw new ArgumentNullException("workspace");
			}

			// Call base method
			base.Initialize(workspace);

			if (Proxy != null && Proxy.EntityManager != null)
			{
				var systemConfig = Proxy.EntityManager.SystemConfiguration;
			}
		}

		/// <summary>
		/// Reset the filter.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Deselecting each item fires its change event and refreshes Value, so Value is set to
			// null afterwards to leave the filter empty.
			SetSelectedItems(null);
			Value = null;
			SelectedReason = null;
		}

		/// <summary>
		/// Sets the filter's parameter from the specified parameters.
		/// </summary>
		/// <param name="objParams"></param>
		public override void SetParameters(params object[] objParams)
		{
			base.SetParameters(objParams);

			// Expects at least two non-null parameters: the display mode first and the reject-list
			// flags second; an argument of the wrong type is ignored.
			if (objParams[0].GetType() == typeof(FilterDisplay))
			{
				Display = (FilterDisplay)objParams[0];
			}
			if (objParams[1].GetType() == typeof(RejectLists))
			{
				SelectedRejectLists = (RejectLists)objParams[1];
				LoadRejectedLists();
			}
		}

		/// <summary>
		/// Rebuilds the items with "Plate edited" first, then the hotlist, permit and overtime
		/// reasons in that order, each only if its flag is set. The set drops repeated names, so a
		/// reason listed in both the hotlist and the permit settings appears once, in its hotlist
		/// position.
		/// </summary>
		private void LoadRejectedLists()
		{
			// Clear raises a Reset notification, which the collection handler ignores, so handlers
			// on the removed items stay attached.
			m_items.Clear();
			HashSet<string> reasons = new HashSet<string>();
			// adding static item 
			reasons.Add(PlateEditedReason);
			m_items.Add(new RejectedReasonItem(PlateEditedReason));

			IBOSystemConfiguration lpmConfig = Proxy.EntityManager.SystemConfiguration;
			if (lpmConfig != null)
			{
				SystemConfigurationXml setting = LicensePlateManagementHelper.GetLicensePlateManagementSettings(lpmConfig);
				if ((SelectedRejectLists & RejectLists.HotlistHit) == RejectLists.HotlistHit)
				{
					foreach (string reason in setting.HotlistSettings.HotlistRejectReasons)
					{
						if (!reasons.Contains(reason))
						{
							reasons.Add(reason);
							m_items.Add(new RejectedReasonItem(reason));
						}
					}
				}

				if ((SelectedRejectLists & RejectLists.PermitHit) == RejectLists.PermitHit)
				{
					foreach (string reason in setting.PermitSettings.PermitRejectReasons)
					{
						if (!reasons.Contains(reason))
						{
							reasons.Add(reason);
							m_items.Add(new RejectedReasonItem(reason));
						}
					}
				}

				if ((SelectedRejectLists & RejectLists.OvertimeHit) == RejectLists.OvertimeHit)
				{
					foreach (string reason in setting.OvertimeSettings.OvertimeRejectReasons)
					{
						if (!reasons.Contains(reason))
						{
							reasons.Add(reason);
							m_items.Add(new RejectedReasonItem(reason));
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects the names of the selected items in collection order; an empty criteria object,
		/// not null, is returned when nothing is selected.
		/// </summary>
		private GenericListFilterCriteria<string> GetSelectedItems()
		{
			GenericListFilterCriteria<string> criteria = new GenericListFilterCriteria<string>();
			foreach (RejectedReasonItem item in m_items)
			{
				if (item.IsSelected)
				{
					if(Display == FilterDisplay.ComboBox)
					{
						// When several items are selected, the last one in collection order is
						// kept as SelectedReason.
						SelectedReason = item;
					}
					criteria.AddItem(item.Name);
				}
			}
			return criteria;
		}

		private void SetSelectedItems(GenericListFilterCriteria<string> criteria)
		{
			foreach (RejectedReasonItem item in m_items)
			{
				item.IsSelected = (criteria != null) && criteria.ItemsList.Contains(item.Name);
			}
		}

		/// <summary>
		/// Initializes the filter value.
		/// </summary>
		protected override void InitializeValue()
		{
			// A Value that is not a string list criteria deselects every item, the same as null.
			SetSelectedItems(Value as GenericListFilterCriteria<string>);
			UpdateSummary();
			ValidateState();
		}

		/// <summary>
		/// Called when the Value changed.
		/// </summary>
		protected override void OnValueChanged()
		{
			// Call base method
			base.OnValueChanged();

			// Refresh the summary with the new value
			UpdateSummary();
		}

		/// <summary>
		/// Refresh the value of the filter.
		/// </summary>
		protected override void RefreshValue()
		{
			// Call base method
			base.RefreshValue();

			// Runs after each item selection change, so Value always mirrors the current
			// IsSelected flags.
			Value = GetSelectedItems();
		}

		/// <summary>
		/// Refresh the summary of the filter.
		/// </summary>
		protected override void UpdateSummary()
		{
			GenericListFilterCriteria<string> criteria = GetSelectedItems();
			// Because GetSelectedItems never returns null, the summary is cleared only when no
			// item is selected.
			if ((criteria == null) || (criteria.ItemsList.Count == 0))
			{
				Summary = null;
				return;
			}

			// One selection shows its name, e.g. "Plate edited"; two or more show the count
			// formatted into a localized template.
			if (criteria.ItemsList.Count == 1)
			{
				Summary = (string)criteria.ItemsList[0];
			}
			else
			{
				Summary = string.Format(CultureInfo.CurrentCulture, TLanguage.GetString(1811), Convert.ToInt32(criteria.ItemsList.Count));
			}
		}

		/// <summary>
		/// Refresh the warnings of the filter.
		/// </summary>
		protected override void UpdateWarnings()
		{
			Warnings.Clear();
			var criteria = Value as GenericListFilterCriteria<string>;
			// Warns only for an applied filter whose Value is an empty list; a null Value gives no
			// warning.
			if (IsApplied && (criteria != null) && (criteria.ItemsList.Count == 0))
			{
				Warnings.Add(new Warning(Title, TLanguage.GetString(4221)));
			}
		}

		/// <summary>
		/// Validate the state of the filter.
		/// </summary>
		protected override void ValidateState()
		{
			var criteria = Value as GenericListFilterCriteria<string>;
			// Valid only when at least one reason is selected.
			IsStateValid = (criteria != null) && (criteria.ItemsList.Count > 0);
		}

		#endregion

		#region Event Handler

		/// <summary>
		/// Calls the base RefreshValue, not the override, so the refresh itself does not assign
		/// Value from the selection.
		/// </summary>
		private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			base.RefreshValue();

			// Removed items are cleared before added ones are set, so an item that is both removed
			// and added ends up selected. Each flag change also fires OnItemIsSelectedChanged,
			// which refreshes Value.
			foreach (object item in e.RemovedItems)
			{
				((RejectedReasonItem)item).IsSelected = false;
			}
			foreach (object item in e.AddedItems)
			{
				((RejectedReasonItem)item).IsSelected = true;
			}

			Value = GetSelectedItems();
		}

		/// <summary>
		/// Only Add and Remove change subscriptions; other actions leave handlers as they are.
		/// </summary>
		private void OnCollectionItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (object item in e.NewItems)
					{
						((RejectedReasonItem)item).IsSelectedChanged += OnItemIsSelectedChanged;
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					foreach (object item in e.OldItems)
					{
						((RejectedReasonItem)item).IsSelectedChanged -= OnItemIsSelectedChanged;
					}
					break;
			}
		}

		private void OnItemIsSelectedChanged(object sender, EventArgs e)
		{
			RefreshValue();
		}

		/// <summary>
		/// Every flag change raises the item event, so Value is rebuilt once per item that changes,
		/// not once for the whole click.
		/// </summary>
		private void OnButtonCheckAllClick(object sender, RoutedEventArgs e)
		{
			foreach (RejectedReasonItem item in m_items)
			{
				item.IsSelected = true;
			}
		}

		private void OnButtonCheckNoneClick(object sender, RoutedEventArgs e)
		{
			foreach (RejectedReasonItem item in m_items)
			{
				item.IsSelected = false;
			}
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Detaches the collection handler and the handler on each item still in the collection.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				m_items.CollectionChanged -= OnCollectionItemsCollectionChanged;
				foreach (RejectedReasonItem item in m_items)
				{
					item.IsSelectedChanged -= OnItemIsSelectedChanged;
				}
			}
		}

		#endregion

		#region Class

		/// <summary>
		/// Item shown in both views; it derives from DependencyObject so IsSelected can be bound
		/// two-way from the templates.
		/// </summary>
		[ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
		private sealed class RejectedReasonItem : DependencyObject
		{
			#region DependencyProperty

			/// <summary>
			/// WPF invokes this callback only when the effective value actually changes, so setting
			/// IsSelected to its current value raises no event.
			/// </summary>
			private static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
			{
				var item = d as RejectedReasonItem;
				if (item != null)
				{
					item.OnIsSelectedChanged();
				}
			}

			/// <summary>
			/// Defaults to false, so a new item starts unselected.
			/// </summary>
			private static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(RejectedReasonItem), new PropertyMetadata(false, OnPropertyIsSelectedChanged));

			#endregion

			#region Public properties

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

			private readonly string m_name;

			public string Name
			{
				get
				{
					return m_name;
				}
			}

			public event EventHandler IsSelectedChanged;

			#endregion

			public RejectedReasonItem(string name)
			{
				this.m_name = name;
			}

			private void OnIsSelectedChanged()
			{
				if (IsSelectedChanged != null)
				{
					IsSelectedChanged(this, EventArgs.Empty);
				}
			}
		}

		#endregion
	}

	#region Converters

	[ValueConversion(typeof(RejectReasonFilter.FilterDisplay), typeof(Visibility))]
	internal sealed class FilterDisplayToVisibilityConverter : IValueConverter
	{
		#region IValueConverter

		/// <summary>
		/// Returns Visible only when the parameter string names the current display mode, e.g.
		/// Display CheckBoxes with parameter "ComboBox" gives Collapsed. A value or parameter of
		/// another type also gives Collapsed.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			Visibility result = Visibility.Collapsed;
			if (value.GetType() == typeof(RejectReasonFilter.FilterDisplay) && parameter.GetType() == typeof(string))
			{
				RejectReasonFilter.FilterDisplay display = (RejectReasonFilter.FilterDisplay)value;
				string currentParameter = (string)parameter;
				if (display == RejectReasonFilter.FilterDisplay.ComboBox && currentParameter == "ComboBox" ||
				   display == RejectReasonFilter.FilterDisplay.CheckBoxes && currentParameter == "CheckBoxes")
				{
					result = Visibility.Visible;
				}
				else
				{
					result = Visibility.Collapsed;
				}
			}
			return result;
		}

		/// <summary>
		/// Visibility is never converted back into a display mode.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	#endregion
}
