/*
 * Reads a log folder path and a retention period from an XML element. A missing path element falls
 * back to GlobalConstants.DefaultLogFolderPath. A retention value that is missing or not an
 * integer falls back to 90.
 */
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class LogInformation
    {
        private readonly XElement _xElement;

        public string LogPath { get; set; }
        public int RetentionPeriod { get; set; }

        public LogInformation()
        {
        }

        public LogInformation(XElement xElement)
        {
            _xElement = xElement;
            SetLogPath();
            SetRetentionPeriod();
        }

        private void SetLogPath()
        {
            try
            {
                // The path is taken exactly as written and is not checked for existence. An empty
                // element gives an empty string, not the default path.
                var value = _xElement.Elements("LogPath").FirstOrDefault().Value;
                LogPath = value;
            }
            catch
            {
                LogPath = GlobalConstants.DefaultLogFolderPath;
            }
        }

        private void SetRetentionPeriod()
        {
            try
            {
                // int.Parse throws on empty, non-numeric or out-of-range text, and all of those
                // end up as 90. Negative numbers parse and are kept.
                var value = int.Parse(_xElement.Elements("RetentionPeriod").FirstOrDefault().Value);
                RetentionPeriod = value;
            }
            catch
            {
                RetentionPeriod = 90;
            }
        }

    }
}
