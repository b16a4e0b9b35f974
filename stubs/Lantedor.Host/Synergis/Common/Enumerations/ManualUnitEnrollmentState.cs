// Stand-in for the host platform's states of a manual unit enrolment, as the add-unit wizard shows them.
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ManualUnitEnrollmentState
    {
        Initializing,
        Contacting,
        ConnectingToRemoteUnit,
        Authenticating,
        EnrollmentDhcpNameResolution,
        InvalidNetworkSetup,
        UnableToConnect,
        Warning,
        Failed,
        Created,
        Updated,
    }
}
