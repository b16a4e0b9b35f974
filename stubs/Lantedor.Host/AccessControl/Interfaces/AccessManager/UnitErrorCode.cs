// Stand-in for the host platform's reasons a unit enrolment fails.
namespace Lantedor.AccessControl.Interfaces.AccessManager
{
    public enum UnitErrorCode
    {
        None = 0,
        UnitOperationFailed,
    }
}
