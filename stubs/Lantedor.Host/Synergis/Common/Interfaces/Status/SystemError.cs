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



        /// <summary>An error with no message yet.</summary>
        public SystemError()
            : this(string.Empty)
        {
        }

        /// <summary>The entity the error is about (empty when none).</summary>
        public System.Guid GuidParam { get; set; }

        /// <summary>The error's text: its string id's text when it has one, else the exception message.</summary>
        public string GetResourceMessage() => ResourceId != 0 ? Lantedor.Sentinel.Resources.TLanguage.GetString(ResourceId) : ExceptionMessage;


        /// <summary>The entity whose update failed.</summary>
        public System.Guid Guid { get; set; }

        public Lantedor.Synergis.Common.Enumerations.ErrorType ErrorType { get; set; }

        /// <summary>The arguments of the error's text, or null when it has none.</summary>
        public object[] ResourceArguments { get; set; }
    }
}
