// Stand-in for the host platform's Lantedor.AccessControl.Domain.Interfaces.IAccessControlDataModelWithRepositories
// (the role's data model with its entity repositories, used by the repository-based scanners).
using Lantedor.AccessControl.Extensions.Interfaces;

namespace Lantedor.AccessControl.Domain.Interfaces
{
    public interface IAccessControlDataModelWithRepositories : IAccessControlDataModel
    {
    }
}
