// Stand-in for the host WPF toolkit's Lantedor.Windows.Controls.Wizards.IWizardStateMachine (the steps of a wizard).

namespace Lantedor.Windows.Controls.Wizards
{
    public interface IWizardStateMachine
    {
    }
}
