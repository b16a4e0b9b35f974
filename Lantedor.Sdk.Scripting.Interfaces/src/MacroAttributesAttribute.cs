namespace Lantedor.Sdk.Scripting
{
    using System;
    using Lantedor.Sdk.Scripting.Interfaces.Attributes;

    /// <summary>
    /// Use the class <see cref="MacroParametersAttribute"/> instead.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    [Obsolete("Use the class MacroParametersAttribute instead.")]
    public class MacroAttributesAttribute : MacroParametersAttribute
    {
    }
}
