namespace TelroTo.WebApi.Models
{
    /// <summary>
    /// The answer of api/v1/Proxy/CurrentDownloadInformation: the gpack item in download (its id
    /// only), or none.
    /// </summary>
    public class CurrentDownloadInformation
    {
        public GpackItemId GpackItem { get; set; }
    }
}
