// Stand-in for the host platform's marker of a console command and the command group it belongs to.
using System;

namespace Lantedor.Platform.Interfaces
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class UserCommandAttribute : Attribute
    {
        public UserCommandAttribute(string group) { Group = group; }
        public string Group { get; }
    }
}
