/*
 * Reads an address from the Address child of an XML element. The Address setter upper-cases any
 * value and turns null into an empty string.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class MasterGus
    {
        private string _address;
        private readonly XElement _xElement;

        public string Address
        {
            get => _address;
            // ToUpper follows the current culture.
            set => _address = value?.ToUpper() ?? string.Empty;
        }

        public MasterGus()
        {
        }

        public MasterGus(XElement xElement)
        {
            _xElement = xElement;
            SetAddress();
        }

        private void SetAddress()
        {
            try
            {
                var value = _xElement.Elements("Address").FirstOrDefault().Value;
                Address = value;
            }
            catch
            {
                // Assigning null still goes through the setter, so a missing element leaves
                // Address as string.Empty, not null.
                Address = null;
            }
        }
    }
}
