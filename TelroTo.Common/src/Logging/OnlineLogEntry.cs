/*
 * Carries one online log entry, keeping the raw exception beside a text form whose detail is
 * chosen by a collection policy. The text starts as the exception's type name only, and
 * ManageExceptionString can later replace it.
 */
using System;


namespace TelroTo.Common.Logging
{
    public class OnlineLogEntry
    {
        public Modules ModuleId { get; set; }
        public LogSeverityLevel Level { get; set; }
        public string Message { get; set; }
        public string InnerMessage { get; set; }
        public Exception RawException { get; set; }
        public string Exception { get; private set; }

        public OnlineLogEntry(Modules moduleId, LogSeverityLevel level, string message, string innerMessage, Exception rawException)
        {
            ModuleId = moduleId;
            Level = level;
            Message = message;
            InnerMessage = innerMessage;
            RawException = rawException;
            if (RawException != null)
            {
                // Only the type name is kept by default, so no message or stack trace text appears
                // until a policy asks for it.
                Exception = RawException.GetType().ToString();
            }
        }

        public void ManageExceptionString(CollectionPolicy collectionPolicy)
        {
            // Without an exception there is nothing to format, and Exception stays null.
            if (RawException == null)
                return;
            if (collectionPolicy == CollectionPolicy.Anonymous)
            {
                Exception = RawException.GetType().ToString();
            }
            else if (collectionPolicy == CollectionPolicy.On)
            {
                // On keeps the full ToString text, including message and stack trace; any other
                // policy leaves the current text unchanged.
                Exception = RawException.ToString();
            }
        }
    }
}
