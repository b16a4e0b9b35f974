using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Themes;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for PartitionSelectorControl.xaml
    /// </summary>
    public partial class PartitionSelectorControl : UserControl, IDisposable
    {
        #region Fields
        public static readonly DependencyProperty AllowShowDetailsProperty = DependencyProperty.Register("AllowShowDetails", typeof(bool), typeof(PartitionSelectorControl), new PropertyMetadata(true));
        public static readonly DependencyProperty HasMultiplePartitionsProperty = DependencyProperty.Register("HasMultiplePartitions", typeof(bool), typeof(PartitionSelectorControl), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowPreferredPartitionProperty = DependencyProperty.Register("ShowPreferredPartition", typeof(bool), typeof(PartitionSelectorControl), new PropertyMetadata(false));
        public static readonly DependencyProperty ShowSystemPartitionProperty = DependencyProperty.Register("ShowSystemPartition", typeof(bool), typeof(PartitionSelectorControl), new PropertyMetadata(false));
        private readonly List<string> m_lstPartitionNames = new List<string>();
        private bool m_isCreationAllowed = true;
        private bool m_isEntityHierarchical;
        private bool m_isStateValid;
        private Privilege? m_privilege;
        private IBOPartition m_createdPartition;
        private IBOPartition m_selectedPartition;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets whether the details combo box can be visible
        /// </summary>
        public bool AllowShowDetails
        {
            get
            {
                // The stored value is combined with administrator rights at read time. Before
                // Initialize, Proxy is null, so this reads false.
                return (bool)this.GetValue(AllowShowDetailsProperty) && Proxy != null && Proxy.IsAdministrator;
            }

            set
            {
                this.SetValue(AllowShowDetailsProperty, value);
            }
        }

        /// <summary>
        /// Returns the exculded partitions in the ComboEntityBrowser.
        /// </summary>
        public List<Guid> ExcludedEntities
        {
            get
            {
                return m_comboSelectPartition.ExcludedEntities;
            }
            set
            {
                m_comboSelectPartition.ExcludedEntities = value;
                // Refresh applies the new exclusion list at once.
                m_comboSelectPartition.Refresh();
            }
        }

        /// <summary>
        /// Shows if there are several partitions in the system.
        /// </summary>
        public bool HasMultiplePartitions
        {
            get
            {
                return (bool)GetValue(HasMultiplePartitionsProperty);
            }
            set
            {
                SetValue(HasMultiplePartitionsProperty, value);
            }
        }

        /// <summary>
        /// Are we allowed to create partition?
        /// </summary>
        public bool IsCreationAllowed
        {
            get
            {
                return m_isCreationAllowed;
            }

            set
            {
                m_isCreationAllowed = value;

                // Turning creation off moves a checked new option back to the existing option. Its
                // Checked handler then revalidates and raises Modified.
                if (m_isCreationAllowed == false)
                {
                    if (m_radioNewPartition.IsChecked == true)
                        m_radioSelectPartition.IsChecked = true;
                }

                Lantedor.Themes.ControlBehavior.SetIsReadOnly(m_radioNewPartition, !m_isCreationAllowed);
                // Show-details follows creation permission, overwriting any value set earlier.
                AllowShowDetails = m_isCreationAllowed;
            }
        }

        /// <summary>
        /// Gets whether the state of the PartitionSelectorControl is valid.
        /// </summary>
        public bool IsStateValid
        {
            get
            {
                return m_isStateValid;
            }
        }

        /// <summary>
        /// Determines whether the partition is selected by the user or not
        /// </summary>
        public bool PartitionIsSelected
        {
            get
            {
                // The empty guid and the system configuration guid never count as a selection,
                // even if the combo offers them.
                return m_selectedPartition != null
                    && m_radioSelectPartition.IsChecked == true
                    && m_selectedPartition.EntityGuid != Guid.Empty
                    && m_selectedPartition.EntityGuid != Lantedor.Synergis.Common.Guids.SystemConfiguration;
            }
        }

        /// <summary>
        /// Gets the name of the selected partition if the radion box "selected" is checked or the name of the new partition if the other radio box is checked.
        /// </summary>
        public string PartitionName
        {
            get
            {
                if (m_radioNewPartition.IsChecked == true)
                {
                    return m_tbNewPartition.Text;
                }
                else if (m_radioSelectPartition.IsChecked == true && m_selectedPartition != null)
                {
                    return m_selectedPartition.Name;
                }

                // This resource text is returned when neither option yields a name.
                return Lantedor.Sentinel.Resources.TLanguage.GetString(348);
            }
        }

        /// <summary>
        /// Gets or sets whether to show the system or not in the selection combo box
        /// </summary>
        public bool ShowSystemPartition
        {
            get
            {
                return (bool)this.GetValue(ShowSystemPartitionProperty);
            }

            set
            {
                // Here the administrator check is applied on set. Setting this before Initialize
                // stores false, and it stays false until set again.
                bool showSystemPartition = value && Proxy != null && Proxy.IsAdministrator;
                this.SetValue(ShowSystemPartitionProperty, showSystemPartition);
            }
        }

        /// <summary>
        /// Gets the actual proxy
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        /// <summary>
        /// Gets the current workspace
        /// </summary>
        private IWorkspace Workspace { get; set; }

        #endregion Properties

        #region Events
        public event EventHandler Modified;
        #endregion Events

        #region Implementations
        /// <summary>
        /// Initializes a new instance of the <see cref="PartitionSelectorControl"/> class.
        /// </summary>
        public PartitionSelectorControl()
        {
            InitializeComponent();
            // Group names are set right after the components exist, before any radio can be
            // checked.
            SetUniqueGroupNameToRadioButtons();
        }

        /// <summary>
        /// Releases resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged resources used by object
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the disposing path releases the combo. The finalizer path touches no
                // controls.
                m_comboSelectPartition.Dispose();
            }
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="PartitionSelectorControl"/> is reclaimed by garbage collection.
        /// </summary>
        ~PartitionSelectorControl()
        {
            Dispose(false);
        }

        /// <summary>
        /// Selected partition has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnExistingPartitionSelectionChanged(object sender, EventArgs e)
        {
            // Clearing first means a logged-off session, no current user, an empty guid or a
            // failed lookup leaves no partition. Entities that are not partitions are ignored.
            m_selectedPartition = null;

            if (Proxy.Login.IsLoggedOn && Proxy.EntityManager.CurrentUser != null && m_comboSelectPartition.SelectedEntity != Guid.Empty)
            {
                IBOEntity item = Proxy.EntityManager.GetEntity<IBOEntity>(m_comboSelectPartition.SelectedEntity);
                if (item is IBOPartition)
                {
                    m_selectedPartition = item as IBOPartition;
                }
            }

            // Validates the partition.
            ValidatePartition();

            OnModified();
        }

        /// <summary>
        /// Modified event.
        /// </summary>
        private void OnModified()
        {
            if (Modified != null)
            {
                Modified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Member text changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnNewPartitionTextChanged(object sender, TextChangedEventArgs e)
        {
            ValidatePartition();

            OnModified();
        }

        /// <summary>
        /// Radio box was checked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnRadioChecked(object sender, RoutedEventArgs e)
        {
            ValidatePartition();

            OnModified();
        }

        /// <summary>
        /// On show details check box clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnShowDetailsClick(object sender, RoutedEventArgs e)
        {
            // Unchecking details always returns the control to the existing option.
            if (m_btnShowDetails.IsChecked != true)
            {
                m_radioSelectPartition.IsChecked = true;
            }
        }

        /// <summary>
        /// Gets the selected partition or creates the new partition if the radio box "new partition" is checked.
        /// </summary>
        /// <returns></returns>
        public IBOPartition GetPartition(out bool bCreated)
        {
            if (m_radioNewPartition.IsChecked == true)
            {
                // With the new option checked but creation disabled, this returns null and reports
                // nothing created.
                if (IsCreationAllowed)
                {
                    bCreated = true;

                    // The partition is created once and reused. Repeated calls rename the same new
                    // entity instead of creating another, and bCreated is true on each of those
                    // calls.
                    if (m_createdPartition == null)
                    {
                        m_createdPartition = Proxy.EntityManager.CreateEntity<IBOPartition>(EntityType.Partition);
                    }

                    // If the proxy returns no entity, the method returns null with bCreated still
                    // true.
                    if (m_createdPartition != null)
                    {
                        m_createdPartition.Name = m_tbNewPartition.Text;
                        return m_createdPartition;
                    }
                }
                else
                {
                    bCreated = false;
                }
            }
            else
            {
                bCreated = false;
                if (m_radioSelectPartition.IsChecked == true)
                {
                    // This may be null when the last selection did not resolve to a partition.
                    return m_selectedPartition;
                }
            }

            return null;
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="entityType">The entity type to assign to a partition.</param>
        public void Initialize(IWorkspace workspace, EntityType entityType)
        {
            if (workspace == null || workspace.Proxy == null)
                throw new ArgumentNullException("workspace");

            this.Workspace = workspace;
            this.Proxy = workspace.Proxy;

            // Multiple partitions are reported only when root partitions exist and the feature is
            // available.
            HasMultiplePartitions = Proxy.EntityManager.SystemConfiguration.RootPartitions.Count > 0 && FeatureAvailabilityManager.Instance.IsAvailable("9260e773-4d06-4778-99e6-a638b2e4e6e1");

            // The partition type itself is never treated as hierarchical here.
            m_isEntityHierarchical = entityType != EntityType.Partition && Define.GlobalTypes.HierarchichalEntityTypes.Contains(entityType);
            // Shareable entity types let the combo also offer shared entities.
            LoadPartitions(entityType.Shareable());

            // Select the existing partition option by default
            m_radioSelectPartition.IsChecked = true;


            bool isAdmin = Proxy.IsAdministrator;
            // Only administrators can name a new partition. The details button is Hidden rather
            // than Collapsed, so its grid column keeps its space.
            m_radioNewPartition.Visibility = isAdmin ? Visibility.Visible : Visibility.Collapsed;
            if (!isAdmin)
                m_btnShowDetails.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <param name="privilege">The required privilege of the entity type passed by parameter.</param>
        /// <param name="entityType">The entity type to assign to a partition.</param>
        public void Initialize(IWorkspace workspace, Privilege privilege, EntityType entityType)
        {
            // An empty privilege leaves m_privilege unset, so neither the combo filtering in
            // LoadPartitions nor the acceptance check in SetPartition applies.
            if (privilege != Privilege.None)
                m_privilege = privilege;

            // This must follow storing the privilege, because LoadPartitions reads m_privilege
            // while filling the combo.
            Initialize(workspace, entityType);
        }

        /// <summary>
        /// Resets the control to default.
        /// </summary>
        public void Reset()
        {
            m_radioSelectPartition.IsChecked = true;
            m_tbNewPartition.Text = string.Empty;
        }

        /// <summary>
        /// Selects the first entity in the ComboEntityBrowser
        /// </summary>
        public void SelectFirstEntity()
        {
            m_comboSelectPartition.SelectFirstEntity();
        }

        /// <summary>
        /// Sets the partition into the control.
        /// </summary>
        /// <param name="guid">The guid of the partition to set.</param>
        /// <returns>True if successful.</returns>
        public bool SetPartition(Guid guid)
        {
            IBOPartition partition = Proxy.EntityManager.GetEntity<IBOPartition>(guid);

            if (partition == null)
            {
                // An unknown guid falls back to the first entity in the combo and reports failure.
                m_comboSelectPartition.SelectFirstEntity();
                return false;
            }

            // The existing option is checked before the privilege check, so it stays checked even
            // when that check rejects the guid.
            m_radioSelectPartition.IsChecked = true;


            Privilege privilege = m_privilege.GetValueOrDefault();
            if (privilege != Privilege.None)
            {
                // A partition not accepted under the stored privilege is rejected before the combo
                // is touched, leaving its current selection as it was.
                var result = Proxy.SecurityManager.GetAcceptedPartitions(new List<Guid> { guid }, privilege);
                if (result.Count == 0)
                    return false;
            }

            m_comboSelectPartition.SelectEntity(guid);

            // Success is accepted either from the combo reporting the guid or from an already
            // resolved partition with the same guid.
            bool success = m_comboSelectPartition.SelectedEntity == guid || (m_selectedPartition != null && m_selectedPartition.EntityGuid == guid);
            return success;
        }
        #endregion Implementations

        #region Private methods
        /// <summary>
        /// Loads the partition from the proxy of the DataWorkspace.
        /// </summary>
        private void LoadPartitions(bool allowSharedEntities)
        {
            m_comboSelectPartition.AllowSharedEntities = allowSharedEntities;
            m_comboSelectPartition.Initialize(this.Workspace);
            m_comboSelectPartition.ViewType = typeof(EntityBrowserPartitionView);
            // Selectable types are replaced and the list refreshed before the privilege filter
            // runs, so the filter acts on the reloaded items.
            m_comboSelectPartition.SelectableEntityTypes.Clear();
            m_comboSelectPartition.SelectableEntityTypes.Add(EntityType.Partition);
            m_comboSelectPartition.SelectableEntityTypes.Add(EntityType.SharingDomain);
            m_comboSelectPartition.Refresh();

            if (m_privilege != null)
            {
                (m_comboSelectPartition.Provider as EntityBrowserPartitionView)?.ApplyPrivilegeOnSelectableItems(m_privilege.Value);
            }

            // Without the feature, the selection is fixed to the root partition.
            if (!FeatureAvailabilityManager.Instance.IsAvailable("9260e773-4d06-4778-99e6-a638b2e4e6e1"))
                m_comboSelectPartition.SelectEntity(Lantedor.Synergis.Common.Guids.RootPartition);

            // The existing names are kept trimmed and lower-case, as ValidatePartition compares a
            // new name, so a new partition cannot take the name of one that exists.
            m_lstPartitionNames.Clear();
            foreach (Guid partitionGuid in Proxy.EntityManager.GetEntityList(EntityType.Partition))
            {
                IBOPartition partition = Proxy.EntityManager.GetEntity<IBOPartition>(partitionGuid);
                if (partition != null)
                    m_lstPartitionNames.Add(partition.Name.Trim().ToLower());
            }
        }

        /// <summary>
        /// Sets a unique group name to the radio buttons. This prevents radio buttons from messing with each other
        /// when multiple instances of the control are created.
        /// </summary>
        private void SetUniqueGroupNameToRadioButtons()
        {
            string uniqueGroupName = "RadioButtonGroup" + Guid.NewGuid().ToString();
            m_radioSelectPartition.GroupName = uniqueGroupName;
            m_radioNewPartition.GroupName = uniqueGroupName;
        }

        /// <summary>
        /// Validate the partition state.
        /// </summary>
        private void ValidatePartition()
        {
            // If neither radio is checked, nothing is flagged and the state counts as valid.
            bool isStateValid = false;

            if (m_radioNewPartition.IsChecked == true)
            {
                // Trimming and lower-casing make " Sales " and "sales" compare equal. Stored names
                // must be lower-case for the Contains check to match.
                string name = m_tbNewPartition.Text.Trim().ToLower();

                isStateValid |= string.IsNullOrEmpty(name);
                isStateValid |= m_lstPartitionNames.Contains(name);
            }
            else if (m_radioSelectPartition.IsChecked == true)
            {
                // With the existing option checked, the state is valid only when
                // PartitionIsSelected holds.
                isStateValid = !PartitionIsSelected;
            }

            // The local flag collects reasons the choice is invalid, and the stored state is its
            // negation. So an empty or already-listed new name, or no usable existing selection,
            // makes IsStateValid false. For example, "   " trims to an empty name, so IsStateValid
            // is false.
            m_isStateValid = !isStateValid;
        }

        #endregion

    }
}
