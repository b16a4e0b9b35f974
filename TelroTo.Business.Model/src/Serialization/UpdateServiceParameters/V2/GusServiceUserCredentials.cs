/*
 * Reads a username and a key from the child elements of an XML element. Either one becomes an
 * empty string when its element is missing. The XElement constructor sets Username and then Key,
 * and the parameterless constructor leaves both null.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class GusServiceUserCredentials
    {
        private readonly XElement _xElement;

        public string Username { get; set; }
        public string Key { get; set; }

        public GusServiceUserCredentials()
        {
        }

        public GusServiceUserCredentials(XElement xElement)
        {
            _xElement = xElement;
            SetUsername();
            SetKey();
        }

        private void SetUsername()
        {
            try
            {
                // A missing Username child makes FirstOrDefault return null, and reading .Value on
                // it throws, which the catch turns into "". An empty element gives "" directly.
                var value = _xElement.Elements("Username").FirstOrDefault().Value;
                Username = value;
            }
            catch
            {
                Username = "";
            }
        }

        private void SetKey()
        {
            try
            {
                var value = _xElement.Elements("Key").FirstOrDefault().Value;
                Key = value;
            }
            catch
            {
                Key = "";
            }
        }

    }
}
