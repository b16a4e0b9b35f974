// Stand-in for the host platform's Lantedor.Epsilon.Common.Interfaces.SharedComponents.SharedComponentAttribute (marks a shared component and its scope).
using System;

namespace Lantedor.Epsilon.Common.Interfaces.SharedComponents
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SharedComponentAttribute : Attribute
    {
        public SharedComponentAttribute(string id, SharedComponentScope scope)
        {
            Id = new Guid(id);
            Scope = scope;
        }

        public SharedComponentAttribute(SharedComponentScope scope)
        {
            Scope = scope;
        }

        public Guid Id { get; }

        public SharedComponentScope Scope { get; }
    }
}
