// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.CustomSecurityAttribute (a custom security clearance a task needs).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CustomSecurityAttribute : Attribute
    {
    }
}
