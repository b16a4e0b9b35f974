/*
 * Declares helpers that map a path or a Download to a file name, a path or a flag.
 */
namespace TelroTo.Modules.Download.Helpers
{
    public interface IDownloadHelper
    {
        string GetFileName(string path);

        string GetDownloadPath(Business.Models.Download download);

        bool IsDownloaded(Business.Models.Download download);
    }
}
