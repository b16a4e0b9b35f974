// Stand-in for the host platform's action a unit sends back after a password change request.
namespace Lantedor.Synergis.Routables.Actions.Unit
{
    public class ChangePasswordResultAction : UnitRoutableActionResultBase<ChangePasswordResultAction.ChangePasswordResult>
    {
        public enum ChangePasswordResult
        {
            Success,
            Failed
        }
    }
}
