namespace Lantedor.Sdk.Scripting.Interfaces.Compilation
{
    using System;

    /// <summary>
    /// Defines the execution parameter.
    /// </summary>
    public interface IExecutionParameter
    {
        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the parameter type.
        /// </summary>
        Type Type { get; }

        /// <summary>
        /// Gets the parameter type as a string.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Gets the parameter value.
        /// </summary>
        object Value { get; }
    }
}
