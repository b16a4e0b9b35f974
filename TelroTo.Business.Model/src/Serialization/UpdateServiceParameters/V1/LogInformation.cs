/*
 * Reads the log section of a version 1 parameters file: the log folder, which defaults to the
 * shared default log path, and the retention period, which defaults to 90.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    /// <summary>
    /// The log settings of a version 1 parameters file.
    /// </summary>
    public class LogInformation
    {
        public LogInformation()
        {
        }

        /// <summary>Reads the values; a missing or unreadable one gets its default.</summary>
        public LogInformation(XElement xElement)
        {
            LogPath = Read(xElement, "LogPath", v => v, GlobalConstants.DefaultLogFolderPath);
            // int.Parse turns "30" into 30. "30 days" or a value beyond int range throws, so 90 is
            // used. A negative number such as "-5" is accepted unchanged.
            RetentionPeriod = Read(xElement, "RetentionPeriod", v => int.Parse(v), 90);
        }

        public string LogPath { get; set; }

        public int RetentionPeriod { get; set; }

        private static T Read<T>(XElement xElement, string name, Func<string, T> parse, T defaultValue)
        {
            try
            {
                var element = xElement?.Elements(name).FirstOrDefault();
                return element == null || element.IsEmpty ? defaultValue : parse(element.Value);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
