using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Configuration.ApplicationSettings;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    /// <summary>
    /// Interaction logic for QuickSearchTextBox.xaml.
    /// </summary>
    public partial class QuickSearchTextBox : IDisposable
    {
        public static readonly DependencyProperty TextSearchProperty = DependencyProperty.Register("TextSearch", typeof(string), typeof(QuickSearchTextBox), new UIPropertyMetadata(string.Empty, OnPropertyTextSearchChanged));
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(QuickSearchTextBox), new PropertyMetadata(TLanguage.GetString(2482)));
        private static readonly ResultItem NoResultItem = new ResultItem { Name = TLanguage.GetString(5035) };
        /// <summary>
        /// The sentinel priority lets ClearSearch recognise this item. The no-result item is static
        /// and shared by all instances; this item belongs to each instance.
        /// </summary>
        private readonly ResultItem SeeAllResultsItem = new ResultItem { Name = TLanguage.GetString(9783), Priority = SeeAllResultsPriority };
        private readonly DispatcherTimer m_timer;
        private const int SeeAllResultsPriority = 99999;
        private ICollectionView m_resultsView;

        static QuickSearchTextBox()
        {
            // The delay is read once per process and applies to every instance. It defaults to 500
            // ms when no presentation settings exist.
            var settings = ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase;
            var delay = 500;
            if (settings?.Presentation != null)
            {
                delay = settings.Presentation.SearchTimer;
            }

            TimerDelay = TimeSpan.FromMilliseconds(delay);
        }

        /// <summary>
        /// Constructor for the QuickSearchTextBox.
        /// </summary>
        public QuickSearchTextBox()
        {
            // The results collection and view must exist before InitializeComponent. The XAML
            // binds ItemsSource to ResultsView, which raises no change notification, so a later
            // assignment would not be seen.
            PreInitializeComponent();
            InitializeComponent();
            IsVisibleChanged += OnIsVisibleChanged;

            // Executing the see all item starts a new query to get the full results
            SeeAllResultsItem.Execute = () =>
            {
                LaunchQuery(true);
                // Returning false keeps the home page shown while the full query runs.
                return false;
            };

            // The timer is created stopped. OnTextSearchChanged starts it.
            m_timer = new DispatcherTimer(TimerDelay, DispatcherPriority.Background, OnTextChangedTick, Dispatcher);
            m_timer.Stop();
            GotFocus += OnGotFocus;
        }

        /// <summary>
        /// The current search result.
        /// </summary>
        public List<KeyValuePair<string, ResultItem>> AllResults { get; private set; }

        /// <summary>
        /// The current search result.
        /// </summary>
        public ObservableCollection<ResultItem> Results { get; private set; }

        /// <summary>
        /// Collection view of the current search results.
        /// </summary>
        public ICollectionView ResultsView => m_resultsView;

        /// <summary>
        /// The search query.
        /// </summary>
        public string TextSearch
        {
            get { return (string)GetValue(TextSearchProperty); }
            set { SetValue(TextSearchProperty, value); }
        }

        /// <summary>
        /// The watermark. 
        /// </summary>
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// The current workspace.
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Delay before refreshing the result.
        /// </summary>
        private static TimeSpan TimerDelay { get; set; }

        /// <summary>
        /// Event is fired when executing a research result.
        /// </summary>
        public event EventHandler ResultExecuted;

        /// <summary>
        /// Event is fired when search is launched.
        /// </summary>
        public event EventHandler<QuickSearchEventArgs> SearchLaunched;

        /// <summary>
        /// Handle when text is changed.
        /// TextSearch is now a dependency property.
        /// </summary>
        private static void OnPropertyTextSearchChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is QuickSearchTextBox textBox)
            {
                textBox.OnTextSearchChanged();
            }
        }

        /// <summary>
        /// The clear  search button was clicked.
        /// </summary>
        private void OnButtonClearClicked(object sender, MouseButtonEventArgs e)
        {
            // Going through the property also closes the popup, because an empty text reaches
            // OnTextSearchChanged.
            TextSearch = string.Empty;
        }

        /// <summary>
        /// The control got focus.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focus given to the user control is forwarded to the inner text box.
            m_searchTextbox.Focus();
        }

        /// <summary>
        /// Show all results lines for the hyperlink cliked.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnHyperlinkMoreClicked(object sender, RoutedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                // Tag holds the group name, which is the Category value used for grouping. This
                // adds the items that the four-per-category limit hid. Contains skips the ones
                // already shown, and grouping places the added items under their category.
                var category = (string)textBlock.Tag;
                foreach (var item in AllResults.Where(item => item.Key == category))
                {
                    if (!Results.Contains(item.Value))
                    {
                        Results.Add(item.Value);
                    }
                }

                // The count text comes from a converter with no change notification, so it is
                // refreshed by hand.
                var expression = textBlock.GetBindingExpression(TextBlock.TextProperty);
                expression?.UpdateTarget();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Hide results when the visible properties change for no reason.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                HideResults();
            }
        }

        /// <summary>
        /// PreviewMouseLeftButton down on a result item.
        /// </summary>
        /// <param name="sender">Selected item.</param>
        /// <param name="e">Arguments.</param>
        private void OnResultItemPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press stops the list item from processing it, so selection and focus
            // stay with the search box. The item runs on button up instead.
            e.Handled = true;
        }

        /// <summary>
        /// PreviewMouseLeftButton up on a result item.
        /// </summary>
        /// <param name="sender">Selected item.</param>
        /// <param name="e">Arguments.</param>
        private void OnResultItemPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The popup is closed before the item runs, so it stays closed even if Execute throws.
            // ResultExecuted is raised only on this mouse path, not on Return.
            HideResults();
            if (sender is FrameworkElement fe)
            {
                Execute(fe.DataContext as ResultItem);
                ResultExecuted?.Invoke(this, EventArgs.Empty);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Mouse hover over an item.
        /// </summary>
        /// <param name="sender">Item selection.</param>
        /// <param name="e">Arguments.</param>
        private void OnResultItemMouseOver(object sender, MouseEventArgs e)
        {
            if (sender is ListBoxItem listBoxItem)
            {
                // Hover selects the item, so Return runs the hovered item and the arrow keys
                // continue from it.
                listBoxItem.IsSelected = true;
            }
        }

        /// <summary>
        /// Key down event.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Key event arguments.</param>
        private void OnSearchTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // While the popup is closed, the key is left unhandled for the text box's default
                // behaviour.
                if (!m_popup.IsOpen)
                {
                    return;
                }

                // Down wraps from the last item, which is the see-all or no-result item, back to
                // the first.
                if (m_resultList.SelectedIndex < m_resultList.Items.Count - 1)
                {
                    m_resultList.SelectedIndex++;
                }
                else
                {
                    m_resultList.SelectedIndex = 0;
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Next)
            {
                if (!m_popup.IsOpen)
                {
                    return;
                }

                var incremented = false;
                // IsSynchronizedWithCurrentItem keeps CurrentItem equal to the selection. Page
                // Down jumps to the first item of the next group. From the last group, or if no
                // such move happens, it selects the last item.
                var currentItem = m_resultsView.CurrentItem;
                for (var i = 0; i < m_resultsView.Groups.Count; i++)
                {
                    var group = (CollectionViewGroup)m_resultsView.Groups[i];
                    if (group.Items.Contains(currentItem) && i < m_resultsView.Groups.Count - 1)
                    {
                        var nextGroup = (CollectionViewGroup)m_resultsView.Groups[i + 1];
                        if (nextGroup.ItemCount > 0)
                        {
                            var item = nextGroup.Items[0];
                            m_resultList.SelectedItem = item;
                            incremented = true;
                            break;
                        }
                    }
                }

                if (!incremented)
                {
                    m_resultList.SelectedIndex = m_resultList.Items.Count - 1;
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Prior)
            {
                if (!m_popup.IsOpen)
                {
                    return;
                }

                var previous = false;
                // Page Up jumps to the first item of the previous group, not to the top of the
                // current group. From the first group it selects index 0.
                var currentItem = m_resultsView.CurrentItem;
                for (var i = 0; i < m_resultsView.Groups.Count; i++)
                {
                    var group = (CollectionViewGroup)m_resultsView.Groups[i];
                    if (group.Items.Contains(currentItem) && i > 0)
                    {
                        var previousGroup = (CollectionViewGroup)m_resultsView.Groups[i - 1];
                        if (previousGroup.ItemCount > 0)
                        {
                            var item = previousGroup.Items[0];
                            m_resultList.SelectedItem = item;
                            previous = true;
                            break;
                        }
                    }
                }

                if (!previous)
                {
                    m_resultList.SelectedIndex = 0;
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                if (!m_popup.IsOpen)
                {
                    return;
                }

                // Up wraps from the first item to the last.
                if (m_resultList.SelectedIndex > 0)
                {
                    m_resultList.SelectedIndex--;
                }
                else
                {
                    m_resultList.SelectedIndex = m_resultList.Items.Count - 1;
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // The pending debounced query is cancelled so it cannot fire after Return.
                m_timer.Stop();
                // With a selection in the open popup, Return runs that item and clears the selection, so the next
                // Return without a selection launches a full search. The no-result item has no
                // Execute and does nothing.
                if (m_popup.IsOpen && m_resultList.SelectedIndex >= 0)
                {
                    var item = m_resultList.SelectedItem as ResultItem;
                    Execute(item);
                    m_resultList.SelectedIndex = -1;
                }
                else
                {
                    LaunchQuery(true);
                }

                HideResults();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                // Clearing the text also closes the popup through OnTextSearchChanged.
                TextSearch = string.Empty;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Tick the timer on text changed. This will prevent too many queries when the user is still typing.
        /// </summary>
        private void OnTextChangedTick(object sender, EventArgs e)
        {
            // Stopping makes the tick one-shot, so one pause launches one query.
            m_timer.Stop();
            LaunchQuery();
        }

        /// <summary>
        /// Change in the search criterion.
        /// </summary>
        private void OnTextSearchChanged()
        {
            m_timer.Stop();
            // Each change restarts the timer, so a query fires only once the delay has passed
            // after the last keystroke and the text has at least three characters. For example,
            // with a 500 ms delay, typing "cam" then pausing queries once. One or two characters
            // neither query nor close the popup.
            if (TextSearch.Length >= 3)
            {
                m_timer.Start();
            }
            else if (TextSearch.Length == 0)
            {
                m_popup.IsOpen = false;
            }
        }

        /// <summary>
        /// Append a new set of results.
        /// </summary>
        /// <param name="searchResults">New list of results.</param>
        public void AppendResults(List<ResultItem> searchResults)
        {
            // The trailing fixed items are removed so they are not counted and can be re-added
            // last. hasResults is taken after removal, so the selection resets to 0 only when
            // nothing was shown before.
            Results.Remove(SeeAllResultsItem);
            Results.Remove(NoResultItem);
            var hasResults = Results.Count > 0;
            if (searchResults != null)
            {
                // Categorize the results, showing at most four per category
                foreach (var searchResult in searchResults)
                {
                    AllResults.Add(new KeyValuePair<string, ResultItem>(searchResult.Category, searchResult));
                    // The count includes the item just added, so "< 5" admits the first four per
                    // category. For example, a fifth result in one category gives a count of 5 and
                    // is kept only in AllResults.
                    var count = AllResults.Count(item => item.Key == searchResult.Category);
                    if (count < 5)
                    {
                        Results.Add(searchResult);
                    }
                }
            }

            if (Results.Count > 0)
            {
                if (!hasResults)
                {
                    m_resultList.SelectedIndex = 0;
                }

                // The shown total is AllResults.Count, which spans all categories and includes the
                // hidden items.
                SeeAllResultsItem.Name = string.Format(TLanguage.GetString(9783), AllResults.Count);
                Results.Add(SeeAllResultsItem);
            }
            else
            {
                Results.Add(NoResultItem);
            }

            ShowResults();
        }

        /// <summary>
        /// Clear the current results.
        /// </summary>
        public void ClearResults()
        {
            Results.Clear();
            AllResults.Clear();
            HideResults();
        }

        /// <summary>
        /// Initialize the control.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;

            // This gives the group-header converter access to this control.
            if (Resources["CategoryToCountConverter"] is CategoryToCountConverter converter)
            {
                converter.Initialize(this);
            }
        }

        /// <summary>
        /// Insert a new set of results.
        /// </summary>
        /// <param name="searchResults">New list of items.</param>
        public void InsertResults(List<ResultItem> searchResults)
        {
            // Unlike AppendResults, this replaces everything and always selects the first item.
            Results.Clear();
            AllResults.Clear();
            if (searchResults != null)
            {
                foreach (var searchResult in searchResults)
                {
                    // Categorize the results, showing at most four per category
                    AllResults.Add(new KeyValuePair<string, ResultItem>(searchResult.Category, searchResult));
                    var count = AllResults.Count(item => item.Key == searchResult.Category);
                    if (count < 5)
                    {
                        Results.Add(searchResult);
                    }
                }
            }

            if (Results.Count > 0)
            {
                m_resultList.SelectedIndex = 0;
                SeeAllResultsItem.Name = string.Format(TLanguage.GetString(9783), AllResults.Count);
                Results.Add(SeeAllResultsItem);
            }
            else
            {
                Results.Add(NoResultItem);
            }

            ShowResults();
        }

        /// <summary>
        /// Clear Search after a search execute. 
        /// </summary>
        /// <param name="result">Selected item</param>
        private void ClearSearch(ResultItem result)
        {
            // See-all launches a full query with the current text, so the text must stay.
            if (result.Priority.Equals(SeeAllResultsPriority))
            {
                return;
            }

            TextSearch = string.Empty;
            // Focus moves off the text box after a real item runs. Whether the move succeeds is
            // ignored.
            _ = m_searchTextbox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
        }

        /// <summary>
        /// Execute selected item.
        /// </summary>
        /// <param name="item">Result item.</param>
        private void Execute(ResultItem item)
        {
            if (item == null || item.Execute == null)
            {
                return;
            }

            try
            {
                // The AppStarting cursor shows while the item runs. The reset in finally is posted
                // at Loaded priority so it runs after the resulting layout, and it also runs if
                // Execute throws.
                Mouse.SetCursor(Cursors.AppStarting);
                var wasClosed = item.Execute();
                // The cast throws if Workspace is another type. A null Workspace fails on
                // Services, so Initialize must have set a workspace before any item runs.
                var workspace = (Lantedor.Workspace.IWorkspace)Workspace;
                workspace.Services.Get<IHomeService>()?.AddRecentlyUsed(item.Id);

                // The home page is hidden only when the item asks for it and the monitor has an
                // active page.
                if (wasClosed && workspace?.ActiveMonitor?.ActivePage != null && workspace.ActiveMonitor.Window is MonitorWindowBase monitorWindow)
                {
                    monitorWindow.HideHomePage();
                }

                // This is reached only if Execute did not throw.
                ClearSearch(item);

            }
            finally
            {
                _ = Dispatcher.BeginInvoke(new System.Action(() =>
                    Mouse.SetCursor(Cursors.Arrow)), DispatcherPriority.Loaded);
            }
        }

        /// <summary>
        /// Hide the results popup.
        /// </summary>
        private void HideResults()
        {
            m_popup.IsOpen = false;
        }

        /// <summary>
        /// Search was launched.
        /// </summary>
        private void LaunchQuery(bool isFullSearch = false)
        {
            SearchLaunched?.Invoke(this, new QuickSearchEventArgs(TextSearch, isFullSearch));
        }

        /// <summary>
        /// Handle the PreInitializeComponent.
        /// </summary>
        private void PreInitializeComponent()
        {
            AllResults = new List<KeyValuePair<string, ResultItem>>();
            Results = new ObservableCollection<ResultItem>();
            m_resultsView = CollectionViewSource.GetDefaultView(Results);
            if (m_resultsView != null)
            {
                m_resultsView.GroupDescriptions.Add(new PropertyGroupDescription("Category"));
                m_resultsView.Refresh();
            }
        }

        /// <summary>
        /// Show the results popup.
        /// </summary>
        private void ShowResults()
        {
            // The popup opens only while the control is visible. StaysOpen false lets a click
            // outside close it.
            if (IsVisible && !m_popup.IsOpen)
            {
                m_popup.PlacementTarget = m_searchTextbox;
                m_popup.StaysOpen = false;
                m_popup.IsOpen = true;
            }
        }

        /// <summary>
        /// Dispose the control.
        /// </summary>
        public void Dispose()
        {
            // The tick handler is detached so a pending tick no longer launches a query.
            m_timer.Tick -= OnTextChangedTick;
        }

        /// <summary>
        /// Represents a search result.
        /// </summary>
        public class ResultItem
        {
            /// <summary>
            /// Gets or sets the category of the result item.
            /// </summary>
            public string Category { get; set; }

            /// <summary>
            /// Gets or sets the execute.
            /// </summary>
            /// <returns>
            /// True when the home page should be hidden.
            /// </returns>
            public Func<bool> Execute { get; set; }

            /// <summary>
            /// Gets or sets the icon.
            /// </summary>
            public ImageSource Icon { get; set; }

            /// <summary>
            /// Gets or sets the ID.
            /// </summary>
            public Guid Id { get; set; }

            /// <summary>
            /// Gets or sets the name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Priority.
            /// </summary>
            public int Priority { get; set; }
        }
    }
}
