/*
 * Runs the actual creation when shown and displays what happened. BeforeShowing clears the state
 * machine's Output, then lets the post-create delegate fill a fresh AddEntityOutcome. If that
 * outcome succeeded and changes are pending, it commits them through UpdateDS; if the outcome is
 * then unsuccessful, it rolls back and reports whether the rollback worked. The atomic outcomes
 * are copied into an observable collection exposed read-only for binding. On success, back and
 * cancel are disabled and hidden. A new Output lists the created entities.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Synergis.Windows.Controls;
using Lantedor.Windows.Controls.Wizards;
using AtomicOutcome = Lantedor.Platform.Windows.Controls.Wizards.AddEntityOutcome.AtomicOutcome;
using Lantedor.Sentinel.Resources;



namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    public class CreationOutcomePage : WizardPageBase
    {
        #region Constructors

        /// <summary>
        /// Makes default style lookup use this page type rather than the base page's key.
        /// </summary>
        static CreationOutcomePage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CreationOutcomePage),
                new FrameworkPropertyMetadata(typeof(CreationOutcomePage)));
        }

        public CreationOutcomePage(Lantedor.Windows.Controls.Wizards.WizardStateMachine wsm, PostCreateProcessDelegate oDelegate, GetPageDelegate oBackPage, GetPageDelegate oNextPage)
            :
            base(wsm, oBackPage, oNextPage)
        {
            // Field initializers run before this body, so m_outcomes already exists when it is
            // wrapped.
            Outcomes = new ReadOnlyObservableCollection<AtomicOutcome>(m_outcomes);

            // If the loaded component is not a ResourceDictionary, the page keeps its default
            // style.
            var resources = Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\Wizards\\Pages\\CreationOutcomePage.style.xaml", UriKind.Relative)) as ResourceDictionary;

            if (resources != null)
                Style = resources["CreationOutcomePageStyle"] as Style;

            m_wwsm = StateMachine as WorkspaceDependantWizardStateMachine;

            // Any other state machine type is rejected, since BeforeShowing needs its Proxy.
            if (m_wwsm == null)
                throw new ArgumentException();

            m_oPostCreateDelegate = oDelegate;

            StepTitle = TLanguage.GetString(515);
            SuccessfulText = TLanguage.GetString(522);
        }

        #endregion

        #region Properties

        /// <summary>
        /// No metadata is given, so the default is false until BeforeShowing sets it.
        /// </summary>
        public static readonly DependencyProperty HasSucceededProperty = DependencyProperty.Register("HasSucceeded", typeof(bool), typeof(CreationOutcomePage));

        public bool HasSucceeded
        {
            get { return (bool)GetValue(HasSucceededProperty); }
            set { SetValue(HasSucceededProperty, value); }
        }

        public static readonly DependencyProperty SuccessfulTextProperty = DependencyProperty.Register("SuccessfulText", typeof(string), typeof(CreationOutcomePage), new UIPropertyMetadata(null));

        public string SuccessfulText
        {
            get { return (string)GetValue(SuccessfulTextProperty); }
            set { SetValue(SuccessfulTextProperty, value); }
        }

        public AddEntityOutcome Outcome
        {
            get;
            private set;
        }

        /// <summary>
        /// The outcome is passed by ref, so the delegate may replace the instance as well as fill
        /// it.
        /// </summary>
        public delegate void PostCreateProcessDelegate(ref AddEntityOutcome oOutcome);

        public ReadOnlyObservableCollection<AtomicOutcome> Outcomes { get; }

        #endregion

        #region Fields

        private readonly ObservableCollection<AtomicOutcome> m_outcomes = new ObservableCollection<AtomicOutcome>();

        private readonly PostCreateProcessDelegate m_oPostCreateDelegate;

        private readonly WorkspaceDependantWizardStateMachine m_wwsm;

        #endregion

        #region Public Methods

        /// <summary>
        /// Called before the page is shown.
        /// </summary>
        public override void BeforeShowing()
        {
            StateMachine.WizardDialog.StepTitle = StepTitle;
            StateMachine.WizardDialog.StepSubtitle = string.Empty;

            AddEntityOutcome oOutcome = new AddEntityOutcome();

            // Cleared first so no earlier Output remains while the delegate and the commit run.
            StateMachine.Output = null;

            m_oPostCreateDelegate(ref oOutcome);
            // The commit is attempted only when the delegate succeeded and the entity manager has
            // pending changes.
            if (oOutcome.Succeeded && m_wwsm.Proxy.EntityManager.HasChanges)
            {
                if (m_wwsm.Proxy.EntityManager.UpdateDS(out Lantedor.Synergis.Common.Interfaces.Status.SystemError oError))
                {
                    oOutcome.AtomicOutcomes.Add(new AtomicOutcome(true, 522));
                }
                else
                {
                    oOutcome.AtomicOutcomes.Add(new AtomicOutcome(false, 520));
                    // Adds the specific error message only when it differs from the generic one
                    // just added, avoiding a duplicate line.
                    if (oError != null && oError.ResourceId != 520)
                    {
                        oOutcome.AtomicOutcomes.Add(new AtomicOutcome(false, oError.GetResourceMessage()));
                    }
                }
            }

            // Succeeded is read again here, after any commit result entries were added.
            if (!oOutcome.Succeeded)
            {
                // Created entities are dropped so the Output built below lists none after a
                // failure.
                oOutcome.CreatedEntities.Clear();
                if (m_wwsm.Proxy.EntityManager.Rollback())
                {
                    oOutcome.AtomicOutcomes.Add(new AtomicOutcome(false, 521));
                }
                else
                {
                    oOutcome.AtomicOutcomes.Add(new AtomicOutcome(false, 519));
                }
            }

            // The list is replaced, not appended, so showing the page again does not accumulate
            // entries.
            m_outcomes.Clear();
            foreach (var outcome in oOutcome.AtomicOutcomes)
            {
                m_outcomes.Add(outcome);
            }

            HasSucceeded = oOutcome.Succeeded;

            Outcome = oOutcome;

            // After success, back and cancel are disabled and hidden; after failure, both remain
            // available.
            StateMachine.WizardDialog.IsBackEnabled = !HasSucceeded;
            StateMachine.WizardDialog.IsBackVisible = !HasSucceeded;
            StateMachine.WizardDialog.IsCancelEnabled = !HasSucceeded;
            StateMachine.WizardDialog.IsCancelVisible = !HasSucceeded;

            // The third argument is true only when the wizard dialog was never shown.
            StateMachine.Output = new AddEntityWizardStateMachineOutput(true, oOutcome.CreatedEntities, !StateMachine.WizardDialogWasShown);
        }

        #endregion
    }
}
