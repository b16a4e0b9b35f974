/*
 * Attribute that attaches a contract string and a full-states flag to a method; the one-argument
 * constructor passes false for the flag.
 */
using System;

namespace Lantedor.Platform.Maps.Annotations
{
    /// <summary>
    /// Several contracts may be stacked on one method, and overriding methods inherit them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        public ContractAnnotationAttribute([NotNull] string contract)
            : this(contract, false)
        {
        }

        public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
        {
            Contract = contract;
            ForceFullStates = forceFullStates;
        }

        /// <summary>
        /// Both properties are set only in the constructor, so each value stays fixed once the
        /// attribute is applied.
        /// </summary>
        public string Contract { get; private set; }

        public bool ForceFullStates { get; private set; }
    }
}
