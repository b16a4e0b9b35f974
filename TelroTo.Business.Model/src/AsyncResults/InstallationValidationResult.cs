/*
 * Describes one validation message with a numeric code and an error, warning or information type.
 */
namespace TelroTo.Business.Model.AsyncResults
{
    public class InstallationValidationResult
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public MessageType Type { get; set; }

        public enum MessageType
        {
            /// <summary>
            /// Numbering starts at 1, so the parameterless constructor leaves Type as 0, which
            /// names no member.
            /// </summary>
            Error = 1,
            Warning,
            Information,
        }

        public InstallationValidationResult()
        {
        }

        public InstallationValidationResult(string message, int code = 0, MessageType messageType = MessageType.Error)
        {
            Message = message;
            Code = code;
            Type = messageType;
        }
    }
}
