/*
 * Holds a verification flag together with a message and a string timestamp.
 */
namespace TelroTo.Business.Model.SignalR.Web
{
    public class SystemVerificationResult
    {
        public bool IsSystemVerified { get; set; }
        public string Message { get; set; }
        public string Timestamp { get; set; }
    }
}
