namespace Lantedor.Platform.Windows.Data.Tasks
{
    /// <summary>
    /// A task page that runs something (a job) rather than showing a view; its task type is described by an
    /// ExecutableTaskDescriptor.
    /// </summary>
    public interface IExecutableTaskPage
    {
    }
}
