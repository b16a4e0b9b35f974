/*
 * Lists the widget tools a workspace can create, grouped under headers by category and filtered by
 * a search box. The tools are loaded once, lazily, through WidgetHelper, and PopulateCategories
 * derives the distinct categories from them once. PopulateWidgets then rebuilds the stack of
 * category headers, each holding a new WidgetToolbox tied to the dashboard. Initialize must run
 * first, because it supplies the workspace and dashboard and fills m_categories, which
 * PopulateWidgets orders. Search events rebuild the list with the typed text or with no filter,
 * and Dispose releases toolboxes, tools, search subscriptions and the logger.
 */
using Lantedor.Utils;
using Lantedor.Diagnostics.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Platform.Interfaces;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Dashboard;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Panel to show the available instanciable widgets in a Workspace
    /// </summary>
    public partial class WidgetPanel : UserControl, IDisposable
    {
        #region Variables
        private ILogger Logger { get; }
        private DashboardPanel m_dashboard;
        private bool m_widgetsRegistered;
        private List<IWidgetCategory> m_categories;
        /// <summary>
        /// The first access calls GetWidgetTools with the current m_workspace, so it must come
        /// after Initialize stores the workspace. The list is then reused by every rebuild until
        /// Dispose sets it back to null.
        /// </summary>
        internal List<WidgetTool> Widgets => m_widgets ?? (m_widgets = WidgetHelper.GetWidgetTools(m_workspace, Logger));
        private IWorkspace m_workspace;
        private List<WidgetTool> m_widgets;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="WidgetPanel"/> class.
        /// </summary>
        public WidgetPanel()
        {
            InitializeComponent();
            Logger = GlobalLogManager.CreateInstanceLogger(this);
        }

        public void Dispose()
        {
            // The toolboxes in the stack are disposed first, then each cached tool, skipping null
            // entries.
            ClearWidgets();
            if (m_widgets != null)
            {
                foreach (WidgetTool w in m_widgets)
                {
                    w?.Dispose();
                }
                m_widgets.Clear();
            }
            m_widgets = null;

            // Detaching these handlers stops the search box from calling back into this panel
            // after disposal.
            m_searchBox.QuerySuggested -= OnSearchQuerySuggested;
            m_searchBox.FilterCleared -= OnSearchCleared;
            m_searchBox.SearchExpanded -= OnSearchExpanded;
            m_searchBox.SearchCollapsed -= OnSearchCollapsed;
            m_searchBox = null;

            Logger.Dispose();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="dashboard">The dashboard the widgets are added to.</param>
        public void Initialize(IWorkspace workspace, DashboardPanel dashboard)
        {
            m_workspace = workspace;
            m_dashboard = dashboard;
            // Categories must exist before PopulateWidgets iterates them. The first fill passes
            // false, so no existing children are cleared.
            PopulateCategories();
            PopulateWidgets("", false);
        }

        private void ClearWidgets()
        {
            // For each header control, the WidgetToolbox content is disposed and detached before
            // all children are removed.
            foreach (var widget in m_stackWidgets.Children)
            {
                var headeredContentControl = widget as HeaderedContentControl;
                if (headeredContentControl != null)
                {
                    var toolbox = headeredContentControl.Content as WidgetToolbox;
                    if (toolbox != null)
                    {
                        toolbox.Dispose();
                    }
                    headeredContentControl.Content = null;
                }
            }
            m_stackWidgets.Children.Clear();
        }

        /// <summary>
        /// Populate groups and widgets.
        /// </summary>
        /// <param name="filter">The filter to apply.</param>
        /// <param name="clearWidgets">True to clean existing widgets.</param>
        public void PopulateWidgets(string filter = "", bool clearWidgets = true)
        {
            // Defaults to true; only Initialize passes false.
            if(clearWidgets)
            {
                ClearWidgets();
            }

            List<WidgetTool> widgets = Widgets;
            // With no tools at all the method returns here, leaving the stack as ClearWidgets left
            // it.
            if (!widgets.Any())
                return;

            // A null filter is kept as is and later treated like an empty one by the IsNullOrEmpty
            // test.
            if(filter != null)
            {
                filter = Lantedor.Utils.Utilities.RemoveDiacritics(filter);
            }
            // Categories are shown in ascending Priority. OrderBy is stable, so categories with
            // equal priority keep the order in which PopulateCategories found them.
            IEnumerable<IWidgetCategory> orderedCategories = m_categories.OrderBy(i => i.Priority);
            foreach (IWidgetCategory category in orderedCategories)
            {
                string cat = Utilities.RemoveDiacritics(category.Name);
                var categoryWidgetList = new List<WidgetTool>();
                foreach (WidgetTool widget in widgets)
                {
                    // Skips uncategorized tools, tools of other categories, and tools the
                    // workspace has no privilege for.
                    if (widget.Category == null || widget.Category.Id != category.Id || !widget.HasPrivilege(m_workspace))
                        continue;

                    string name = Utilities.RemoveDiacritics(widget.WidgetName);
                    string description = Utilities.RemoveDiacritics(widget.Description);

                    // A tool matches when the filter is empty or appears, case-insensitively and
                    // with diacritics removed, in its name, its description or its category name.
                    // For example, the filter "cam" against the category "Cameras" keeps every
                    // privileged tool in that category.
                    if (string.IsNullOrEmpty(filter) ||
                        name.Contains(filter, StringComparison.InvariantCultureIgnoreCase) ||
                        (widget.Description != null && description.Contains(filter, StringComparison.InvariantCultureIgnoreCase)) ||
                        cat.Contains(filter, StringComparison.InvariantCultureIgnoreCase))
                    {
                        categoryWidgetList.Add(widget);
                    }
                }
                // Categories with no matching tool get no header at all.
                if (categoryWidgetList.Any())
                {
                    CreateCategoryForWidgets(category.Name, categoryWidgetList, filter);
                }
            }
            // Uncategorized widgets pass through the same privilege check as categorized
            // widgets.
            AddUncategorizedWidgets(widgets, filter);
        }

        private void OnSearchQuerySuggested(object sender, EventArgs e)
        {
            // Only a WidgetSearch sender with non-null text triggers a rebuild, and that rebuild
            // clears the stack first.
            var search = sender as WidgetSearch;
            if (search?.Text == null)
                return;

            PopulateWidgets(search.Text);
        }

        private void OnSearchCleared(object sender, EventArgs e)
        {
            // The default arguments mean no filter and a cleared stack, so every privileged tool
            // is listed again.
            PopulateWidgets();
        }

        // Hide top label when the search box is open
        private void OnSearchExpanded(object sender, EventArgs e)
        {
            m_topLabel.Visibility = Visibility.Collapsed;
        }

        // Show top label when the search box is closed
        private void OnSearchCollapsed(object sender, EventArgs e)
        {
            m_topLabel.Visibility = Visibility.Visible;
        }

        // Expand the search box when the user clicks on the top label
        private void LabelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_searchBox.ExpandSearch();
        }

        private void PopulateCategories()
        {
            // Runs only once, so later Initialize calls keep the categories found the first time.
            if (m_widgetsRegistered)
                return;

            m_categories = new List<IWidgetCategory>();

            Logger.TraceDebug("Populate categories started...");

            List<WidgetTool> widgets = Widgets;
            foreach (WidgetTool widget in widgets)
            {
                if (widget.Category == null)
                    continue;

                // Categories are deduplicated by Id, and the first category object seen for an Id
                // is the one kept.
                if (!m_categories.Any(i => i.Id == widget.Category.Id))
                {
                    m_categories.Add(widget.Category);
                }
            }

            Logger.TraceDebug("Populate categories finished. {0} categories found (excluding non-categorized)", m_categories.Count);

            // Categories and widgets are cached from this point
            m_widgetsRegistered = true;
        }

        private void AddUncategorizedWidgets(List<WidgetTool> widgets, string filter)
        {
            var categoriesList = new List<WidgetTool>();
            foreach (WidgetTool widget in widgets)
            {
                // Collects privileged tools without a category; the filter is applied later in
                // CreateCategoryForWidgets.
                if (widget.Category == null && widget.HasPrivilege(m_workspace))
                {
                    categoriesList.Add(widget);
                }
            }
            if (categoriesList.Any())
            {
                // The group's header text comes from the localized string resources.
                CreateCategoryForWidgets(TLanguage.GetString(708), categoriesList, filter);
            }
        }

        private void CreateCategoryForWidgets(string category, List<WidgetTool> widgets, string filter)
        {
            // Each rebuild creates a fresh toolbox per category, which ClearWidgets disposes on
            // the next rebuild.
            var widgetToolbox = new WidgetToolbox(m_workspace);
            widgetToolbox.Initialize(m_dashboard);
            string cat = Utilities.RemoveDiacritics(category);

            Control container = CreateContainerForCategory(category, widgetToolbox);
            m_stackWidgets.Children.Add(container);
            // Tools are listed by name and filtered again with the same test as PopulateWidgets.
            foreach (WidgetTool widget in widgets.OrderBy(x => x.WidgetName))
            {
                string name = Utilities.RemoveDiacritics(widget.WidgetName);
                string description = Utilities.RemoveDiacritics(widget.Description);

                if (string.IsNullOrEmpty(filter) ||
                    name.Contains(filter, StringComparison.InvariantCultureIgnoreCase) ||
                    (widget.Description != null && description.Contains(filter, StringComparison.InvariantCultureIgnoreCase)) ||
                    cat.Contains(filter, StringComparison.InvariantCultureIgnoreCase))
                {
                    widgetToolbox.AvailableWidgets.Add(widget);
                }
            }
            // Collapses the header when no tool passed the filter, which can happen for the
            // uncategorized group because its tools were not filtered beforehand.
            container.Visibility = widgetToolbox.AvailableWidgets.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private Control CreateContainerForCategory(string categoryName, WidgetToolbox toolbox)
        {
            // The header text is indented by 6 units, each group gets 4 units above and below, and
            // the text is grey at size 14.
            var hcc = new HeaderedContentControl
            {
                Header = new TextBlock { Text = categoryName, Margin = new Thickness(6, 0, 0, 0) },
                Margin = new Thickness(0, 4, 0, 4),
                Content = toolbox,
                Foreground = new SolidColorBrush(Color.FromRgb(134, 134, 134)),
                FontSize = 14
            };

            return hcc;
        }
        #endregion
    }
}
