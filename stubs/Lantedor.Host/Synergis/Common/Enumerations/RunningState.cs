// Stand-in for the host platform's running state of an entity.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum RunningState
    {
        Offline,
        Online,
        Warning,
        NotRunning,
        ConfigurationWarning,
        Running,
        Created,
        Connected,
        Stopped,
        Unknown,
        Reseting,
        Paused,
        Active,
        Error,
    }
}
