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

        /// <summary>The entity the error is about.</summary>
        public System.Guid Guid { get; set; }

        public Lantedor.Synergis.Common.Enumerations.ErrorType ErrorType { get; set; }

        /// <summary>Another entity the error names (e.g. the one that depends on the entity), or empty.</summary>
        public System.Guid GuidParam { get; set; }

        /// <summary>The arguments of the error's text, or null when it has none.</summary>
        public object[] ResourceArguments { get; set; }

        /// <summary>The error's text (its string id), with its arguments filled in.</summary>
        public string GetResourceMessage()
        {
            string text = Lantedor.Sentinel.Resources.TLanguage.GetString(ResourceId);
            return ResourceArguments != null ? string.Format(text, ResourceArguments) : text;
        }
    }
}
