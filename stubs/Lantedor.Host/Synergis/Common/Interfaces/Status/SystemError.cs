// Stand-in for the host platform's error of a datastore update.
namespace Lantedor.Synergis.Common.Interfaces.Status
{
    public class SystemError
    {
        public SystemError(string exceptionMessage)
        {
            ExceptionMessage = exceptionMessage;
        }

        public string ExceptionMessage { get; }

        /// <summary>The string id of the error's text.</summary>
        public int ResourceId { get; set; }

        /// <summary>The entity the error is about (empty when none).</summary>
        public System.Guid GuidParam { get; set; }

        /// <summary>The text of the error's string id, or the exception's message when it has none.</summary>
        public string GetResourceMessage()
        {
            return ResourceId != 0 ? Lantedor.Sentinel.Resources.TLanguage.GetString(ResourceId) : ExceptionMessage;
        }
    }
}
