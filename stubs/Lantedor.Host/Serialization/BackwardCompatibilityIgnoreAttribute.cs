// Stand-in for the host platform's serialization marker: excludes a type from backward-compatibility checks.
using System;

namespace Lantedor.Serialization
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class BackwardCompatibilityIgnoreAttribute : Attribute
    {
        public BackwardCompatibilityIgnoreAttribute() : this(true)
        {
        }

        public BackwardCompatibilityIgnoreAttribute(bool ignore)
        {
            Ignore = ignore;
        }

        public bool Ignore { get; }
    }
}
