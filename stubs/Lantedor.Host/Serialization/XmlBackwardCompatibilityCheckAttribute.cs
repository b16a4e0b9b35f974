// Stand-in for the host platform's serialization library: marks an XML class whose stored form older versions read.
using System;

namespace Lantedor.Serialization
{
    [AttributeUsage(AttributeTargets.Class)]
    public class XmlBackwardCompatibilityCheckAttribute : Attribute
    {
    }
}
