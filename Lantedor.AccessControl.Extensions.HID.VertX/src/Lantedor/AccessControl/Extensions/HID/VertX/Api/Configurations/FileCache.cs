/*
 * Fetches and stores files on a remote device for a file cache: GetFile downloads and SendFile
 * uploads through a transfer client taken lazily from the configuration manager. Both turn
 * backslashes into forward slashes, strip one leading slash when the client has no root-path
 * support, and try the transfer a second time after a WebException. Any other exception, or a
 * failed retry, is traced and reported as false; success returns true.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using System;
using System.Net;
using Lantedor.AccessControl.Extensions.HID.VertX;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations
{
	internal class FileCache : FileCacheBase
	{
		IFileTransferClient m_fileTransferClient;

		public FileCache(ConfigurationManagerBase configManager)
			: base(configManager)
		{
		}

		/// <summary>
		/// Resolved on first use by casting the base manager to ConfigurationManager, so a manager
		/// of any other type makes this getter throw InvalidCastException; the client is then
		/// cached for later calls.
		/// </summary>
		private IFileTransferClient FileTransferClient
		{
			get
			{
				if (m_fileTransferClient == null)
				{
					m_fileTransferClient = ((ConfigurationManager)m_configManager).FileTransferClient;
				}
				return m_fileTransferClient;
			}
		}

		protected override bool GetFile(string sRemotePath, string sLocalPath)
		{
			// This trace and the client lookup run before the try block, so exceptions from them
			// reach the caller instead of becoming false.
			OnTrace(string.Format("GetFile {0} using {1}\r\n", sRemotePath, FileTransferClient.Type));

			var normalizedRemotePath = sRemotePath;
			try
			{
				normalizedRemotePath = normalizedRemotePath.Replace("\\", "/");
				// Example: \cfg\a.xml becomes /cfg/a.xml and then cfg/a.xml when the client lacks
				// root-path support; only one leading slash is removed.
				if (!FileTransferClient.SupportsRootPath && normalizedRemotePath.StartsWith("/"))
				{
					normalizedRemotePath = normalizedRemotePath.Substring("/".Length);
				}
				FileTransferClient.Download(normalizedRemotePath, sLocalPath);
			}
			catch (WebException wex)
			{
				// A disk-space failure is not retried; the free space seen by this process is
				// traced and false is returned at once.
				if (DataModel.Configurations.DiskSpaceFetcher.IsNotEnoughDiskSpaceException(wex))
				{
					OnTrace(string.Format("GetFile error: {0}{2}. {1} left on disk.{2}", wex, DataModel.Configurations.DiskSpaceFetcher.GetHumanReadableMemorySize(DataModel.Configurations.DiskSpaceFetcher.GetDiskSpaceAvailableFromCurrentProcessPerspective()), Environment.NewLine));
					return false;
				}

				//Retry once (usual pattern of socket stuff when something goes wrong)
				OnTrace(string.Format("GetFile error: {0}{1}{1}Retrying to get file.{1}", wex, Environment.NewLine));
				try
				{
					FileTransferClient.Download(normalizedRemotePath, sLocalPath);
				}
				catch (Exception ex)
				{
					OnTrace(string.Format("GetFile error: {0}{1}.", ex, Environment.NewLine));
					return false;

				}
			}
			catch (Exception ex)
			{
				OnTrace(string.Format("GetFile error: {0}{1}.", ex, Environment.NewLine));
				return false;

			}
			return true;
		}

		protected override bool SendFile(string sRemotePath, string sLocalPath)
		{
			// As in GetFile, the trace, including the local file size, runs outside the try block,
			// so its exceptions are not turned into false.
			OnTrace(string.Format("SendFile {0} ({2}) using {1}\r\n", sRemotePath, FileTransferClient.Type, GetFileSize(sLocalPath)));

			var normalizedRemotePath = sRemotePath;
			try
			{
				normalizedRemotePath = normalizedRemotePath.Replace('\\', '/');
				if (!FileTransferClient.SupportsRootPath && normalizedRemotePath.StartsWith("/"))
				{
					normalizedRemotePath = normalizedRemotePath.Substring("/".Length);
				}
				FileTransferClient.Upload(normalizedRemotePath, sLocalPath);

			}
			catch (WebException wex)
			{
				//Retry once (usual pattern of socket stuff when something goes wrong)
				OnTrace(string.Format("SendFile error: {0}{1}{1}Retrying to send file.{1}", wex, Environment.NewLine));
				try
				{
					FileTransferClient.Upload(normalizedRemotePath, sLocalPath);
				}
				catch (Exception ex)
				{
					OnTrace(string.Format("Retry SendFile error: {0}{1}.", ex, Environment.NewLine));
					return false;
				}
			}
			catch (Exception ex)
			{
				OnTrace(string.Format("SendFile error: {0}{1}.", ex, Environment.NewLine));
				return false;
			}
			return true;
		}

	}

}
