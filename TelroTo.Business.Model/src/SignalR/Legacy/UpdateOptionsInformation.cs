/*
 * Pairs an UpdateOptions value with accompanying message text.
 */
namespace TelroTo.Business.Model.SignalR.Legacy
{
    public class UpdateOptionsInformation
    {
        public UpdateOptions Options { get; set; }
        public string Message { get; set; }
    }
}
