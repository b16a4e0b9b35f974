// Stand-in for the host platform's manual enrolment information (what the add-unit wizard collected for one extension type).
using System.Windows.Forms;

namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public abstract class ManualEnrollmentInfoBase
    {
        public abstract byte ExtensionType { get; }

        public abstract AddUnitInfo EnrollmentInfo { get; }

        public abstract bool IsValid { get; }

        /// <summary>Lists, for the wizard's summary, what will be created.</summary>
        public abstract void PopulatePreCreationTree(TreeNodeCollection colTreeNodes);
    }
}
