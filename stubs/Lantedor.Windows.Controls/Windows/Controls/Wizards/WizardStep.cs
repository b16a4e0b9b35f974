// Stand-in for Lantedor.Windows.Controls.Wizards.WizardStep (host WPF toolkit): a wizard page with the flyweight it shows.
namespace Lantedor.Windows.Controls.Wizards
{
    public class WizardStep : IWizardStep
    {
        public WizardStep(IWizardPage page, IFlyweight flyweight)
        {
            Page = page;
            Flyweight = flyweight;
        }

        public IWizardPage Page { get; }

        public IFlyweight Flyweight { get; }
    }
}
