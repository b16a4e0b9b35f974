/*
 * A wizard page for choosing the partition that a new entity will be placed in, through
 * m_partitionControl. Construction sets up the control with the workspace's modify privilege for
 * the entity type. The system partition is shown only when the new entity is itself a partition,
 * and it is placed in the control's excluded list. BeforeShowing preselects a partition derived
 * from the wizard's parent entity, falling back to the root partition. GetPartition then hands
 * back the control's result together with whether that partition was created.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls.Wizards;

namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    /// <summary>
    /// Interaction logic for PartitionPage.xaml
    /// </summary>
    public partial class PartitionPage : WizardPageBase
    {
        #region Fields

        private readonly EntityType m_entityType;
        /// <summary>
        /// The cast yields null unless the state machine is an AddEntityWizardStateMachine;
        /// BeforeShowing dereferences it, so this page requires that type.
        /// </summary>
        private readonly AddEntityWizardStateMachine m_trueWizardStateMachine;

        #endregion

        #region Properties


        #region StepTitle
        public override string StepTitle
        {
            get { return TLanguage.GetString(510); }
        }
        #endregion

        #region IsStateValid
        public override bool IsStateValid
        {
            // Valid either when an existing partition is selected or when the control otherwise
            // reports a valid state.
            get { return m_partitionControl.PartitionIsSelected || m_partitionControl.IsStateValid; }
        }
        #endregion

        #region PartitionName
        public string PartitionName
        {
            get { return m_partitionControl.PartitionName; }
        }
        #endregion

        #endregion

        #region Constructor

        public PartitionPage(
            WizardStateMachine wizardStateMachine,
            EntityType entityType,
            GetPageDelegate backPage,
            GetPageDelegate nextPage)
            : base(wizardStateMachine, backPage, nextPage)
        {
            m_entityType = entityType;
            m_trueWizardStateMachine = wizardStateMachine as AddEntityWizardStateMachine;
            InitializeComponent();
            InitializePartitionControl(entityType);
        }

        #endregion

        public override void BeforeShowing()
        {
            StateMachine.WizardDialog.StepTitle = StepTitle;
            StateMachine.WizardDialog.StepSubtitle = string.Empty;
            // Guid.Empty means no preselection came from the parent; it leads to the root
            // partition below.
            Guid parentPartitionGuid = Guid.Empty;
            if (m_trueWizardStateMachine.ParentEntity != Guid.Empty)
            {
                IBOEntity parentEntity = m_trueWizardStateMachine.Proxy.EntityManager.GetEntity<IBOEntity>(m_trueWizardStateMachine.ParentEntity);
                // A parent that is itself a Partition or an Area is used directly. A parent of any
                // other type, or one the entity manager returns as null, falls back to the
                // wizard's ParentPartition.
                if (parentEntity != null && (parentEntity.Type == EntityType.Partition || parentEntity.Type == EntityType.Area))
                {
                    parentPartitionGuid = m_trueWizardStateMachine.ParentEntity;
                }
                else
                {
                    parentPartitionGuid = m_trueWizardStateMachine.ParentPartition;
                }
            }

            // With the short-circuit, SetPartition is never called with Guid.Empty; if it returns
            // false for the chosen guid, the root partition is selected instead.
            if (parentPartitionGuid == Guid.Empty || !m_partitionControl.SetPartition(parentPartitionGuid))
            {
                // The result of this fallback call is not checked.
                m_partitionControl.SetPartition(Guids.RootPartition);
            }
        }

        public IBOPartition GetPartition(out bool bCreated)
        {
            // bCreated is filled by the control and passed straight through to the caller.
            IBOPartition partition = m_partitionControl.GetPartition(out bCreated);
            return partition;
        }

        #region Private Methods

        #region InitializePartitionControl
        private void InitializePartitionControl(EntityType entityType)
        {
            Privilege privilege;
            // The privilege found for Modify access on the entity type is handed to the control
            // when it is initialized.
            Workspace.Privileges.GetAccessLevelOnEntityType(EntityAccessLevel.Modify, entityType, out privilege);
            m_partitionControl.Initialize(Workspace, privilege, entityType);
            m_partitionControl.ShowSystemPartition = m_entityType == EntityType.Partition;
            // The excluded list is replaced with one holding only the system partition.
            m_partitionControl.ExcludedEntities = new List<Guid>
                                                      {
                                                          Guids.SystemPartition
                                                      };
        }
        #endregion

        private void OnPartitionChanged(object sender, EventArgs e)
        {
            // A partition selection change is forwarded as a page state change, so IsStateValid
            // can be re-read.
            RaiseStateChanged();
        }
        #endregion
    }
}
