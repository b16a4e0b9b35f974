/*
 * Holds a check's outcome, serialised as an element's text.
 */
using System.Xml.Serialization;

namespace SMC.Protocol.HealthReport
{
    /// <summary>
    /// Outcome of a check: passed, passed with warnings or failed.
    /// </summary>
    public class VerificationResult
    {
        public enum Outcome
        {
            Passed,
            PassedWithWarnings,
            Failed,
        }

        /// <summary>
        /// The serializer writes the enum member's name as text, for example Failed; the Is
        /// properties are XmlIgnore, so they are computed and never serialised.
        /// </summary>
        [XmlText]
        public Outcome Value { get; set; }

        [XmlIgnore]
        public bool IsPassed => Value == Outcome.Passed;

        [XmlIgnore]
        public bool IsPassedWithWarnings => Value == Outcome.PassedWithWarnings;

        [XmlIgnore]
        public bool IsFailed => Value == Outcome.Failed;

        public override string ToString() => Value.ToString();
    }
}
