/*
 * Pairs update options with a message text.
 */
namespace TelroTo.Business.Model.Updates
{
    public class UpdateOptionsInformation
    {
        public UpdateOptions Options { get; set; }
        public string Message { get; set; }
    }
}
