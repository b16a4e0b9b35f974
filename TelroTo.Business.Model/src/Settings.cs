namespace TelroTo.Business.Model
{
    /// <summary>The settings the web page shows and saves in one form.</summary>
    public class Settings
    {
        public int SecurityCenterRestPort { get; set; }
        public string DownloadFolderPath { get; set; }
        public bool EnableAutomaticUpdates { get; set; }
        public bool EnableRemoteAccess { get; set; }
    }
}
