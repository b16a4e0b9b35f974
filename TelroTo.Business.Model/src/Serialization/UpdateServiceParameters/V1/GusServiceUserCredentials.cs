/*
 * Reads the service account section of a version 1 parameters file into a user name and a key.
 * Each defaults to an empty string when the element is missing.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;
using TelroTo.Common.Constants;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    /// <summary>
    /// The service account of a version 1 parameters file.
    /// </summary>
    public class GusServiceUserCredentials
    {
        public GusServiceUserCredentials()
        {
        }

        /// <summary>Reads the values; a missing or unreadable one gets its default.</summary>
        public GusServiceUserCredentials(XElement xElement)
        {
            // Both self-closing <Username/> and <Username></Username> end up as "": the first by
            // default, the second because the identity parse returns the empty value.
            Username = Read(xElement, "Username", v => v, "");
            Key = Read(xElement, "Key", v => v, "");
        }

        public string Username { get; set; }

        public string Key { get; set; }

        private static T Read<T>(XElement xElement, string name, Func<string, T> parse, T defaultValue)
        {
            try
            {
                var element = xElement?.Elements(name).FirstOrDefault();
                // The catch matters only for custom parsers; the identity lambdas used here cannot
                // throw.
                return element == null || element.IsEmpty ? defaultValue : parse(element.Value);
            }
            catch
            {
                return defaultValue;
            }
        }
    }
}
