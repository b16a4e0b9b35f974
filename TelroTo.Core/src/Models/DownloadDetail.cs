using TelroTo.Business.Model.Items;

namespace TelroTo.Core.Models
{
    /// <summary>
    /// The download this update service has in progress: the gpack item (only its id is set).
    /// </summary>
    public class DownloadDetail
    {
        public GpackItem GpackItem { get; set; }
    }
}
