/*
 * Lets the user pair each entity imported from an external system with an existing local entity of
 * the same type, then writes the chosen pairs to a manifest file. The window acts as the view for
 * ConflictResolutionPresenter, and Initialize must run before Loaded because the load handler and
 * the ExternalSystem property both go through the presenter. SetImportedEntities fills the
 * imported list, SetMerge records a pairing without user input, and selecting an imported item
 * asks the presenter for candidates, which arrive in SetLocalEntities. All choices live in
 * m_mergeSelections, which is shared under a lock between these callbacks and the Finish handler
 * that turns flagged pairs into conflict entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Forms;
using Lantedor.Platform.Common.Core.ExternalSystem;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Interaction logic for ConflictResolutionDlg.xaml
    /// </summary>
    public partial class ConflictResolutionDlg : WorkspaceWindow, IConflictResolutionView
    {
        #region Member Variables

        /// <summary>
        /// Created in Initialize and null until then, so every member that uses it requires
        /// Initialize to have run first.
        /// </summary>
        private ConflictResolutionPresenter m_presenter;
        /// <summary>
        /// Finds an imported item by its entity GUID for SetMerge; Add throws if the imported list
        /// holds the same GUID twice.
        /// </summary>
        private readonly Dictionary<Guid, ImportedItem> m_dicImportedItems = new Dictionary<Guid, ImportedItem>();
        private readonly ObservableCollection<ImportedItem> m_importedEntities = new ObservableCollection<ImportedItem>();
        /// <summary>
        /// Holds candidates only for the currently selected imported item, and is rebuilt on every
        /// SetLocalEntities call with the ignore entry first.
        /// </summary>
        private readonly ObservableCollection<LocalItem> m_localEntities = new ObservableCollection<LocalItem>();
        /// <summary>
        /// Current pairing per imported item, keyed by reference because DependencyObject uses
        /// reference equality. Guid.Empty means no local entity, which is the ignore entry. Every
        /// imported item gets a key when the list loads, so the Finish handler sees all of them.
        /// The dictionary also serves as the lock object for all pairing state.
        /// </summary>
        private readonly Dictionary<ImportedItem, Guid> m_mergeSelections = new Dictionary<ImportedItem, Guid>();

        #endregion

        #region Public Properties

        /// <summary>
        /// The external system that is to be imported.
        /// </summary>
        public Guid ExternalSystem
        {
            get
            {
                return m_presenter.ExternalSystem;
            }
            set
            {
                m_presenter.ExternalSystem = value;
            }
        }

        /// <summary>
        /// List of imported items.
        /// </summary>
        public ReadOnlyObservableCollection<ImportedItem> ImportedEntities { get; }

        /// <summary>
        /// List of local items.
        /// </summary>
        public ReadOnlyObservableCollection<LocalItem> LocalEntities { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConflictResolutionDlg()
        {
            // The read-only wrappers must exist before the ItemsSource assignments below hand them
            // to the controls.
            ImportedEntities = new ReadOnlyObservableCollection<ImportedItem>(m_importedEntities);
            LocalEntities = new ReadOnlyObservableCollection<LocalItem>(m_localEntities);

            InitializeComponent();

            m_lstImportedEntities.ItemsSource = ImportedEntities;
            m_lvLocalEntities.ItemsSource = LocalEntities;
            // Sorting applies to each control's view and not to the backing collections, so Items
            // order differs from insertion order. SetLocalEntities searches Items and therefore
            // sees the sorted order.
            m_lstImportedEntities.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            m_lvLocalEntities.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            FlowDirection = TLanguage.CultureFlowDirection;

            // The presenter is started only once the window has loaded, and not in the
            // constructor.
            Loaded += OnLoaded;
        }

        #endregion

        #region UI Events

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnButtonFinishClick(object sender, RoutedEventArgs e)
        {
            // Uses the WinForms save dialog, which is why DialogResult is fully qualified below.
            var frmSave = new SaveFileDialog
                { 
                    Title=TLanguage.GetString(2477),
                    FileName = "Conflict_Manifest.data",
                    CheckPathExists = true,
                    OverwritePrompt = true
                };

            // On cancel nothing is written and the window stays open.
            if(frmSave.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var lstEntries = new List<ActiveDirectoryConflictEntry>();
                lock(m_mergeSelections)
                {
                    // Only items flagged IsMergeEntitySelected become entries, so items left
                    // unpaired or set to the ignore entry are dropped. Each entry is built from
                    // the chosen local GUID, the imported GUID and the imported type as an int, in
                    // that order.
                    foreach(var importedItem in m_mergeSelections.Keys)
                    {
                        if(importedItem.IsMergeEntitySelected)
                        {
                            lstEntries.Add(
                                new ActiveDirectoryConflictEntry(
                                    m_mergeSelections[importedItem],
                                    importedItem.EntityGuid,
                                    (int)importedItem.Type));
                        }
                    }
                }

                // The list can be empty if nothing was paired; the presenter is still asked to
                // write the manifest.
                m_presenter.CreateManifest(frmSave.FileName, lstEntries);

                Close();
            }
        }

        private void OnImportedEntitiesSelectionChanged(object sender, RoutedEventArgs e)
        {
            if(m_lstImportedEntities.SelectedItem is ImportedItem selected)
            {
                // Candidates are requested by the selected item's type and come back through
                // SetLocalEntities.
                m_presenter.GetLocalEntityList(selected.Type);
            }
        }

        /// <summary>
        /// Launches the import of the selected external system.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            m_presenter.Launch();
        }

        private void OnLocalEntitiesSelectionChanged(object sender, RoutedEventArgs e)
        {
            if(m_lvLocalEntities.SelectedItem is LocalItem selected)
            {
                // Records the choice for whichever imported item is selected, replacing any
                // earlier choice. The ignore entry stores Guid.Empty.
                lock(m_mergeSelections)
                {
                    m_mergeSelections[(ImportedItem)m_lstImportedEntities.SelectedItem] = selected.EntityGuid;
                }

                if(m_lstImportedEntities.SelectedItem is ImportedItem selectedItem)
                {
                    // Guid.Empty is the ignore entry that SetLocalEntities adds first, so choosing
                    // it unflags the item and keeps it out of the manifest.
                    if(selected.EntityGuid == Guid.Empty)
                    {
                        selectedItem.IsMergeEntitySelected = false;
                    }
                    else
                    {
                        selectedItem.IsMergeEntitySelected = true;
                    }
                }
            }
        }

        #endregion

        #region IConflictResolutionView Members

        /// <summary>
        /// Must run before the window loads, because it creates the presenter from this view and
        /// the base class's Proxy.
        /// </summary>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);
            m_presenter = new ConflictResolutionPresenter(this, Proxy);
        }

        /// <summary>
        /// Sets the list of imported entities.
        /// </summary>
        public void SetImportedEntities(List<IBOEntity> lstEntities)
        {
            // Rebuilds all pairing state from scratch, so clearing the selections discards earlier
            // pairings, including any made through SetMerge. Every imported item starts mapped to
            // Guid.Empty and unflagged.
            Action importedAction = delegate
            {
                lock(m_mergeSelections)
                {
                    m_importedEntities.Clear();
                    m_localEntities.Clear();
                    m_dicImportedItems.Clear();
                    m_mergeSelections.Clear();
                    foreach(var entity in lstEntities)
                    {
                        var importedItem = new ImportedItem(entity.EntityGuid, entity.Name, entity.Type);
                        m_importedEntities.Add(importedItem);
                        m_mergeSelections.Add(importedItem, Guid.Empty);
                        m_dicImportedItems.Add(importedItem.EntityGuid, importedItem);
                    }

                    // AutoMerge runs only after every item is registered, so lookups by GUID can
                    // succeed. Because lock is reentrant, a SetMerge call made on this thread
                    // during AutoMerge does not block.
                    m_presenter.AutoMerge(lstEntities);
                }
            };

            // The items are DependencyObjects bound to controls, so they are created and changed
            // on the window's UI thread. Calls from other threads are queued on the dispatcher and
            // return before the work runs.
            if(Dispatcher.CheckAccess())
            {
                importedAction.Invoke();
            }
            else
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, importedAction);
            }
        }
        
        /// <summary>
        /// Sets the list of local entities.
        /// </summary>
        public void SetLocalEntities(List<IBOEntity> lstEntities)
        {
            Action localAction = delegate
            {
                m_localEntities.Clear();

                // Add option to ignore.
                var strName = TLanguage.GetString(846);
                var strDescription = TLanguage.GetString(2541);
                // Guid.Empty marks the ignore entry; OnLocalEntitiesSelectionChanged treats
                // selecting it as no pairing.
                m_localEntities.Add(new LocalItem(Guid.Empty, strName, strDescription, ""));

                BringIntoView(new Rect(0, 0, 1, 1));
                Guid selectedAction;
                lock(m_mergeSelections)
                {
                    foreach(var entity in lstEntities)
                    {
                        // Hides a local entity already paired with a different imported item, so
                        // each local entity is offered to at most one imported item. Example: if
                        // imported A maps to local X, X is skipped while B is selected but listed
                        // again when A is selected.
                        if(m_mergeSelections.ContainsValue(entity.EntityGuid) && m_mergeSelections[(ImportedItem)m_lstImportedEntities.SelectedItem] != entity.EntityGuid)
                        {
                            continue;
                        }
                        // Only users, user groups, cardholders and cardholder groups are listed.
                        // Any other type is left out, and so is an entity whose object does not
                        // implement the matching interface.
                        switch(entity.Type)
                        {
                            case EntityType.User:
                            {
                                if(entity is IBOUser user)
                                {
                                    m_localEntities.Add(new LocalItem(user.EntityGuid, user.Name, user.Description, user.EmailAddress));
                                }
                                break;
                            }
                            case EntityType.UserGroup:
                            {
                                if(entity is IBOUserGroup userGroup)
                                {
                                    m_localEntities.Add(new LocalItem(userGroup.EntityGuid, userGroup.Name, userGroup.Description, userGroup.EmailAddress));
                                }

                                break;
                            }
                            case EntityType.Cardholder:
                            {
                                if(entity is IBOCardholder cardholder)
                                {
                                    m_localEntities.Add(new LocalItem(cardholder.EntityGuid, cardholder.Name, cardholder.Description, cardholder.EmailAddress));
                                }

                                break;
                            }
                            case EntityType.CardholderGroup:
                            {
                                if(entity is IBOCardholderGroup cardholderGroup)
                                {
                                    m_localEntities.Add(new LocalItem(cardholderGroup.EntityGuid, cardholderGroup.Name, cardholderGroup.Description, cardholderGroup.EmailAddress));
                                }

                                break;
                            }
                        }
                    }

                    // The current pairing, or Guid.Empty if there is none, decides which candidate
                    // to preselect.
                    selectedAction = m_mergeSelections[(ImportedItem)m_lstImportedEntities.SelectedItem];
                }

                // Searches the sorted view, so with no pairing the ignore entry matches
                // Guid.Empty. The first match is selected, scrolled to and focused.
                foreach(LocalItem candidate in m_lvLocalEntities.Items)
                {
                    if(candidate.EntityGuid == selectedAction)
                    {
                        m_lvLocalEntities.SelectedItem = candidate;
                        m_lvLocalEntities.ScrollIntoView(m_lvLocalEntities.SelectedItem);
                        // The row container may not be generated yet even after ScrollIntoView. In
                        // that case focus is skipped, but the selection still stands.
                        if(!(m_lvLocalEntities.ItemContainerGenerator.ContainerFromItem(m_lvLocalEntities.SelectedItem) is System.Windows.Controls.ListViewItem selectedCandidate))
                        {
                            break;
                        }
                        selectedCandidate.Focus();
                        break;
                    }
                }
            };

            if(Dispatcher.CheckAccess())
            {
                localAction.Invoke();
            }
            else
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, localAction);
            }
        }

        /// <summary>
        /// Sets the imported item for which merging the selected entity will occur
        /// </summary>
        public void SetMerge(Guid importedEntityGuid, Guid localEntityGuid)
        {
            // Runs on the caller's thread, unlike the two setters above. The imported GUID must
            // belong to the current imported list, or the lookup throws KeyNotFoundException. The
            // call overwrites any earlier pairing and flags the item for the manifest.
            lock(m_mergeSelections)
            {
                m_mergeSelections[m_dicImportedItems[importedEntityGuid]] = localEntityGuid;
                m_dicImportedItems[importedEntityGuid].IsMergeEntitySelected = true;
            }
        }

        #endregion

    }

}
