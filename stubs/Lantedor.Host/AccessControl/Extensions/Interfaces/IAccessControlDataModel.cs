// Stand-in for the host platform's access control data model (the role's view of its entities).
using System;

namespace Lantedor.AccessControl.Extensions.Interfaces
{
    public interface IAccessControlDataModel
    {
    }
}
