// Stand-in for the host platform's Lantedor.Workspace.Services.AllowSynchronousCallsAttribute (not in this tree).
using System;

namespace Lantedor.Workspace.Services
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AllowSynchronousCallsAttribute : Attribute
    {
    }
}
