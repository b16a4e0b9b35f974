using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// To show more items in the entity browser.
    /// </summary>
    public class ShowMoreBrowserItem : BrowserItem
    {
        /// <summary>
        /// Identifies the <see cref="IsRefresh"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsRefreshProperty =
            DependencyProperty.Register(nameof(IsRefresh), typeof(bool), typeof(ShowMoreBrowserItem), new PropertyMetadata(false, OnIsRefreshPropertyChanged));

        /// <summary>
        /// True if the item is in the Refresh mode.
        /// </summary>
        public bool IsRefresh
        {
            get { return (bool)GetValue(IsRefreshProperty); }
            set { SetValue(IsRefreshProperty, value); }
        }

        /// <inheritdoc/>
        public override bool IsShowMore => true;

        /// <inheritdoc/>
        protected override string UniqueIdentifier => "ZZZZ ";

        /// <inheritdoc/>
        public ShowMoreBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity entity)
            : base(workspace, presenter, entity)
        {
        }

        private static void OnIsRefreshPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared, so the sender is cast before the instance handler
            // is called.
            if (d is ShowMoreBrowserItem browserItem)
            {
                browserItem.OnIsRefreshChanged();
            }
        }

        private void OnIsRefreshChanged()
        {
            // RetrieveName depends on IsRefresh, so the label is rebuilt on every mode switch;
            // without this the old text would stay shown.
            Name = RetrieveName();
        }

        /// <summary>
        /// Start the item querying mode.
        /// </summary>
        public void StartQuery()
        {
            // IsExpanding is not set here; turning on the busy state is left to the timer.
            m_isExpandingTimer.Start();
        }

        /// <summary>
        /// Stop the item querying mode.
        /// </summary>
        public void StopQuery()
        {
            m_isExpandingTimer.Stop();
            // Stopping the timer does not reset IsExpanding, so the busy state is cleared
            // explicitly.
            IsExpanding = false;
        }

        /// <inheritdoc/>
        protected override string RetrieveName()
        {
            // The localized label is picked by mode: one string in refresh mode, another
            // otherwise.
            return TLanguage.GetString(IsRefresh ? 26 : 9772);
        }
    }
}
