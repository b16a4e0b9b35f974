/*
 * Finds where a download's package file lives in the shared gpack folder and reports whether it is
 * there. IsDownloaded checks on disk the path that GetDownloadPath builds.
 */
using System.IO;
using TelroTo.Business.Model;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Helpers
{
	public class DownloadHelper : IDownloadHelper
	{
		private readonly IUpdaterServiceParameters _updaterServiceParameters;

		public DownloadHelper(
			IUpdaterServiceParameters updaterServiceParameters
		)
		{
			_updaterServiceParameters = updaterServiceParameters;
		}

		public string GetFileName(string path)
		{
			return Path.GetFileName(path);
		}

		public string GetDownloadPath(Business.Models.Download download)
		{
			// Path.GetFileName returns null only for a null URL, so the Name-based fallback is
			// used only then. For example, a URL ending in /pkg.gpack gives pkg.gpack.
			var fileName = GetFileName(download.DownloadUrl) ?? $"{download.Name}.gpack";
			
			return Path.Combine(_updaterServiceParameters.SharedGpackFolderPath, fileName);
		}

		public bool IsDownloaded(Business.Models.Download download)
		{
			return File.Exists(GetDownloadPath(download));
		}
	}
}
