// Stand-in for the host platform's action request that names the privileges its sender needs.
namespace Lantedor.Synergis.Routables.ActionRequests
{
    public interface IPrivilegedActionRequest
    {
        void EvaluateSecurityParameters(IPrivilegeCheckContext securityContext, IActionRequestContext requestContext);
    }
}
