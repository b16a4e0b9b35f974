// Stand-in for Lantedor.Windows.Controls.Wizards.GetPageDelegate (host WPF toolkit): returns the page a wizard moves to.
namespace Lantedor.Windows.Controls.Wizards
{
    public delegate IWizardPage GetPageDelegate();
}
