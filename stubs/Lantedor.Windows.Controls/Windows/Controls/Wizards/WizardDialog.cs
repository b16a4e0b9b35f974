// Stand-in for Lantedor.Windows.Controls.Wizards.WizardDialog (host WPF toolkit): the wizard window's title, steps and buttons.
using System.Collections.ObjectModel;

namespace Lantedor.Windows.Controls.Wizards
{
    public class WizardDialog
    {
        public string StepTitle { get; set; }

        public string StepSubtitle { get; set; }

        public Collection<IWizardStep> WizardSteps { get; set; } = new Collection<IWizardStep>();

        public bool IsBackEnabled { get; set; } = true;

        public bool IsBackVisible { get; set; } = true;

        public bool IsNextEnabled { get; set; } = true;

        public bool IsCancelEnabled { get; set; } = true;

        public bool IsCancelVisible { get; set; } = true;
    }
}
