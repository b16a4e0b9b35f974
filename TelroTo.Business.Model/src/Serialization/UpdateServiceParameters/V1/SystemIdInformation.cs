/*
 * Reads the system identifier section of a version 1 parameters file. Missing values become an
 * empty identifier and DateTime.MinValue as the timestamp.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    /// <summary>
    /// The system identifier of a version 1 parameters file.
    /// </summary>
    public class SystemIdInformation
    {
        public SystemIdInformation()
        {
        }

        /// <summary>Reads the values; a missing or unreadable one gets its default.</summary>
        public SystemIdInformation(XElement xElement)
        {
            SystemId = Read(xElement, "SystemId", v => v, "");
            // DateTime.Parse follows the current culture, so a date written under another culture
            // may fail to parse and fall back to DateTime.MinValue.
            Timestamp = Read(xElement, "Timestamp", v => DateTime.Parse(v), DateTime.MinValue);
        }

        public string SystemId { get; set; }

        public DateTime Timestamp { get; set; }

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
