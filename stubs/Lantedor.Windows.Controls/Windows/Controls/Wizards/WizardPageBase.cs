// Stand-in for Lantedor.Windows.Controls.Wizards.WizardPageBase (host platform's wizard page, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.Wizards
{
    public class WizardPageBase : System.Windows.Controls.UserControl, IWizardPage
    {
    }
}
