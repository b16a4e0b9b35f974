/*
 * Checks, confirms and carries out the deletion of directory entities selected in the client, then
 * commits the changes through the datastore proxy. Initialize binds a workspace and its proxy.
 * CanDeleteEntities then tells the UI whether a selection can be deleted, and DeleteEntities
 * splits the selected items into entity guids to remove outright and parent-child relationships to
 * detach. The private core groups the entities by type, runs the per-type checks and prompts,
 * removes relationships before entities, applies deletion policies and per-type removal or routed
 * actions, then starts an asynchronous update and blocks on a waiting dialog. The update callback
 * closes that dialog, or rolls back and shows an error, and the per-batch prompt flags are reset
 * at the start of each public delete call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Define;
using Lantedor.Platform.Common.Exceptions;
using Lantedor.RoleManagement;
using Lantedor.Platform.Windows.Data.Helpers;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Config.Define;
using Define = Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.DSProxy.BO;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.XmlBusinessObjects;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;
using Lantedor.Synergis.Common.XmlBusinessObjects.VideoSurveillance;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.EntityRelations;
using Lantedor.VideoSurveillance.Common;
using Lantedor.Windows.Controls;
using Lantedor.Platform.Windows.Controls.DisplayHelper;
using Lantedor.RoleManagement.Helpers;
using Lantedor.VideoSurveillance.Common.XmlBusinessObjects;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Helper class to delete entities
    /// </summary>
    public class EntityDeleter : DispatcherObject, IDisposable
    {
        /// <summary>
        /// Occurs when the deletion is completed.
        /// </summary>
        public event EventHandler<DeleteCompletedEventArgs> DeleteCompleted;

        /// <summary>
        /// Occurs when a logical deletion has completed and a refresh is required.
        /// </summary>
        public event EventHandler<RefreshRequiredEventArgs> LogicalDeleteCompleted;

        /// <summary>
        /// Occurs when updating the proxy for applying changes fails.
        /// </summary>
        public event EventHandler ProxyEntityUpdateFailed;

        /// <summary>
        /// Set once the administrator has confirmed deleting a partition that has children, so
        /// later partitions in the same batch are not asked about again. InitializeDeleteMessages
        /// resets it.
        /// </summary>
        private bool m_isPartitionChildrenMessageDisplayed;
        /// <summary>
        /// Set once a non-administrator has accepted the partition warning, so the question is
        /// asked at most once per batch.
        /// </summary>
        private bool m_isPartitionMessageDisplayed;
        /// <summary>
        /// Makes CanDeleteRole show its warning only for the first role of a batch. For example,
        /// with three roles selected, only the first role triggers the question.
        /// </summary>
        private bool m_isUserAlreadyAdvisedAboutLongRunningExternalSystemDeletion;
        /// <summary>
        /// Policies given to the constructor. Each one whose CanExecute accepts an entity type is
        /// run on every entity of that type just before that type's deletion step.
        /// </summary>
        private readonly List<IDeletionPolicy> m_deletionPolicies;

        /// <summary>
        /// Created by Initialize, so it stays null until then. Camera and video unit deletions go
        /// through it with null-conditional calls, and it is reset at the start of each batch.
        /// </summary>
        private VideoUnitAndCameraDeleter m_videoUnitAndCameraDeleter;

        /// <summary>
        /// Modal dialog shown while the asynchronous datastore update runs. The update callback and
        /// the log-off handler end its wait.
        /// </summary>
        private EmoWaitingDlg m_waitingDlg;

        /// <summary>
        /// Is a Deletion in progress
        /// </summary>
        public bool IsDeleting { get; private set; }

        /// <summary>
        /// Taken from the workspace in Initialize. Most members dereference it without a null
        /// check, so Initialize must run before any delete call.
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Set only by Initialize. The public DeleteEntities for items returns false while it is
        /// still null.
        /// </summary>
        private IWorkspace Workspace { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deletionPolicies">A list of policies to apply on the deletion of a role</param>
        public EntityDeleter(params IDeletionPolicy[] deletionPolicies)
        {
            // A null params array becomes an empty list, so the policy loop in the deletion core
            // never needs a null check.
            m_deletionPolicies = deletionPolicies?.ToList() ?? new List<IDeletionPolicy>();
        }

        /// <summary>
        /// Clean up date used by the delete helper
        /// </summary>
        public void Dispose()
        {
            //If there is an update on the proxy, the Proxy interface need to release
            UnsubscribeProxy();
        }

        /// <summary>
        /// Proxy entity update completed.
        /// </summary>
        /// <param name="asyncResult">Async result</param>
        private void OnProxyEntityUpdateCompleted(IAsyncResult asyncResult)
        {
            // Completion callback passed to BeginUpdateDS. EndUpdateDS ends the asynchronous
            // update and returns the result that selects the success or failure branch.
            EntityUpdateResult result = Proxy.EntityManager.EndUpdateDS(asyncResult);

            if (result.Success)
            {
                // On success, setting DialogResult to true makes ShowDialog in the deletion core
                // return true, which lets that method return true.
                if (m_waitingDlg != null &&
                    m_waitingDlg.IsWaiting == true)
                {
                    m_waitingDlg.DialogResult = true;
                }
            }
            else
            {
                StringBuilder strBuilder = new StringBuilder();
                // Rolls back the proxy's pending changes before building the message, so the
                // failed deletion does not stay as uncommitted edits.
                Proxy.EntityManager.Rollback();

                if (result.Error != null)
                {
                    List<Guid> deleteDependencies = null;
                    // The error's guid names the entity whose deletion failed. It may not resolve,
                    // and then the message falls back to the resource text alone.
                    TBOEntity entityToDelete = Proxy.EntityManager.GetEntity<TBOEntity>(result.Error.Guid);

                    // Dependency listing applies only to a dependency error on an entity that
                    // resolves. GuidParam adds one more dependent guid to the entity's own list,
                    // creating the list when there is none. For example, two known dependencies
                    // plus a non-empty GuidParam list three names.
                    if (entityToDelete != null && result.Error.ErrorType == ErrorType.DeleteDependenciesError)
                    {
                        deleteDependencies = entityToDelete.DeleteDependencies;

                        if (result.Error.GuidParam != Guid.Empty)
                        {
                            deleteDependencies ??= new List<Guid>();
                            deleteDependencies.Add(result.Error.GuidParam);
                        }
                    }

                    // When dependencies exist, the message is the entity's delete name followed by
                    // one line per dependent entity. Otherwise the wording depends on the entity
                    // type.
                    if (deleteDependencies != null && deleteDependencies.Count > 0)
                    {
                        strBuilder.AppendFormat(TLanguage.GetString(867), entityToDelete.DeleteDisplayName);
                        strBuilder.AppendFormat("\r\n\r\n{0}:\r\n\r\n", TLanguage.GetString(868));
                        foreach (Guid deleteDependency in deleteDependencies)
                        {
                            // Each dependency guid is resolved to its delete display name, or to a
                            // fixed placeholder string when the entity cannot be found locally.
                            AppendEntityDeleteName(strBuilder, deleteDependency);
                        }
                    }
                    else if (entityToDelete != null)
                    {
                        switch (entityToDelete.Type)
                        {
                            // A server's message adds the error's own resource text, and when
                            // GuidParam is set it also adds a heading and the name of the entity
                            // it refers to.
                            case EntityType.Server:
                                strBuilder.AppendFormat(TLanguage.GetString(867), entityToDelete.DeleteDisplayName);
                                strBuilder.AppendFormat(":\r\n\r\n{0}\r\n\r\n", TLanguage.GetString(result.Error.ResourceId));

                                if (result.Error.GuidParam != Guid.Empty)
                                {
                                    strBuilder.AppendFormat("{0}:\r\n\r\n", TLanguage.GetString(7845));
                                    AppendEntityDeleteName(strBuilder, result.Error.GuidParam);
                                }

                                break;

                            // External systems and roles show a different header for dependency
                            // errors and no further detail text.
                            case EntityType.ExternalSystem:
                            case EntityType.Role:
                                if (result.Error.ErrorType == ErrorType.DeleteDependenciesError)
                                {
                                    strBuilder.AppendFormat(TLanguage.GetString(973), entityToDelete.DeleteDisplayName);
                                }
                                else
                                {
                                    strBuilder.AppendFormat(TLanguage.GetString(867), entityToDelete.DeleteDisplayName);
                                }
                                break;

                            default:
                                strBuilder.AppendFormat(TLanguage.GetString(867), entityToDelete.DeleteDisplayName);

                                // The error may carry format arguments for its resource string.
                                // Without them, the raw resource text is added after the header.
                                if (result.Error.ResourceArguments != null)
                                {
                                    strBuilder.AppendFormat("\r\n{0}", string.Format(TLanguage.GetString(result.Error.ResourceId), result.Error.ResourceArguments));
                                }
                                else
                                {
                                    strBuilder.AppendFormat("\r\n{0}", TLanguage.GetString(result.Error.ResourceId));
                                }
                                break;
                        }
                    }
                    else
                    {
                        strBuilder.Append(TLanguage.GetString(result.Error.ResourceId));
                    }

                    // If every branch left the builder empty, the exception message is used, or
                    // failing that the error's string form, so the user never sees an empty box.
                    if (strBuilder.Length == 0)
                    {
                        strBuilder.Append(string.IsNullOrEmpty(result.Error.ExceptionMessage) ? result.Error.ToString() : result.Error.ExceptionMessage);
                    }

                    DisplayErrorMessage(strBuilder.ToString());
                }
                else
                {
                    // A failure that carries no error object gets one generic resource message.
                    DisplayErrorMessage(TLanguage.GetString(1062));
                }

                // Raised after the message box closes, and only on failure, so listeners can react
                // to the rollback.
                ProxyEntityUpdateFailed?.Invoke(this, new EventArgs());
            }

            // Runs on both success and failure. Clearing IsWaiting ends the waiting dialog's wait
            // either way.
            if (m_waitingDlg != null)
            {
                m_waitingDlg.IsWaiting = false;
            }
        }

        /// <summary>
        /// Appends one line with the entity's delete display name, or a fixed resource string when
        /// the guid does not resolve to a local entity.
        /// </summary>
        private void AppendEntityDeleteName(StringBuilder strBuilder, Guid entityGuid)
        {
            TBOEntity entity = Proxy.EntityManager.GetEntity<TBOEntity>(entityGuid);
            if (entity != null)
            {
                strBuilder.AppendFormat("{0}\r\n", entity.DeleteDisplayName);
            }
            else
            {
                strBuilder.AppendFormat("{0}\r\n", TLanguage.GetString(708));
            }
        }

        /// <summary>
        /// Handle when the proxy logs off.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event parameters.</param>
        private void OnProxyLogOff(object sender, LoggedOffEventArgs e)
        {
            // The proxy event may arrive on another thread. The dialog is a UI object, so ending
            // its wait is queued on this object's Dispatcher instead of being done directly.
            Action action = () =>
            {
                if (m_waitingDlg != null)
                {
                    m_waitingDlg.IsWaiting = false;
                }
            };

            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Check if the item can be deleted.
        /// </summary>
        /// <param name="entitiesToDelete">List of entities to delete.</param>
        /// <param name="arePartitionsDisplayed">True iff partitions are enabled and displayed.</param>
        /// <returns>True if the item can be deleted.</returns>
        public bool CanDeleteEntities(IList<EntityItem> entitiesToDelete, bool arePartitionsDisplayed)
        {
            // Counts the deletable entities found, stopping at two. A non-zero count makes the
            // method return true for administrators and for users with Master access to at least
            // one selected entity.
            var nbTaskToDelete = 0;
            var currentUserIsOwner = false;
            var isAdmin = false;
            // With no proxy, for example before Initialize, the flags stay false and the final
            // expression returns false.
            if (Proxy != null)
            {
                if (!Proxy.Login.IsLoggedOn)
                {
                    return false;
                }
                isAdmin = Proxy.IsAdministrator;
                if (entitiesToDelete == null)
                {
                    return false;
                }
                // Prefetches every selected entity, with its hierarchical parents and children, in
                // one call, so the loop below reads from cache.
                var guids = entitiesToDelete.Select(selectedItem => selectedItem.Guid).ToList();
                PrefetchHelper.PrefetchEntitiesStandard(Workspace.Proxy, guids, ValidFlags.StandardFlags | ValidFlags.HierarchicalChildren | ValidFlags.HierarchicalParents | ValidFlags.CreatedByMe);

                // Relationships that would be detached rather than deleted, kept as (parent,
                // child) pairs. Later items for the same child subtract these parents from their
                // parent count.
                var deletedRelationships = new List<Tuple<IBOEntity, IBOEntity>>();

                foreach (EntityItem selectedItem in entitiesToDelete)
                {
                    // The session can end during the loop. The method then returns false at once
                    // instead of working on stale state.
                    if (!Proxy.Login.IsLoggedOn)
                    {
                        //Abort the operation... user logged out..
                        return false;
                    }

                    if (selectedItem != null && !Guids.IsDefaultSystemGuid(selectedItem.Guid))
                    {
                        // Ownership only has to be found once. After one selected entity grants
                        // Master access, no more privilege checks are made.
                        if (!isAdmin && !currentUserIsOwner)
                        {
                            currentUserIsOwner = Workspace.Privileges.HasPrivilege(selectedItem.Guid, EntityAccessLevel.Master);
                        }
                        IBOEntity boEntity = selectedItem.Entity;
                        if (boEntity != null)
                        {
                            // For a federated area, the underlying guid is its master role, so the
                            // role's IsDeletable decides. Otherwise the entity's own flag is used.
                            var guid = GetUnderlyingGuid(boEntity.EntityGuid);
                            IBORole entity = Proxy.EntityManager.GetEntity<IBORole>(guid);
                            bool isDeletable = (entity != null ? entity.IsDeletable : boEntity.IsDeletable);

                            // Hierarchical entity types use the hierarchical parent list, and
                            // other types use the plain parent list.
                            var parents = Define.GlobalTypes.HierarchichalEntityTypes.Contains(boEntity.Type) ? boEntity.HierarchicalParents : boEntity.Parents;

                            // Parents already marked for detaching from this same entity are not
                            // counted. Example: parents {A, B} with (A, entity) already recorded
                            // gives parentCount 1.
                            int parentCount = parents.Except(deletedRelationships.Where(relation => relation.Item2 == boEntity).Select(relation => relation.Item1.EntityGuid)).Count();
                            int partitionCount = boEntity.Partitions.Except(deletedRelationships.Where(relation => relation.Item2 == boEntity).Select(relation => relation.Item1.EntityGuid)).Count();

                            if (selectedItem is BrowserItem childItem)
                            {
                                // An entity with more than one parent, or more than one partition
                                // when partitions are shown, may only need detaching from the
                                // browser parent. That counts as deletable if the parent's
                                // relation manager supports removing it.
                                if (parentCount > 1 || (arePartitionsDisplayed && partitionCount > 1))
                                {
                                    // We have multiple parents... maybe we are just detaching, let's test if we support the remove of the entity (that means we are not the master role)
                                    var parent = childItem.Parent;
                                    if (parent != null)
                                    {
                                        var relationships = EntityRelation.GetManager(parent.Type, Workspace);
                                        bool supportsRemove = relationships != null && relationships.SupportsRemove(parent.Entity, boEntity);
                                        if (supportsRemove)
                                        {
                                            isDeletable = true;
                                            deletedRelationships.Add(new Tuple<IBOEntity, IBOEntity>(parent.Entity, boEntity));
                                        }
                                    }
                                }
                            }

                            // The current user's own entity is never counted, even when it is
                            // deletable or detachable.
                            if (isDeletable && boEntity.EntityGuid != Proxy.CurrentUserGuid)
                            {
                                //This entity can be deleted.
                                if ((boEntity.Type == EntityType.Application ||
                                     boEntity.Type == EntityType.Task) &&
                                    boEntity.Running)
                                {
                                    // This task cannot be deleted because it is running!
                                    continue;
                                }

                                // Users are counted only for administrators.
                                if (boEntity.Type == EntityType.User && !Proxy.IsAdministrator)
                                {
                                    //Don't show entities to not admins
                                    continue;
                                }

                                // Global LPR units are never counted.
                                if (boEntity.Type == EntityType.Lpr)
                                {
                                    var lprUnit = (IBOLprUnit)boEntity;
                                    if (lprUnit.LprUnitType == LprUnitType.GlobalUnit)
                                    {
                                        continue;
                                    }
                                }

                                // Custom entities count only when their type has the
                                // DeletableByUser capability.
                                if (boEntity.Type == EntityType.CustomEntity)
                                {
                                    var customEntity = (IBOCustomEntity)boEntity;

                                    if (!customEntity.HasCapabilities(CustomEntityTypeCapabilities.DeletableByUser))
                                    {
                                        continue;
                                    }
                                }

                                // Ghost cameras count only with the privilege to remove cameras
                                // and archives.
                                var camera = boEntity as IBOCamera;
                                if (camera != null && camera.IsGhostCamera && !Workspace.Privileges.HasPrivilege(Privilege.RemoveCamerasAndArchives))
                                {
                                    // You can't delete cameras without privileges, this will cause the HasChanges to return true and user will get a permission denied.
                                    continue;
                                }

                                // only one entity left, no need to iterate more. but must iterate at least twice if we have to dettached an entity
                                ++nbTaskToDelete;
                                // One entity is enough for a true result. The loop stops at two,
                                // so detaching one item can still let a second one be examined.
                                if (nbTaskToDelete > 1)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Skip the delete button if the user is not the owner of the entity.
            return (isAdmin || currentUserIsOwner) ? nbTaskToDelete != 0 : false;
        }

        /// <summary>
        /// Maps a federated directory area to its master role guid so callers check the role's
        /// deletability. Multi-level federations return Guid.Empty, and any other guid is returned
        /// unchanged.
        /// </summary>
        protected Guid GetUnderlyingGuid(Guid guid)
        {
#pragma warning disable 0618
            var area = Proxy.EntityManager.GetEntity<IBOArea>(guid);
            if (area != null && area.IsFederatedDirectory)
            {
                if (FederationHierarchyHelper.IsMultiLevelFederation(area, Proxy))
                {
                    // Not supported.
                    return Guid.Empty;
                }

                return area.Owners.MasterRole;
            }
#pragma warning restore 0618
            return guid;
        }

        /// <summary>
        /// Delete entities
        /// </summary>
        /// <param name="items">entities to delete</param>
        /// <param name="arePartitionsDisplayed">True iff partitions are enabled and displayed.</param>
        /// <returns>True if the deleted was completed.</returns>
        public bool DeleteEntities(IList<EntityItem> items, bool arePartitionsDisplayed)
        {
            // Returns false before Initialize has run or when no items are given. No prompt is
            // shown and no event is raised.
            if (Workspace == null ||
                items == null)
            {
                return false;
            }

            // Prefetches the selected entities so the parent, partition and ownership checks in
            // the loop use cached data.
            PrefetchHelper.PrefetchEntitiesStandard(Proxy, items.Select(p => p.Guid), ValidFlags.CreatedByMe | ValidFlags.StandardFlags);

            List<Guid> deletedEntities = new List<Guid>();
            List<EntityRelationship> entityRelationsToDelete = new List<EntityRelationship>();
            // Master role owning the current user. Selecting that role shows an error instead of
            // deleting it.
            Guid owningRole = Proxy.EntityManager.CurrentUser.Owners.MasterRole;
            // Resets the once-per-batch prompt flags so warnings from an earlier batch are shown
            // again.
            InitializeDeleteMessages();

            // Works on a copy of the caller's list.
            IList<EntityItem> selectedItems = new List<EntityItem>(items);

            foreach (EntityItem selectedItem in selectedItems)
            {
                IBOEntity boEntity = selectedItem.Entity;

                if (boEntity != null)
                {
                    var parents = Define.GlobalTypes.HierarchichalEntityTypes.Contains(boEntity.Type) ? boEntity.HierarchicalParents : boEntity.Parents;

                    // Parents already queued for detaching from this child are left out, just as
                    // in CanDeleteEntities, so a second occurrence of the same child sees fewer
                    // parents.
                    int parentCount = parents.Except(entityRelationsToDelete.Where(relation => relation.Child == boEntity).Select(relation => relation.Parent.EntityGuid)).Count();
                    int partitionCount = boEntity.Partitions.Except(entityRelationsToDelete.Where(relation => relation.Child == boEntity).Select(relation => relation.Parent.EntityGuid)).Count();

                    Guid guid = GetUnderlyingGuid(boEntity.EntityGuid);
                    IBORole entity = Proxy.EntityManager.GetEntity<IBORole>(guid);
                    bool entityIsDeletable = (entity != null ? entity.IsDeletable : boEntity.IsDeletable);

                    // An entity with more than one parent or partition gets through even when it
                    // is not deletable itself, because only its relationship to the browser parent
                    // may be removed.
                    if (entityIsDeletable || parentCount > 1 || (arePartitionsDisplayed && partitionCount > 1))
                    {
                        // Don't allow deleting running application
                        var runningApp = boEntity as IBOApplication;
                        if (runningApp != null && runningApp.Running)
                        {
                            continue;
                        }

                        if (boEntity.Type == EntityType.User && !Proxy.IsAdministrator)
                        {
                            //Don't allow deleting other user if not administrator
                            continue;
                        }

                        // Check ownership on the item to delete
                        bool entityNotOwned = Workspace.Privileges.HasPrivilege(selectedItem.Guid, EntityAccessLevel.Master);

                        if (!Guids.IsDefaultSystemGuid(selectedItem.Guid) && entityNotOwned)
                        {
                            if (owningRole == boEntity.EntityGuid)
                            {
                                //We can't delete the owned entity
                                DisplayErrorMessage(TLanguage.GetString(3471), boEntity.Name);
                                continue;
                            }

                            BrowserItem item = selectedItem as BrowserItem;
                            if (item != null)
                            {
                                // With a single parent and, when partitions are shown, no more
                                // than one partition, the whole entity is deleted through its
                                // underlying guid.
                                if (parentCount <= 1 && !(arePartitionsDisplayed && partitionCount > 1))
                                {
                                    deletedEntities.Add(guid);
                                    continue;
                                }

                                BrowserItem parent = item.Parent;
                                if (parent == null)
                                {
                                    continue;
                                }

                                // Relation manager for the parent's type. Every relationship
                                // queued below has passed this non-null check, so the core can
                                // call GetManager again for it.
                                var proxyForRelations = EntityRelation.GetManager(parent.Type, Workspace);
                                if (proxyForRelations == null)
                                {
                                    // If no relation is define between the two entities, it means that the child can be deleted by simply removing it's root item
                                    deletedEntities.Add(guid);
                                    continue;
                                }

                                //Federated directories are added as Server type, but federation hierarchy is actually implemented as Area relationship.
                                if ((parent.Entity != null && parent.Entity.Owners.MasterRoleType == ExternalSystemType.FederatedDirectory &&
                                     boEntity.Type == EntityType.Server) == false)
                                {
                                    //We can delete only the relationship if the client have supports this operation
                                    if (!proxyForRelations.SupportsRemove(parent.Entity, boEntity))
                                    {
                                        continue;
                                    }
                                }

                                entityRelationsToDelete.Add(new EntityRelationship { Child = boEntity, Parent = parent.Entity, ParentType = parent.Type });
                            }
                            else
                            {
                                //This entity does not have the concept of attach/dettach
                                deletedEntities.Add(guid);
                            }

                        }
                    }
                }
            }
            // Hands off to the core, which prompts, removes relationships, deletes entities and
            // commits.
            return DeleteEntities(deletedEntities, entityRelationsToDelete);
        }

        /// <summary>
        /// Delete entities
        /// </summary>
        /// <param name="entities">entities guid to delete</param>
        /// <returns>True if the deletion completed.</returns>
        public bool DeleteEntities(IList<Guid> entities)
        {
            // Entry point for callers that already hold guids. It resets the prompt flags and
            // deletes with no relationships to detach.
            InitializeDeleteMessages();
            List<EntityRelationship> entityRelationsToDelete = new List<EntityRelationship>();
            return DeleteEntities(entities, entityRelationsToDelete);
        }

        /// <summary>
        /// Initialize the entity deleter with data.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // A null workspace leaves the object uninitialized, and the delete methods then fail
            // or return early.
            if (workspace == null)
            {
                return;
            }

            Workspace = workspace;
            Proxy = workspace.Proxy;
            // The privilege to remove cameras and archives is read once here and passed to the
            // camera deleter, so later privilege changes do not reach it until Initialize runs
            // again.
            m_videoUnitAndCameraDeleter = new VideoUnitAndCameraDeleter(Proxy, workspace.Privileges.HasPrivilege(Privilege.RemoveCamerasAndArchives));
            // Subscribes to LoggedOff so a pending waiting dialog is released when the session
            // ends. Dispose removes the handler.
            SubscribeProxy();
        }

        /// <summary>
        /// Filter the quit roles.
        /// </summary>
        /// <param name="entitiesToDelete">The entities to delete.</param>
        /// <returns>A filtered list of entities to get rid of the inner video role.</returns>
        private static IList<IBOEntity> FilterOutQuietRoles(IDictionary<EntityType, IList<IBOEntity>> entitiesToDelete)
        {
            // Returns the selected roles other than media processors and automation managers.
            // Example: deleting only a media processor role yields an empty list, so the core
            // shows no generic confirmation, and that role is confirmed by its own question
            // instead.
            if (entitiesToDelete.TryGetValue(EntityType.Role, out var roles))
            {
                return roles.Cast<IBORole>().Where(r => r.RoleType != RoleGuids.MediaProcessor && r.RoleType != RoleGuids.AutomationManager).Cast<IBOEntity>().ToList();
            }
            return new List<IBOEntity>();
        }

        /// <summary>
        /// Sends each entity to the check for its type. A false result makes the core end the whole
        /// batch before anything is deleted.
        /// </summary>
        private bool CanDeleteEntity(IBOEntity entity)
        {
            if (entity.Type == EntityType.Role && entity is IBORole role)
            {
                return CanDeleteRole(role);
            }

            if (entity.Type == EntityType.Partition)
            {
                return CanDeletePartition(entity);
            }

            if (entity.Type == EntityType.ServerAdmin)
            {
                return this.CanDeleteServer(entity);
            }

            return true; // default if its not a role and not a partition
        }

        private bool CanDeleteRole(IBORole role)
        {
            // A media processor is decided by its own question alone. It skips the archiver,
            // automation manager and batch warning checks.
            if (role.RoleType == RoleGuids.MediaProcessor)
            {
                return CanDeleteMediaProcessor(role);
            }
            if (role.RoleType == RoleGuids.Archiver && !CanDeleteArchiver(role))
            {
                return false;
            }

            if (role.RoleType == RoleGuids.AutomationManager && !this.CanDeleteAutomationManager(role))
            {
                return false;
            }

            // The warning is shown once per batch. Roles after the first get an empty string and
            // pass without a question.
            var informativeText = string.Empty;
            if (!m_isUserAlreadyAdvisedAboutLongRunningExternalSystemDeletion)
            {
                m_isUserAlreadyAdvisedAboutLongRunningExternalSystemDeletion = true;
                informativeText = TLanguage.GetString(3586); //Warning: Some may take a long time to delete.    
            }

            return (informativeText == string.Empty || QuestionDoYouWantToContinue(informativeText));
        }

        /// <summary>
        /// User cannot delete an automations manager if it is selected as the default automations manager.
        /// </summary>
        private bool CanDeleteAutomationManager(IBORole role)
        {
            // Reads the default automation role from the general system configuration. A missing
            // configuration, an unreadable configuration or a null role id all leave Guid.Empty.
            var configXml = Proxy.EntityManager.SystemConfiguration?.GetSystemConfigElement(SystemConfigurationType.General, Lantedor.Synergis.Common.Guids.SystemConfiguration);
            var defaultAutomationsManager = Guid.Empty;
            if (configXml != null)
            {
                var xmlAutomation = XmlAutomation.Deserialize(configXml);
                if (xmlAutomation != null)
                {
                    defaultAutomationsManager = xmlAutomation.DefaultRoleId ?? Guid.Empty;
                }
            }

            var key = string.Empty;

            // Deletion is blocked when no default is configured or when this role is the default.
            // Example: default X and deleting Y returns true, while default X and deleting X shows
            // the warning and returns false.
            if (defaultAutomationsManager == Guid.Empty)
            {
                key = TLanguage.GetString(17749);
            }
            else if (defaultAutomationsManager == role.EntityGuid)
            {
                key = TLanguage.GetString(17750);
            }

            if (key != string.Empty)
            {
                WorkspaceMessageBox.Show(
                    string.Format(TLanguage.GetString(17748), role.Name),
                    key,
                    TLanguage.GetString(25),
                    EmoMessageBoxImage.Warning);

                return false;
            }

            return true;
        }

        private bool CanDeleteArchiver(IBORole role)
        {
            // Media processor roles come from a fresh entity query, with federated roles left out.
            var mediaProcessorRoles = GetMediaProcessorRoles(Proxy);

            var strBuilder = new StringBuilder();
            foreach (var mediaProcessor in mediaProcessorRoles)
            {
                // Collects, one per line, the names of media processors whose configuration points
                // at this archiver. Any match blocks deletion and lists them in the error.
                if (mediaProcessor.GetSpecificDeserializeXml(MediaProcessorXml.Deserialize)?.ArchiverRoleId == role.EntityGuid)
                {
                    strBuilder.AppendLine($"- {mediaProcessor.Name}"); // don't translate this
                }
            }

            if (strBuilder.Length > 0)
            {
                DisplayErrorMessage(
                    string.Format(TLanguage.GetString(15373) ?? "", role.Name),
                    $"{TLanguage.GetString(15372)}:{System.Environment.NewLine}{strBuilder}");

                return false;
            }

            return true;
        }

        private static bool CanDeleteMediaProcessor(IBORole role)
        {
            // Any answer other than No allows the deletion.
            var dialogBoxText = string.Format(TLanguage.GetString(268437859) ?? "", role.Name);
            return QuestionDoYouWantToContinue(dialogBoxText);
        }

        private bool CanDeletePartition(IBOEntity entity)
        {
            // Non-administrators always get the partition question once per batch. The flag is set
            // only after a Yes, so a No stops the batch and leaves the question to be asked again
            // next time.
            if (Proxy != null && !Proxy.IsAdministrator)
            {
                if (!m_isPartitionMessageDisplayed)
                {
                    //It is either disallowed or allowed with a warning depending on a system configuration setting.
                    bool isUserDecisionContinue = QuestionDoYouWantToContinue(TLanguage.GetString(4803));
                    if (!isUserDecisionContinue)
                    {
                        return false;
                    }
                    m_isPartitionMessageDisplayed = true;
                }
            }
            else if (entity.Children != null &&
                     entity.Children.Count > 0 &&
                     !m_isPartitionChildrenMessageDisplayed)
            {
                bool isUserDecisionContinue = QuestionDoYouWantToContinue(TLanguage.GetString(5409));
                if (!isUserDecisionContinue)
                {
                    return false;
                }
                m_isPartitionChildrenMessageDisplayed = true;
            }

            return true;
        }

        private bool CanDeleteServer(IBOEntity entity)
        {
#pragma warning disable 0618
            // Any references returned by GetServerReferences block deletion. The error lists each
            // referencing entity by name, or a placeholder string when it cannot be resolved.
            IBOServer server = (IBOServer)entity;
            HashSet<Guid> serverRefs = server.GetServerReferences();

            if (serverRefs.Count > 0)
            {
                StringBuilder strBuilder = new StringBuilder();

                foreach (Guid guidRef in serverRefs)
                {
                    IBOEntity entityRef = Proxy.EntityManager.GetEntity<IBOEntity>(guidRef);
                    if (entityRef != null)
                    {
                        strBuilder.AppendLine($"- {entityRef.Name}"); // don't translate this
                    }
                    else
                    {
                        strBuilder.AppendLine($"- {TLanguage.GetString(1745)}"); // don't translate this
                    }
                }

                DisplayErrorMessage(TLanguage.GetString(6731), string.Format("{0}:{1}{2}", TLanguage.GetString(5113), Environment.NewLine, strBuilder));
                return false;
            }
#pragma warning restore 0618

            return true;
        }

        /// <summary>
        /// Handles roles only and ignores entities of any other type. It marks each role as being
        /// deleted and stores the ownership conversion choice on it, and a role with no current
        /// server gets an immediate routed delete action.
        /// </summary>
        private void DeleteEntities(IList<IBOEntity> entities, bool convertOwnedEntitiesToLocal = false)
        {
            foreach (IBOEntity entity in entities)
            {
                if (entity.Type == EntityType.Role && entity is IBORole role)
                {
                    // If role is already being deleted, it means we are deleting more than one role at a time. So there is only one last
                    // server that get the event to delete the entities
                    if (role.IsBeingDeleted && role.RunningState != RunningState.Created)
                    {
                        continue;
                    }
                    role.IsBeingDeleted = true;
                    role.ConvertOwnedEntitiesToLocalOnRoleDelete = convertOwnedEntitiesToLocal;

                    // No assigned server allows the local action. With a server assigned, the
                    // action is still sent locally when the role's descriptor reports CanExecute
                    // false. Otherwise only the flags on the role object change.
                    var canExecute = role.CurrentServer == Guid.Empty;

                    if (!canExecute)
                    {
                        var roleDescriptor = RolesProvider.GetRoleDescriptor(role.RoleType, true);
                        if (roleDescriptor != null)
                        {
                            canExecute = !roleDescriptor.CanExecute;
                        }
                    }

                    if (canExecute)
                    {
                        // Role is not running anywhere, delete it here and now
                        RoutableAction action = ActionBuilder.Build(ActionType.DeleteExternalSystem);

                        action.Recipient = entity.EntityGuid;
                        action.ExternalSystem = entity.EntityGuid;
                        ((DeleteExternalSystemAction)action).ConvertOwnedEntitiesToLocal = convertOwnedEntitiesToLocal;

                        // Builds the manual source event and schedule the event manager needs, and
                        // marks the action as handled by the client unless the server handles it.
                        InitializeManualAction(ref action, Proxy.ApplicationGuid, Proxy.CurrentUserGuid);

                        // The single action is sent inside its own begin, add and end event
                        // transaction.
                        int transaction = Proxy.EventManager.BeginEventTransaction();
                        Proxy.EventManager.AddAction(transaction, action);
                        Proxy.EventManager.EndEventTransaction(transaction);
                    }
                }
            }
        }

        /// <summary>
        /// Core of every deletion. It returns true when the batch is stopped by a check, a prompt
        /// or a log-off, and also after a confirmed commit. It returns false when nothing changed
        /// or the waiting dialog did not report success.
        /// </summary>
        private bool DeleteEntities(IList<Guid> entities, List<EntityRelationship> entityRelationsToDelete)
        {
            PrefetchHelper.PrefetchEntitiesStandard(Proxy, entities, ValidFlags.CreatedByMe | ValidFlags.StandardFlags);

            //Check all entities to validate them.
            Dictionary<EntityType, IList<IBOEntity>> entitiesToDelete = new Dictionary<EntityType, IList<IBOEntity>>();
            List<Guid> deletedEntities = new List<Guid>();
            foreach (Guid guid in entities)
            {
                // Guids that do not resolve are dropped. The rest are grouped by entity type,
                // because checks, prompts and removal all work per type.
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);
                if (entity != null)
                {
                    IList<IBOEntity> listEntity;
                    if (entitiesToDelete.TryGetValue(entity.Type, out listEntity) == false)
                    {
                        listEntity = new List<IBOEntity>();
                        entitiesToDelete.Add(entity.Type, listEntity);
                    }
                    listEntity.Add(entity);
                }
            }

            // Prefetch partitions from children if any
            if (entitiesToDelete.ContainsKey(EntityType.Partition))
            {
                // Partition children are prefetched so CanDeletePartition can see whether a
                // partition has children without one lookup per partition.
                PrefetchHelper.PrefetchEntitiesStandard(Proxy, entitiesToDelete[EntityType.Partition].Select(e => e.EntityGuid), EntityType.Partition, ValidFlags.StandardFlags |
                                                                                                                                                  ValidFlags.Children);
            }

            foreach (var list in entitiesToDelete.Values)
            {
                foreach (IBOEntity entity in list)
                {
                    // The first entity that fails its check ends the whole batch with true, so
                    // nothing is deleted and no relationship is removed.
                    if (!CanDeleteEntity(entity))
                    {
                        return true;
                    }
                }
            }

            // Both lists can be empty when every guid failed to resolve and nothing was queued for
            // detaching. The method then ends without a prompt.
            if (entitiesToDelete.Count == 0 && entityRelationsToDelete.Count == 0)
            {
                // If no valid entity and no valid relation found, stop deletion.
                return true;
            }

            string bodyText = string.Empty;
            string detailsText = null;
            string checkboxText = string.Empty;
            string title = string.Empty;
            bool checkboxVisible = false;
            List<Guid> entitiesCount = new List<Guid>();
            foreach (var list in entitiesToDelete.Values)
            {
                foreach (var entity in list)
                {
                    entitiesCount.Add(entity.EntityGuid);
                }
            }

            // If any role is selected, the generic confirmation appears only when at least one
            // non-quiet role is present. When ownership can be reclaimed, the release title,
            // details and checkbox are added.
            if (entitiesToDelete.ContainsKey(EntityType.Role))
            {
                // Role is just an example, any entity type can be used, because it is equal in all interface.
                if (FilterOutQuietRoles(entitiesToDelete).Any())
                {
                    if (CanEntitiesRoleBeReleased(entitiesToDelete))
                    {
                        title = TLanguage.GetString(17124); // Warning! 
                        detailsText = TLanguage.GetString(17125); // Deleting the role will disable the role on this server.
                        checkboxText = TLanguage.GetString(17126); // Mark all items owned by the role as local items
                    }

                    bodyText = TLanguage.GetString(1504);
                }
            }
            else
            {
                // Counts distinct affected entities across detached children and deleted entities.
                // Example: two deleted entities plus one detached child that is neither of them
                // gives 3, which selects the plural text.
                int count = entityRelationsToDelete.Select(p => p.Child.EntityGuid).Union(entitiesCount).Distinct().Count();
                if (count > 1)
                {
                    bodyText = string.Format(TLanguage.GetString(198), count.ToString()); //Are you sure you want to remove these {0} items?
                }
                else if (count == 1)
                {
                    // With exactly one affected entity, it comes from the single type group or,
                    // when no entity is deleted, from the first detached relationship.
                    var selectedItem = entitiesToDelete.Count == 1 ? Proxy.EntityManager.GetEntity<IBOEntity>(entitiesCount.FirstOrDefault()) : entityRelationsToDelete[0].Child;
                    bodyText = string.Format(TLanguage.GetString(3476), selectedItem.Name);//Are you sure you want to delete the {0}?"
                }

                // Federation servers make the checkbox visible. Its state later reaches only role
                // deletion.
                if (entitiesToDelete.ContainsKey(EntityType.FederationServer))
                {
                    title = TLanguage.GetString(18290); // Warning: You are about to delete one or more VMS federations
                    checkboxText = TLanguage.GetString(18289); // Delete the cameras recording archives with the VMS federation?
                    checkboxVisible = true;
                }

                if (entitiesToDelete.ContainsKey(EntityType.VideoUnit))
                {
                    // Collects the child devices of the selected video units, then the camera
                    // names tied to their audio and video encoder devices, because those cameras
                    // are removed along with the units.
                    List<Guid> cameras = entitiesToDelete[EntityType.VideoUnit].SelectMany(entityGuid => Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid.EntityGuid).HierarchicalChildren).ToList();
                    PrefetchHelper.PrefetchEntitiesStandard(Proxy, cameras, ValidFlags.StandardFlags | ValidFlags.CreatedByMe);
                    List<IBOEntity> children = cameras.Select(childrenGuid => Proxy.EntityManager.GetEntity<IBOEntity>(childrenGuid)).Where(entity => entity != null).ToList();

                    List<IBODevice> boDevices = children.Where(entity => entity is IBOAudioEncoderDevice || entity is IBOAudioDecoderDevice).Cast<IBODevice>().ToList();
                    List<IBOEntity> boEntities = children.Where(entity => entity is IBOVideoEncoderDevice).ToList();
                    HashSet<string> cameraNamesFromAssociatedDevices = VideoUnitAndCameraDeleter.GetCameraNamesFromAssociatedDevices(Proxy, boDevices, boEntities);

                    if (cameraNamesFromAssociatedDevices.Any())
                    {
                        // At most five names go into the title. Example: with seven names, five
                        // appear in the title and the remaining two go into the details text.
                        title += $"{TLanguage.GetString(18390)}\n{string.Join("\n", cameraNamesFromAssociatedDevices.Take(5))}"; // Additionally, the following device associated cameras will be deleted as well
                        if (cameraNamesFromAssociatedDevices.Count > 5)
                        {
                            detailsText += string.Join("\n", cameraNamesFromAssociatedDevices.Skip(5));
                        }
                    }
                }
            }

            // Default result used when no confirmation is shown, so the role ownership conversion
            // stays off.
            var result = new EmoMessageBoxResult
            {
                IsCheckBoxChecked = false
            };

            if (bodyText != string.Empty)
            {
                // A No answer ends the batch. Otherwise a network backup runs before anything is
                // deleted, but only when this confirmation was shown.
                result = WorkspaceMessageBox.Show(bodyText, title, detailsText, TLanguage.GetString(3479), TLanguage.GetString(18), string.Empty, checkboxText, EmoMessageBoxImage.Warning, EmoMessageBoxInput.YesNo, checkboxVisible);

                if (result.Input == EmoMessageBoxInput.No)
                {
                    return true;
                }

                BackupIfDeletingNetworks(entitiesToDelete);
            }

            // Task can't be deleted, is the only task on the server, the entity was just deleted
            // This removes a crash where you go in common, remove the last task
            // and then try to remove an other task
            if (!Proxy.Login.IsLoggedOn)
            {
                return true;
            }

            // Take care of double deletion
            foreach (Guid g in entitiesCount)
            {
                IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(g);
                if (entity != null && entity.Shared)
                {
                    bool restoreDeletion = QuestionDoYouWantToContinue(TLanguage.GetString(7819)); // This element is SHARED with another primary server.\nIf you delete it here you will not be able to undo the action!\n\nAre you sure you want to delete it?
                    if (restoreDeletion)
                    {
                        break;
                    }

                    return true; // cancelled
                }
            }

            // Asks for confirmation when any directly deleted unit, or unit owned by a deleted
            // role, might lose a stored password.
            if (!ShouldContinueAfterBOUnitRelatedValidation(entitiesToDelete))
            {
                return true;
            }

            // Check if the relation as been assign our prefetch it
            foreach (var kv in entityRelationsToDelete.GroupBy(rel => rel.Parent))
            {
                EntityRelation.Prefetch(kv.Select(r => r.Child), kv.Key, Workspace);
            }

            // Relations MUST be removed first.
            foreach (EntityRelationship relationship in entityRelationsToDelete)
            {
                EntityRelation helper = EntityRelation.GetManager(relationship.ParentType, Workspace);
                helper.RemoveChild(relationship.Parent, relationship.Child);
            }

            List<DeleteEntitiesAction> cameraAndUnitDeletionActions = new List<DeleteEntitiesAction>();

            // Perform deletions
            bool isDidLogicalDelete = false;
            foreach (KeyValuePair<EntityType, IList<IBOEntity>> entityToDelete in entitiesToDelete)
            {
                //Apply custom policies
                foreach (IDeletionPolicy policy in m_deletionPolicies.Where(d => d.CanExecute(entityToDelete.Key)))
                {
                    foreach (var item in entityToDelete.Value)
                    {
                        policy.Execute(item);
                    }
                }
                switch (entityToDelete.Key)
                {
                    case EntityType.Application:
                    {
                        foreach (IBOEntity element in entityToDelete.Value)
                        {
                            // Applications still running are skipped and are not reported as
                            // deleted.
                            var app = element as IBOApplication;
                            if (app != null && !app.Running)
                            {
                                deletedEntities.Add(element.EntityGuid);
                                Proxy.EntityManager.RemoveEntity(element.EntityGuid);
                            }
                        }

                        break;
                    }
                    case EntityType.Role:
                    {
                        var roles = new List<IBOEntity>();

                        foreach (IBOEntity item in entityToDelete.Value)
                        {
                            roles.Add(item);
                            deletedEntities.Add(item.EntityGuid);
                        }

                        // The checkbox state decides whether entities owned by the roles become
                        // local ones.
                        DeleteEntities(roles, result.IsCheckBoxChecked);
                        break;
                    }
                    case EntityType.WorkSpace:
                    {
                        foreach (IBOEntity element in entityToDelete.Value)
                        {
                            // Workstations are hidden rather than removed. Only those whose
                            // HideEntity returns true count, and any one of them raises
                            // LogicalDeleteCompleted at the end.
                            if (element is IBOWorkstation && ((IBOWorkstation)element).HideEntity())
                            {
                                deletedEntities.Add(element.EntityGuid);
                                isDidLogicalDelete = true;
                            }
                        }
                        break;
                    }
                    case EntityType.Camera:
                    {
                        var camerasToDelete = new List<IBOEntity>();
                        foreach (IBOEntity item in entityToDelete.Value)
                        {
                            camerasToDelete.Add(item);
                            deletedEntities.Add(item.EntityGuid);
                        }

                        // Cameras and units are not removed here. The camera deleter adds routed
                        // actions to cameraAndUnitDeletionActions, which are sent after the
                        // switch.
                        m_videoUnitAndCameraDeleter?.DeleteCamera(camerasToDelete, ref cameraAndUnitDeletionActions, false, true);
                        break;
                    }
                    case EntityType.VideoUnit:
                    {
                        var unitsToDelete = new List<IBOEntity>();
                        foreach (IBOEntity item in entityToDelete.Value)
                        {
                            unitsToDelete.Add(item);
                            deletedEntities.Add(item.EntityGuid);
                        }

                        m_videoUnitAndCameraDeleter?.DeleteCamera(unitsToDelete, ref cameraAndUnitDeletionActions, true, true);
                        break;
                    }
                    case EntityType.AreaSensor:
                    case EntityType.DoorSensor:
                    case EntityType.Output:
                    case EntityType.Reader:
                    case EntityType.AccessPointGroup:
                    {
                        PrefetchHelper.PrefetchEntitiesStandard(Proxy, entityToDelete.Value.Select(o => o.EntityGuid), ValidFlags.StandardFlags | ValidFlags.CreatedByMe);

                        var willPerformDeletion = new EntityGuidQuery();

                        foreach (var element in entityToDelete.Value)
                        {
                            // Access point groups need their member tasks and subgroups loaded
                            // before removal, so one combined entity query fetches them. The query
                            // runs only when it holds entries.
                            if (element is IBOAccessPointGroup accessPointGroup)
                            {
                                foreach (var member in accessPointGroup.Children)
                                {
                                    willPerformDeletion.AddQuery(member, EntityType.Task, ValidFlags.HierarchicalChildren | ValidFlags.HierarchicalParents);
                                }

                                foreach (var subGroup in accessPointGroup.HierarchicalChildren)
                                {
                                    var entity = Proxy.EntityManager.GetEntity<IBOEntity>(subGroup);
                                    if (entity != null)
                                    {
                                        willPerformDeletion.AddQuery(subGroup, entity.Type, ValidFlags.Configuration);
                                    }
                                }
                            }
                        }

                        if (willPerformDeletion.QueryData.Count > 0)
                        {
                            Proxy.EntityManager.ExecuteEntityQuery(willPerformDeletion);
                        }

                        foreach (IBOEntity element in entityToDelete.Value)
                        {
                            deletedEntities.Add(element.EntityGuid);
                            // A denied removal is shown and the loop goes on, so the remaining
                            // entities of the type are still removed. The guid is still reported
                            // as deleted.
                            try
                            {
                                Proxy.EntityManager.RemoveEntity(element.EntityGuid);
                            }
                            catch (OperationDeniedByProxyException ex)
                            {
                                EmoMessageBox.Show(ex.Message, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Critical);
                            }
                        }
                        break;
                    }
                    case EntityType.IntrusionUnit:
                    {
                        // Prefetches each intrusion unit with its children and, through the
                        // callback, its intrusion areas and input devices, before the units are
                        // removed.
                        PrefetchHelper.PrefetchEntitiesWithRelation(Proxy, entityToDelete.Value.Select(e => e.EntityGuid), ValidFlags.StandardFlags | ValidFlags.Children,
                            EntityType.IntrusionUnit, new List<Action<Guid, EntityGuidQuery>> {  (g, q) =>
                        {
                            var unit = Proxy.EntityManager.GetEntity<IBOIntrusionUnit>(g);
                            foreach (var area in unit.IntrusionAreas)
                            {
                                q.AddQuery(area, EntityType.IntrusionArea ,ValidFlags.HierarchicalChildren | ValidFlags.HierarchicalParents);
                            }

                            foreach (var device in unit.Devices)
                            {
                                q.AddQuery(device, EntityType.Input , ValidFlags.Configuration);
                            }
                        }});

                        foreach (IBOEntity element in entityToDelete.Value)
                        {
                            deletedEntities.Add(element.EntityGuid);
                            try
                            {
                                Proxy.EntityManager.RemoveEntity(element.EntityGuid);
                            }
                            catch (OperationDeniedByProxyException ex)
                            {
                                DisplayErrorMessage(ex.Message);
                            }
                        }
                        break;
                    }
                    case EntityType.ScheduledTask:
                    {
                        foreach (IBOEntity element in entityToDelete.Value)
                        {
                            // A scheduled firmware upgrade marks each targeted unit as having its
                            // scheduling canceled, using the action's file name and the current
                            // UTC time, before the task itself is removed.
                            if (element is IBOScheduledTask scheduledTask && (int)(scheduledTask.ActionID) == (int)(ActionType.FirmwareUpgrade))
                            {
                                var firmwarePack = (FirmwareUpgradeAction)ActionBuilder.Build(scheduledTask.ActionID);
                                var actionXml = new System.Xml.XmlDocument();
                                actionXml.LoadXml(scheduledTask.ActionData);

                                firmwarePack?.DeserializePayload(actionXml);

                                foreach (var unitToUpgrade in firmwarePack.Units)
                                {
                                    if (Proxy.EntityManager.GetEntity<IBOUnit>(unitToUpgrade) is IBOUnit unit)
                                    {
                                        // Each unit change is made inside BeginEdit and EndEdit.
                                        unit.BeginEdit();

                                        unit.FirmwareUpgradeState = new FirmwareUpgradeState(firmwarePack.FileName, UpgradeState.SchedulingCanceled, DateTime.UtcNow, firmwarePack.FileName, false, UpgradeErrorDetails.Unknown);

                                        unit.EndEdit();
                                    }
                                }
                            }
                        }

                        foreach (IBOEntity element in entityToDelete.Value)
                        {
                            deletedEntities.Add(element.EntityGuid);
                            try
                            {
                                Proxy.EntityManager.RemoveEntity(element.EntityGuid);
                            }
                            catch (OperationDeniedByProxyException ex)
                            {
                                DisplayErrorMessage(ex.Message);
                            }
                        }
                        break;
                    }
                    default:
                    {
                        foreach (IBOEntity element in entityToDelete.Value)
                        {
                            deletedEntities.Add(element.EntityGuid);
                            try
                            {
                                Proxy.EntityManager.RemoveEntity(element.EntityGuid);
                            }
                            catch (OperationDeniedByProxyException ex)
                            {
                                DisplayErrorMessage(ex.Message);
                            }
                        }
                        break;
                    }
                }
            }

            // Each action gets its own transaction. All of them are begun and filled before any is
            // ended.
            if (cameraAndUnitDeletionActions.Count > 0)
            {
                List<int> eventTransactions = new List<int>();

                foreach (RoutableAction action in cameraAndUnitDeletionActions)
                {
                    RoutableAction currentAction = action;

                    int transactionId = Proxy.EventManager.BeginEventTransaction();
                    Proxy.EventManager.AddAction(transactionId, currentAction);
                    eventTransactions.Add(transactionId);
                }

                foreach (int transactionId in eventTransactions)
                {
                    Proxy.EventManager.EndEventTransaction(transactionId);
                }
            }

            // With no pending changes, for example when every item was skipped or handled only by
            // routed actions, listeners are notified and false is returned without an update.
            if (!Proxy.EntityManager.HasChanges)
            {
                DeleteCompleted?.Invoke(this, new DeleteCompletedEventArgs(deletedEntities));
                return false;
            }

            try
            {
                IsDeleting = true;
                // The update starts before the waiting dialog is shown. The dialog blocks here
                // until the callback or the log-off handler ends its wait.
                Proxy.EntityManager.BeginUpdateDS(OnProxyEntityUpdateCompleted, null);
                // Display the message after prompting the yes/no message box
                m_waitingDlg = new EmoWaitingDlg(TLanguage.GetString(3440));

                var window = Workspace.ActiveMonitor.Window;
                if (window != null)
                {
                    m_waitingDlg.Owner = window;
                }

                // A true dialog result, set by the callback when the update succeeds, leads to
                // return true. A false or null result returns false.
                var wasThereAnError = m_waitingDlg.ShowDialog().GetValueOrDefault(false);
                if (!wasThereAnError)
                {
                    return false;
                }
            }
            finally
            {
                // Runs on every path after the update starts, so DeleteCompleted is raised exactly
                // once per commit attempt, and LogicalDeleteCompleted follows only when a
                // workstation was hidden.
                IsDeleting = false;
                DeleteCompleted?.Invoke(this, new DeleteCompletedEventArgs(deletedEntities));
                if (isDidLogicalDelete)
                {
                    LogicalDeleteCompleted?.Invoke(this, new RefreshRequiredEventArgs());
                }
            }

            return true;
        }

        private void BackupIfDeletingNetworks(Dictionary<EntityType, IList<IBOEntity>> entitiesToDelete)
        {
            // When networks are deleted, a backup naming each network is taken first. Wait blocks
            // the calling thread until it finishes, and the reason text differs for one network
            // and for several.
            if (entitiesToDelete.Any(g => g.Key == EntityType.Network))
            {
                var entities = entitiesToDelete[EntityType.Network];
                var networkNames = new List<string>(entities.Select(network => string.Format(TLanguage.GetString(18264), network.Name)));
                if (entities.Count > 1)
                {
                    string reason = string.Format(TLanguage.GetString(18158), entities.Count);
                    NetworkBackupManager.GetInstance(Workspace).AutoBackUpAsync(reason, networkNames).Wait();
                }
                else
                {
                    NetworkBackupManager.GetInstance(Workspace).AutoBackUpAsync(TLanguage.GetString(18159), networkNames).Wait(); //SC backup (network)
                }
            }
        }

        /// <summary>
        /// Initialize the printing of messages by reseting all flag used during the deletion to false.
        /// </summary>
        private void InitializeDeleteMessages()
        {
            m_isPartitionChildrenMessageDisplayed = false;
            m_isPartitionMessageDisplayed = false;
            m_videoUnitAndCameraDeleter?.Reset();
            m_isUserAlreadyAdvisedAboutLongRunningExternalSystemDeletion = false;
        }

        /// <summary>
        /// Attaches a manual event from the current application and user, stamped with UTC now, as
        /// the action's source, with the always-active schedule.
        /// </summary>
        private void InitializeManualAction(ref RoutableAction action, Guid guidApp, Guid guidUser)
        {
            // Create evt object
            Event evt = EventBuilder.Build(EventType.Manual, true);
            evt.SourceApplication = guidApp;
            evt.SourceEntity = guidUser;
            evt.Timestamp = DateTime.UtcNow;

            // Create action
            action.SourceEvent = evt;
            action.Schedule = Guids.AlwaysSchedule;

            if (!action.HandleByServer)
            {
                action.HandledByClient = true;
            }
        }

        /// <summary>
        /// Attach to the proxy events.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff += OnProxyLogOff;
            }
        }

        /// <summary>
        /// Detach to the proxy events.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOff -= OnProxyLogOff;
            }
        }

        /// <summary>
        /// Queries roles of the media processor external system type and keeps the ones that
        /// resolve locally and are not federated. A failed query gives an empty list.
        /// </summary>
        private static List<IBORole> GetMediaProcessorRoles(IDatastoreProxy proxy)
        {
            Guard.ArgumentNotNull(proxy, nameof(proxy));

            var reportData = new EntityPageQuery();
            reportData.EntityTypes.Add(EntityType.Role, new byte[] { (byte)RoleGuids.MediaProcessor.GetExternalSystemType() });
            var result = (WFEntityQueryResult)proxy.EntityManager.ExecuteEntityQuery(reportData);
            if (!result.Successful)
            {
                return new List<IBORole>();
            }

            return result.Results.Select(guid => proxy.EntityManager.GetEntity<IBORole>(guid)).Where(bo => bo != null && !bo.IsFederated).ToList();
        }

        /// <summary>
        /// Question-style Yes/No box. Any result other than an explicit No counts as continue.
        /// </summary>
        private static bool QuestionDoYouWantToContinue(string principalText, string informativeText = null)
        {
            var result = WorkspaceMessageBox.Show(principalText, informativeText ?? string.Empty, TLanguage.GetString(3381), TLanguage.GetString(18), EmoMessageBoxImage.Question, EmoMessageBoxInput.YesNo);
            return result.Input != EmoMessageBoxInput.No;
        }

        /// <summary>
        /// Same as the question box but with a warning icon.
        /// </summary>
        private bool WarningDoYouWantToContinue(string principalText, string informativeText = null)
        {
            var result = WorkspaceMessageBox.Show(principalText, informativeText ?? string.Empty, TLanguage.GetString(3381), TLanguage.GetString(18), EmoMessageBoxImage.Warning, EmoMessageBoxInput.YesNo);
            return result.Input != EmoMessageBoxInput.No;
        }

        private void DisplayErrorMessage(string principalText, string informativeText = null)
        {
            WorkspaceMessageBox.Show(principalText, informativeText ?? string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Critical);
        }

        /// <summary>
        /// Confirms only when at least one unit might lose its password. Otherwise it returns true
        /// without a prompt.
        /// </summary>
        private bool ExtraValidationForUnits(IEnumerable<IBOUnit> unitsToValidate)
        {
            bool isUserDecisionContinue = true;
            if (ShouldWarnAboutPotentialPasswordLost(unitsToValidate))
            {
                isUserDecisionContinue = this.WarningDoYouWantToContinue(TLanguage.GetString(16605), TLanguage.GetString(16606)); //Warning: Password are linked to the current database; If database is lost, they are lost. Do you want to continue ? "
            }

            return isUserDecisionContinue;
        }

        private bool ShouldWarnAboutPotentialPasswordLost(IEnumerable<IBOUnit> unitToValidate)
        {
            return unitToValidate.Any(PasswordMayBeOwnedBySecurityCenter);
        }

        private bool PasswordMayBeOwnedBySecurityCenter(IBOUnit unitToValidate)
        {
            // A unit qualifies when it supports password changes and has a recorded last password
            // change.
            return unitToValidate.SupportsPasswordChange && unitToValidate.LastPasswordChange != null;
        }

        private List<IBOUnit> GetUnitsOwnedByRole(IBORole role)
        {
            // Unit guids owned by the role. Those that do not resolve are left out.
            List<Guid> subEntities = role.GetOwnershipEntities(EntityType.Unit, false, false);
            List<IBOUnit> unitsOwnedByRole = new List<IBOUnit>();
            if (subEntities.IsNullOrEmpty())
            {
                return unitsOwnedByRole;
            }
            // ValidFlags.Shared for double entity validation.
            PrefetchHelper.PrefetchEntitiesStandard(Workspace.Proxy, subEntities, ValidFlags.Shared);

            foreach (Guid guid in subEntities)
            {
                IBOUnit unit = Proxy.EntityManager.GetEntity<IBOUnit>(guid, EntityType.Unit, ValidFlags.Shared);
                if (unit != null)
                {
                    unitsOwnedByRole.Add(unit);
                }
            }
            return unitsOwnedByRole;
        }

        private bool ShouldContinueAfterBOUnitRelatedValidation(Dictionary<EntityType, IList<IBOEntity>> entitiesToDelete)
        {
            // Units deleted directly and units owned by deleted roles are merged, and Union
            // removes duplicates, so one prompt covers both.
            var units = entitiesToDelete.Values.SelectMany(x => x).OfType<IBOUnit>();
            var roles = entitiesToDelete.Where(kv => kv.Key == EntityType.Role).SelectMany(kv => kv.Value).OfType<IBORole>();
            IEnumerable<IBOUnit> boUnits = roles.SelectMany(GetUnitsOwnedByRole);

            IEnumerable<IBOUnit> unitsToValidate = units.Union(boUnits);

            bool isUserDecisionContinue = this.ExtraValidationForUnits(unitsToValidate);
            return isUserDecisionContinue;
        }

        /// <summary>
        /// True iff this entity can be released. Releasing an entity allow to automatically convert all non owned entities to a local entity.
        /// If delete acceptance is false it will not be used.
        /// </summary>
        /// <param name="entitiesToDelete">The entities that are currently being deleted.</param>
        /// <returns>True if the entity can be released otherwise false.</returns>
        private bool CanEntitiesRoleBeReleased(Dictionary<EntityType, IList<IBOEntity>> entitiesToDelete)
        {
            // Conversion is offered only when ownership can be reclaimed and at least one selected
            // role's type supports converting owned entities to local. This is called only when
            // role entries exist.
            return RoleSynchronizationHelper.CanReclaimEntitiesOwnership(Proxy)
                   && entitiesToDelete[EntityType.Role].Any(entity => entity is IBORole role && Define.GlobalTypes.SupportConversionOfOwnedEntitiesToLocalRoleTypes.Contains(role.RoleType));
        }

        /// <summary>
        /// A parent-child pair queued for detaching. ParentType picks the relation manager that
        /// removes the child.
        /// </summary>
        internal struct EntityRelationship
        {
            public IBOEntity Child;
            public IBOEntity Parent;
            public EntityType ParentType;
        }
    }
}
