// Stand-in for Lantedor.Windows.Controls.Wizards.WizardPageBase (host platform's wizard page, assembly Lantedor.Windows.Controls):
// the hooks a page overrides; by default a page is valid, can go back and has no title.
using System;

namespace Lantedor.Windows.Controls.Wizards
{
    public class WizardPageBase : System.Windows.Controls.UserControl, IWizardPage, IDisposable
    {
        public virtual bool IsStateValid => true;

        public virtual bool CanGoBack => true;

        public virtual string StepTitle => string.Empty;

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
        }

        public WizardStateMachine StateMachine => m_wsm;

        /// <summary>The validation error of the named property; a page with no rules of its own has none (null).</summary>
        public virtual string this[string columnName] => null;
    }
}
