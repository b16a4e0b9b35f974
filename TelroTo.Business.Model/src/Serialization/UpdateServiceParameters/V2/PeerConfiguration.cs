/*
 * Reads an identifier from an XML element, upper-cases it through the property setter, and reports
 * success when the stored result has visible characters.
 */
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class PeerConfiguration
    {
        private string _identifier;

        public string Identifier
        {
            get => _identifier;
            // Null becomes empty, so the getter returns null only when the setter has never run,
            // as with the parameterless constructor.
            set => _identifier = value == null ? string.Empty : value.ToUpper();
        }

        private readonly XElement _xElement;

        public PeerConfiguration()
        {
        }

        public PeerConfiguration(XElement xElement)
        {
            _xElement = xElement;
            SetIdentifier();
        }

        private void SetIdentifier()
        {
            try
            {
                var value = _xElement.Elements("Identifier").FirstOrDefault().Value;
                Identifier = value;
            }
            catch
            {
                Identifier = "";
            }
        }

        public bool SuccessfullyDeserialized()
        {
            // Whitespace-only text counts as failure. For example, "  " is stored unchanged and
            // this returns false.
            return !string.IsNullOrWhiteSpace(Identifier);
        }
    }
}
