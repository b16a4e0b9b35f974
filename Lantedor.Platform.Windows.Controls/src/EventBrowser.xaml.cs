/*
 * Implements a WPF picker control that shows event types in a tree, narrowed by an entity-type
 * selector and a debounced text search. One of the Initialize overloads must run first, because it
 * supplies the workspace proxy, the data provider and the optional fixed list of events; list
 * rebuilding does nothing until then. Text edits restart a 500 ms timer, whose tick applies the
 * filter and calls Refresh; Refresh rebuilds EventItems, grouping events that share an EventId
 * under a synthetic parent node. A tree click sets SelectedEvent, which writes EventTypeData;
 * setting EventTypeData re-selects the matching tree container. The flags
 * m_isSelectingEventTypeData and m_isUpdatingEvent stop those two paths from feeding back into
 * each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Lantedor.Collections;
using Lantedor.Collections.Generic;
using Lantedor.Extensions;
using Lantedor.Platform.Windows.Data.Actions;
using Lantedor.Platform.Windows.Data.Events;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Events;
using Lantedor.Synergis.Windows.Data.Enums;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
	/// <summary>
	/// Logique d'interaction pour EventBrowser.xaml
	/// </summary>
	public partial class EventBrowser : UserControl, IDisposable
	{
		#region Fields

		/// <summary>
		/// When non-empty, only events whose EventTypeData is in this list are shown; Initialize
		/// fills it with the explicit events passed in and clears it otherwise.
		/// </summary>
		private readonly List<EventTypeData> m_eventTypeDatas = new List<EventTypeData>();
		/// <summary>
		/// Backing list for the entity-type selector; after FillEntityTypes, index 0 is always the
		/// EntityType.None entry.
		/// </summary>
		private readonly SortableObservableCollection<EnumerationItem> m_entityTypeItems = new SortableObservableCollection<EnumerationItem>();
		/// <summary>
		/// Backing list for the tree's top-level items, some of which are synthetic parents whose
		/// Children hold the real sub-type events.
		/// </summary>
		private readonly SortableObservableCollection<EventTypeItem> m_eventItems = new SortableObservableCollection<EventTypeItem>();

		/// <summary>
		/// Debounce timer; the tick handler stops it first, so each Start gives exactly one tick.
		/// </summary>
		private readonly DispatcherTimer m_queryTimer;

		/// <summary>
		/// Set by Initialize and used whenever the DataProvider dependency property is null.
		/// </summary>
		private IEventBrowserDataProvider m_fallbackDataProvider;
		private bool m_isFiltered;
		private bool m_isInitialized;
		/// <summary>
		/// True only while FillEventsList runs, so the temporary SelectedEvent changes made there
		/// raise no SelectionChanged.
		/// </summary>
		private bool m_isRefreshing;
		/// <summary>
		/// Set by ClearFilter so that resetting SelectedEnumerationItem, whose change callback
		/// calls Refresh, does not rebuild the list before all filters are cleared.
		/// </summary>
		private bool m_preventRefresh;
		/// <summary>
		/// While true, SelectedEvent changes come from SelectEventTypeDataItem and must not be
		/// written back into EventTypeData.
		/// </summary>
		private bool m_isSelectingEventTypeData;
		/// <summary>
		/// While true, EventTypeData is being set from SelectedEvent, so SelectEventTypeDataItem
		/// returns at once instead of re-selecting the tree.
		/// </summary>
		private bool m_isUpdatingEvent;
		private string m_textFilter;

		#endregion

		#region Dependency properties

		/// <summary>
		/// A new provider refills both the selector and the list, but only after Initialize has
		/// run.
		/// </summary>
		public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register(
			"DataProvider",
			typeof(IEventBrowserDataProvider),
			typeof(EventBrowser),
			new PropertyMetadata(OnPropertyDataProviderChanged));

		public static readonly DependencyProperty EventTypeDataProperty = DependencyProperty.Register(
			"EventTypeData",
			typeof(EventTypeData),
			typeof(EventBrowser),
			new PropertyMetadata(OnPropertyEventTypeDataChanged));

		public static readonly DependencyProperty IsCustomFilterEnabledProperty = DependencyProperty.Register(
			"IsCustomFilterEnabled",
			typeof(bool),
			typeof(EventBrowser),
			new PropertyMetadata(true));

		/// <summary>
		/// When true, IsSelectionValid accepts having no event type chosen.
		/// </summary>
		public static readonly DependencyProperty IsEmptySelectionAllowedProperty = DependencyProperty.Register(
			"IsEmptySelectionAllowed",
			typeof(bool),
			typeof(EventBrowser),
			new PropertyMetadata(false));

		public static readonly DependencyProperty IsSearchAllowedProperty = DependencyProperty.Register(
			"IsSearchAllowed",
			typeof(bool),
			typeof(EventBrowser),
			new PropertyMetadata(true));

		/// <summary>
		/// Read-only to callers; holds the text of the last applied search.
		/// </summary>
		private static readonly DependencyPropertyKey SearchTextPropertyKey = DependencyProperty.RegisterReadOnly(
			"SearchText",
			typeof(string),
			typeof(EventBrowser),
			new PropertyMetadata(null));

		/// <summary>
		/// Every change of the selected entity type triggers Refresh through
		/// OnSelectedEnumerationItemChanged.
		/// </summary>
		public static readonly DependencyProperty SelectedEnumerationItemProperty = DependencyProperty.Register(
			"SelectedEnumerationItem",
			typeof(EnumerationItem),
			typeof(EventBrowser),
			new PropertyMetadata(null, OnPropertySelectedEnumerationItemChanged));

		public static readonly DependencyProperty SelectedEventProperty = DependencyProperty.Register(
			"SelectedEvent",
			typeof(EventTypeItem),
			typeof(EventBrowser),
			new PropertyMetadata(OnPropertySelectedEventChanged));

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new EventBrowser.
		/// </summary>
		public EventBrowser()
		{
			// Read-only wrappers give callers a live view of the private lists without letting
			// them change the contents.
			EntityTypeItems = new ReadOnlyObservableCollection<EnumerationItem>(m_entityTypeItems);
			EventItems = new ReadOnlyObservableCollection<EventTypeItem>(m_eventItems);

			InitializeComponent();
			IsSearchFocused = true;
			// Tick handler runs at Background priority on this control's dispatcher, so it runs on
			// the UI thread.
			m_queryTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(500), DispatcherPriority.Background, OnQueryTimerTick, Dispatcher);
		}

		#endregion

		#region Events

		public event EventHandler EventTypeDataChanged;
		public event EventHandler SelectionChanged;

		#endregion

		#region Properties

		public IEventBrowserDataProvider DataProvider
		{
			get => (IEventBrowserDataProvider)GetValue(DataProviderProperty);
			set => SetValue(DataProviderProperty, value);
		}

		public ReadOnlyObservableCollection<EnumerationItem> EntityTypeItems { get; }

		public ReadOnlyObservableCollection<EventTypeItem> EventItems { get; }

		public EventTypeData EventTypeData
		{
			get => (EventTypeData)GetValue(EventTypeDataProperty);
			set => SetValue(EventTypeDataProperty, value);
		}

		public bool IsApplyingFilter { get; private set; }

		/// <summary>
		/// True when an entity-type entry other than the EntityType.None one is selected.
		/// </summary>
		public bool IsCustomFiltered => SelectedEnumerationItem != null && (EntityType)SelectedEnumerationItem.Value != EntityType.None;

		public bool IsCustomFilterEnabled
		{
			get => (bool)GetValue(IsCustomFilterEnabledProperty);
			set => SetValue(IsCustomFilterEnabledProperty, value);
		}

		public bool IsDisposed { get; private set; }

		public bool IsEmptySelectionAllowed
		{
			get => (bool)GetValue(IsEmptySelectionAllowedProperty);
			set => SetValue(IsEmptySelectionAllowedProperty, value);
		}

		public bool IsFiltered
		{
			get => m_isFiltered;
			private set
			{
				if (value != m_isFiltered)
				{
					m_isFiltered = value;
					UpdateFilterButtons();
				}
			}
		}

		public bool IsRefreshing => m_isRefreshing;

		public bool IsSearchAllowed
		{
			get => (bool)GetValue(IsSearchAllowedProperty);
			set => SetValue(IsSearchAllowedProperty, value);
		}

		public bool IsSearchFocused { get; set; }

		/// <summary>
		/// SubType 0 stands for a whole event type, such as a grouped parent node, which is valid
		/// when EventBuilder yields at least one event of that type. Any other SubType is valid
		/// only if that exact type and sub-type can be built. With no type chosen, the result
		/// depends on IsEmptySelectionAllowed.
		/// </summary>
		public bool IsSelectionValid
		{
			get
			{
				if (EventTypeData != null && EventTypeData.Type != (int)EventType.None)
				{
					if (EventTypeData.SubType == 0)
					{
						return EventBuilder.BuildAllEvents(EventTypeData.EventType).Any();
					}

					return EventBuilder.Build((EventType)EventTypeData.Type, EventTypeData.SubType, true) != null;
				}
				else if (IsEmptySelectionAllowed)
				{
					return true;
				}

				return false;
			}
		}

		public bool IsTextFiltered => string.IsNullOrEmpty(TextFilter) == false;

		public string SearchText
		{
			get => (string)GetValue(SearchTextPropertyKey.DependencyProperty);
			private set => SetValue(SearchTextPropertyKey, value);
		}

		/// <summary>
		/// The getter reports None when nothing is selected; the setter ignores a value that has no
		/// matching entry and keeps the current selection.
		/// </summary>
		public EntityType SelectedEntityType
		{
			get
			{
				if (SelectedEnumerationItem == null)
				{
					return EntityType.None;
				}

				return (EntityType)SelectedEnumerationItem.Value;
			}

			set
			{
				var item = m_entityTypeItems.FirstOrDefault(x => (EntityType)x.Value == value);
				if (item != null)
				{
					SelectedEnumerationItem = item;
				}
			}
		}

		public EnumerationItem SelectedEnumerationItem
		{
			get => (EnumerationItem)GetValue(SelectedEnumerationItemProperty);
			set => SetValue(SelectedEnumerationItemProperty, value);
		}

		public EventTypeItem SelectedEvent
		{
			get => (EventTypeItem)GetValue(SelectedEventProperty);
			set => SetValue(SelectedEventProperty, value);
		}

		/// <summary>
		/// The applied filter, which can differ from the text box until the timer, Enter or the
		/// search button applies it; UpdateFilterButtons compares the two.
		/// </summary>
		public string TextFilter { get => m_textFilter; set => m_textFilter = value; }

		protected IDatastoreProxy Proxy { get; private set; }

		protected IWorkspace Workspace { get; private set; }

		#endregion

		#region Private properties

		/// <summary>
		/// Lets list building keep working if the DataProvider binding is cleared after Initialize.
		/// </summary>
		private IEventBrowserDataProvider DataProviderSafe => DataProvider ?? m_fallbackDataProvider;

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only the first call does any work; it detaches the expansion handler that Initialize
		/// attached to the tree's top-level generator.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing && !IsDisposed)
			{
				IsDisposed = true;
				UnsubscribeTreeView(m_tvEventTypes?.ItemContainerGenerator);
			}
		}

		#endregion

		#region Static methods

		/// <summary>
		/// The static change callbacks only forward to the matching instance method of the
		/// EventBrowser that changed.
		/// </summary>
		private static void OnPropertyDataProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is EventBrowser eventBrowser)
			{
				eventBrowser.OnDataProviderChanged();
			}
		}

		private static void OnPropertyEventTypeDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is EventBrowser eventBrowser)
			{
				eventBrowser.OnEventTypeDataChanged();
			}
		}

		private static void OnPropertySelectedEnumerationItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is EventBrowser eventBrowser)
			{
				eventBrowser.OnSelectedEnumerationItemChanged();
			}
		}

		private static void OnPropertySelectedEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is EventBrowser eventBrowser)
			{
				eventBrowser.OnSelectedEventChanged();
			}
		}

		#endregion

		#region Protected methods

		protected void OnDataProviderChanged()
		{
			// Initialize sets DataProvider before it sets m_isInitialized and then fills the lists
			// itself, so this guard avoids a second fill.
			if (!m_isInitialized)
			{
				return;
			}

			FillEntityTypes();
			FillEventsList();
		}

		/// <summary>
		/// A null value also clears SelectedEvent. The tree is re-selected at once if it is loaded,
		/// otherwise once it raises Loaded, and then EventTypeDataChanged is raised.
		/// </summary>
		protected void OnEventTypeDataChanged()
		{
			if (EventTypeData == null)
			{
				SelectedEvent = null;
			}

			if (m_tvEventTypes.IsLoaded)
			{
				SelectEventTypeDataItem();
			}
			else
			{
				m_tvEventTypes.Loaded += OnTreeViewLoaded;
			}

			if (EventTypeDataChanged != null)
			{
				EventTypeDataChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Unless the change comes from SelectEventTypeDataItem, the new selection is pushed into
		/// EventTypeData. Custom events get a new EventTypeData built from their EventId, and a
		/// null selection becomes an EventType.None value rather than null. SelectionChanged is
		/// raised in either case.
		/// </summary>
		protected void OnSelectedEventChanged()
		{
			if (m_isSelectingEventTypeData == false)
			{
				m_isUpdatingEvent = true;
				if (SelectedEvent != null && SelectedEvent.EventTypeData != EventTypeData)
				{
					EventTypeData = SelectedEvent.EventTypeData.Type == (int)EventType.Custom ? new EventTypeData(SelectedEvent.EventId) : SelectedEvent.EventTypeData;
				}
				else
				{
					EventTypeData = new EventTypeData(EventType.None);
				}
				m_isUpdatingEvent = false;
			}
			OnSelectionChanged();
		}

		protected virtual void OnSelectionChanged()
		{
			// FillEventsList raises this itself once m_isRefreshing is false, and only if the
			// earlier selection was lost.
			if (m_isRefreshing)
			{
				return;
			}

			if (SelectionChanged != null)
			{
				SelectionChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		#region UI events

		private void OnButtonClearFilterClick(object sender, RoutedEventArgs e)
		{
			// Clears only the text search and leaves the entity-type selection unchanged.
			ClearFilter(text: true, entityType: false);
		}

		private void OnButtonClearValue(object sender, RoutedEventArgs e)
		{
			// Setting null clears SelectedEvent through OnEventTypeDataChanged.
			EventTypeData = null;
		}

		private void OnButtonTextSearchClick(object sender, RoutedEventArgs e)
		{
			ApplyTextFilter(m_tbFilter.Text);
		}

		private void OnSelectedEnumerationItemChanged()
		{
			try
			{
				// IsApplyingFilter is true only while the refresh runs, so handlers of selection
				// changes made during it can tell them apart from user picks.
				IsApplyingFilter = true;
				Refresh();
			}
			finally
			{
				IsApplyingFilter = false;
			}
		}

		private void OnSelectedEventTypeItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// The equality check avoids setting the property again when the tree echoes a
			// selection that SelectedEvent already holds.
			if (SelectedEvent != m_tvEventTypes.SelectedItem)
			{
				SelectedEvent = (EventTypeItem)m_tvEventTypes.SelectedItem;
			}
		}

		private void OnTextFilterKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Return:
					// Enter applies the filter at once without waiting for the timer, then selects
					// the current event again in the rebuilt top level.
					ApplyTextFilter(m_tbFilter.Text);
					SelectEventTypeItem(m_tvEventTypes.ItemContainerGenerator, SelectedEvent);
					e.Handled = true;
					break;
			}
		}

		private void OnTextFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			// Example: typing "ab" cancels any pending search, typing "abc" schedules one 500 ms
			// after the last keystroke, and clearing the box schedules one that removes the
			// filter.
			if (m_tbFilter?.Text?.Length >= 3 || m_tbFilter?.Text?.Length == 0)
			{
				m_queryTimer.Stop();
				m_queryTimer.Start();
			}
			else
			{
				m_queryTimer.Stop();
			}

			UpdateFilterButtons();
		}

		private void OnTreeViewItemItemContainerGeneratorStatusChanged(object sender, EventArgs e)
		{
			// While a text filter is applied, every generated container is expanded so that
			// matching children are visible.
			if (sender is ItemContainerGenerator generator && IsTextFiltered)
			{
				foreach (var item in generator.Items)
				{
					if (generator.ContainerFromItem(item) is TreeViewItem container)
					{
						container.IsExpanded = true;
					}
				}
			}
		}

		private void OnTreeViewItemReadyForSelection(object sender, EventArgs e)
		{
			if (sender is ItemContainerGenerator generator)
			{
				// One-shot handler: it detaches itself only after the containers exist, then
				// selects SelectedEvent within that generator.
				if (generator.Status == GeneratorStatus.ContainersGenerated)
				{
					generator.StatusChanged -= OnTreeViewItemReadyForSelection;
					SelectEventTypeDataItem(generator, SelectedEvent?.ObjectToList());
				}
			}
		}

		private void OnTreeViewLoaded(object sender, EventArgs e)
		{
			// One-shot handler that runs the selection delayed by OnEventTypeDataChanged.
			m_tvEventTypes.Loaded -= OnTreeViewLoaded;
			SelectEventTypeDataItem();
		}

		#endregion

		#region Private methods

		public void ClearFilter(bool text, bool entityType)
		{
			try
			{
				IsApplyingFilter = true;
				// The inner finally restores m_preventRefresh even if a setter throws, so the
				// single Refresh below still runs with refreshing re-enabled.
				try
				{
					m_preventRefresh = true;
					if (text)
					{
						m_tbFilter.Text = string.Empty;
						TextFilter = null;
						SearchText = null;
					}

					if (entityType)
					{
						SelectedEnumerationItem = null;
					}
				}
				finally
				{
					m_preventRefresh = false;
				}

				Refresh();
			}
			finally
			{
				IsApplyingFilter = false;
			}
		}

		/// <summary>
		/// Initializes the event picker with only a EntityType.
		/// </summary>
		/// <param name="workspace">Workspace</param>
		/// <param name="entityType">Desired EntityType</param>
		/// <param name="dataProvider">Provides information about the events.</param>
		public void Initialize(IWorkspace workspace, EntityType entityType, IEventBrowserDataProvider dataProvider)
		{
			Initialize(workspace, (IList<EventTypeData>)null, entityType, dataProvider);
		}

		/// <summary>
		/// Initializes the event picker with only EventTypeDatas
		/// </summary>
		/// <param name="workspace">Workspace</param>
		/// <param name="events">Event to display</param>
		/// <param name="dataProvider">Provides information about the events.</param>
		public void Initialize(IWorkspace workspace, IList<EventTypeData> events, IEventBrowserDataProvider dataProvider)
		{
			Initialize(workspace, events, EntityType.None, dataProvider);
		}

		public void Refresh()
		{
			if (m_preventRefresh)
			{
				return;
			}

			FillEventsList();
			UpdateFilterButtons();
		}

		public void SearchFocus()
		{
			if (IsSearchAllowed)
			{
				// Focus is deferred to ApplicationIdle priority so it runs after the dispatcher's
				// pending higher-priority work.
				Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
					(Action)(() => m_tbFilter.Focus()));
			}
		}

		private void ApplyTextFilter(string filter)
		{
			try
			{
				// An empty filter makes IsTextFiltered false, so the refresh shows the unfiltered
				// list.
				IsApplyingFilter = true;
				TextFilter = filter;
				SearchText = filter;
				Refresh();
			}
			finally
			{
				IsApplyingFilter = false;
			}
		}

		/// <summary>
		/// Returns true if the logged-on user has Read access to at least one source entity type of
		/// the event, and false if the event cannot be built. A negative Type marks a custom event,
		/// whose supported entity type is added from the system configuration.
		/// </summary>
		private bool CanUseEvent(EventTypeData eventTypeData)
		{
			var hasSufficientAccessLevel = false;

			var anEvent = EventBuilder.Build((EventType)eventTypeData.Type, eventTypeData.SubType, true);
			if (anEvent != null)
			{
				var types = anEvent.SourceEntityTypes;
				if (eventTypeData.Type < 0)
				{
					var systemConfig = Proxy.EntityManager.GetEntity<IBOSystemConfiguration>(Guids.SystemConfiguration);
					if (systemConfig != null)
					{
						var customEvent = systemConfig.GetCustomEvent(eventTypeData.Type);
						types.Add(customEvent.SupportedEntityType);
					}
				}

				foreach (var entityType in types)
				{
					hasSufficientAccessLevel |= Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Read, entityType);
				}
			}

			return hasSufficientAccessLevel;
		}

		private void FillEntityTypes()
		{
			// The localized first entry carries EntityType.None and selecting it means "no entity
			// filter"; that selection triggers Refresh through the change callback.
			m_entityTypeItems.Clear();
			m_entityTypeItems.AddRange(DataProviderSafe.GetEntityTypes());
			m_entityTypeItems.Insert(0, new EnumerationItem(TLanguage.GetString(826), EntityType.None, Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.ImgEntityTypeFilter, -1));
			SelectedEnumerationItem = m_entityTypeItems[0];
		}

		private void FillEventsList()
		{
			// Proxy is set only by Initialize, so nothing is built before then.
			if (Proxy == null)
			{
				return;
			}

			m_isRefreshing = true;

			var filteredEvents = DataProviderSafe.GetEventTypeItems(EntityType.None);
			var textFilter = TextFilter?.ToLower();
			// The fixed event list from Initialize is applied first, before any entity-type
			// filtering.
			if (m_eventTypeDatas.Count > 0)
			{
				filteredEvents = filteredEvents.Where(x => m_eventTypeDatas.Contains(x.EventTypeData)).ToList();
			}

			// Keeps only the events that TEntityHelper reports for the entity type, then appends
			// the custom events configured for that type. They are added after the fixed-list
			// restriction and are not checked against it.
			if (SelectedEnumerationItem?.Value is EntityType entityType && entityType != EntityType.None)
			{
				//Filter events by entity type.
				var entityEvents = new List<EventTypeData>();
				TEntityHelper.GetEntityTypeEvents(entityType, ref entityEvents);
				filteredEvents = filteredEvents.Where(x => entityEvents.Contains(x.EventTypeData)).ToList();
				var systemConfig = Proxy?.EntityManager.SystemConfiguration;
				if (systemConfig != null)
				{
					filteredEvents.AddRange(systemConfig.GetCustomEventsForEntityType((EntityType)SelectedEnumerationItem.Value));
				}
			}

			#region Remember previously selected event

			// Setting SelectedEvent to null and then to the first item whose EventTypeData equals
			// the old one (compared with ==) raises no SelectionChanged, because m_isRefreshing is
			// set.
			var currentEvent = SelectedEvent?.EventTypeData;
			SelectedEvent = null;
			m_eventItems.Clear();
			var isUnselected = true;
			foreach (var e in filteredEvents.OrderBy(x => x.Name))
			{
				if (e.EventTypeData == currentEvent)
				{
					SelectedEvent = e;
					isUnselected = false;
				}
			}

			#endregion

			#region Fill list with only first event of every type

			// Example: three items sharing one EventId, with SubTypes 0, 1 and 2, are removed from
			// the top level. One parent with SubType 0, named after the event type, is added with
			// children 1 and 2; the original SubType 0 item is dropped. Single-item groups stay at
			// the top level unchanged.
			var groupedByLevel = filteredEvents.GroupBy(e => e.EventId).Where(g => g.Count() > 1);
			foreach (var eventGroup in groupedByLevel)
			{
				var firstEvent = eventGroup.First();
				var firstEventTypeData = firstEvent.EventTypeData;
				var parentForChildren = new EventTypeItem(new EventTypeData(firstEventTypeData.Type, 0), TLanguage.GetString(EventBuilder.GetTypeName(firstEventTypeData.EventType)), EventBuilder.GetIcon(firstEventTypeData.EventType));
				// If the parent's own name matches the search, all of its children are kept;
				// otherwise only the children whose names match are kept.
				var keepAllParent = IsTextFiltered && parentForChildren.Name.ToLower().Contains(textFilter);
				foreach (var item in eventGroup.OrderBy(x => x.Name))
				{
					filteredEvents.Remove(item);
					if (!IsTextFiltered || keepAllParent || item.Name.ToLower().Contains(textFilter))
					{
						if (item.EventTypeData.SubType != 0)
						{
							parentForChildren.Children.Add(item);
						}
					}
				}

				// The parent is kept when there is no search, when its name matches, or when at
				// least one child matched.
				if (!IsTextFiltered | keepAllParent | parentForChildren.Children.Count > 0)
				{
					filteredEvents.Add(parentForChildren);
				}
			}

			#endregion

			#region Keep only the filter

			if (IsTextFiltered)
			{
				// Matching is case-insensitive by lowering both sides; a top-level item survives
				// if its name or any child's name contains the text.
				filteredEvents = filteredEvents.Where(eventItem => eventItem.Name.ToLower().Contains(textFilter) || eventItem.Children.Any(x => x.Name.ToLower().Contains(textFilter))).ToList();
			}

			#endregion Keep only the filter
			m_eventItems.AddRange(filteredEvents.OrderBy(x => x.Name));
			m_isRefreshing = false;

			// The earlier selection no longer exists in the filtered list, so listeners are told
			// once, now that refreshing has ended.
			if (isUnselected && currentEvent != null)
			{
				SelectedEvent = null;
				OnSelectionChanged();
			}

			if (IsTextFiltered)
			{
				// Forces a layout pass so tree containers are generated now, letting the expansion
				// handler open the matching groups.
				m_tvEventTypes.UpdateLayout();
			}
		}

		private void OnQueryTimerTick(object sender, EventArgs e)
		{
			m_queryTimer.Stop();
			// Whitespace-only text is applied as an empty filter, which removes the search.
			if (!string.IsNullOrWhiteSpace(m_tbFilter.Text))
			{
				ApplyTextFilter(m_tbFilter.Text);
			}
			else
			{
				ApplyTextFilter(string.Empty);
			}

			SelectEventTypeItem(m_tvEventTypes.ItemContainerGenerator, SelectedEvent);
		}
		/// <summary>
		/// Initializes the event picker with a collection of EventTypeData and EntityType.
		/// </summary>
		/// <param name="workspace">Workspace</param>
		/// <param name="events">EventTypeData to display.</param>
		/// <param name="entityType">EntityType to display</param>
		/// <param name="dataProvider">Provides information about the events.</param>
		private void Initialize(IWorkspace workspace, IList<EventTypeData> events, EntityType entityType, IEventBrowserDataProvider dataProvider)
		{
			// Both arguments are required; Guard rejects nulls before any state changes.
			Guard.ArgumentNotNull(workspace, nameof(workspace));
			Guard.ArgumentNotNull(dataProvider, nameof(dataProvider));

			Workspace = workspace;
			Proxy = workspace.Proxy;
			// Kept separately so DataProviderSafe still has a provider if the property is cleared
			// later.
			m_fallbackDataProvider = dataProvider;
			DataProvider = dataProvider;

			if (IsSearchFocused)
			{
				SearchFocus();
			}

			m_eventTypeDatas.Clear();
			// Entity-type mode fills the selector and selects the requested type, whose change
			// callback builds the list. With an explicit events list the selector stays as it was
			// and this method does not rebuild the list.
			if (events == null)
			{
				FillEntityTypes();
				SelectedEntityType = entityType;
			}
			else
			{
				m_eventTypeDatas.AddRange(events);
			}

			SubscribeTreeView(m_tvEventTypes?.ItemContainerGenerator);
			// Set last so the DataProvider assignment above did not trigger
			// OnDataProviderChanged's fill.
			m_isInitialized = true;
		}

		/// <summary>
		/// Select item from the eventTypeData
		/// </summary>
		private void SelectEventTypeDataItem()
		{
			// Searches the top-level items, descending one level into the children of a parent
			// node.
			SelectEventTypeDataItem(m_tvEventTypes.ItemContainerGenerator, m_eventItems);
		}

		private void SelectEventTypeDataItem(ItemContainerGenerator itemContainerGenerator, IEnumerable<EventTypeItem> eventItems)
		{
			// Skipped when EventTypeData was just written from SelectedEvent, since the tree
			// already shows that selection.
			if (m_isUpdatingEvent)
			{
				return;
			}

			IsApplyingFilter = true;
			m_isSelectingEventTypeData = true;
			var td = EventTypeData;
			// Example: for Type 5, SubType 2, a top-level parent with Type 5 and SubType 0 fails
			// the direct match, so its children are searched. The child with SubType 2 is selected
			// and the parent expanded; if the child's container does not exist yet, selection is
			// deferred to its generator's StatusChanged.
			if (td != null && td.Type != (int)EventType.None && eventItems != null)
			{
				//Find existing item
				foreach (var eventTypeItem in eventItems)
				{
					if (eventTypeItem == null)
					{
						continue;
					}

					if (td.Type == eventTypeItem.EventTypeData.Type)
					{
						if (td.SubType == eventTypeItem.EventTypeData.SubType)
						{
							SelectedEvent = eventTypeItem;
							SelectEventTypeItem(itemContainerGenerator, eventTypeItem);
							break;
						}

						foreach (var item in eventTypeItem.Children)
						{
							if (td.SubType == item.EventTypeData.SubType)
							{
								SelectedEvent = item;
								if (itemContainerGenerator.ContainerFromItem(eventTypeItem) is TreeViewItem parent)
								{
									parent.IsExpanded = true;
									if (parent.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
									{
										SelectEventTypeItem(parent.ItemContainerGenerator, item);
									}
									else
									{
										parent.ItemContainerGenerator.StatusChanged += OnTreeViewItemReadyForSelection;
									}
								}
								break;
							}
						}
					}
				}
			}
			else
			{
				// With no usable EventTypeData, every generated top-level container and its
				// children are deselected.
				foreach (var item in m_tvEventTypes.ItemContainerGenerator.Items)
				{
					if (itemContainerGenerator.ContainerFromItem(item) is TreeViewItem parent)
					{
						parent.IsSelected = false;
						foreach (var child in parent.ItemContainerGenerator.Items)
						{
							if (parent.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem childItem)
							{
								childItem.IsSelected = false;
							}
						}
					}
				}
			}
			// If the top-level containers are not generated yet, selection is retried through
			// OnTreeViewItemReadyForSelection once they are.
			if (m_tvEventTypes.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
			{
				m_tvEventTypes.ItemContainerGenerator.StatusChanged += OnTreeViewItemReadyForSelection;
			}

			IsApplyingFilter = false;
			m_isSelectingEventTypeData = false;
		}

		private void SelectEventTypeItem(ItemContainerGenerator itemContainerGenerator, EventTypeItem item)
		{
			// Does nothing when the item has no generated container in the given generator, for
			// example a child looked up in the top-level generator.
			if (itemContainerGenerator.ContainerFromItem(item) is TreeViewItem treeViewItem)
			{
				treeViewItem.IsSelected = true;
				treeViewItem.BringIntoView();
			}
		}

		private void SubscribeTreeView(ItemContainerGenerator generator)
		{
			if (generator != null)
			{
				generator.StatusChanged += OnTreeViewItemItemContainerGeneratorStatusChanged;
			}
		}

		private void UnsubscribeTreeView(ItemContainerGenerator generator)
		{
			if (generator != null)
			{
				generator.StatusChanged -= OnTreeViewItemItemContainerGeneratorStatusChanged;
			}
		}

		private void UpdateFilterButtons()
		{
			// A null and an empty string count as equal, so an empty box with no applied filter is
			// not "modified".
			var modified = m_tbFilter.Text != TextFilter;
			if (string.IsNullOrEmpty(m_tbFilter.Text) && string.IsNullOrEmpty(TextFilter))
			{
				modified = false;
			}

			// Example: applied "door" with "doo" in the box shows the search button and hides the
			// clear button. Hidden rather than Collapsed keeps the buttons' layout space.
			m_btnTextSearch.Visibility = modified ? Visibility.Visible : Visibility.Hidden;
			m_btnClearTextSearch.Visibility = IsTextFiltered && !modified ? Visibility.Visible : Visibility.Hidden;
		}
		#endregion
	}
}
