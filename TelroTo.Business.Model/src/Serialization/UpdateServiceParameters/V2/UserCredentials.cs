/*
 * Reads a username and a key from an XML element. It uses the null-conditional operator so that a
 * missing child gives an empty string without raising an exception.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class UserCredentials
    {
        private readonly XElement _xElement;

        public string Username { get; set; }
        public string Key { get; set; }

        public UserCredentials()
        {
        }

        public UserCredentials(XElement xElement)
        {
            _xElement = xElement;
            SetUsername();
            SetKey();
        }

        private void SetUsername()
        {
            try
            {
                // With ?. and ??, a missing child yields "" directly. The catch is left for a null
                // element passed to the constructor, where Elements throws.
                var value = _xElement.Elements("Username").FirstOrDefault()?.Value ?? "";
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
                var value = _xElement.Elements("Key").FirstOrDefault()?.Value ?? "";
                Key = value;
            }
            catch
            {
                Key = "";
            }
        }
    }
}
