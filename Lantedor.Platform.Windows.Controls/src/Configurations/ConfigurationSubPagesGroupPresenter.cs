using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Windows.Forms;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Configuration sub-page presenter that contains a group of configuration sub-pages.
    /// </summary>
    /// <remarks>The sub-pages are shown with a tab control view.</remarks>
    public abstract class ConfigurationSubPagesGroupPresenter : ConfigurationSubPagePresenter
    {
        #region Members

        /// <summary>The configuration service.</summary>
        protected IConfigurationService m_configurationService;

        /// <summary>
        /// Remembers the last real selection so RefreshData can restore a tab after the selection
        /// was cleared to null.
        /// </summary>
        private IConfigurationTabPage m_lastNotNullSelectedSubPage;

        #endregion

        #region Overridable Properties

        /// <summary>
        /// Gets the category of the sub-pages to show.
        /// </summary>
        protected abstract Guid SubPagesCategory { get; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the collection of sub-pages shown in the group's page view.
        /// </summary>
        public ObservableCollection<IConfigurationTabPage> SubPages { get; } = new ObservableCollection<IConfigurationTabPage>();

        /// <summary>
        /// The coerce callback can refuse a new value and keep the current page, so a set here does
        /// not guarantee the value changes.
        /// </summary>
        private static readonly DependencyProperty SelectedSubPageProperty = DependencyProperty.Register("SelectedSubPage", typeof(IConfigurationTabPage), typeof(ConfigurationSubPagesGroupPresenter), new PropertyMetadata(null, OnSelectedSubPageChanged, OnSelectedSubPageCoerceValue));

        /// <summary>
        /// Gets/sets the sub-page that is selected and shown in the first tab control.
        /// </summary>
        public IConfigurationTabPage SelectedSubPage
        {
            get { return (IConfigurationTabPage)GetValue(SelectedSubPageProperty); }
            set { SetValue(SelectedSubPageProperty, value); }
        }

        /// <summary>
        /// Kept up to date only by UpdateContainsActivatablePage, so it can lag behind visibility
        /// changes made while the tab is hidden or inactive.
        /// </summary>
        private static readonly DependencyProperty ContainsActivatablePageProperty = DependencyProperty.Register("ContainsActivatablePage", typeof(Boolean), typeof(ConfigurationSubPagesGroupPresenter));

        /// <summary>
        /// Gets a boolean indicating whether the sub-pages contain at least one activatable page.
        /// </summary>
        public bool ContainsActivatablePage
        {
            get { return (bool)GetValue(ContainsActivatablePageProperty); }
            private set { SetValue(ContainsActivatablePageProperty, value); }
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether the sub-pages should show in shrinked mode.
        /// </summary>
        /// <remarks>Shrinked mode is handle by the configuration tool and entity browser.</remarks>
        public bool HasShrinkedListView
        {
            get { return (bool)GetValue(HasShrinkedListViewProperty); }
            set { SetValue(HasShrinkedListViewProperty, value); }
        }
        private static readonly DependencyProperty HasShrinkedListViewProperty = DependencyProperty.Register("HasShrinkedListView", typeof(Boolean), typeof(ConfigurationSubPagesGroupPresenter), new PropertyMetadata(false));

        #endregion
        
        #region Events

        /// <summary>
        /// Raised when the visibility of one of the sub-pages changes.
        /// </summary>
        public event EventHandler SubPagesVisibilityChanged;

        #endregion
        
        #region Class Methods

        /// <summary>
        /// Releases the managed and unmanaged resources used by this instance.
        /// </summary>
        /// <param name="disposing">True to indicate this instance is disposing, false to indicate it is finalizing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the pages this group add-ref'd and unhooks their visibility handlers
                // before the base class disposes.
                ClearPages();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes this presenter with the specified workspace.
        /// </summary>
        /// <param name="workspace">An object that represents the workspace in which this instance is running.</param>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);
            // The service must be fetched before ClearPages, which releases pages through it;
            // while it is null, UpdateSubPages ignores updates.
            m_configurationService = Workspace.Services.Get<IConfigurationService>();            
            ClearPages();
        }

        /// <summary>
        /// Creates the configuration page view associated with this presenter.
        /// </summary>
        /// <returns>A control implementing <see cref="IConfigurationSubPageView"/>.</returns>
        public override IConfigurationSubPageView CreateView()
        {
            return new SubPagesGroupPage();
        }
        /// <summary>
        /// Called when the data on the page must be refreshed.
        /// </summary>
        public override void RefreshData()
        {
            // Restores the previous tab by page type, since the page instances may have been
            // recreated after an entity change.
            SelectTheLastNotNullSelectedPage();
        }

        /// <summary>
        /// Implements <see cref="ITabPage.HasConfigurationChanged"/>
        /// </summary>
        /// <returns>True if the configuration of the selected sub page was modified by the user, false otherwise.</returns>
        public override bool HasConfigurationChanged
        {
            // Only the selected sub-page is asked; changes on tabs that are not selected are not
            // reported.
            get { return (SelectedSubPage as ICommittableControl)?.HasConfigurationChanged ?? false; }
        }

        /// <summary>
        /// Implements <see cref="ICommittableControl.CommitConfiguration(bool,bool)"/>
        /// </summary>
        public override bool CommitConfiguration(bool beforeUnloading, bool isAsync)
        {
            if (SelectedSubPage != null)
            {
                // Presenters get the async overload so the isAsync flag is kept; other pages only
                // take beforeUnloading.
                if (SelectedSubPage is ConfigurationSubPagePresenter selectedSubPage)
                {
                    return selectedSubPage.CommitConfiguration(beforeUnloading, isAsync);
                }

                return SelectedSubPage.CommitConfiguration(beforeUnloading);
            }
            // With no selected sub-page there is nothing to commit, so false is returned.
            return false;
        }

        /// <summary>
        /// Implements <see cref="ICommittableControl.RollbackConfiguration()"/>
        /// </summary>
        public override bool RollbackConfiguration(bool removeFromCache)
        {
            if (SelectedSubPage != null)
            {
                if (SelectedSubPage is ConfigurationSubPagePresenter selectedSubPage)
                {
                    return selectedSubPage.RollbackConfiguration(removeFromCache);
                }

                return SelectedSubPage.RollbackConfiguration();
            }
            // With nothing selected, rollback is treated as having succeeded.
            return true;
        }

        /// <summary>
        /// Indicates if the group of sub-pages contains the specified <see cref="IConfigurationTabPage"/>
        /// </summary>
        /// <param name="page">The <see cref="IConfigurationTabPage"/> to confirm if it exists in the group</param>
        /// <returns>True if contained and False otherwise</returns>
        public bool CanShow(IConfigurationTabPage page)
        {
            // A page can be selected only if it belongs to this group and is visible; null is
            // never showable.
            return page != null && SubPages.Contains(page) && page.IsVisible;
        }
        #endregion

        #region Methods

        private void UpdateSubPages(Guid entity)
        {
            // on startup, sometimes we get dirty notifs that cause an update of subpages, even though the configuration service is not yet available.
            // we simply ignore them.
            if (m_configurationService == null)
            {
                return;
            }

            // clear subpages
            ClearPages();

            // load new sub-pages
            var pages = DiscoverConfigurationPages(entity);

            // A null result from discovery leaves the group empty and the tab hidden, since
            // ClearPages already ran.
            if (pages == null)
            {
                return;
            }

            // addref all the configuration pages so that they are not shared between subpages presenters
            // we don't need to previously release them as every presenter create it own pages
            m_configurationService.AddRef(pages);

            // Null entries are skipped; every added page gets the visibility handler that
            // ClearPages later removes.
            pages.Where(x => x != null).ForEach(page =>
            {
                page.Entity = Entity;

                // add page
                page.IsVisibleChanged += OnSubPageVisibilityChanged;
                SubPages.Add(page);
                return;

            });

            // The tab is shown only if at least one sub-page is visible; an empty group hides it.
            IsTabVisible = SubPages.Any(subPage => subPage.IsVisible);
        }

        private void SelectTheLastNotNullSelectedPage()
        {
            if (m_lastNotNullSelectedSubPage != null)
            {
                // Matching is by runtime type, because the remembered instance may no longer be in
                // SubPages after a reload.
                var pages = SubPages.Where(p => m_lastNotNullSelectedSubPage.GetType() == p.GetType()).ToList();

                // Several custom config containers share one type, so InstanceType picks the right
                // one, falling back to the first match.
                if ( pages.Count > 1
                    && pages.First() is CustomConfigPage.CustomConfigPageContainerPresenter)
                {
                    var type = (m_lastNotNullSelectedSubPage as CustomConfigPage.CustomConfigPageContainerPresenter)?.ConfigPage?.InstanceType;

                    var containerPage = (from p in pages.Cast<CustomConfigPage.CustomConfigPageContainerPresenter>()
                                         where p?.ConfigPage?.InstanceType != null && p?.ConfigPage?.InstanceType == type
                                         select p).FirstOrDefault();

                    SelectedSubPage = containerPage ?? pages.FirstOrDefault();
                }
                else
                {
                    // If no page of the remembered type exists, this sets null, which the coerce
                    // callback passes through unchanged.
                    SelectedSubPage = pages.FirstOrDefault();
                }
            }
        }

        private void UpdateContainsActivatablePage()
        {
            // Only visible pages count, so a hidden activatable page leaves this false.
            ContainsActivatablePage = SubPages.Any(page => page.IsVisible && page is Platform.Windows.Data.Interfaces.IActivatable);
        }

        /// <summary>
        /// Adds vent handlers for <see cref="Workspace" /> events.
        /// </summary>
        protected override void Subscribe()
        {
        }

        /// <summary>
        /// Removes event handlers for <see cref="Workspace" /> events.
        /// </summary>
        protected override void Unsubscribe()
        {
        }

        /// <summary>
        /// Gets the collection of configuration pages that this sub-pages group should show.
        /// </summary>
        protected virtual System.Collections.Generic.IList<IConfigurationTabPage> DiscoverConfigurationPages(Guid entity)
        {
            // The base version asks the configuration service for the entity's pages in this
            // group's category; overrides may return null.
            return m_configurationService.GetPages(entity, SubPagesCategory);
        }

        private void ClearPages()
        {
            // release the child pages previously addref in the group context
            m_configurationService?.Release(SubPages);

            foreach (var subPage in SubPages)
            {
                subPage.IsVisibleChanged -= OnSubPageVisibilityChanged;
            }

            SubPages.Clear();
            // After clearing, no page is visible, so the tab is hidden until UpdateSubPages finds
            // visible pages.
            IsTabVisible = false;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Handles condition where a new item has been shown
        /// </summary>
        protected override void OnEntityGuidChanged()
        {
            // Subpages must be rebuilt before the activatable flag is computed and before the base
            // class reacts to the new entity.
            UpdateSubPages(EntityGuid);
            UpdateContainsActivatablePage();
            base.OnEntityGuidChanged();
        }

        /// <summary>
        /// Called when the Activated event is raised.
        /// <remarks>
        /// Activated is raised when the page becomes visible to the user. Depending on the Location in the Entity Browser, the page may be visible (ie. activated) or not.
        /// </remarks>
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // Recomputed on activation because visibility changes while inactive do not update the
            // flag.
            UpdateContainsActivatablePage();
            if (SelectedSubPage != null)
            {
                SelectedSubPage.IsActive = true;
            }
        }

        /// <summary>
        /// Called when the Deactivated event is raised.
        /// <remarks>
        /// Deactivated is raised when the page becomes hidden to the user. The page might be visible or not, depending on it's location in the Entity Browser.
        /// ex: Pages located on the BottoRight are activated only when selected.
        /// </remarks>
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            if (SelectedSubPage != null)
            {
                SelectedSubPage.IsActive = false;
            }
        }

        private static void OnSelectedSubPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationSubPagesGroupPresenter presenter)
            {
                var oldSubPage = (IConfigurationTabPage)e.OldValue;
                var newSubPage = (IConfigurationTabPage)e.NewValue;

                if (oldSubPage != null)
                {
                    // Exactly one sub-page is kept active: the previous one is deactivated before
                    // the new one is activated.
                    oldSubPage.IsActive = false;
                }

                if (newSubPage != null)
                {
                    newSubPage.IsActive = true;
                }

                // Reads the current value rather than e.NewValue; a null selection never
                // overwrites the remembered page.
                if (presenter.SelectedSubPage != null)
                {
                    presenter.m_lastNotNullSelectedSubPage = presenter.SelectedSubPage;
                }
            }
        }

        // Set the SelectedSubPage only when the CanShow is true and EndModifications has no problem ( Without this, once the current page should be leaved, we move back to it forcedly )
        private static object OnSelectedSubPageCoerceValue(DependencyObject dependencyObject, object baseValue)
        {
            if (dependencyObject is ConfigurationSubPagesGroupPresenter subPage && baseValue is IConfigurationTabPage newSubPage)
            {
                // EndModifications must succeed, or the switch is refused and the current page
                // stays, so unfinished edits are not left behind.
                if (subPage.CanShow(newSubPage) && subPage.EndModifications() == true)
                {
                    return baseValue;
                }

                return subPage.SelectedSubPage;
            }
            // Null and values that are not tab pages are not coerced, so clearing the selection is
            // always allowed.
            return baseValue;
        }

        private void OnSubPageVisibilityChanged(object sender, EventArgs e)
        {
            IsTabVisible = SubPages.Any(subPage => subPage.IsVisible);

            // The activatable flag is refreshed only while the tab is visible and active;
            // otherwise OnActivated refreshes it later.
            if (IsTabVisible && IsActive)
            {
                UpdateContainsActivatablePage();
            }
            // The original sender is forwarded so listeners can tell which sub-page changed.
            SubPagesVisibilityChanged?.Invoke(sender, e);
        }
        #endregion
    }
}
