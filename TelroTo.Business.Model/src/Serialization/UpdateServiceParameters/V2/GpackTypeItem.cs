/*
 * Reads a product item type from the Type child of an XML element and records whether that parse
 * succeeded. Type falls back to Unknown when the child is missing or its text does not parse.
 * SuccessfullyDeserialized lets callers tell such a fallback apart from a real value.
 */
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class GpackTypeItem
    {
        private XElement _xElement;
        /// <summary>
        /// Set only when Enum.TryParse succeeds, so a literal "Unknown" in the XML still counts as
        /// success.
        /// </summary>
        private bool _successfullyDeserialized;

        public GpackItemType Type { get; set; }

        public GpackTypeItem(XElement xElement)
        {
            _xElement = xElement;
            SetType();
        }

        private void SetType()
        {
            try
            {
                if (System.Enum.TryParse(_xElement.Elements("Type").FirstOrDefault().Value,
                    out GpackItemType type))
                {
                    Type = type;
                    _successfullyDeserialized = true;
                }
                else
                {
                    Type = GpackItemType.Unknown;
                }
            }
            catch
            {
                Type = GpackItemType.Unknown;
            }
        }

        public bool SuccessfullyDeserialized()
        {
            return _successfullyDeserialized;
        }
    }
}
