/*
 * Reads a proxy address and optional credentials from an XML element. Address stays null when its
 * child is missing. UserCredentials is built from its child only when that child exists, and
 * otherwise stays null, so callers must check it before use.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class WebProxy
    {
        private readonly XElement _xElement;

        public string Address { get; set; }
        public UserCredentials UserCredentials { get; set; }

        public WebProxy()
        {
        }

        public WebProxy(XElement xElement)
        {
            _xElement = xElement;
            SetAddress();
            SetUserCredentials();
        }

        private void SetAddress()
        {
            try
            {
                var value = _xElement.Elements("Address").FirstOrDefault()?.Value;
                Address = value;
            }
            catch
            {
                Address = null;
            }
        }

        private void SetUserCredentials()
        {
            try
            {
                var element = _xElement.Elements("UserCredentials").FirstOrDefault();
                // Leaving the property null here keeps "no credentials element" distinct from
                // credentials whose fields are empty strings.
                if (element != null)
                    UserCredentials = new UserCredentials(element);
            }
            catch
            {
                UserCredentials = null;
            }
        }
    }
}
