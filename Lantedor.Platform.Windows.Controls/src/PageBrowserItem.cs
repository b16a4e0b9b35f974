/*
 * Base for browser nodes whose children are fetched page by page. Derived classes supply
 * QueryCurrentPageAsync and set CanShowMore. Each expansion merges the current page into
 * m_currentResults and returns that accumulated set, so earlier pages stay listed.
 * GoToNextPageAsync advances CurrentPage, while Collapse and GoToFirstPage reset to page 1 and
 * clear the set. When more pages exist, a ShowMoreBrowserItem is appended after the inserted
 * children.
 */
using System;
using Lantedor.Platform.Common.Extensions;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Synergis.Windows.Data.EntityBrowser;

#pragma warning disable 649

namespace Lantedor.Platform.Windows.Controls
{ 
    public abstract class PageBrowserItem : BrowserItem
    {
        public bool CanShowMore { get; protected set; }
        protected int CurrentPage { get; set; }
        protected int PageSize { get; set; }
        public ShowMoreBrowserItem ShowMoreItem { get; set; }

        protected override string UniqueIdentifier
        {
            get
            {
                var baseString = base.UniqueIdentifier;
                // The system partition gets " 01 " and every other entity gets " 00 ", in every
                // view type.
                return Entity.EntityGuid == Lantedor.Synergis.Common.Guids.SystemPartition ? $" 01 {baseString}" : $" 00 {baseString}";
            }
        }

        public PageBrowserItem(IWorkspace workspace, EntityBrowserPresenter presenter, IBOEntity partition) :
            base(workspace, presenter, partition)
        {
            Children.Add(Empty);
            CurrentPage = 1;
            // 500 applies only when the current configuration is not a UI configuration; otherwise
            // the presentation page size replaces it.
            PageSize = 500;

            if (ApplicationConfigurationBase.GetCurrentConfiguration() is UiApplicationConfigurationBase uiConfig)
            {
                PageSize = (int)uiConfig.Presentation.PageSize;
            }
        }

        public override void Collapse()
        {
            // Resetting first means a later expansion starts again from page 1 with an empty
            // result set.
            GoToFirstPage();
            base.Collapse();
        }

        public override void RemoveChild(BrowserItem item)
        {
            // Removing the guid keeps the accumulated set from holding a child that is no longer
            // in the tree.
            m_currentResults.Remove(item.Guid);
            base.RemoveChild(item);
        }

        /// <summary>
        /// Does nothing when no show-more item has been created yet.
        /// </summary>
        public void RequestRefresh()
        {
            if (ShowMoreItem != null)
            {
                ShowMoreItem.IsRefresh = true;
            }
        }

        protected internal void GoToFirstPage()
        {
            m_currentResults.Clear();
            CurrentPage = 1;
            CanShowMore = false;
        }

        internal async Task GoToNextPageAsync()
        {
            CurrentPage++;
            await CompleteExpandAsync();
        }

        protected override async Task InsertChildrenAsync(IEnumerable<Guid> includedChildren, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await base.InsertChildrenAsync(includedChildren, ct);
            ct.ThrowIfCancellationRequested();

            if (CanShowMore)
            {
                var item = new ShowMoreBrowserItem(m_workspace, Presenter, Entity);
                ShowMoreItem = item;
                Children.Add(item);
            }
        }

        protected override async Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var children = await QueryCurrentPageAsync(ct);
            ct.ThrowIfCancellationRequested();

            foreach (var child in children)
            {
                m_currentResults.Add(child);
            }

            // The set itself is returned, not a copy, so its contents grow with each page until
            // the next reset.
            return m_currentResults;
        }

        protected abstract Task<HashSet<Guid>> QueryCurrentPageAsync(CancellationToken ct);

        /// <summary>
        /// FairGuidComparer decides equality, so a guid returned by two pages is held once.
        /// </summary>
        private readonly HashSet<Guid> m_currentResults = new HashSet<Guid>(FairGuidComparer.Default); // store here to make sure we have no duplicates
    }
}
