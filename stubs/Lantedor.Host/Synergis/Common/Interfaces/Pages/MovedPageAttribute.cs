// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Pages.MovedPageAttribute (a sub-task moved to another task, or deleted).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Pages
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MovedPageAttribute : Attribute
    {
    }
}
