/*
 * Provides a wizard step where the user picks an area, or the system configuration itself, from an
 * entity combo box. The constructor stores the required privilege, builds the XAML, and configures
 * the combo: a logical view, only Area and SystemConfiguration selectable, a privilege filter, and
 * system configuration as the default selection. BeforeShowing sets the dialog title and, when the
 * add-entity state machine carries a parent partition, selects it instead of the default. The page
 * counts as valid whenever the combo has a non-empty selection. Each selection change is reported
 * as a state change.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Collections;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls.Wizards;
using Lantedor.Synergis.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    /// <summary>
    /// Interaction logic for AreaPage.xaml
    /// </summary>
    public partial class AreaPage : WizardPageBase
    {
        #region Fields

        /// <summary>
        /// Privilege passed to the logical view's ApplyPrivilegeOnSelectableItems; the None
        /// initializer is replaced by the constructor argument.
        /// </summary>
        private readonly Privilege m_requiredPrivilege = Privilege.None;

        private readonly AddEntityWizardStateMachine m_trueWizardStateMachine;

        #endregion

        #region Constructors

        public AreaPage(WizardStateMachine wizardStateMachine, Privilege requiredPrivilege, GetPageDelegate backPage, GetPageDelegate nextPage)
            : base(wizardStateMachine, backPage, nextPage)
        {
            // Must be stored before InitializeAreaCombo runs, because that method applies this
            // privilege to the view.
            m_requiredPrivilege = requiredPrivilege;
            // The cast yields null for any other state machine type; BeforeShowing reads
            // ParentPartition through this field.
            m_trueWizardStateMachine = wizardStateMachine as AddEntityWizardStateMachine;
            // Creates m_cbArea, which InitializeAreaCombo configures on the next line.
            InitializeComponent();
            InitializeAreaCombo();
        }

        #endregion

        #region Properties

        public override bool IsStateValid
        {
            get
            {
                // Guid.Empty is the combo's "nothing selected" value, so any selected area or the
                // system configuration makes the page valid.
                return m_cbArea.SelectedEntity != Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the selected area guid
        /// </summary>
        public Guid SelectedArea
        {
            get { return m_cbArea.SelectedEntity; }
        }

        public override string StepTitle
        {
            get
            {
                return TLanguage.GetString(1971);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Forwards combo selection changes as a page state change, so the new IsStateValid result
        /// is reported.
        /// </summary>
        private void OnAreaChanged(object sender, EventArgs e)
        {
            RaiseStateChanged();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called before the page is shown.
        /// </summary>
        public override void BeforeShowing()
        {
            this.StateMachine.WizardDialog.StepTitle = StepTitle;
            this.StateMachine.WizardDialog.StepSubtitle = "";

            // An empty ParentPartition keeps the system configuration default chosen in
            // InitializeAreaCombo.
            if (m_trueWizardStateMachine.ParentPartition != Guid.Empty)
                SelectArea(m_trueWizardStateMachine.ParentPartition);
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Initializes the area combo box
        /// </summary>
        void InitializeAreaCombo()
        {
            m_cbArea.Initialize(this.Workspace);

            m_cbArea.ViewType = typeof(EntityBrowserLogicalView);
            // Cleared first so only the two types added below are selectable.
            m_cbArea.SelectableEntityTypes.Clear();
            m_cbArea.SelectableEntityTypes.Add(EntityType.Area, EmptyArray<byte>.Instance);
            m_cbArea.SelectableEntityTypes.Add(EntityType.SystemConfiguration, EmptyArray<byte>.Instance);
            // Refresh runs after the selectable types are set so the list reflects them.
            m_cbArea.Refresh();

            // When the provider is not a logical view, no privilege filter is applied.
            var view = m_cbArea.Provider as EntityBrowserLogicalView;
            if (view != null)
            {
                view.ApplyPrivilegeOnSelectableItems(m_requiredPrivilege);
            }

            SelectArea(Guids.SystemConfiguration);
        }

        /// <summary>
        /// Selects the area.
        /// </summary>
        /// <param name="area">The area.</param>
        private void SelectArea(Guid area)
        {
            m_cbArea.SelectEntity(area);
        }

        #endregion

    }
}
