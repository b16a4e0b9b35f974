// Stand-in for the host platform's attribute naming the help text (a text id) shown when a step of an SSO test fails.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ErrorHelpDescriptionAttribute : Attribute
    {
        public ErrorHelpDescriptionAttribute(int ressourceIdValue)
        {
            RessourceIdValue = ressourceIdValue;
        }

        /// <summary>The text id of the help text.</summary>
        public int RessourceIdValue { get; }
    }
}
