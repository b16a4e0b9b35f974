namespace TelroTo.Business.Model
{
    /// <summary>
    /// The folder downloads go to, and whether the stored settings may be overwritten.
    /// </summary>
    public class DownloadSettings
    {
        public virtual string DownloadPath { get; set; }

        public virtual bool OverwriteSettings { get; set; }
    }
}
