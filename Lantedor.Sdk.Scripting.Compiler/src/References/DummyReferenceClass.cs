using System;
using System.Reflection.Metadata.Ecma335;

namespace Lantedor.Sdk.Scripting.Compiler.References
{
    // This code in only here to make sure that the C# compiler add a reference to a required assembly 
    // that is not part of the standard requirement and which compilation fails to find.
#pragma warning disable CC0021, S1118 // Utility classes should not have public constructors
    internal class DummyReferenceClass
#pragma warning restore CC0021, S1118 // Utility classes should not have public constructors
    {
#pragma warning disable IDE0051 // Remove unused private members
        /// <summary>
        /// Never called. The typeof expression is what creates the reference to
        /// System.Reflection.Metadata, so removing it as unused drops the dependency.
        /// </summary>
        private static void Dummy()
#pragma warning restore IDE0051 // Remove unused private members
        {
            Action<Type> a = _ => { };
            a(typeof(ArrayShapeEncoder));
        }
    }
}
