namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    using Lantedor.Synergis.Common.Enumerations;

    public partial class BasicInfoPage
    {
        /// <summary>
        /// Sets up the partition selector for the entity type to create, with the privilege that assigning it
        /// needs, and listens to its changes (unhooked in Dispose).
        /// </summary>
        private void InitializePartitionSelector(EntityTypeData entityType)
        {
            m_partitionControl.Initialize(m_oWSM.Workspace, m_requiredPrivilege, entityType.Type);
            m_partitionControl.Modified += OnPartitionSelectionCtlModified;
        }
    }
}
