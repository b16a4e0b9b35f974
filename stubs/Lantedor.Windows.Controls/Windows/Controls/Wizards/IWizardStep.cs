// Stand-in for Lantedor.Windows.Controls.Wizards.IWizardStep (host WPF toolkit): one step listed in a wizard dialog.
namespace Lantedor.Windows.Controls.Wizards
{
    public interface IWizardStep
    {
    }
}
