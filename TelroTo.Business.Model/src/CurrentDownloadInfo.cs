using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// What a peer update service is downloading now, as its REST API reports it: the gpack item
    /// (only its id is given), or none.
    /// </summary>
    public class CurrentDownloadInfo
    {
        public GpackItem GpackItem { get; set; }
    }
}
