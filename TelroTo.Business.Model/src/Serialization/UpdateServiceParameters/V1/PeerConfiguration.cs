using System;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    /// <summary>
    /// A peer of a version 1 parameters file.
    /// </summary>
    public class PeerConfiguration
    {
        public PeerConfiguration()
        {
        }

        /// <summary>Reads the values; a missing or unreadable one gets its default.</summary>
        public PeerConfiguration(XElement xElement)
        {
            Identifier = Read(xElement, "Identifier", v => v.ToUpper(), string.Empty);
        }

        public string Identifier { get; set; }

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
