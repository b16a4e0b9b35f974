/*
 * Edits the partition list of an EntityModel on top of the base entity selector. For
 * non-administrators, searches are limited to partitions where the current user holds
 * ModificationPrivilege, and shared partitions are hidden when the helper reports they are
 * unsupported for the model's entity. Each add or remove is re-validated against privileges and,
 * for shared partitions, asks the user to confirm. Partitions added since Entities was last
 * assigned are tracked in NewPartitions so they can be removed again without the modification
 * access level. Setting Model recomputes HasPrivilegeForEntity, which gates the add command.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls.Model;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls
{
    public class PartitionModelView : EntitiesSelectorViewModelBase
    {
        /// <summary>
        /// The change callback re-runs OnModelChanged so the add permission follows the currently
        /// assigned model.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register(nameof(Model), typeof(EntityModel), typeof(PartitionModelView), new PropertyMetadata(null, OnPropertyModelChanged));

        public EntityModel Model
        {
            get { return (EntityModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        protected bool HasPrivilegeForEntity { get; set; }

        private Privilege ModificationPrivilege { get; set; }

        /// <summary>
        /// Partitions added since Entities was last assigned; they bypass the access-level check in
        /// CanRemoveSelectedEntities and are cleared whenever Entities is replaced.
        /// </summary>
        private IList<Guid> NewPartitions { get; set; }

        /// <summary>
        /// Overwritten by each add or remove validation, so it reflects only the last partition
        /// checked.
        /// </summary>
        private bool RestrictedPartitionDetected { get; set; }

        public PartitionModelView(IWorkspace workspace, IList<Guid> excludedEntities, Privilege modificationPrivilege)
            : base(workspace, excludedEntities)
        {
            ModificationPrivilege = modificationPrivilege;
            // The search dialog is restricted to the Partition entity type only.
            EntityTypes = new EntityTypeCollection
            {
                [EntityType.Partition] = Array.Empty<byte>()
            };


            NewPartitions = new List<Guid>();
            // Model has its default of null here, so at construction only an administrator gets
            // the add permission until Model is set.
            OnModelChanged();
        }
        public PartitionModelView(IWorkspace workspace, Privilege modificationPrivilege)
            : this(workspace, null, modificationPrivilege)
        {
        }

        protected override void OnBeforeQueryLaunched(object sender, Synergis.Windows.Data.BeforeQueryLaunchedEventArgs e)
        {
            base.OnBeforeQueryLaunched(sender, e);
            if (e.Query is EntityPageQuery pageQuery)
            {
                // Null-conditional access hands null to the helper when the workspace, proxy or
                // model is missing, and the Shared state is then forced off unless the helper
                // still reports support.
                if (!PartitionHelper.SupportsSharedPartition(Workspace?.Proxy, Model?.Entity))
                {
                    pageQuery.State.StateMustBeOff(States.Shared);
                }

                // Administrators get no Guid filter and see every partition the query returns.
                if (Workspace != null && Workspace.Proxy != null && Workspace.Proxy.IsAdministrator)
                {
                    return;
                }

                var allowedPartitions = RetrieveAllowedPartitions();
                if (allowedPartitions.Count > 0)
                {
                    // The query is narrowed to partitions where the user holds
                    // ModificationPrivilege.
                    pageQuery.EntityGuids.AddRange(allowedPartitions);
                }
                else
                {
                    // With no allowed partitions, Guid.Empty is added so the Guid filter is not
                    // left empty.
                    pageQuery.EntityGuids.Add(Guid.Empty);
                }
            }
        }

        protected override void OnEntitiesChanged(System.Collections.ObjectModel.ObservableCollection<Guid> oldValue, System.Collections.ObjectModel.ObservableCollection<Guid> newValue)
        {
            base.OnEntitiesChanged(oldValue, newValue);
            // Partitions counted as new belonged to the previous collection, so they are forgotten
            // after the base class rebuilds VisibleEntities.
            NewPartitions.Clear();
        }

        /// <summary>
        /// Whether we can add entity or not.
        /// </summary>
        protected override bool CanAddEntity()
        {
            return base.CanAddEntity() && Entities != null && HasPrivilegeForEntity;
        }

        /// <summary>
        /// Whether we can remove selected entities or not.
        /// </summary>
        protected override bool CanRemoveSelectedEntities()
        {
            bool canRemove = false;

            // Removal is allowed only when every selected partition passes: e.g. with {P1 new, P2
            // lacking access}, P1 is accepted through NewPartitions but P2 makes the result false.
            if (Workspace != null && base.CanRemoveSelectedEntities())
            {
                canRemove = true;

                foreach (var entity in SelectedEntities)
                {
                    if (!Workspace.Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Modification, entity) && !NewPartitions.Contains(entity))
                    {
                        // User does not have modification privileges
                        // and is not a new partition
                        canRemove = false;
                        break;
                    }
                }
            }
            return canRemove;
        }

        /// <summary>
        /// Executes the add entity method
        /// </summary>
        protected override IList<Guid> DoAddEntity(IList<Guid> entitiesToAdd)
        {
            var entitiesAdded = base.DoAddEntity(entitiesToAdd);

            // Set difference of requested minus added; e.g. requested {A, B, C} with {A} added
            // gives {B, C}.
            var entitiesNotAdded = entitiesToAdd.Except(entitiesAdded).ToList();
            // The information message appears only when some entries were rejected and the last
            // partition validated was one the user lacks privilege on.
            if (entitiesNotAdded.Count > 0 && RestrictedPartitionDetected)
            {
                EmoMessageBox.Show(TLanguage.GetString(2338), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Information);
            }

            // Added partitions are recorded once each, which lets the user remove them again in
            // CanRemoveSelectedEntities.
            foreach (var partition in entitiesAdded)
            {
                if (!NewPartitions.Contains(partition))
                {
                    NewPartitions.Add(partition);
                }
            }
            return entitiesAdded;
        }

        /// <summary>
        /// Executes the remove selected entities method
        /// </summary>
        protected override IList<Guid> DoRemoveEntity(IList<Guid> entitiesToRemove)
        {
            var entitiesRemoved = base.DoRemoveEntity(entitiesToRemove);

            // A removed partition stops counting as new, so adding it back later records it again.
            foreach (var partition in entitiesRemoved)
            {
                if (NewPartitions.Contains(partition))
                {
                    NewPartitions.Remove(partition);
                }
            }
            return entitiesRemoved;
        }

        protected override bool ValidateDoAddEntity(Guid partition)
        {
            bool canAdd = false;
            if (Workspace != null)
            {
                // Recomputes the allowed set for each partition, so adding several entries queries
                // workspace privileges once per entry.
                RestrictedPartitionDetected = !RetrieveAllowedPartitions().Contains(partition);
                canAdd = !RestrictedPartitionDetected && AllowSharedPartitionModification(partition, true);
            }
            return canAdd;
        }

        protected override bool ValidateDoRemoveSelectedEntities(Guid partition)
        {
            bool canRemove = false;

            if (Workspace != null)
            {
                // For removal the privilege is read from the partition entity itself rather than
                // from the workspace's allowed list used when adding.
                RestrictedPartitionDetected = !HasModificationPrivilegeOnPartition(partition);
                canRemove = !RestrictedPartitionDetected && AllowSharedPartitionModification(partition, false);
            }

            return canRemove;
        }


        private bool AllowSharedPartitionModification(Guid partition, bool insert)
        {
            // Partitions that cannot be loaded or are not shared return true without any prompt.
            var partitionBO = Workspace.Proxy.EntityManager.GetEntity<IBOPartition>(partition);
            if (partitionBO != null && partitionBO.Shared)
            {
                string message = insert ? TLanguage.GetString(7818) : TLanguage.GetString(7819);
                // Answering Yes makes this method return false, which rejects the add or remove
                // for that partition; any other answer returns true.
                if (EmoMessageBox.Show(message, string.Empty, TLanguage.GetString(3381), TLanguage.GetString(18), EmoMessageBoxImage.Question, EmoMessageBoxInput.YesNo).Input == EmoMessageBoxInput.Yes)
                {
                    return false;
                }
            }
            return true;
        }

        private bool HasModificationPrivilegeOnPartition(Guid partition)
        {
            bool hasModificationPrivilegeOnPartition = false;

            // A partition the entity manager cannot load yields false, so its removal is refused.
            var objPartition = Workspace.Proxy.EntityManager.GetEntity<IBOPartition>(partition);
            if (objPartition != null)
            {
                hasModificationPrivilegeOnPartition = objPartition.UserHasEntityPrivilege(Workspace.Proxy.CurrentUserGuid, ModificationPrivilege).IsGranted;
            }
            return hasModificationPrivilegeOnPartition;
        }

        /// <summary>
        /// Sets HasPrivilegeForEntity: true for administrators, for a model with an empty entity
        /// Guid or marked new, or when the user holds ModificationPrivilege on at least one of the
        /// model's partitions.
        /// </summary>
        private void OnModelChanged()
        {
            bool hasPrivilege = false;
            if (Workspace != null)
            {
                //Use has ModificationPrivilege && II's edit mode is allow.
                //II edit mode Add: All restricted partition can be edit.
                //II edit mode Edit: only if user has modification right on entity can edit restricted partition.
                if (Workspace.Proxy.IsAdministrator)
                {
                    hasPrivilege = true;
                }
                else if (Model != null)
                {
                    if (Model.Entity == Guid.Empty || Model.IsNew)
                    {
                        //Add mode
                        hasPrivilege = true;
                    }
                    else
                    {
                        // A single partition granting the privilege is enough; e.g. partitions {P1
                        // denied, P2 granted} stop at P2 with true, while unloadable partitions
                        // are skipped.
                        foreach (var modelEntity in Model.Partitions)
                        {
                            var partition = Workspace.Proxy.EntityManager.GetEntity<IBOPartition>(modelEntity);
                            if (partition != null)
                            {
                                if (partition.UserHasEntityPrivilege(Workspace.Proxy.CurrentUserGuid, ModificationPrivilege).IsGranted)
                                {
                                    hasPrivilege = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            HasPrivilegeForEntity = hasPrivilege;
        }

        private IList<Guid> RetrieveAllowedPartitions()
        {
            IList<Guid> allAllowedPartitions = new List<Guid>();
            // With Privilege.None or no workspace the result is empty, so for non-administrators
            // searches get only Guid.Empty and every add fails validation.
            if (Workspace != null && ModificationPrivilege != Privilege.None)
            {
                Workspace.Privileges.GetPartitionsWithPrivilege(ModificationPrivilege, out var partitionGuidWithPrivilege);

                // The out list may come back null, in which case the empty list is returned.
                if (partitionGuidWithPrivilege != null)
                {
                    allAllowedPartitions = partitionGuidWithPrivilege.ToList();
                }
            }
            return allAllowedPartitions;
        }


        private static void OnPropertyModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Forwards a Model change to OnModelChanged on the owning instance.
            if (d is PartitionModelView partitionSelectorViewModel)
            {
                partitionSelectorViewModel.OnModelChanged();
            }
        }
    }
}
