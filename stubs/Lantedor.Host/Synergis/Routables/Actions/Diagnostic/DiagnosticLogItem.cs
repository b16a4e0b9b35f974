// Stand-in for the host platform's entry of a diagnostic log.
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    public class DiagnosticLogItem
    {
        public DiagnosticLogItem(string description, Result result, string details)
        {
            Description = description;
            Result = result;
            Details = details;
        }

        public string Description { get; }
        public Result Result { get; }
        public string Details { get; }

        /// <summary>The description followed by the details, when there are some.</summary>
        public string Message => string.IsNullOrEmpty(Details) ? Description : Description + ": " + Details;
    }
}
