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
    }
}
