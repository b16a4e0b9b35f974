namespace Lantedor.Platform.Windows.Controls.Wizards
{
    using Lantedor.Directory.Proxy.Privileges;
    using Lantedor.Platform.Common.Core.CustomFields;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Platform.Windows.Controls.Wizards.Pages;
    using Lantedor.Platform.Windows.Data.Interfaces.Wizards;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Sentinel.Common.XmlBusinessObjects.CustomField;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Interfaces.Status;
    using EntityOwnershipInfo = Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.EntityOwnershipInfo;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Windows.Data.EntityRelations;
    using Lantedor.Windows.Controls;
    using Lantedor.Windows.Controls.Wizards;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Extensions;

    /// <summary>
    /// State machine responsible of adding an entity.
    /// </summary>
    public abstract class AddEntityWizardStateMachine : WorkspaceDependantWizardStateMachine, IAddEntityWizardStateMachine
    {
        /// <summary>
        /// Gets or sets the list of desired partitions where this entity should be added
        /// </summary>
        public List<Guid> DesiredPartitions { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the parent in which the entity should be added.
        /// </summary>
        public Guid ParentEntity { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the parent partition in which the entity should be added, in case the parent entity is not available.
        /// </summary>
        public Guid ParentPartition { get; set; }

        /// <summary>
        /// Should grey the IME Panel as it is not compatible with this step.
        /// </summary>
        public bool EnableIME
        {
            get { return this.EntityTypeToCreate != EntityType.Camera; }
        }

        /// <summary>
        /// Entity type to create.
        /// </summary>
        public EntityType EntityTypeToCreate
        {
            get;
        }

        protected AddEntityWizardStateMachine(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, EntityType entityTypeToCreate, object inputState)
            : base(workspace)
        {
            EntityTypeToCreate = entityTypeToCreate;
            InputState = inputState;
            HasCustomFields = GetHasCustomFields();
        }

        /// <summary>
        /// Gets the created entity type.
        /// Some wizard may create multiple entities.  In this case, this will only return the entity TYPE if all created entities are of the same type, else return <see cref="EntityType.None"/>.
        /// </summary>
        public virtual EntityTypeData CreatedTypeData
        {
            get
            {
                return new EntityTypeData(EntityTypeToCreate, null);
            }
        }

        /// <summary>
        /// Indicate whether the entity being created has a custom field pre-configured in Security Center.
        /// </summary>
        public bool HasCustomFields
        {
            get;
            protected set;
        }

        #region Public Methods
        /// <summary>
        /// Create an entity.
        /// </summary>
        /// <returns>True if create was successfull, False if not</returns>
        public override bool CreateEntity()
        {
            AddEntityOutcome oOutcome = new AddEntityOutcome();
            // Cleared first so a failed or throwing run never leaves the previous run's output
            // visible.
            Output = null;

            this.CreateEntity(oOutcome);

            bool fSuccessful = oOutcome.Succeeded;

            // Result of operation
            if (fSuccessful && Proxy.EntityManager.HasChanges)
            {
                // Partition assignment runs only after the subclass step succeeded and there are
                // pending changes, so nothing is saved for an unassigned entity.
                if (AssignToPartition(oOutcome))
                {
                    SystemError oError;
                    // The save result decides success; the error is shown separately whenever one
                    // is returned.
                    fSuccessful = Proxy.EntityManager.UpdateDS(out oError);

                    // Failed to update DS.
                    if (oError != null)
                    {
                        EmoMessageBox.Show(TLanguage.GetString(1307), TLanguage.GetString(oError.ResourceId), TLanguage.GetString(19), EmoMessageBoxImage.Error);
                    }
                }
                else
                {
                    fSuccessful = false;
                }
            }

            // Any failure, including a failed partition assignment, discards every pending change
            // made by this wizard run.
            if (!fSuccessful)
              Proxy.EntityManager.Rollback();

            // Renaming is only requested when the entity was created without the dialog, since it
            // then carries the default generated name.
            Output = new AddEntityWizardStateMachineOutput(fSuccessful, oOutcome.CreatedEntities, fSuccessful && !WizardDialogWasShown);

            return fSuccessful;
        }

        /// <summary>
        /// Subclasses create the entity here and record results in the outcome; the base does
        /// nothing, so an empty outcome reports success with no pending changes.
        /// </summary>
        public virtual void CreateEntity(AddEntityOutcome outcome)
        { }

        public List<IBOPartition> GetDesiredPartitions()
        {
            List<IBOPartition> partitions = new List<IBOPartition>();
            // Throws if DesiredPartitions is still null; partitions that cannot be loaded are
            // skipped.
            foreach (Guid guid in this.DesiredPartitions)
            {
                IBOPartition partition = Proxy.EntityManager.GetEntity<IBOPartition>(guid);
                if (partition != null)
                {
                    partitions.Add(partition);
                }
            }
            return partitions;
        }

        /// <summary>
        /// Populate step tree.
        /// </summary>
        public override void PopulateStepTree()
        {
            base.PopulateStepTree();

            // Remove Custom Fields Step if there is no custom field.
            if (m_wpCustomFields != null && !m_wpCustomFields.HasCustomFields)
            {
                if (WizardDialog.WizardSteps.Contains(m_wpCustomFields.Step))
                {
                    // The collection is rebuilt and reassigned rather than edited in place, so the
                    // dialog receives a new step list.
                    var originalSteps = new List<IWizardStep>(WizardDialog.WizardSteps);
                    originalSteps.Remove(m_wpCustomFields.Step);
                    WizardDialog.WizardSteps = new Collection<IWizardStep>(originalSteps);
                }
            }
        }

        /// <summary>
        /// Updates the partitions where the entity should be added, based on the specified parent entity.
        /// </summary>
        /// <param name="parentItem">The browser item of the parent entity to use.</param>
        public void UpdateDesiredPartitions(BrowserItem parentItem)
        {
            UpdateDesiredPartitions(parentItem?.Entity?.EntityGuid ?? Guid.Empty, parentItem?.SpecificPartition ?? Guid.Empty);
        }

        /// <summary>
        /// Updates the partitions where the entity should be added, based on the specified parent entity.
        /// </summary>
        /// <param name="mainSelectedEntity">The GUID of the selected entity to use.</param>
        /// <param name="specificPartition">The specific partition.</param>
        public void UpdateDesiredPartitions(Guid mainSelectedEntity, Guid specificPartition = default(Guid))
        {
            List<Guid> desiredPartitions = new List<Guid>();

            IBOEntity mainEntity = Proxy.EntityManager.GetEntity<IBOEntity>(mainSelectedEntity);

            // The system configuration check comes first because creating at the top of the tree
            // always targets the root partition.
            if (mainSelectedEntity == Guids.SystemConfiguration)
            {
                // Add to RootPartition if you are trying to create partition up in the tree.
                desiredPartitions.Add(Synergis.Common.Guids.RootPartition);
            }
            else if (specificPartition != Guid.Empty)
            {
                desiredPartitions.Add(specificPartition);
            }
            else if (mainEntity is IBOPartition)
            {
                desiredPartitions.Add(mainSelectedEntity);
            }
            else if (mainEntity != null)
            {
                // A non-partition parent passes on all of its own partitions to the new entity.
                desiredPartitions.AddRange(mainEntity.Partitions);
            }

            // Remove any empty or Default Guid
            desiredPartitions.RemoveAll(g => g == Guid.Empty || g == Synergis.Common.Guids.SystemPartition);
            if (desiredPartitions.Count == 0)
            {
                desiredPartitions.Add(Synergis.Common.Guids.RootPartition);
            }
            DesiredPartitions = desiredPartitions;

            // When the user cannot add in any desired partition, the first partition where they
            // hold Own privilege on this type replaces the list; with none, the list stays as
            // computed.
            if (!Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable(new[] { "9260e773-4d06-4778-99e6-a638b2e4e6e1" })
                && !CanAddToPartition)
            {
                Privilege ownPrivilegeGuid;
                Workspace.Privileges.GetAccessLevelOnEntityType(EntityAccessLevel.Own, EntityTypeToCreate, out ownPrivilegeGuid);

                ICollection<Guid> ownPartitions;
                Workspace.Privileges.GetPartitionsWithPrivilege(ownPrivilegeGuid, out ownPartitions);

                if (ownPartitions.Count > 0)
                {
                    DesiredPartitions = ownPartitions.First().ObjectToList();
                }
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns whether the entity being created can be added to any of the desired partitions of the currently selected entity.
        /// </summary>
        public virtual bool CanAddToPartition
        {
            get
            {
                if (Workspace != null && Proxy != null && DesiredPartitions != null)
                {
                    // Returns true on the first desired partition where the logged-on user has Own
                    // privilege for the created type; false if any prerequisite is null.
                    Privilege requiredPrivilege = SecurityManager.GetRequiredPrivilege(Proxy, CreatedTypeData, EntityAccessLevel.Own);

                    foreach (Guid partitionGuid in DesiredPartitions)
                    {
                        IBOPartition partition = Proxy.EntityManager.GetEntity<IBOPartition>(partitionGuid);
                        if (partition != null && partition.LoggedOnUserHasPrivilege(requiredPrivilege))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Attempt to assign to a partition using provided ParentEntity or ParentPartition.
        /// </summary>
        protected virtual bool AssignToPartition(AddEntityOutcome outcome)
        {
            bool fSuccessful = false;
            // Only the first created entity is assigned; this throws if no entity was recorded.
            var createdEntity = Proxy.EntityManager.GetEntity<IBOEntity>(outcome.CreatedEntities[0].EntityGuid);

            if (createdEntity != null)
            {
                // An entity that already belongs to a partition is left as is and counts as
                // success.
                if (createdEntity.Partitions.Count > 0)
                {
                    return true;   // Assume current relation with partition is valid
                }

                string partitionErrorName = string.Empty;
                if (DesiredPartitions != null)
                {
                    foreach (Guid guidPartition in DesiredPartitions)
                    {
                        var partition = Proxy.EntityManager.GetEntity<IBOPartition>(guidPartition);
                        if (partition != null)
                        {
                            // Stops at the first partition that refuses the child, keeping its
                            // name for the message; partitions added earlier stay added until
                            // rollback.
                            fSuccessful = partition.AddChild(createdEntity.EntityGuid);
                            if (!fSuccessful)
                            {
                                partitionErrorName = partition.Name;
                                break;
                            }
                        }
                    }
                }

                // Also false when every desired partition failed to load, since no AddChild ran.
                if (!fSuccessful)
                {
                    // No partition available, it's cleaner to undo to entity saving
                    if (DesiredPartitions == null || DesiredPartitions.Count == 0)
                    {
                        EmoMessageBox.Show(TLanguage.GetString(5935), TLanguage.GetString(100), TLanguage.GetString(25), EmoMessageBoxImage.Error);
                    }
                    else
                    {
                        EmoMessageBox.Show(TLanguage.GetString(18354), partitionErrorName, TLanguage.GetString(25), EmoMessageBoxImage.Error);
                    }
                }
            }
            return fSuccessful;
        }
        #endregion

        #region Summary Methods
        protected TreeViewItem CreateSummaryItem(TreeViewItem parent, string text)
        {
            TreeViewItem item = new TreeViewItem();
            item.Style = (Style)Application.Current.FindResource("PianoGlassTreeViewItem");
            item.Header = text;

            if (parent != null)
                parent.Items.Add(item);

            return item;
        }

        protected TreeViewItem CreateSummaryItem(TreeViewItem parent, string text, string value)
        {
            return CreateSummaryItem(parent, string.Format("{0}: {1}", text, value));
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the default name of a created entity.
        /// </summary>
        protected virtual string GetDefaultCreationEntityName(IBOEntity entity)
        {
            return string.Format(TLanguage.GetString(8793), TLanguage.GetString(Sentinel.Common.Config.Define.GlobalTypes.GetEntityDefinition(entity.Type).NameResourceID).ToLower());
        }

        /// <summary>
        /// Post Creation.
        /// </summary>
        protected virtual void PostCreation(ref AddEntityOutcome oOutcome, IBOEntity entity, string errorMessage)
        {
            bool assignedToPartition = false;
            // Only an exactly empty string means success; a null errorMessage counts as failure
            // yet gets the default success text.
            bool fSuccessfull = (errorMessage == string.Empty);
            string message = string.IsNullOrEmpty(errorMessage) ?
                    string.Format("{0} - {1}", TLanguage.GetString(518), TLanguage.GetString(Sentinel.Common.Config.Define.GlobalTypes.GetEntityDefinition(EntityTypeToCreate).NameResourceID))
                    : errorMessage;

            try
            {
                // Nothing to deal with?
                if (entity == null)
                {
                    fSuccessfull = false;
                    message = "0x00101";
                    // The finally block still runs and records this failure in the outcome.
                    return;
                }

                // Primary Entity
                oOutcome.CreatedEntities.Add(new AddEntityWizardStateMachineOutput.EntityCreationInfo(entity.EntityGuid, entity.Type));

                if (WizardDialogWasShown)
                {
                    // Set the name
                    entity.Name = m_wpBasicInfoPage.EntityName;
                    entity.Description = m_wpBasicInfoPage.EntityDescription;

                    if (m_wpBasicInfoPage.IsRoleOwnershipEnabled)
                    {
                        //Role Ownership
                        entity.AddOwner(new EntityOwnershipInfo(m_wpBasicInfoPage.m_cbRole.SelectedEntity, m_wpBasicInfoPage.OwnerExternalSystemType, Proxy.ApplicationGuid, isActive: true));
                    }

                    //Custom Fields
                    PostCustomFieldCreation(entity, m_wpCustomFields);

                    // Partition
                    if (!m_wpBasicInfoPage.AddToPartition(oOutcome, entity, out assignedToPartition))
                    {
                        // A lone root partition means the target was inherited rather than chosen,
                        // so a different message is shown.
                        if (DesiredPartitions.Count == 1 && (DesiredPartitions[0] == Synergis.Common.Guids.RootPartition))
                        {
                            message = TLanguage.GetString(4228); //Creation failed. Privileges are inheritted from its parent.
                        }
                        else
                        {
                            message = TLanguage.GetString(808); //Creation failed. Check your privileges in this partition.
                        }

                        fSuccessfull = false;
                    }
                }
                else
                {
                    // no wizard dialog was shown, no configuration of entity's basic info. Just use the ParentPartition
                    ParentEntity = ParentPartition;
                    entity.Name = GetDefaultCreationEntityName(entity);
                }

                // Hierarchical types with no parent go under the system configuration so they
                // still appear in the tree.
                if (ParentEntity == Guid.Empty && GlobalTypes.AllHierarchichalEntityTypes.Contains(entity.Type))
                {
                    // We don't have options for this entity type so we just add it to the system configuration
                    ParentEntity = Synergis.Common.Guids.SystemConfiguration;
                }

                bool isCreatedEntityHierarchichal = GlobalTypes.AllHierarchichalEntityTypes.Contains(EntityTypeToCreate);

                // Set up the parent Entity if an entity was selected.
                // Used for streams, iPaddress, controls and basic users only
                if (ParentEntity != Guid.Empty && (!assignedToPartition || isCreatedEntityHierarchichal))
                {
                    var parentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(ParentEntity);

                    if (parentEntity != null)
                    {
                        // Also need to add it to a partition
                        if (parentEntity.Type != EntityType.Partition && !AssignToPartition(oOutcome))
                        {
                            fSuccessfull = false;
                            message = "0x00102";
                            return;
                        }

                        // Get the Relation manager
                        var manager = EntityRelation.GetManager(parentEntity.Type, Workspace);
                        // No relation manager for the parent, for example a user group, falls back
                        // to the parent partition's manager.
                        if (manager == null)
                        {
                            // If the parent was a user group we are still able to add since the default partition
                            // of a user group comes with add children permission.
                            parentEntity = Proxy.EntityManager.GetEntity<IBOEntity>(ParentPartition);
                            if (parentEntity != null)
                            {
                                manager = EntityRelation.GetManager(parentEntity.Type, Workspace);
                            }
                        }

                        if (manager != null &&
                            manager.SupportsAdd(parentEntity, entity) &&
                            manager.SupportedTypes.Contains(entity.Type))
                        {
                            //need to remove child from parent before assigning a new one because zone can now have multiple parents
                            foreach (Guid parentGuid in entity.HierarchicalParents)
                            {
                                // Existing parents other than the target are detached first,
                                // because an entity such as a zone can have several parents.
                                if (ParentEntity != parentGuid)
                                {
                                    var parentIBOEntity = Proxy.EntityManager.GetEntity<IBOEntity>(parentGuid);
                                    if (parentIBOEntity != null)
                                    {
                                        // An area moving from one partition to another keeps its
                                        // old partition link.
                                        if (parentIBOEntity.Type != EntityType.Partition ||
                                            parentEntity.Type != EntityType.Partition ||
                                            entity.Type != EntityType.Area)
                                        {
                                            var existingManager = EntityRelation.GetManager(parentIBOEntity.Type, Workspace);
                                            if (existingManager != null && existingManager.SupportsRemove(parentIBOEntity, entity))
                                            {
                                                existingManager.RemoveChild(parentIBOEntity, entity);
                                            }
                                        }
                                    }
                                }
                            }
                            manager.AddChild(parentEntity, entity);
                        }
                    }
                }
            }
            finally
            {
                // Entities from a failed step are dropped so the output never points at entities
                // that will be rolled back.
                if (!fSuccessfull)
                {
                    // We want to make sure that no entity is still referenced in the output as they won't be used.
                    oOutcome.CreatedEntities.Clear();
                }
                // Failures are prefixed with a localized label, as "label: message".
                oOutcome.AtomicOutcomes.Add(new AddEntityOutcome.AtomicOutcome(fSuccessfull, fSuccessfull ? message : string.Format("{0}: {1}", TLanguage.GetString(222), message)));
            }
        }

        protected void PostCustomFieldCreation(IBOEntity entity, CustomFieldPage customFieldPage)
        {
            if (entity != null && customFieldPage != null)
            {
                foreach (var customFieldItem in customFieldPage.CustomFields)
                {
                    var customFieldItemCachedData = customFieldItem as ICustomFieldCachedData;
                    if (customFieldItemCachedData != null)
                    {
                        customFieldItemCachedData.UpdateExtraData(entity);
                    }

                    var customField = customFieldItem.ToColumnKeyPair();
                    // The cast assumes every entity reaching here supports custom fields; a type
                    // that does not throws.
                    CustomFieldHelper.SetCustomFieldValue(customField.CustomFieldGuid, customField.CustomFieldType, (ICustomFieldEntity)entity, customField.Value);
                }
            }
        }

        protected void PreCustomFieldCreation(TreeViewItem root, CustomFieldPage customFieldPage)
        {
            if (root != null && customFieldPage != null && customFieldPage.HasCustomFields && customFieldPage.HasCustomFields)
            {
                var summaryItem = CreateSummaryItem(root, TLanguage.GetString(1823));

                foreach (var customFieldItem in customFieldPage.CustomFields)
                {
                    // Only add to the summary anything that has a value
                    if (customFieldItem.Value != null)
                    {
                        CreateSummaryItem(summaryItem, customFieldItem.Name, customFieldItem.ValueAsText);
                    }
                }

                summaryItem.IsExpanded = true;
            }
        }

        private bool GetHasCustomFields()
        {
            var customFields = CustomFieldHelper.GetRelatedCustomFields(Proxy, EntityTypeToCreate);
            // A null result counts as no custom fields.
            return customFields != null && customFields.Count > 0;
        }

        #endregion
        protected Pages.BasicInfoPage m_wpBasicInfoPage;
        protected Pages.CustomFieldPage m_wpCustomFields;
    }
}
