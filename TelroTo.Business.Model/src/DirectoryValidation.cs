using System.Collections.Generic;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The result of checking the Security Center directory (reachable, licence, ServerAdmin and
    /// REST credentials): the errors found, by error type (see ErrorTypes). Valid when there are none.
    /// </summary>
    public class DirectoryValidation
    {
        public Dictionary<int, string> Errors { get; set; } = new Dictionary<int, string>();

        public bool IsValid => Errors == null || Errors.Count == 0;
    }
}
