// Stand-in for Lantedor.Windows.Controls.Wizards.WizardStateMachine (host WPF toolkit): drives a wizard's pages and keeps its input and output.
using System;

namespace Lantedor.Windows.Controls.Wizards
{
    public abstract class WizardStateMachine : IWizardStateMachine, IDisposable
    {
        public object InputState { get; set; }

        public object Output { get; set; }

        public WizardDialog WizardDialog { get; protected set; }

        public bool WizardDialogWasShown => WizardDialog != null;

        public virtual bool CreateEntity()
        {
            return false;
        }

        public virtual void PopulateStepTree()
        {
        }

        public void StateChanged(Guid pageIdentifier)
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
    }
}
