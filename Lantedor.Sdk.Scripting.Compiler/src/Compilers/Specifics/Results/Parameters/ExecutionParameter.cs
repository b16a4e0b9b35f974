/*
 * Serializable, immutable name, type and value of one macro property.
 */
using System;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results.Parameters
{
    [Serializable]
    class ExecutionParameter : IExecutionParameter
    {
        public string Name { get; }

        public Type Type { get; }
        /// <summary>
        /// Read on each access from Type, so it throws if the constructor was given a null type.
        /// </summary>
        public string TypeName => Type.FullName;

        public object Value { get; }

        public ExecutionParameter(string propertyName, Type propertyType, object value)
        {
            Name = propertyName;
            Type = propertyType;
            Value = value;
        }
    }
}
