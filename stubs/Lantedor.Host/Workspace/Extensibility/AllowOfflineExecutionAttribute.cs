// Stand-in for the host workspace's Lantedor.Workspace.Extensibility.AllowOfflineExecutionAttribute (an extension that is loaded without a logged-on directory).
using System;

namespace Lantedor.Workspace.Extensibility
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class AllowOfflineExecutionAttribute : Attribute
    {
    }
}
