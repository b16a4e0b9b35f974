using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// A gpack item a peer update service is asked to download for this one (the legacy proxy
    /// download), with the download token that identifies the request.
    /// </summary>
    public class GpackItemAndRegexWrapper
    {
        public GpackItem GpackItem { get; set; }
        public string Regex { get; set; }
        public string Token { get; set; }
    }
}
