/*
 * Reads the DownloadSettings section of a version 1 parameters file. The download folder falls
 * back to the updater service's program-data folder, and the overwrite flag falls back to false.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    /// <summary>
    /// The download settings of a version 1 parameters file.
    /// </summary>
    public class DownloadSettings
    {
        public DownloadSettings()
        {
        }

        /// <summary>Reads the values; a missing or unreadable one gets its default.</summary>
        public DownloadSettings(XElement xElement)
        {
            DownloadPath = Read(xElement, "DownloadPath", v => v, GlobalConstants.GetProgramDataFolderUpdaterService());
            // bool.Parse ignores case and surrounding whitespace, so " TRUE " gives true, while
            // "1" or "yes" throws and the default false is used.
            OverwriteSettings = Read(xElement, "OverwriteSettings", v => bool.Parse(v), false);
        }

        public string DownloadPath { get; set; }

        public bool OverwriteSettings { get; set; }

        private static T Read<T>(XElement xElement, string name, Func<string, T> parse, T defaultValue)
        {
            try
            {
                var element = xElement?.Elements(name).FirstOrDefault();
                // A null parent, a missing child or a self-closing element gives the default. Only
                // the first of several same-named children is read. <X></X> is not IsEmpty, so it
                // reaches parse with "".
                return element == null || element.IsEmpty ? defaultValue : parse(element.Value);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
