// Stand-in for the host platform's marker of a method the role's web console offers as a debug command.
using System;

namespace Lantedor.Diagnostics.Logging
{
    [AttributeUsage(AttributeTargets.Method)]
    public class DebugMethodAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public bool IsHidden { get; set; }
        public bool IsSecured { get; set; }
    }
}
