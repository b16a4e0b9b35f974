/*
 * Keeps a sortable WPF view of EntityItem wrappers for the children of one bound entity, in step
 * with a datastore proxy. Setting Entity or calling Refresh clears the items and raises
 * Refreshing. It then queues DeferedRefresh on a thread pool thread, which reads and prefetches
 * the children and posts their insertion and a view refresh back to the dispatcher thread before
 * raising Refreshed. Proxy invalidation events update the items already listed. When children or
 * revocation flags change, MembershipInvalidated compares the entity's current children with the
 * held set. m_hashMembers, m_dicItems and m_itemsView change only together, and InsertItem and
 * Prefetch read Proxy, so Initialize must supply one before a refresh can fill the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// This class represents the binding list of children for a given entity.
    /// </summary>
    public class ChildrenListPresenter : DispatcherObject, IEventLauncherSynchronize, IDisposable
    {
        /// <summary>
        /// Gets the list of guid children.
        /// </summary>
        public ReadOnlyCollection<Guid> Items
        {
            get
            {
                // Locks on m_dicItems, the same object the insert, remove and diff paths lock on.
                // Copying the keys into a new array gives the caller a snapshot that later changes
                // to the list do not alter.
                lock (m_dicItems)
                {
                    var lst = new Guid[m_dicItems.Count];
                    m_dicItems.Keys.CopyTo(lst, 0);
                    return new ReadOnlyCollection<Guid>(lst);
                }
            }
        }

        /// <summary>
        /// Get or set the entity to bind.
        /// </summary>
        public IBOEntity Entity
        {
            get { return m_boEntity; }
            set
            {
                m_boEntity = value;
                // Every assignment starts a full Refresh, even when the same entity is assigned
                // again; assigning null ends in an empty list.
                Refresh();
            }
        }

        /// <summary>
        /// Gets the data proxy used in the class.
        /// </summary>
        protected IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Occurs when the list is refreshing.
        /// </summary>
        public event EventHandler Refreshing;

        /// <summary>
        /// Occurs when the list is refreshed.
        /// </summary>
        public event EventHandler Refreshed;

        /// <summary>
        /// Indicates whether the events should be dispatched synchronously.
        /// </summary>
        public bool Synchronize
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the members view. Used WPF binding.
        /// </summary>
        public ICollectionView View
        {
            get { return m_view; }
        }

        private Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity m_boEntity;
        private ICollectionView m_view;
        /// <summary>
        /// Set by OnRefreshing and cleared by OnRefreshed. While it is true, Refresh only marks a
        /// pending request and MembershipInvalidated does nothing.
        /// </summary>
        private bool m_isRefreshing;
        /// <summary>
        /// Set when Refresh is called during a refresh. The completion step on the UI thread clears
        /// it and starts one more Refresh, so any number of requests made meanwhile collapse into a
        /// single rebuild.
        /// </summary>
        private bool m_refreshPending;
        /// <summary>
        /// Keyed by child guid. Its keys match m_hashMembers and its values match m_itemsView, and
        /// it is also the lock object for all three collections.
        /// </summary>
        protected Dictionary<Guid, EntityItem> m_dicItems = new Dictionary<Guid, EntityItem>();
        /// <summary>
        /// The view is built over this exact instance in CreateView, so it is only ever mutated,
        /// never replaced.
        /// </summary>
        private readonly List<EntityItem> m_itemsView = new List<EntityItem>();
        /// <summary>
        /// Guids currently listed; MembershipInvalidated compares the entity's children against
        /// this set to find additions and removals.
        /// </summary>
        private readonly HashSet<Guid> m_hashMembers = new HashSet<Guid>();

        /// <summary>
        /// Create an instance of the class <see cref="ChildrenListPresenter"/>.
        /// </summary>
        public ChildrenListPresenter()
        {
            // Building the view here means View is non-null before Initialize is called or Entity
            // is set.
            CreateView();
        }

        /// <summary>
        /// Initialize the binding list with a given proxy.
        /// </summary>
        public void Initialize(IDatastoreProxy proxy)
        {
            Proxy = proxy;
            // Dispose unsubscribes only from whichever proxy Proxy holds at that time.
            SubscribeProxy();
        }

        /// <summary>
        /// Add a child by its guid.
        /// </summary>
        public void AddChild(Guid guidEntity)
        {
            var lst = new List<Guid>();
            lst.Add(guidEntity);
            AddChildren(lst);
        }

        /// <summary>
        /// Adds multiple children.
        /// </summary>
        public void AddChildren(List<Guid> lstEntities)
        {
            // Only forwards to the bound entity and does not touch the displayed list, which
            // changes through a later refresh or membership invalidation. With no bound entity the
            // call does nothing.
            if (m_boEntity == null) return;
            foreach (var guid in lstEntities)
            {
                m_boEntity.AddChild(guid);
            }
        }

        /// <summary>
        /// Remove a child by its guid.
        /// </summary>
        public void RemoveChild(Guid guidEntity)
        {
            var lst = new List<Guid>();
            lst.Add(guidEntity);
            RemoveChildren(lst);
        }

        /// <summary>
        /// Removes multiple children.
        /// </summary>
        public void RemoveChildren(List<Guid> lstEntities)
        {
            // As with AddChildren, this only forwards to the entity, and does nothing when no
            // entity is bound.
            if (m_boEntity == null) return;
            foreach (var guid in lstEntities)
            {
                m_boEntity.RemoveChild(guid);
            }
        }

        /// <summary>
        /// Refreshes the list.
        /// </summary>
        public void Refresh()
        {
            // A refresh requested while another is running is queued and runs when that one ends.
            if (m_isRefreshing)
            {
                m_refreshPending = true;
                return;
            }
            // OnRefreshing sets m_isRefreshing before the clear and the background work, so
            // membership invalidations arriving meanwhile are skipped rather than racing the
            // rebuild.
            OnRefreshing();
            ClearItems();
            // The child query and prefetch run off the UI thread; only the insertion goes back to
            // the dispatcher.
            ThreadPool.QueueUserWorkItem(DeferedRefresh);
        }

        /// <summary>
        /// Invalidate a membership for a given collection.
        /// </summary>
        public void MembershipInvalidated()
        {
            // During a refresh the rebuild reads Children itself, and with no entity there is
            // nothing to compare.
            if (m_isRefreshing || m_boEntity == null) return;

            lock (m_dicItems)
            {
                bool invalidated = false;
                // When a subclass returns false, nothing is compared, invalidated stays false and
                // the view is left unrefreshed.
                var bRefreshQuery = EnsureQueryIsNeeded();
                if (bRefreshQuery)
                {
                    // Example: members {A, B} and children {B, C} give hashNew {C}, which is
                    // prefetched and inserted, and hashRemoved {A}, which is removed. B is left
                    // untouched.
                    var hashNew = new HashSet<Guid>(m_boEntity.Children);
                    hashNew.ExceptWith(m_hashMembers);
                    Prefetch(hashNew);
                    foreach (var mguid in hashNew)
                    {
                        // InsertItem returns false for guids that are already present, missing,
                        // not displayed, not securable or hidden. A filtered-out child therefore
                        // does not force a view refresh.
                        if (InsertItem(mguid)) invalidated = true;
                    }

                    var hashRemoved = new HashSet<Guid>(m_hashMembers);
                    hashRemoved.ExceptWith(m_boEntity.Children);
                    foreach (var mguid in hashRemoved)
                    {
                        // Each guid in m_hashMembers has an item, so each removal here really
                        // changes the list.
                        RemoveItem(mguid);
                        invalidated = true;
                    }
                }

                if (invalidated)
                {
                    // The view belongs to the dispatcher thread. Invoke waits for the refresh
                    // while the lock is still held.
                    if (Dispatcher.CheckAccess())
                    {
                        m_view.Refresh();
                    }
                    else
                    {
                        Dispatcher.Invoke(m_view.Refresh);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribe the proxy.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                ((ITodoRemoveFromProxy)Proxy).LoggedOn += OnProxyLogOn;
                ((ITodoRemoveFromProxy)Proxy).LoggedOff += OnProxyLogOff;
                if (Proxy.EntityManager != null)
                {
                    Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                }
            }
        }

        /// <summary>
        /// Unsubscribe the proxy.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                ((ITodoRemoveFromProxy)Proxy).LoggedOn -= OnProxyLogOn;
                ((ITodoRemoveFromProxy)Proxy).LoggedOff -= OnProxyLogOff;
                if (Proxy.EntityManager != null)
                {
                    Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                }
            }
        }

        protected void CreateView()
        {
            m_view = CollectionViewSource.GetDefaultView(m_itemsView);
            // Sorts by the item's Name property, ascending.
            m_view.SortDescriptions.Add(new SortDescription(EntityItem.NameProperty.Name, ListSortDirection.Ascending));
        }

        private void ClearItems()
        {
            m_hashMembers.Clear();
            m_dicItems.Clear();
            m_itemsView.Clear();
        }

        private bool InsertItem(Guid guid)
        {
            // Duplicates are ignored so the three collections stay in step.
            if (m_dicItems.ContainsKey(guid)) return false; //item already inserted

            // A guid that fails any check below is not added to m_hashMembers either. The next
            // MembershipInvalidated therefore sees it as new again and retries it.
            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
            if (entity == null) return false;

            if (!Proxy.SecurityManager.IsEntityTypeDisplayed(entity.Type)) return false;

            if (!GlobalTypes.GetEntityDefinition(entity.Type).IsSecurable || entity.HiddenFromUI) return false;

            var item = new EntityItem(Proxy, guid);
            m_hashMembers.Add(guid);
            m_dicItems.Add(guid, item);
            m_itemsView.Add(item);

            return true;
        }

        private bool RemoveItem(Guid guid)
        {
            if (!m_dicItems.ContainsKey(guid)) return false;
            var item = m_dicItems[guid];

            m_hashMembers.Remove(guid);
            m_dicItems.Remove(guid);
            m_itemsView.Remove(item);

            return true;
        }

        protected virtual void Prefetch(IEnumerable<Guid> lst)
        {
            var query = new EntityGuidQuery();
            foreach (var lpguid in lst)
            {
                var entity = Proxy.EntityManager.GetEntity<IBOEntity>(lpguid);
                if (entity != null)
                {
                    // Each entity found gets Common flags; guids the entity manager does not
                    // return are skipped.
                    query.AddQuery(lpguid, entity.Type, ValidFlags.Common); //avoid calling PrefetchHelper.GetValidFlags

                    switch (entity.Type)
                    {
                        case EntityType.HardwareDevice:
                            // Hardware devices also have their Configuration flags queried.
                            query.AddQuery(lpguid, entity.Type, ValidFlags.Configuration);
                            break;
                    }
                }
            }

            var count = query.QueryData.Count;
            // The batched query is sent only when at least one entity was found.
            if (count > 0)
            {
                int start = Environment.TickCount;
                Proxy.EntityManager.EntityQuery(query);
                int end = Environment.TickCount;
            }
        }

        /// <summary>
        /// This function performs the query in a background thread.
        /// </summary>
        private void DeferedRefresh(object state)
        {
            //Query all
            HashSet<Guid> lstChildren = null;
            if (m_boEntity != null)
            {
                bool doQuery = EnsureQueryIsNeeded();
                if (doQuery)
                {
                    // Copying into a set drops duplicate children and fixes the snapshot the UI
                    // step will insert.
                    lstChildren = new HashSet<Guid>(m_boEntity.Children);
                    Prefetch(lstChildren);
                }
            }

            //Insert items on UI thread
            Action action = () =>
            {
                try
                {
                    lock (m_dicItems)
                    {
                        // Clearing again right before insertion makes the list match exactly this
                        // snapshot, whatever changed after Refresh cleared it.
                        ClearItems();
                        if (lstChildren != null)
                        {
                            foreach (var guid in lstChildren)
                            {
                                InsertItem(guid);
                            }
                        }

                        m_view.Refresh();
                    }
                }
                catch (Exception) { }

                // Runs after the try block, so m_isRefreshing is reset even when insertion fails.
                OnRefreshed();
                if (m_refreshPending)
                {
                    m_refreshPending = false;
                    // The pending refresh starts only after Refreshed, so handlers always see
                    // Refreshing and Refreshed in pairs.
                    Refresh();
                }
            };
            // Posted asynchronously, so OnRefreshed runs on the UI thread after the items are
            // inserted.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }

        protected virtual bool EnsureQueryIsNeeded()
        {
            // Subclasses can return false to skip reading children; a refresh then leaves the list
            // empty.
            return true;
        }

        /// <summary>
        /// Raise the Refreshing event.
        /// </summary>
        private void OnRefreshing()
        {
            m_isRefreshing = true;
            if (Refreshing != null) Refreshing(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raise the Refreshed event.
        /// </summary>
        private void OnRefreshed()
        {
            m_isRefreshing = false;
            if (Refreshed != null) Refreshed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the proxy logs on.
        /// </summary>
        private void OnProxyLogOn(object sender, LoggedOnEventArgs args)
        {
        }

        /// <summary>
        /// Occurs when the proxy logs off.
        /// </summary>
        private void OnProxyLogOff(object sender, LoggedOffEventArgs args)
        {
            // Drops the items without refreshing the view.
            ClearItems();
        }

        /// <summary>
        /// Occurs when an entity is invalidated.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            if (m_boEntity == null) return;
            var updates = new HashSet<EntityItem>();

            var updateEntities = new List<Guid>();
            var isMembershipInvalidated = false;
            foreach (var item in e.Updates)
            {
                var guid = item.EntityGuid;
                var validFlag = item.ValidFlag;
                // New, Common or Delete flags update only items already in the list; guids not
                // listed are ignored.
                if (validFlag.HasFlag(ValidFlags.New) || validFlag.HasFlag(ValidFlags.Common) || validFlag.HasFlag(ValidFlags.Delete))
                {
                    lock (m_dicItems)
                    {
                        if (m_dicItems.TryGetValue(guid, out var oItem))
                        {
                            updates.Add(oItem);
                            updateEntities.Add(oItem.Guid);
                        }
                    }
                }

                // A Children or Revocation flag on any updated entity, not only the bound one,
                // triggers a membership comparison.
                if (validFlag.HasFlag(ValidFlags.Children) || validFlag.HasFlag(ValidFlags.Revocation))
                {
                    isMembershipInvalidated = true;
                }
            }

            if (updates.Count > 0 | isMembershipInvalidated)
            {
                Action action = () =>
                {
                    // Configuration data is prefetched before the items update themselves, and the
                    // membership comparison runs last.
                    PrefetchHelper.PrefetchEntitiesStandard(Proxy, updateEntities, ValidFlags.Configuration);
                    foreach (var item in updates)
                    {
                        item.Update();
                    }

                    if (isMembershipInvalidated) MembershipInvalidated();
                };

                // Runs inline when already on the dispatcher thread; otherwise it is queued
                // asynchronously.
                if (Dispatcher.CheckAccess())
                {
                    action.Invoke();
                }
                else
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
                }
            }
        }

        /// <summary>
        /// Releases all managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only detaches the proxy handlers; the items and view are left as they are.
            UnsubscribeProxy();
        }
    }
}
