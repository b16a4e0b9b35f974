/*
 * A wizard page that shows a summary tree of what is about to be created. The tree's content comes
 * from a delegate supplied at construction. Each time the page is about to be shown, BeforeShowing
 * sets the dialog's step title and subtitle from localized resources. It then rebuilds the tree
 * from the delegate, so the summary reflects the wizard's state at that moment rather than at
 * construction. OptionalInfo is a string dependency property with a null default, available for
 * binding.
 */
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls.Wizards;


namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    /// <summary>
    /// Interaction logic for CreationSummaryPage.xaml
    /// </summary>
    public partial class CreationSummaryPage : WizardPageBase
    {

        #region Delegates

        public delegate TreeViewItem BuildTreeViewDelegate();

        #endregion

        #region Fields

        /// <summary>
        /// Invoked on every BeforeShowing; it must be non-null, and the item it returns becomes the
        /// tree's only top-level entry.
        /// </summary>
        private BuildTreeViewDelegate m_buildTreeViewCreateDelegate;

        #endregion

        #region Properties

        #region CreationSummaryPage

        public string OptionalInfo
        {
            get { return (string)GetValue(OptionalInfoProperty); }
            set { SetValue(OptionalInfoProperty, value); }
        }

        /// <summary>
        /// Registered with null default metadata, so OptionalInfo reads null until something sets
        /// it.
        /// </summary>
        public static readonly DependencyProperty OptionalInfoProperty = DependencyProperty.Register("OptionalInfo", typeof(string), typeof(CreationSummaryPage), new UIPropertyMetadata(null));
        #endregion

        #region StepTitle
        public override string StepTitle
        {
            get { return TLanguage.GetString(14626); }
        }
        #endregion

        #endregion

        #region Constructor

        public CreationSummaryPage(WizardStateMachine wizardStateMachine,
                                   BuildTreeViewDelegate buildTreeViewDelegate,
                                   GetPageDelegate backPage,
                                   GetPageDelegate nextPage)
            : base(wizardStateMachine, backPage, nextPage)
        {

            m_buildTreeViewCreateDelegate = buildTreeViewDelegate;
            InitializeComponent();


        }

        #endregion

        #region Public Methods

        #region BeforeShowing
        public override void BeforeShowing()
        {

            StateMachine.WizardDialog.StepTitle = StepTitle;
            StateMachine.WizardDialog.StepSubtitle = TLanguage.GetString(516);

            BuildTreeView();
        }
        #endregion

        #endregion

        #region Private Methods

        #region BuildTreeView
        private void BuildTreeView()
        {

            // Clearing first means repeated visits to the page, for example going back and then
            // forward again, don't stack up several summary roots.
            m_tree.Items.Clear();

            m_tree.Items.Add(m_buildTreeViewCreateDelegate());
        }
        #endregion


        #endregion

    }
}
