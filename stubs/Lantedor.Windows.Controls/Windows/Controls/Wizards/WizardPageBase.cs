// Stand-in for Lantedor.Windows.Controls.Wizards.WizardPageBase (host platform's wizard page, assembly Lantedor.Windows.Controls):
// the hooks a page overrides; by default a page is valid, can go back and has no title.
using System;

namespace Lantedor.Windows.Controls.Wizards
{
    public class WizardPageBase : System.Windows.Controls.UserControl, IWizardPage, IDisposable
    {
        public virtual bool IsStateValid => true;

        public virtual bool CanGoBack => true;

        public virtual string StepTitle { get; set; } = string.Empty;

        public virtual void Initialize()
        {
        }

        public virtual void BeforeShowing()
        {
        }

        public virtual void AfterHiding()
        {
        }

        public virtual void DisplayHelp()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        protected readonly WizardStateMachine m_wsm;

        public WizardPageBase()
        {
        }

        public WizardPageBase(WizardStateMachine wizardStateMachine, GetPageDelegate previousDelegate, GetPageDelegate nextDelegate)
        {
            m_wsm = wizardStateMachine;
            m_previousDelegate = previousDelegate;
            m_nextDelegate = nextDelegate;
        }

        public WizardStateMachine StateMachine => m_wsm;

        /// <summary>The validation error of the named property; a page with no rules of its own has none (null).</summary>
        public virtual string this[string columnName] => null;

        private readonly GetPageDelegate m_previousDelegate;

        private readonly GetPageDelegate m_nextDelegate;

        /// <summary>The page's id, which the state machine is told when the page's state changes.</summary>
        public Guid Identifier { get; } = Guid.NewGuid();

        /// <summary>Tells the state machine that the page's state (e.g. its validity) changed.</summary>
        protected void RaiseStateChanged()
        {
            m_wsm?.StateChanged(Identifier);
        }

        /// <summary>The page before this one, or null when there is none.</summary>
        protected IWizardPage GetPreviousPage() => m_previousDelegate?.Invoke();

        private WizardStep m_step;

        /// <summary>The step the wizard dialog lists for this page (made on first use).</summary>
        public virtual IWizardStep Step => m_step ?? (m_step = new WizardStep(this, null));
    }
}
