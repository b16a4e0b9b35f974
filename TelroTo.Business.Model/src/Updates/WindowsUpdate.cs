/*
 * MicrosoftUpdate subtype that adds a release id string.
 */
namespace TelroTo.Business.Model.Updates
{
    public class WindowsUpdate : MicrosoftUpdate
    {
        public string ReleaseId { get; set; }
    }
}
