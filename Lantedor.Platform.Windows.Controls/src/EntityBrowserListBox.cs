/*
 * Adds type-ahead search to the entity browser's virtualizing list box. Typed characters build up
 * a query, which is passed to the browser's provider when that provider supports text search, and
 * the list then scrolls to the index it returns. Attach links the browser and applies the
 * provider's virtualization settings. It also re-applies them whenever the presenter reports a new
 * provider. Dispose removes that subscription and drops the browser reference.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System;
using Lantedor.Sentinel.Windows.Data;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Windows.Controls;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Represents the list box of the entity browser
    /// </summary>
    internal sealed class EntityBrowserListBox : VirtualizingListBox
    {
        //used for text search
        private DateTime m_lastTextSearchInput = DateTime.MinValue;
        /// <summary>
        /// Characters typed since the last pause of more than three seconds.
        /// </summary>
        private string m_textSearch = string.Empty;

        private EntityBrowser m_browser;

        /// <inheritdoc />
        public override void Dispose()
        {
            // The handler was added through Presenter in Attach, so it is removed through the same
            // object.
            if (m_browser?.Presenter != null)
            {
                m_browser.Presenter.ProviderChanged -= OnBrowserProviderChanged;
                m_browser = null;
            }

            ItemTemplateSelector = null;

            base.Dispose();
        }

        /// <summary>
        /// Handles the keyboard input for the text search
        /// </summary>
        /// <param name="e">The text input</param>
        protected override void OnTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            ITextSearchProvider textSearchProvider = null;
            if (m_browser != null)
            {
                textSearchProvider = m_browser.Provider as ITextSearchProvider;
            }

            if (textSearchProvider != null)
            {
                // A key that arrives more than three seconds after the previous one starts a new
                // search. For example, "a" then "b" one second later searches "ab", but "b" four
                // seconds later searches "b" alone.
                DateTime now = DateTime.UtcNow;
                // time elapsed, new search
                if ((now - m_lastTextSearchInput) > TimeSpan.FromSeconds(3))
                {
                    m_textSearch = string.Empty;
                }

                m_textSearch += e.Text;
                m_lastTextSearchInput = now;

                // The event is marked handled only when a search actually ran, which stops the
                // input from routing further.
                if (!string.IsNullOrEmpty(m_textSearch))
                {
                    var index = textSearchProvider.PerformTextSearch(m_textSearch);
                    ScrollToIndex(index);
                    e.Handled = true;
                }
            }
            else
            {
                // call base
                base.OnTextInput(e);
            }
        }

        private void OnBrowserProviderChanged(object sender, EventArgs e)
        {
            // Depends on Attach having set m_browser before the presenter raises ProviderChanged.
            AttachProvider(m_browser.Provider);
        }

        internal void Attach(EntityBrowser browser)
        {
            m_browser = browser;
            AttachProvider(m_browser.Provider);
            m_browser.Presenter.ProviderChanged += OnBrowserProviderChanged;
        }

        private void AttachProvider(EntityBrowserProvider provider)
        {
            if (provider != null)
            {
                // Virtual selection and deferred scrolling follow the provider's data
                // virtualization flag, and the page size comes from the virtual view's constant. A
                // null provider leaves the previous settings unchanged.
                IsVirtualSelectionEnabled = provider.UseDataVirtualization;
                PageSize = EntityBrowserVirtualView.PageSize;
                SetValue(ScrollViewer.IsDeferredScrollingEnabledProperty, provider.UseDataVirtualization);
            }
        }
    }
}
