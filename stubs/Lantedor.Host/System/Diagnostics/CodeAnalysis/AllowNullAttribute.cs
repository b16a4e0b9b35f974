// Stand-in for the host platform's public nullable-analysis attribute (mscorlib's net48 copy is internal); the code also marks a method with it.
using System;

namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.ReturnValue, Inherited = false)]
    public sealed class AllowNullAttribute : Attribute
    {
    }
}
