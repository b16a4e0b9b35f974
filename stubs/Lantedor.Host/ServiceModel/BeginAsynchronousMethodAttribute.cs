// Stand-in for the host platform's service model: marks the Begin half of an asynchronous pair.
using System;

namespace Lantedor.ServiceModel
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class BeginAsynchronousMethodAttribute : Attribute
    {
        public BeginAsynchronousMethodAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
