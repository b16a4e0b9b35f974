using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Interfaces;
using Lantedor.Synergis.Windows.Interfaces.EntityBrowser;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Entity browser view for connected users.
    /// </summary>
    public sealed class EntityBrowserLoggedOnUsersView : EntityBrowserUsersView, ILoggedOnUsersExtractor
    {
        #region Properties
        /// <summary>
        /// Return the default entity types to display
        /// </summary>
        public override IEntityTypeCollectionData DefaultEntityTypes => new EntityTypeCollectionData{{ EntityType.Role, new byte[0] }, { EntityType.User, new byte[0] }, { EntityType.UserGroup, new byte[0] }};

        /// <summary>
        /// Return or sets all the ApplicationTypes that this view is interested about
        /// </summary>
        public List<ApplicationType> ApplicationTypes { get; set; }

        /// <summary>
        /// Return a list of all force connected users
        /// </summary>
        public List<Guid> LoggedOnEntities { get { return new List<Guid>(m_loggedOnEntities); } }
        #endregion

        #region Fields
        /// <summary>
        /// Holds both the logged-on users and every ancestor group found for them; the property
        /// returns a copy.
        /// </summary>
        private readonly HashSet<Guid> m_loggedOnEntities = new HashSet<Guid>();
        #endregion

        #region Construction
        /// <summary>
        /// Default constructor 
        /// </summary>
        public EntityBrowserLoggedOnUsersView()
        {
            // Only connections from these client applications count as logged on.
            ApplicationTypes = new List<ApplicationType>()
            {
                ApplicationType.SecurityDesk,
                ApplicationType.SecurityDeskPortable,
                ApplicationType.VisitorManagement,
                ApplicationType.CredentialManager,
                ApplicationType.InvestigationManager,
                ApplicationType.LicensePlateRecognitionDesk
            };
        }
        #endregion

        #region Methods
        /// <summary>
        /// Return true if the entity is added in the EntityBrowser else return false
        /// </summary>
        /// <param name="entity">Entity to add</param>     
        /// <returns>True is the entity can be inserted</returns>
        public override bool CanInsertEntity(IBOEntity entity)
        {
            // Always include SystemConfiguration Role
            if (entity.EntityGuid == Guids.SystemConfiguration)
                return true;

            // The set is filled by RefreshAsync; before the first refresh, only the system
            // configuration role passes.
            return m_loggedOnEntities.Contains(entity.EntityGuid);
        }

        /// <summary>
        /// Refresh the view asynchronously. 
        /// </summary>
        /// <param name="filter">Filter used asynchronous query</param>
        /// <param name="ct">CancellationToken to cancel this asynchronous method</param>     
        public override async Task RefreshAsync(EntityBrowserFilter filter, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            StartRefresh();


            try
            {
                // Get connected users
                m_loggedOnEntities.Clear();
                // Connected applications are queried rather than users, and each application's
                // logged-on user is read afterwards.
                var query = new EntityRunningStateQuery
                    {
                        RunningStates = new Collection<RunningState> { RunningState.Connected },
                        EntityTypes = { EntityType.Application },
                        ApplicationTypesFilter = new Collection<ApplicationType>(ApplicationTypes),
                    };

                var result = await Proxy.EntityManager.EntityQueryAsync(query).NoCapture();
                ct.ThrowIfCancellationRequested();

                // Get all the data  for sorting
                var guidQuery = new EntityGuidQuery();
                // ReSharper disable once AccessToModifiedClosure
                result.Results.ForEach(item => guidQuery.AddQuery(item, EntityType.Application, ValidFlags.MetaData));

                // Query range of applications to fetch the related users
                await Proxy.EntityManager.EntityQueryAsync(guidQuery).NoCapture();
                ct.ThrowIfCancellationRequested();

                foreach (var item in result.Results)
                {
                    var boApp = Proxy.EntityManager.GetEntity<IBOApplication>(item);
                    if (boApp != null)
                    {
                        // Several applications can share one user; the set removes the duplicates.
                        m_loggedOnEntities.Add(boApp.LoggedUser);
                    }
                }

                // Traverse user list
                var toFetchParents = new HashSet<Guid>(m_loggedOnEntities);
                // Walks up the group hierarchy level by level until a level has no new parents.
                // Each group is fetched at most once, so a cycle between groups still ends the loop.
                while (toFetchParents.Count > 0)
                {
                    guidQuery = new EntityGuidQuery();
                    // ReSharper disable once AccessToModifiedClosure
                    toFetchParents.ForEach(item => guidQuery.AddQuery(item, EntityType.UserGroup, ValidFlags.Parents));

                    // Query participants
                    await Proxy.EntityManager.EntityQueryAsync(guidQuery).NoCapture();
                    ct.ThrowIfCancellationRequested();

                    var newFetchers = new HashSet<Guid>();

                    foreach (var item in toFetchParents)
                    {
                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>(item);
                        // ReSharper disable once AccessToModifiedClosure
                        entity?.Parents.ForEach(parent => newFetchers.Add(parent));
                    }

                    newFetchers.ExceptWith(m_loggedOnEntities);
                    toFetchParents = newFetchers;
                    // Parents are added to the set only after they are queued, so each level's
                    // groups are fetched on the next pass.
                    toFetchParents.ForEach(item => m_loggedOnEntities.Add(item));
                }

                // The base refresh runs on the dispatcher thread and uses m_loggedOnEntities
                // through CanInsertEntity.
                await Dispatcher.SwitchToThread();
                await base.RefreshAsync(filter, ct);
                ct.ThrowIfCancellationRequested();
            }
            catch (Exception)
            {
                // The refresh is stopped on cancel or error as well, so the view does not stay in the
                // refreshing state.
                StopRefresh();
                throw;
            }

            StopRefresh();
        }
        #endregion
    }
}
