// Stand-in for the host's rule grammar model: a field as a condition names it, with its format attributes.
using System.Collections.Generic;

namespace Lantedor.Automation.Grammar.Models.Rules.Conditions
{
    public class FieldName
    {
        public FieldName(string fullName, IDictionary<string, string> format)
        {
            FullName = fullName;
            Format = format ?? new Dictionary<string, string>();
        }

        /// <summary>The name as written, for example "Record.Door_Name".</summary>
        public string FullName { get; }

        /// <summary>The last part of the dotted name, for example "Door_Name".</summary>
        public string Name => FullName.Substring(FullName.LastIndexOf('.') + 1);

        /// <summary>The attributes written in braces after the name (key to text).</summary>
        public IDictionary<string, string> Format { get; }

        public override string ToString() => FullName;
    }
}
