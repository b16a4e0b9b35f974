using System;
using System.Collections.Generic;
using System.IO;
using TelroTo.Business.Model.Helpers;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// What the internet check reaches (web addresses and DNS host names) and how long it waits,
    /// stored in InternetCheckSettings.xml. InternetDisabled is set at run time only, by the
    /// maintenance operations, and is never stored.
    /// </summary>
    public class InternetCheckerSetting : IInternetCheckerSetting
    {
        private readonly IInternetCheckerSettingSerializer _serializer;

        public InternetCheckerSetting(IInternetCheckerSettingSerializer serializer)
        {
            _serializer = serializer;
        }

        public List<string> Urls { get; set; } = new List<string>();

        public List<string> HostNames { get; set; } = new List<string>();

        public TimeSpan Timeout { get; set; }

        public bool InternetDisabled { get; set; }

        public static string GetFilePath()
        {
            return Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), GlobalConstants.PROGRAM_DATA_INTERNET_CHECK_SETTINGS_FILE);
        }

        public bool DoesFileExist()
        {
            return File.Exists(GetFilePath());
        }

        /// <summary>
        /// Loads the stored values; without a file the defaults are taken.
        /// </summary>
        public void Load()
        {
            if (!DoesFileExist())
            {
                SetDefaults();
                return;
            }

            var setting = _serializer.Deserialize(GetFilePath());
            Urls = setting.Urls;
            HostNames = setting.HostNames;
            Timeout = setting.Timeout;
        }

        public bool Save()
        {
            try
            {
                _serializer.Serialize(this, GetFilePath());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the default addresses and timeout and stores them.
        /// </summary>
        public void SetDefaultValues()
        {
            SetDefaults();
            Save();
        }

        private void SetDefaults()
        {
            Urls = GlobalConstants.GetInternetCheckerUrls();
            HostNames = GlobalConstants.GetDefaultDnsServers();
            Timeout = GlobalConstants.GetPingTimeout();
        }
    }
}
