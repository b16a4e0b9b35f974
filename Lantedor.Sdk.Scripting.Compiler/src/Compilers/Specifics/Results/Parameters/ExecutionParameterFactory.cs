/*
 * Builds execution parameters from properties, each starting with a default value for its type.
 * The two static lists are parallel: the type at index i pairs with the value at index i.
 */
using System.Collections.Generic;
using System.Reflection;
using Lantedor.Sdk.Scripting.Interfaces.Compilation;

namespace Lantedor.Sdk.Scripting.Compiler.Compilers.Specifics.Results.Parameters
{
    static class ExecutionParameterFactory
    {
        static readonly List<object> DefaultValues;
        static readonly List<System.Type> SupportedParameterTypes;

        /// <summary>
        /// Create an IExecutionParameter
        /// </summary>
        /// <param name="propertyInfo"> The property info reference. </param>
        /// <returns> Returns IExecutionParameter </returns>
        public static IExecutionParameter Create(PropertyInfo propertyInfo)
        {
            string propertyName = propertyInfo.Name;

            var propertyType = propertyInfo.PropertyType;
            // Precondition: IsTypeSupported must be true, otherwise IndexOf returns -1 and the
            // indexer throws. Example: double sits at index 2, giving 0d.
            var value = DefaultValues[SupportedParameterTypes.IndexOf(propertyType)];

            return new ExecutionParameter(propertyName, propertyType, value);
        }

        public static bool IsTypeSupported(System.Type propertyType)
        {
            // Exact type equality, so nullable or derived types are rejected.
            return SupportedParameterTypes.Contains(propertyType);
        }


        static ExecutionParameterFactory()
        {
            // The order must match DefaultValues; a new type needs its default inserted at the
            // same position.
            SupportedParameterTypes = new List<System.Type>
            {
                typeof(int),
                typeof(uint),
                typeof(double),
                typeof(long),
                typeof(float),
                typeof(bool),
                typeof(string),
                typeof(System.Guid),
                typeof(System.DateTime)
            };

            // Each value is boxed as its exact type, such as 0u for uint, so Value's runtime type
            // matches the property type.
            DefaultValues = new List<object>
            {
                0,
                0u,
                0d,
                0L,
                0f,
                false,
                string.Empty,
                new System.Guid(),
                new System.DateTime()
            };
        }
    }
}
