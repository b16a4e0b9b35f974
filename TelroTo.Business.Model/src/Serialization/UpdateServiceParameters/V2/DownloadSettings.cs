/*
 * Builds download settings from an XML element. A path read from the XML is kept only if that
 * directory exists on this machine. Otherwise the path comes from
 * GlobalConstants.GetProgramDataFolderUpdaterService. The overwrite flag is parsed as a boolean
 * and becomes false when it is absent or malformed. The parameterless constructor leaves both
 * properties unset.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class DownloadSettings
    {
        private readonly XElement _xElement;

        public virtual string DownloadPath { get; set; }
        public virtual bool OverwriteSettings { get; set; }

        public DownloadSettings()
        {
        }

        public DownloadSettings(XElement xElement)
        {
            _xElement = xElement;
            SetDownloadPath();
            SetOverwriteSettings();
        }

        private void SetDownloadPath()
        {
            try
            {
                var value = _xElement.Elements("DownloadPath").FirstOrDefault().Value;
                // Directory.Exists returns false for null, empty or inaccessible paths, so any of
                // these also leads to the fallback folder.
                if (Directory.Exists(value))
                {
                    DownloadPath = value;
                }
                else
                {
                    DownloadPath = GlobalConstants.GetProgramDataFolderUpdaterService();
                }
            }
            catch
            {
                DownloadPath = GlobalConstants.GetProgramDataFolderUpdaterService();
            }
        }

        private void SetOverwriteSettings()
        {
            try
            {
                // bool.Parse accepts "true" or "false" in any letter case, with surrounding
                // whitespace. Text such as "1" or "yes" throws and gives false.
                var value = bool.Parse(_xElement.Elements("OverwriteSettings").FirstOrDefault().Value);
                OverwriteSettings = value;
            }
            catch
            {
                OverwriteSettings = false;
            }
        }
    }
}
