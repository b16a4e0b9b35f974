// Stand-in for the host platform's WPF toolkit wizard page contract (Lantedor.Windows.Controls.Wizards).
namespace Lantedor.Windows.Controls.Wizards
{
    public interface IWizardPage
    {
    }
}
