/*
 * Builds a server address from an XML element: the element constructor reads the first Address
 * child into Address, then parses the first Type child's text as a ServerAddressTypes member name.
 * A missing or unreadable child leaves Address null and Type at None instead of throwing. The
 * parameterless constructor sets neither property.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V2
{
    public class ServerAddress
    {
        private readonly XElement _xElement;
        public string Address { get; set; }
        public ServerAddressTypes Type { get; set; }

        public ServerAddress()
        {

        }

        public ServerAddress(XElement element)
        {
            _xElement = element;
            SetAddress();
            SetType();
        }

        private void SetAddress()
        {
            try
            {
                var addressElement = _xElement.Elements("Address").FirstOrDefault();
                Address = addressElement?.Value;
            }
            catch
            {
                Address = null;
            }
        }

        private void SetType()
        {
            try
            {
                var typeElement = _xElement.Elements("Type").FirstOrDefault();
                // An absent Type element passes null to TryParse, which returns false, so Type
                // becomes None; matching is case-sensitive.
                Type = Enum.TryParse(typeElement?.Value, out ServerAddressTypes serverAddressType)
                    ? serverAddressType
                    : ServerAddressTypes.None;
            }
            catch
            {
                Type = ServerAddressTypes.None;
            }
        }
    }
}
