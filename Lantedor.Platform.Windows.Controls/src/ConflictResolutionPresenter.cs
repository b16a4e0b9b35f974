/*
 * Links entities imported from an external system with local entities of the same kind and shows
 * both to an IConflictResolutionView. Launch starts an asynchronous query for imported users, user
 * groups, cardholders and cardholder groups of ExternalSystem. GetLocalEntityList starts one for
 * local entities of a single type. Each query subscribes a handler to the proxy's shared
 * EntityQueryCompleted event and keeps its query id; the handler acts only on that id,
 * unsubscribes and hands the resolved entities to the view. AutoMerge runs synchronous local
 * queries and asks the view to merge each imported entity with the first local entity whose name
 * or email matches. CreateManifest saves chosen conflict entries to a file.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;

using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Platform.Common.Core.ExternalSystem;
using Lantedor.Synergis.Common.Interfaces.Status;


namespace Lantedor.Platform.Windows.Controls
{
    public class ConflictResolutionPresenter
    {
        /// <summary>
        /// Launch reads this id to choose the imported entities, so it must be set before Launch is
        /// called.
        /// </summary>
        public Guid ExternalSystem
        {
            get { return m_guidCurrentExternalSystem; }

            set
            {
                // Setting the same value again leaves the field as it is.
                if (value != m_guidCurrentExternalSystem)
                {
                    m_guidCurrentExternalSystem = value;
                }
            }
        }
        private Guid m_guidCurrentExternalSystem = Guid.Empty;


        public ConflictResolutionPresenter(IConflictResolutionView view, IDatastoreProxy oDSProxy)
        {
            m_DSProxy = oDSProxy;
            m_CurrentView = view;
            // The constructor starts one query over all four handled types, so a datastore request
            // is already under way when the constructor returns.
            GetAllLocalEntities();
        }

        public void Dispose()
        {
            // The flag makes repeat calls do nothing, so the work in Dispose(true) runs at most
            // once.
            if (!m_fDisposeCalled)
            {
                m_fDisposeCalled = true;
                Dispose(true);
            }
        }

        /// <summary>
        /// Destructor is required for dispose pattern
        /// </summary>
        ~ConflictResolutionPresenter()
        {
            // Dispose(false) does nothing, so finalization releases nothing beyond the object
            // itself.
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Finalization is suppressed only on an explicit Dispose, because only
                // Dispose(true) reaches this call.
                GC.SuppressFinalize(this);
            }
        }

        private void OnProxy_ImportedEntityQueryCompleted(object sender, EntityQueryCompletedEventArgs e)
        {
            // EntityQueryCompleted is raised for every query on the proxy, so results from other
            // queries are ignored. A result from an earlier imported query is ignored as well once
            // a newer id has been stored.
            if (e.UniqueId == m_lastImportedEntityQueryID)
            {
                // The handler removes itself only on its own result, so unrelated completions
                // leave it subscribed.
                m_DSProxy.EntityManager.EntityQueryCompleted -= OnProxy_ImportedEntityQueryCompleted;
                List<IBOEntity> entityList = new List<IBOEntity>();
                // If the query fails, the view still gets a call, but with an empty list.
                if (e.Success)
                {
                    foreach (Guid entityGuid in e.Result)
                    {
                        IBOEntity importedEntity = m_DSProxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                        // Any id that the entity manager can't resolve is dropped, so the list can
                        // be shorter than e.Result.
                        if (importedEntity != null)
                        {
                            entityList.Add(importedEntity);
                        }
                    }
                }
                m_CurrentView.SetImportedEntities(entityList);
            }
        }

        private void OnProxy_LocalEntityQueryCompleted(object sender, EntityQueryCompletedEventArgs e)
        {
            // Same id check as the imported handler: only the latest local query started by
            // GetLocalEntityList is handled.
            if (e.UniqueId == m_lastLocalEntityQueryID)
            {
                m_DSProxy.EntityManager.EntityQueryCompleted -= OnProxy_LocalEntityQueryCompleted;
                List<IBOEntity> entityList = new List<IBOEntity>();
                if (e.Success)
                {
                    foreach (Guid entityGuid in e.Result)
                    {
                        IBOEntity localEntity = m_DSProxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                        if (localEntity != null)
                        {
                            entityList.Add(localEntity);
                        }
                    }
                }
                m_CurrentView.SetLocalEntities(entityList);
            }
        }

        private void OnProxy_VisitorQueryCompleted(object sender, EntityQueryCompletedEventArgs e)
        {
            // This is the first of the two steps for cardholders; the ids of the visitor query
            // become exclusions for the local query.
            if (e.UniqueId == m_lastVisitorQueryID)
            {
                m_DSProxy.EntityManager.EntityQueryCompleted -= OnProxy_VisitorQueryCompleted;
                // If the visitor query fails, no local query is started and the view gets no local
                // list.
                if (e.Success)
                {
                    GetLocalEntityList((IEnumerable<Guid>)e.Result);
                }
            }
        }

        /// <summary>
        /// Runs synchronously on the calling thread. It does four local-only queries that leave out
        /// deleted and purged entities, one for each handled type, then tries to match each
        /// imported entity against the list of its own type.
        /// </summary>
        public void AutoMerge(List<IBOEntity> importedEntities)
        {
            SystemError error = new SystemError();
            int total = 0;
            EntityPageQuery entityQuery = new EntityPageQuery();
            List<Guid> foundUsers = new List<Guid>();

            entityQuery.IsQueryLocalEntitiesOnly = true;
            entityQuery.ValidFlag |= ValidFlags.ExcludesDeleted | ValidFlags.ExcludesPurged;
            // The query object is reused for all four calls; clearing EntityTypes before each new
            // Add keeps each result list to one type.
            entityQuery.EntityTypes.Add(EntityType.User, new byte[] {});
            m_DSProxy.EntityManager.EntityQuery(entityQuery, ref foundUsers, ref error, ref total);

            List<Guid> foundUserGroups = new List<Guid>();
            entityQuery.EntityTypes.Clear();
            entityQuery.EntityTypes.Add(EntityType.UserGroup, new byte[] { });
            m_DSProxy.EntityManager.EntityQuery(entityQuery, ref foundUserGroups, ref error, ref total);

            List<Guid> foundCardholders = new List<Guid>();
            entityQuery.EntityTypes.Clear();
            entityQuery.EntityTypes.Add(EntityType.Cardholder, new byte[] { });
            m_DSProxy.EntityManager.EntityQuery(entityQuery, ref foundCardholders, ref error, ref total);

            List<Guid> foundCardholderGroups = new List<Guid>();
            entityQuery.EntityTypes.Clear();
            entityQuery.EntityTypes.Add(EntityType.CardholderGroup, new byte[] { });
            m_DSProxy.EntityManager.EntityQuery(entityQuery, ref foundCardholderGroups, ref error, ref total);


            // Imported entities of any type other than the four cases are skipped. One whose
            // candidates give no match simply gets no SetMerge call.
            foreach (IBOEntity importedEntity in importedEntities)
            {
                switch (importedEntity.Type)
                {

                    case EntityType.User:
                        TryMatchLocalUser(importedEntity, foundUsers);
                        break;
                    case EntityType.UserGroup:
                        TryMatchLocalUserGroup(importedEntity, foundUserGroups);
                        break;
                    case EntityType.Cardholder:
                        TryMatchLocalCardholder(importedEntity, foundCardholders);
                        break;
                    case EntityType.CardholderGroup:
                        TryMatchLocalCardholderGroup(importedEntity, foundCardholderGroups);
                        break;
                }
            }

        }


        /// <summary>
        /// Entries are added to the manifest in list order, then the whole manifest is written to
        /// filename.
        /// </summary>
        public void CreateManifest(string filename, List<ActiveDirectoryConflictEntry> conflictEntries)
        {
            ActiveDirectoryConflictManifest manifest = new ActiveDirectoryConflictManifest();

            foreach (ActiveDirectoryConflictEntry entry in conflictEntries)
            {
                manifest.AddConflict(entry);
            }

            manifest.SaveToFile(filename);
        }

        public void GetLocalEntityList(EntityType currentImportedEntityType)
        {
            // Stored in a field because the private overload reads it, and for cardholders it runs
            // later from the visitor handler.
            m_CurrentImportedEntityType = currentImportedEntityType;
            // Cardholders take two steps. Visitor ids are fetched first, and they are excluded from
            // the local list once OnProxy_VisitorQueryCompleted fires. Other types go straight to
            // the local query with nothing extra excluded.
            if( currentImportedEntityType == EntityType.Cardholder)
            {
                CardholderPageQuery entityQuery = new CardholderPageQuery(EntityType.Visitor);
                m_DSProxy.EntityManager.EntityQueryCompleted += OnProxy_VisitorQueryCompleted;
                m_lastVisitorQueryID = m_DSProxy.EntityManager.BeginEntityQuery(entityQuery);
            }
            else
            {
                GetLocalEntityList((IEnumerable<Guid>)null);
            }
        }

        public void Launch()
        {
            // When no IBORole is found for the current ExternalSystem, no query is started and the
            // view is given an empty imported list instead.
            IBORole externalSystemEntity = m_DSProxy.EntityManager.GetEntity<IBORole>(m_guidCurrentExternalSystem);
            if (externalSystemEntity != null)
            {
                GetImportedEntityList();
            }
            else
            {
                m_CurrentView.SetImportedEntities(new List<IBOEntity>());
            }
        }

        private void GetAllLocalEntities()
        {
            // The returned query id is not stored, so none of the completion handlers in this
            // class act on this query's result.
            EntityTypeQuery entityTypeQuery = new EntityTypeQuery();
            entityTypeQuery.QueryTypeData.Add(EntityType.User);
            entityTypeQuery.QueryTypeData.Add(EntityType.UserGroup);
            entityTypeQuery.QueryTypeData.Add(EntityType.Cardholder);
            entityTypeQuery.QueryTypeData.Add(EntityType.CardholderGroup);
            m_DSProxy.EntityManager.BeginEntityQuery(entityTypeQuery);
        }

        private void GetImportedEntityList()
        {
            EntityPageQuery entityQuery = new EntityPageQuery();

            entityQuery.EntityTypes.Add(EntityType.User, new byte[] { });
            entityQuery.EntityTypes.Add(EntityType.UserGroup, new byte[] { });
            entityQuery.EntityTypes.Add(EntityType.Cardholder, new byte[] { });
            entityQuery.EntityTypes.Add(EntityType.CardholderGroup, new byte[] { });

            // Limits the query to entities that belong to the chosen external system.
            entityQuery.ExternalSystem = m_guidCurrentExternalSystem;
            
            // The handler is attached before the query is started; it detaches itself when the
            // result with the stored id arrives.
            m_DSProxy.EntityManager.EntityQueryCompleted += OnProxy_ImportedEntityQueryCompleted;

            m_lastImportedEntityQueryID = m_DSProxy.EntityManager.BeginEntityQuery(entityQuery);
        }

        private void GetLocalEntityList(IEnumerable<Guid> visitorGuids)
        {
            EntityPageQuery entityQuery = new EntityPageQuery();
            // Uses the type stored by the public GetLocalEntityList, so that method must run
            // first.
            entityQuery.EntityTypes.Add(m_CurrentImportedEntityType, new byte[] { });
            entityQuery.IsQueryLocalEntitiesOnly = true;
            // The argument is null for every type except cardholders, so only cardholder queries
            // exclude visitor ids.
            if( visitorGuids != null)
            {
                entityQuery.ExcludedGuids.AddRange(visitorGuids);
            }
            //Exclude the Default User and the Synergis/CardAccess system User
            foreach (Guid guid in Guids.DefaultSystemGuids)
            {
                entityQuery.ExcludedGuids.Add(guid);
            }

            // The id stored on the next line is what OnProxy_LocalEntityQueryCompleted checks, so
            // only this query's result reaches the view.
            m_DSProxy.EntityManager.EntityQueryCompleted += OnProxy_LocalEntityQueryCompleted;

            m_lastLocalEntityQueryID = m_DSProxy.EntityManager.BeginEntityQuery(entityQuery);
        }
        /// <summary>
        /// Check if the imported entity names are similar to an existing entity.
        /// If so, tell the view to merge the imported entity into the matching local entity.
        /// </summary>
        private void TryMatchLocalCardholder(IBOEntity importedEntity, List<Guid> localCardholders)
        {
            // Candidates are checked in list order and the loop stops at the first match. Two
            // local cardholders that both match therefore give just one merge, with the earlier
            // one. Example: imported "Ann Lee" matches local "ANN LEE", since the name test
            // ignores case.
            foreach (Guid localEntityGuid in localCardholders)
            {
                IBOCardholder candidateMatchCardholder = m_DSProxy.EntityManager.GetEntity<IBOCardholder>(localEntityGuid);

                if (candidateMatchCardholder != null)
                {
                    // Because of the short-circuit OR, a name match skips the email test. The
                    // email test needs a non-empty local address, so two empty addresses never
                    // match.
                    if (importedEntity.Name.Equals(candidateMatchCardholder.Name, StringComparison.OrdinalIgnoreCase) ||
                        (!string.IsNullOrEmpty(candidateMatchCardholder.EmailAddress) && candidateMatchCardholder.EmailAddress.Equals(((IBOCardholder)importedEntity).EmailAddress, StringComparison.OrdinalIgnoreCase)))
                    {
                        m_CurrentView.SetMerge(importedEntity.EntityGuid, localEntityGuid);
                        break;
                    }
                }
            }
        }
        private void TryMatchLocalCardholderGroup(IBOEntity importedEntity, List<Guid> localCardholderGroups)
        {
            foreach (Guid localEntityGuid in localCardholderGroups)
            {
                // Same matching rules as for cardholders: name first, then a non-empty email,
                // first match wins.
                IBOCardholderGroup candidateMatchCardholderGroup = m_DSProxy.EntityManager.GetEntity<IBOCardholderGroup>(localEntityGuid);

                if (candidateMatchCardholderGroup != null)
                {
                    if (importedEntity.Name.Equals(candidateMatchCardholderGroup.Name, StringComparison.OrdinalIgnoreCase) ||
                        (!string.IsNullOrEmpty(candidateMatchCardholderGroup.EmailAddress) && candidateMatchCardholderGroup.EmailAddress.Equals(((IBOCardholderGroup)importedEntity).EmailAddress, StringComparison.OrdinalIgnoreCase)))
                    {
                        m_CurrentView.SetMerge(importedEntity.EntityGuid, localEntityGuid);
                        break;
                    }
                }
            }
        }
        private void TryMatchLocalUser(IBOEntity importedEntity, List<Guid> localUsers)
        {
            // Only user names get a localized suffix: the imported name plus string 3895 is
            // compared with local names. An imported "jdoe" matches a local user named "jdoe"
            // followed by that string, not one named plain "jdoe".
            string imaginaryUserName = importedEntity.Name + TLanguage.GetString(3895);
            foreach (Guid localEntityGuid in localUsers)
            {
                IBOUser localUser = m_DSProxy.EntityManager.GetEntity<IBOUser>(localEntityGuid);
                if (localUser != null)
                {

                    //Check if the user name or user email address corresponds to an existing target.
                    //(This is very simple linear search approach which is--theoritically--not very scalable, but since
                    //directories are usually tiny tables it should--pragmaticaly--be fine).

                    if ((imaginaryUserName.Equals(localUser.Name, StringComparison.OrdinalIgnoreCase)) ||
                        (!string.IsNullOrEmpty(localUser.EmailAddress) && localUser.EmailAddress.Equals(((IBOUser)importedEntity).EmailAddress, StringComparison.OrdinalIgnoreCase)))
                    {
                        // Records one pair for the view; nothing in this presenter merges entities
                        // itself.
                        m_CurrentView.SetMerge(importedEntity.EntityGuid, localEntityGuid);
                        break;
                    }
                }
            }
        }

        private void TryMatchLocalUserGroup(IBOEntity importedEntity, List<Guid> localUserGroups)
        {
            foreach (Guid localEntityGuid in localUserGroups)
            {
                // Unlike users, user group names are compared without a suffix.
                IBOUserGroup localUserGroup = m_DSProxy.EntityManager.GetEntity<IBOUserGroup>(localEntityGuid);

                if (localUserGroup != null)
                {

                    //Check if the user name or user email address corresponds to an existing target.
                    //(This is very simple linear search approach which is--theoritically--not very scalable, but since
                    //directories are usually tiny tables it should--pragmaticaly--be fine).

                    if ((importedEntity.Name.Equals(localUserGroup.Name, StringComparison.OrdinalIgnoreCase)) ||
                        (!string.IsNullOrEmpty(localUserGroup.EmailAddress) && localUserGroup.EmailAddress.Equals(((IBOUserGroup)importedEntity).EmailAddress, StringComparison.OrdinalIgnoreCase)))
                    {
                        m_CurrentView.SetMerge(importedEntity.EntityGuid, localEntityGuid);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Set once in the constructor and used by every handler and match method to report
        /// results.
        /// </summary>
        private IConflictResolutionView m_CurrentView = null;
        private IDatastoreProxy m_DSProxy = null;

        /// <summary>
        /// Read by the private GetLocalEntityList, which may run later inside the visitor handler.
        /// </summary>
        private EntityType m_CurrentImportedEntityType;

        /// <summary>
        /// Each id below is paired with its completion handler and is overwritten each time a new
        /// query of that kind starts.
        /// </summary>
        private int m_lastImportedEntityQueryID;
        private int m_lastLocalEntityQueryID;
        private int m_lastVisitorQueryID;

        private bool m_fDisposeCalled = false;

    }
}
