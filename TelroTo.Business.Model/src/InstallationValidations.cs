using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Model.AsyncResults;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The results of checking an installation: errors, warnings and information, in the order
    /// they were found.
    /// </summary>
    public class InstallationValidations
    {
        public InstallationValidations(params InstallationValidationResult[] validations)
        {
            Validations = new List<InstallationValidationResult>(validations ?? new InstallationValidationResult[0]);
        }

        public List<InstallationValidationResult> Validations { get; set; }

        /// <summary>
        /// Whether any result is an error.
        /// </summary>
        public bool HasErrors => Validations.Any(v => v.Type == InstallationValidationResult.MessageType.Error);

        /// <summary>
        /// One line per result: its kind, then its message.
        /// </summary>
        public override string ToString()
        {
            return string.Join(Environment.NewLine, Validations.Select(v => $"{v.Type}: {v.Message}"));
        }
    }
}
