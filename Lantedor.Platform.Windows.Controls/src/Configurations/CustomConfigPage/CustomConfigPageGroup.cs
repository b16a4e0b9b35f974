using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.Pages;

namespace Lantedor.Platform.Windows.Controls.Configurations.CustomConfigPage
{
    /// <summary>
    /// The view of a group of add-on configuration pages: one tab a page, hidden while the page is not visible.
    /// </summary>
    public class CustomConfigPageGroup : ConfigurationSubPageView
    {
        private readonly TabControl m_tabs = new TabControl();
        private readonly List<KeyValuePair<ICustomConfigPage, TabItem>> m_pages = new List<KeyValuePair<ICustomConfigPage, TabItem>>();

        public CustomConfigPageGroup()
        {
            Content = m_tabs;
        }

        /// <summary>
        /// Gets the pages of the group, in the order they were added.
        /// </summary>
        public IReadOnlyCollection<ICustomConfigPage> CustomConfigPages => m_pages.Select(p => p.Key).ToList().AsReadOnly();

        /// <summary>
        /// Adds a tab holding the page's view; the tab is shown only if the page is visible.
        /// </summary>
        public void AddTab(ICustomConfigPage customConfigPage)
        {
            var tab = new TabItem
            {
                Header = customConfigPage.Name,
                Content = customConfigPage.View,
                Visibility = customConfigPage.IsVisible ? Visibility.Visible : Visibility.Collapsed,
            };
            m_pages.Add(new KeyValuePair<ICustomConfigPage, TabItem>(customConfigPage, tab));
            m_tabs.Items.Add(tab);
            if (m_tabs.SelectedItem == null && customConfigPage.IsVisible)
            {
                m_tabs.SelectedItem = tab;
            }
        }

        /// <summary>
        /// Shows the page's tab again.
        /// </summary>
        public void ShowTab(ICustomConfigPage customConfigPage)
        {
            var tab = FindTab(customConfigPage);
            if (tab != null)
            {
                tab.Visibility = Visibility.Visible;
                if (m_tabs.SelectedItem == null)
                {
                    m_tabs.SelectedItem = tab;
                }
            }
        }

        /// <summary>
        /// Hides the page's tab; if it was selected, the first visible tab is selected instead.
        /// </summary>
        public void HideTab(ICustomConfigPage customConfigPage)
        {
            var tab = FindTab(customConfigPage);
            if (tab != null)
            {
                tab.Visibility = Visibility.Collapsed;
                if (ReferenceEquals(m_tabs.SelectedItem, tab))
                {
                    m_tabs.SelectedItem = m_pages.Select(p => p.Value).FirstOrDefault(t => t.Visibility == Visibility.Visible);
                }
            }
        }

        private TabItem FindTab(ICustomConfigPage customConfigPage)
        {
            return m_pages.FirstOrDefault(p => ReferenceEquals(p.Key, customConfigPage)).Value;
        }
    }
}
