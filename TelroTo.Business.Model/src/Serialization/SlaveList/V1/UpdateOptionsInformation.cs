/*
 * Pairs an UpdateOptions value with a message string.
 */
namespace TelroTo.Business.Model.Serialization.SlaveList.V1
{
    public class UpdateOptionsInformation
    {
        public UpdateOptions Options { get; set; }
        public string Message { get; set; }
    }
}
