/*
 * Settings for an internet check: URLs, host names, a timeout and a disable flag. It also has
 * load, save, file-existence and default-value methods, and Save returns a bool.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.Helpers;

namespace TelroTo.Business.Model
{
    public interface IInternetCheckerSetting
    {
        List<string> Urls { get; set; }

        List<string> HostNames { get; set; }

        TimeSpan Timeout { get; set; }

        bool InternetDisabled { get; set; }

        void Load();

        bool Save();

        bool DoesFileExist();

        void SetDefaultValues();
    }
}
