/*
 * Hosts a row of filter dropdowns and reports changes to them through the FiltersChanged event.
 * Assigning Filters rebuilds FiltersDropDown: a Show All entry comes first, followed by one
 * SimpleFilterDropDown per filter, and a collection view then shows only the expanded ones.
 * Collapsed dropdowns are listed in a context menu opened by the More button, and choosing one
 * expands it again. Dropdown and inner-filter changes start a shared 500 ms DispatcherTimer, and
 * its tick raises FiltersChanged, so changes made while it runs are reported as one event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for SimpleFiltersContainer.xaml
    /// </summary>
    public partial class SimpleFiltersContainer : UserControl
    {
        #region Members
        /// <summary>
        /// Set once Dispose(true) has run, so later Dispose calls do nothing.
        /// </summary>
        private bool m_disposed;
        /// <summary>
        /// Delays FiltersChanged. It is started by DropDownFilterChanged and
        /// OnInnerFilterValueChanged, and stopped by its own tick.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer m_timer;
        #endregion

        #region Events
        /// <summary>
        ///  A delegate that informs when a filter has been changed
        /// </summary>
        public event EventHandler FiltersChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Container containing the filters that can be enabled/disabled by the user through the More Filters button
        /// </summary>
        public ObservableCollection<SimpleFilterDropDown> FiltersDropDown
        {
            get { return (ObservableCollection<SimpleFilterDropDown>)GetValue(FiltersDropDownProperty); }
            set { SetValue(FiltersDropDownProperty, value); }
        }

        /// <summary>
        /// Container containing the filters blocks
        /// </summary>
        public List<Platform.Windows.Controls.Filters.FilterBase> Filters
        {
            get { return (List<Platform.Windows.Controls.Filters.FilterBase>)GetValue(FiltersProperty); }
            set { SetValue(FiltersProperty, value); }
        }

        /// <summary>
        /// Container containing the filters blocks
        /// </summary>
        public ICollectionView FiltersView
        {
            get { return (ICollectionView)GetValue(FiltersViewProperty); }
            set { SetValue(FiltersViewProperty, value); }
        }
        #endregion

        #region Dependency properties
        /// <summary>
        /// FiltersViewProperty
        /// </summary>
        public static readonly DependencyProperty FiltersViewProperty =
            DependencyProperty.Register("FiltersView", typeof(ICollectionView), typeof(SimpleFiltersContainer), new PropertyMetadata(CollectionViewSource.GetDefaultView(null)));

        /// <summary>
        /// FiltersDropDownProperty
        /// </summary>
        public static readonly DependencyProperty FiltersDropDownProperty =
            DependencyProperty.RegisterAttached("FiltersDropDown", typeof(ObservableCollection<SimpleFilterDropDown>), typeof(SimpleFiltersContainer),
            new FrameworkPropertyMetadata(new ObservableCollection<SimpleFilterDropDown>()));

        /// <summary>
        /// FiltersProperty
        /// </summary>
        public static readonly DependencyProperty FiltersProperty =
            DependencyProperty.RegisterAttached("Filters", typeof(List<Platform.Windows.Controls.Filters.FilterBase>), typeof(SimpleFiltersContainer), new FrameworkPropertyMetadata(new List<Platform.Windows.Controls.Filters.FilterBase>(), FiltersChangedCallback));
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SimpleFiltersContainer()
        {
            m_disposed = false;
            m_timer = new System.Windows.Threading.DispatcherTimer();
            m_timer.Interval = TimeSpan.FromMilliseconds(500);
            m_timer.Tick += OnTimerTick;

            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Raises the <see cref="FiltersChanged"/> event.
        /// </summary>
        protected virtual void OnFilterChanged()
        {
            if (FiltersChanged != null)
            {
                FiltersChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stops the timer before raising the event, so each started interval produces exactly one
        /// FiltersChanged.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs eventArgs)
        {
            m_timer.Stop();
            OnFilterChanged();
        }

        /// <summary>
        /// Shows the More button only when at least two dropdowns are collapsed. For example, one
        /// collapsed dropdown leaves the button collapsed, and two make it visible.
        /// </summary>
        private void RefreshMoreButtonVisibility()
        {
            // The index lookup gives the same element as t, so this counts every dropdown whose
            // inner filter is not expanded, including Show All.
            int activeNotExpadedfilters = FiltersDropDown.Where((t, i) => !FiltersDropDown.ElementAt(i).InnerFilter.IsExpanded).Count();
            m_moreButton.Visibility = activeNotExpadedfilters > 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Initialize the filter view to display the filterDropDown
        /// </summary>
        private void InitializeFiltersView()
        {
            // Builds a new view over the current FiltersDropDown instance, so it must run after
            // the callback replaces that collection.
            var cvs = new CollectionViewSource { Source = FiltersDropDown };

            FiltersView = cvs.View;
            // The predicate is not re-run on its own when IsExpanded changes, so the code that
            // changes expansion must call FiltersView.Refresh.
            FiltersView.Filter += FiltersFilter;
        }

        #region Events Handlers

        /// <summary>
        /// Runs when Filters receives a new value. A null value or a non-list value leaves the
        /// current dropdowns untouched.
        /// </summary>
        private static void FiltersChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var container = dependencyObject as SimpleFiltersContainer;
            if (container == null)
            {
                return;
            }

            var list = dependencyPropertyChangedEventArgs.NewValue as List<Platform.Windows.Controls.Filters.FilterBase>;
            if (list == null)
            {
                return;
            }

            // Detaches the old dropdowns' FilterChanged handlers before the collection is emptied
            // and replaced, so the old dropdowns no longer reach this container.
            container.ClearFiltersHandlers();
            container.FiltersDropDown.Clear();
            container.FiltersDropDown = new ObservableCollection<SimpleFilterDropDown>();
            // Show All is an ordinary FilterBase. It is recognised later only by its title,
            // through IsShowAllFilter.
            var showAllFilter = new FilterBase { Title = TLanguage.GetString(4545)/* Show All*/, IsApplied = false };
            var showAllDropDown = new SimpleFilterDropDown {InnerFilter = showAllFilter, DataContext = showAllFilter};

            container.FiltersDropDown.Add(showAllDropDown);

            int index = 0;
            foreach (var filter in list)
            {
                var newFilterDropDown = new SimpleFilterDropDown { InnerFilter = filter, DataContext = filter, Margin = new Thickness(5, 4, 5, 4) };
                //setting the margin the same as when assigning directly to filter dropdown
                //so that when the new filter's IsApplied is set it doesn't trigger the container's filter changed

                newFilterDropDown.BeginIgnoreValueChanged();

                // A filter that is not applied, or is applied but empty, counts as inactive. An
                // inactive filter that is not mandatory is switched off, and every other filter
                // keeps its applied state.
                if (!newFilterDropDown.InnerFilter.IsApplied || (newFilterDropDown.InnerFilter.IsApplied && newFilterDropDown.InnerFilter.IsEmpty))
                {
                    if (!newFilterDropDown.InnerFilter.IsMandatory)
                    {
                        newFilterDropDown.InnerFilter.IsApplied = false;
                        newFilterDropDown.IsContentApplied = false;
                    }
                    else
                    {
                        //refreshing the value to have the summary format (IsApplied=true => summary)
                        //force the value change even though the value of newFilterDropDown.InnerFilter.IsApplied is the same
                        bool isApplied = newFilterDropDown.InnerFilter.IsApplied;
                        // Setting the opposite value and then the original one forces a change
                        // notification even though the final value is unchanged.
                        newFilterDropDown.InnerFilter.IsApplied = !isApplied;
                        newFilterDropDown.InnerFilter.IsApplied = isApplied;
                    }
                }
                else
                {
                    //refreshing the value to have the summary format (IsApplied=true => summary)
                    //force the value change even though the value of newFilterDropDown.InnerFilter.IsApplied is the same
                    bool isApplied = newFilterDropDown.InnerFilter.IsApplied;
                    newFilterDropDown.InnerFilter.IsApplied = !isApplied;
                    newFilterDropDown.InnerFilter.IsApplied = isApplied;
                }

                // The IsApplied changes above happen between Begin and EndIgnoreValueChanged on
                // the dropdown.
                newFilterDropDown.EndIgnoreValueChanged();

                // The first three real filters (index 0 to 2) are always expanded. Later filters
                // stay expanded only if they are still applied after the normalisation above, so
                // for example a fifth filter that is not applied starts collapsed.
                if (index > 2 && !filter.IsApplied)
                {
                    newFilterDropDown.InnerFilter.IsExpanded = false;
                }
                else
                {
                    newFilterDropDown.InnerFilter.IsExpanded = true;
                }

                // Expand and collapse changes from the dropdown arrive through FiltersChanged.
                // Value changes arrive through ValueChanged, and both paths end in a timer start.
                newFilterDropDown.FilterChanged += container.DropDownFilterChanged;
                newFilterDropDown.InnerFilter.ValueChanged += container.OnInnerFilterValueChanged;

                container.FiltersDropDown.Add(newFilterDropDown);
                index++;
            }
            container.RefreshMoreButtonVisibility();
            container.InitializeFiltersView();
            // Raised directly rather than through the timer, so listeners hear about the rebuilt
            // set at once.
            container.OnFilterChanged();
        }

        /// <summary>
        /// Call back when inner filter changes (for example retrieves new entities).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnInnerFilterValueChanged(object sender, EventArgs e)
        {
            // Calling Start while the timer is already running does not add another tick. A burst
            // of value changes therefore ends in a single FiltersChanged.
            m_timer.Start();
        }

        /// <summary>
        /// A dropdown's change may alter which filters are expanded, so the view and the More
        /// button are brought up to date before the notification is scheduled.
        /// </summary>
        private void DropDownFilterChanged(object sender, EventArgs e)
        {
            FiltersView.Refresh();
            RefreshMoreButtonVisibility();

            m_timer.Start();
        }

        private void ClearFiltersHandlers()
        {
            foreach (var dropDownFilter in FiltersDropDown)
            {
                dropDownFilter.FilterChanged -= DropDownFilterChanged;
            }
        }

        /// <summary>
        /// Only SimpleFilterDropDown items whose inner filter is expanded appear in FiltersView.
        /// </summary>
        private static bool FiltersFilter(object o)
        {
            var filter = o as SimpleFilterDropDown;
            return filter != null && (filter.InnerFilter.IsExpanded);
        }

        /// <summary>
        /// The menu is rebuilt on every click from the dropdowns that are collapsed at that moment.
        /// The click is marked handled after the menu opens.
        /// </summary>
        private void MoreButtonClicked(object sender, RoutedEventArgs e)
        {
            m_contextMenu.Items.Clear();

            foreach (var filter in FiltersDropDown)
            {
                if (filter.InnerFilter.IsExpanded) continue;

                var menuItem = new MenuItem
                {
                    Header = filter.InnerFilter.Title,
                    DataContext = filter
                };

                menuItem.Click += MenuItemOnClick;
                m_contextMenu.Items.Add(menuItem);

                // Show All is first in FiltersDropDown, so when it is collapsed its entry is first
                // in the menu and the separator sets it apart from the real filters.
                if (IsShowAllFilter(filter))
                {
                    m_contextMenu.Items.Add(new Separator());
                }
            }

            m_contextMenu.IsOpen = true;
            e.Handled = true;
        }

        /// <summary>
        /// The menu item's DataContext carries the dropdown it stands for. Any other sender or
        /// DataContext is ignored.
        /// </summary>
        private void MenuItemOnClick(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            if (menuItem == null)
            {
                return;
            }

            var filter = menuItem.DataContext as SimpleFilterDropDown;

            if (filter == null)
            {
                return;
            }

            // Choosing Show All expands every real filter but leaves the Show All entry collapsed,
            // so it can still be offered in the menu.
            if (IsShowAllFilter(filter))
            {
                foreach (SimpleFilterDropDown filterElement in FiltersDropDown)
                {
                    if(!IsShowAllFilter(filterElement))
                        ExpandFilter(filterElement);
                }
            }
            else
            {
               ExpandFilter(filter);
            }

            // Refresh is needed because ExpandFilter changed IsExpanded, which the view does not
            // detect by itself.
            FiltersView.Refresh();
            RefreshMoreButtonVisibility();

            e.Handled = true;
        }

        /// <summary>
        /// Already-expanded dropdowns are skipped, so their applied state is not overwritten.
        /// </summary>
        private static void ExpandFilter(SimpleFilterDropDown filter)
        {
            if (filter == null || filter.InnerFilter.IsExpanded)
            {
                return;
            }

            filter.InnerFilter.IsExpanded = true;
            // Restores whatever applied state the dropdown recorded when it was collapsed, then
            // resets its content-applied flag.
            filter.InnerFilter.IsApplied = filter.WasAppliedBeforeCollapsing;
            filter.ResetIsContentAppliedProperty();
        }

        /// <summary>
        /// Returns false when the dropdown or its inner filter is null.
        /// </summary>
        private static bool IsShowAllFilter(SimpleFilterDropDown filter)
        {
            if (filter == null || filter.InnerFilter == null)
            {
                return false;
            }

            // Any dropdown whose title equals this localized string is treated as Show All. The
            // comparison is exact and case-sensitive.
            return filter.InnerFilter.Title.Equals(TLanguage.GetString(4545)/*"Show All"*/);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Does nothing when disposing is false or cleanup has already run. Otherwise it detaches
        /// the current dropdowns' FilterChanged handlers and marks the control disposed.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposing || m_disposed)
            {
                return;
            }

            ClearFiltersHandlers();
            m_disposed = true;
        }

        #endregion
    }
}
