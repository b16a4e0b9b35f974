// Stand-in for the host platform's Lantedor.Workspace.Services.IService (not in this tree).
using System;

namespace Lantedor.Workspace.Services
{
    public interface IService
    {
    }
}
