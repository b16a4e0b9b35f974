// Stand-in for the host toolkit's Lantedor.Windows.Forms.ICommittableControl (a control whose changes are committed or rolled back).

namespace Lantedor.Windows.Forms
{
    public interface ICommittableControl
    {
        bool HasConfigurationChanged { get; }

        bool CommitConfiguration();

        bool CommitConfiguration(bool beforeUnloading);

        bool RollbackConfiguration();
    }
}
