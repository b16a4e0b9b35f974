/*
 * Collects the basic details of an entity being added: name, description, owning partition and,
 * depending on the type, a logical parent area and an owning role. The constructor requires an
 * AddEntityWizardStateMachine, resolves the privilege for Assign access on the entity type, and
 * sets up the area combo only for hierarchical types. The first BeforeShowing preselects area,
 * role and partition from the state machine and then sets m_isOwnerInitialized. Only after that do
 * area changes flow back into the state machine's desired partitions. AddToPartition later
 * attaches the created entity either to those desired partitions or to the partition chosen or
 * created in the partition control. It records a created partition in the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Directory.Proxy;
using Lantedor.Directory.Proxy.Privileges;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Collections;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Configuration;
using Lantedor.Windows.Controls.Wizards;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Sentinel.Resources;
using Lantedor.Platform.Common.Core;

namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Will be dealt later")]
    public partial class BasicInfoPage : WizardPageBase,
        IDataErrorInfo
    {
        #region Fields

        public static readonly DependencyProperty DescriptionVisibilityProperty =
            DependencyProperty.Register("DescriptionVisibility", typeof(Visibility), typeof(BasicInfoPage), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Read-only dependency property: outside code can read EnableIME, but only the page sets
        /// it, from the state machine in the constructor.
        /// </summary>
        private static readonly DependencyPropertyKey EnableIMEPropertyKey =
            DependencyProperty.RegisterReadOnly("EnableIME", typeof(bool), typeof(BasicInfoPage), new PropertyMetadata(true));

        public static readonly DependencyProperty EntityDescriptionProperty =
            DependencyProperty.Register("EntityDescription", typeof(string), typeof(BasicInfoPage), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty EntityNameProperty =
            DependencyProperty.Register("EntityName", typeof(string), typeof(BasicInfoPage), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsHierarchicalProperty =
            DependencyProperty.Register("IsHierarchical", typeof(bool), typeof(BasicInfoPage), new PropertyMetadata(false));

        public static readonly DependencyProperty IsRoleOwnershipEnabledProperty =
            DependencyProperty.Register("IsRoleOwnershipEnabled", typeof(bool), typeof(BasicInfoPage), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowOwnerPartitionProperty =
            DependencyProperty.Register("ShowOwnerPartition", typeof(bool), typeof(BasicInfoPage), new PropertyMetadata(false));

        /// <summary>
        /// The state machine cast to its add-entity type; the constructor throws if the cast fails,
        /// so code after construction can use it.
        /// </summary>
        private readonly AddEntityWizardStateMachine m_oWSM;
        private readonly EntityTypeData m_entityType;
        private readonly Privilege m_requiredPrivilege;
        /// <summary>
        /// Set at the end of the first BeforeShowing; it makes later calls return early and lets
        /// area changes update desired partitions.
        /// </summary>
        private bool m_isOwnerInitialized;
        /// <summary>
        /// Cache for SelectedRole, tied to the combo selection by entity guid.
        /// </summary>
        private IBORole m_selectedRole;

        #endregion

        #region Constructors

        /* Dummy constructor for design mode */
        public BasicInfoPage()
            : this(null, new EntityTypeData(EntityType.None), null, null)
        {
        }

        /// <summary>
        /// A state machine that is not an AddEntityWizardStateMachine, including null, makes this
        /// throw ArgumentException after InitializeComponent has already run.
        /// </summary>
        public BasicInfoPage(WizardStateMachine wizardStateMachine, EntityTypeData entityType, GetPageDelegate oBackPage,
            GetPageDelegate oNextPage)
            : base(wizardStateMachine, oBackPage, oNextPage)
        {
            m_entityType = entityType;
            InitializeComponent();

            m_oWSM = wizardStateMachine as AddEntityWizardStateMachine;

            if (m_oWSM == null)
                throw new ArgumentException();

            EnableIME = m_oWSM.EnableIME;

            // Custom fields get no description field; every other type shows it.
            DescriptionVisibility = m_entityType.Type == EntityType.CustomField ? Visibility.Collapsed : Visibility.Visible;

            // Fills m_requiredPrivilege through the out parameter with the privilege tied to
            // Assign access on this entity type.
            m_oWSM.Workspace.Privileges.GetAccessLevelOnEntityType(EntityAccessLevel.Assign, entityType, out m_requiredPrivilege);

            InitializePartitionSelector(entityType);

            // Must be set before UpdatePartitionVisibility below, which reads IsHierarchical.
            IsHierarchical = GlobalTypes.AllHierarchichalEntityTypes.Contains(entityType.Type);

            if (IsHierarchical)
            {
                // For hierarchical types, partition visibility is recomputed in
                // OnLogicalParentSelectionChanged rather than here.
                InitializeAreaCombo();
            }
            else
            {
                // For example, with several partitions available: a non-hierarchical type sets
                // ShowOwnerPartition true; a hierarchical type sets it true only when the state
                // machine's CanAddToPartition is false.
                UpdatePartitionVisibility();
            }
        }

        #endregion

        #region Properties

        public bool CanAddPartition
        {
            get { return m_partitionControl.IsCreationAllowed; }
            set { m_partitionControl.IsCreationAllowed = value; }
        }

        public Visibility DescriptionVisibility
        {
            get { return (Visibility)GetValue(DescriptionVisibilityProperty); }
            set { SetValue(DescriptionVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the language IME is enabled for the entity description. Default value is true.
        /// </summary>
        public bool EnableIME
        {
            // Reads through the key's public DependencyProperty, since the key itself stays
            // private.
            get { return (bool)GetValue(EnableIMEPropertyKey.DependencyProperty); }
            private set { SetValue(EnableIMEPropertyKey, value); }
        }

        public string EntityDescription
        {
            get { return (string)GetValue(EntityDescriptionProperty); }
            set { SetValue(EntityDescriptionProperty, value); }
        }

        public string EntityName
        {
            get { return (string)GetValue(EntityNameProperty); }
            set { SetValue(EntityNameProperty, value); }
        }

        /// <summary>
        /// IDataErrorInfo object-level error; null means the page reports no error for the object
        /// as a whole.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the page is for a hierachical entity or not
        /// </summary>
        public bool IsHierarchical
        {
            get { return (bool)GetValue(IsHierarchicalProperty); }
            set { SetValue(IsHierarchicalProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Role ownsership is enabled
        /// </summary>
        public bool IsRoleOwnershipEnabled
        {
            get { return (bool)GetValue(IsRoleOwnershipEnabledProperty); }
            set { SetValue(IsRoleOwnershipEnabledProperty, value); }
        }

        /// <summary>
        /// Set only by UseRoleOwnership, together with OwnerSubRoleType.
        /// </summary>
        public ExternalSystemType OwnerExternalSystemType
        {
            get;
            private set;
        }

        public Guid OwnerSubRoleType
        {
            get;
            private set;
        }

        public bool PartitionEnabled
        {
            get { return m_partitionControl.IsEnabled; }
            set { m_partitionControl.IsEnabled = value; }
        }

        public string PartitionName
        {
            get { return m_partitionControl.PartitionName; }
        }

        public bool PartitionVisible
        {
            get { return m_partitionControl.Visibility == Visibility.Visible; }
            // False collapses the control, so it takes no layout space.
            set { m_partitionControl.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Fetches the role lazily and caches it for as long as the combo selection matches.
        /// </summary>
        public IBORole SelectedRole
        {
            get
            {
                // Returns the cached role when it still belongs to the guid selected in the role
                // combo.
                if (m_selectedRole != null && m_selectedRole.EntityGuid == m_cbRole.SelectedEntity)
                {
                    return m_selectedRole;
                }

                // Loads the role only when logged on with a current user and a non-empty
                // selection; otherwise the previous cached value, possibly null, is returned
                // unchanged.
                if (Proxy.Login.IsLoggedOn && Proxy.EntityManager.CurrentUser != null && m_cbRole.SelectedEntity != Guid.Empty)
                {
                    m_selectedRole = Proxy.EntityManager.GetEntity<IBORole>(m_cbRole.SelectedEntity);
                }
                return m_selectedRole;
            }
        }

        public bool ShowOwnerPartition
        {
            get { return (bool)GetValue(ShowOwnerPartitionProperty); }
            set { SetValue(ShowOwnerPartitionProperty, value); }
        }

        public override string StepTitle
        {
            get { return TLanguage.GetString(506); }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The finally block makes base.Dispose run even if detaching or disposing the partition
        /// control throws.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Impossible to determine")]
        protected override void Dispose(bool disposing)
        {
            try
            {
                // When called from a finalizer path (disposing false), the managed partition
                // control is left untouched.
                if (!disposing)
                    return;

                m_partitionControl.Modified -= OnPartitionSelectionCtlModified;
                m_partitionControl.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Called when logical parent selected
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnLogicalParentSelectionChanged(object sender, EventArgs e)
        {
            // Selection changes raised before the first BeforeShowing completes, including its own
            // preselection, do not overwrite the state machine's desired partitions.
            if (m_isOwnerInitialized)
            {
                m_oWSM.UpdateDesiredPartitions(m_cbArea.SelectedItem);
            }

            // Whether the owner partition list is shown depends on the current state, so it is
            // recomputed on every parent change.
            UpdatePartitionVisibility();
            RaiseStateChanged();
        }

        /// <summary>
        /// Called when partition selection changed
        /// </summary>
        /// <param name="oSender">The sender.</param>
        /// <param name="oEvent">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnPartitionSelectionCtlModified(object oSender, EventArgs oEvent)
        {
            RaiseStateChanged();
        }

        private void OnRoleSelectionChanged(object oSender, EventArgs oEvent)
        {
            RaiseStateChanged();
        }

        /// <summary>
        /// On text changed, notify the compound workflow that a property changed
        /// </summary>
        /// <param name="oSender">The sender.</param>
        /// <param name="oEvent">The <see cref="TextChangedEventArgs"/> instance containing the event data.</param>
        private void OnTextBoxTextChanged(object oSender, TextChangedEventArgs oEvent)
        {
            // Reports the edit to the state machine under this page's Identifier instead of
            // through RaiseStateChanged.
            m_oWSM.StateChanged(Identifier);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false when any attempt to attach the entity fails; isPartitionAdded tells
        /// whether at least one attach succeeded.
        /// </summary>
        public bool AddToPartition(AddEntityOutcome oOutcome, IBOEntity boEntity, out bool isPartitionAdded)
        {
            bool bSuccess = true;
            isPartitionAdded = false;

            if (IsHierarchical)
            {
                var oWSM = StateMachine as AddEntityWizardStateMachine;
                if (oWSM != null)
                {
                    // Records the selected area as the new entity's parent before the entity is
                    // attached to any partition.
                    oWSM.ParentEntity = m_cbArea.SelectedEntity;
                }

                // Hierarchical types with the owner partition list hidden go to every desired
                // partition; otherwise execution falls through to the partition control below.
                if (!ShowOwnerPartition)
                {
                    var privilegeId = SecurityManager.GetPrivilegeId(boEntity, EntityAccessLevel.Assign);
                    // With three desired partitions where one is missing, one AddChild fails and
                    // one succeeds, the result is false with isPartitionAdded true; an empty list
                    // returns true with isPartitionAdded false.
                    foreach (var desiredPartition in m_oWSM.DesiredPartitions)
                    {
                        var partition = Proxy.EntityManager.GetEntity<IBOPartition>(desiredPartition);
                        // Missing partitions and ones where the current user lacks the Assign
                        // privilege are skipped silently; they do not make the result false.
                        if (partition != null && partition.UserHasEntityPrivilege(Proxy.CurrentUserGuid, privilegeId).IsGranted)
                        {
                            if (!partition.AddChild(boEntity.EntityGuid))
                            {
                                bSuccess = false;
                            }
                            else
                            {
                                isPartitionAdded = true;
                            }
                        }
                    }

                    return bSuccess;
                }
            }

            bool bWasCreated;
            // The partition control may create a new partition here; bWasCreated tells which case
            // happened.
            IBOPartition boPartition = GetPartition(out bWasCreated);
            if (boPartition != null)
            {
                if (bWasCreated)
                {
                    // A newly created partition is listed in the outcome even if attaching the
                    // entity to it fails afterwards.
                    oOutcome.CreatedEntities.Add(new AddEntityWizardStateMachineOutput.EntityCreationInfo(boPartition.EntityGuid, EntityType.Partition));
                }

                if (!boPartition.AddChild(boEntity.EntityGuid))
                {
                    bSuccess = false;
                }
                else
                {
                    isPartitionAdded = true;
                }
            }
            else
            {
                // No partition available from the control counts as a failure.
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Called before the page is shown
        /// </summary>
        public override void BeforeShowing()
        {
            // Runs its body only once; later showings keep the title, subtitle and selections from
            // the first pass.
            if (m_isOwnerInitialized)
                return;

            m_oWSM.WizardDialog.StepTitle = StepTitle;
            m_oWSM.WizardDialog.StepSubtitle = TLanguage.GetString(505);

            // Default parent, possibly replaced below by the state machine's parent partition.
            if (IsHierarchical)
                SelectArea(Guids.SystemConfiguration);

            // Preselection only happens if UseRoleOwnership was called before the first showing.
            if (IsRoleOwnershipEnabled)
            {
                var oWSM = StateMachine as AddEntityWizardStateMachine;
                if (oWSM != null)
                {
                    var boRole = Proxy.EntityManager.GetEntity<IBORole>(oWSM.ParentEntity);
                    if (boRole != null)
                    {
                        // Preselects the state machine's ParentEntity only if it is a role whose
                        // type is one of the combo's role sub-types, as configured by
                        // InitializeRoleCombo.
                        List<Guid> subEntityTypes = m_cbRole.EntityTypes.GetSubTypeGuids(EntityType.Role);
                        if (subEntityTypes.Contains(boRole.RoleType))
                        {
                            m_cbRole.SelectEntity(oWSM.ParentEntity);
                        }
                    }
                }
            }

            // No preselection for an empty parent partition or for the system partition.
            if (m_oWSM.ParentPartition != Guid.Empty && m_oWSM.ParentPartition != Guids.SystemPartition)
            {
                var parent = m_oWSM.Proxy.EntityManager.GetEntity<IBOEntity>(m_oWSM.ParentPartition);
                // Because && binds tighter than ||, this holds for any entity type other than
                // Partition, or when the parent exists and is not shared.
                if (parent != null && !parent.Shared || m_oWSM.EntityTypeToCreate != EntityType.Partition)
                {
                    if (IsHierarchical)
                    {
                        SelectArea(m_oWSM.ParentPartition);
                    }

                    // The first desired partition that the control accepts wins; if none is
                    // accepted, the root partition is used.
                    var partitionFound = false;

                    if (m_oWSM.DesiredPartitions != null)
                    {
                        foreach (var partitionID in m_oWSM.DesiredPartitions)
                        {
                            if (m_partitionControl.SetPartition(partitionID))
                            {
                                partitionFound = true;
                                break;
                            }
                        }
                    }

                    if (!partitionFound)
                    {
                        m_partitionControl.SetPartition(Guids.RootPartition);
                    }
                }
            }

            // Set last, so area changes made above do not reach UpdateDesiredPartitions.
            m_isOwnerInitialized = true;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Delegates to the partition control; bCreated reports whether the partition was newly
        /// created.
        /// </summary>
        public IBOPartition GetPartition(out bool bCreated)
        {
            return m_partitionControl.GetPartition(out bCreated);
        }

        /// <summary>
        /// Stores the owner sub-role and external system type, restricts the role combo to that
        /// sub-role, and then turns role ownership on.
        /// </summary>
        public void UseRoleOwnership(Guid subRoleType, ExternalSystemType externalSystemType)
        {
            OwnerSubRoleType = subRoleType;
            OwnerExternalSystemType = externalSystemType;

            InitializeRoleCombo(subRoleType);

            IsRoleOwnershipEnabled = true;
        }

        /// <summary>
        /// Initializes the area combo box
        /// </summary>
        private void InitializeAreaCombo()
        {
            m_cbArea.Initialize(Workspace);
            m_cbArea.ViewType = typeof(EntityBrowserLogicalView);

            // EntityTypes and SelectableEntityTypes are both reset so the combo shows and allows
            // only the types added here.
            m_cbArea.EntityTypes.Clear();
            m_cbArea.EntityTypes.Add(EntityType.Area, EmptyArray<byte>.Instance);
            m_cbArea.EntityTypes.Add(EntityType.SystemConfiguration, EmptyArray<byte>.Instance);

            m_cbArea.SelectableEntityTypes.Clear();
            m_cbArea.SelectableEntityTypes.Add(EntityType.Area, EmptyArray<byte>.Instance);
            m_cbArea.SelectableEntityTypes.Add(EntityType.SystemConfiguration, EmptyArray<byte>.Instance);

            // If it isn't an Area to add, then we search which Parents CustomEntityTypes are compatible to automatically add them to the selection.
            // Indeed, those CustomEntityTypes necessarily need a Parent that is in the Area hierarchy.
            HashSet<Guid> parentCustomEntityTypes = EntityHelper.GetParentCustomEntityTypes(Workspace, new EntityTypeCollectionData { m_entityType }, false);
            // Custom entity types are added to both lists only when at least one compatible parent
            // custom type exists.
            if (parentCustomEntityTypes.Count > 0)
            {
                m_cbArea.EntityTypes.Add(EntityType.CustomEntityType, parentCustomEntityTypes);
                m_cbArea.SelectableEntityTypes.Add(EntityType.CustomEntityType, parentCustomEntityTypes);
            }

            m_cbArea.AllowSynchronizedEntities = false;
            // Refresh runs after all type lists and options are set so the combo reflects them.
            m_cbArea.Refresh();
        }

        /// <summary>
        /// Initializes the control that contains the list of roles (Entity or Tag)
        /// </summary>
        /// <param name="subTypeRoleGuid">type of the sub role.</param>
        private void InitializeRoleCombo(Guid subTypeRoleGuid)
        {
            m_cbRole.Initialize(Workspace);

            // Sub-type filters are cleared as well as the types, so a repeated call keeps only the
            // new sub-role type.
            m_cbRole.EntityTypes.Clear();
            m_cbRole.EntityTypes.ClearSubTypeGuids();
            m_cbRole.EntityTypes.Add(EntityType.Role, subTypeRoleGuid);

            m_cbRole.SelectableEntityTypes.Clear();
            m_cbRole.SelectableEntityTypes.ClearSubTypeGuids();
            m_cbRole.SelectableEntityTypes.Add(EntityType.Role, subTypeRoleGuid);

            // Refresh runs after both lists are set.
            m_cbRole.Refresh();
        }

        /// <summary>
        /// Selects the area.
        /// </summary>
        /// <param name="area">The area.</param>
        private void SelectArea(Guid area)
        {
            m_cbArea.SelectEntity(area);
        }

        /// <summary>
        /// Updates the visibility of the partition selector. Does nothing prior to partition selector initialization.
        /// </summary>
        private void UpdatePartitionVisibility()
        {
            // m_partitionControl will be null if not yet initialized.
            if (m_partitionControl != null)
            {
                // Partition list will be 'owned' when we have multiple options, or when the selected type is not hierarchical (e.g. video entity:	camera).
                ShowOwnerPartition = m_partitionControl.HasMultiplePartitions && (!IsHierarchical || !m_oWSM.CanAddToPartition);
            }
        }

        #endregion
    }
}
