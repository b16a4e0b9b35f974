/*
 * Reads a system identifier and a timestamp from an XML element. A missing SystemId becomes an
 * empty string. A missing or unparseable Timestamp becomes DateTime.MinValue, unlike
 * CollectionPolicyInformation, which falls back to the current UTC time.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class SystemIdInformation
    {
        private readonly XElement _xElement;

        public string SystemId { get; set; }
        public DateTime Timestamp { get; set; }

        public SystemIdInformation()
        {
        }

        public SystemIdInformation(XElement xElement)
        {
            _xElement = xElement;
            SetSystemId();
            SetTimestamp();
        }

        private void SetSystemId()
        {
            try
            {
                var value = _xElement.Elements("SystemId").FirstOrDefault().Value;
                SystemId = value;
            }
            catch
            {
                SystemId = "";
            }
        }

        private void SetTimestamp()
        {
            try
            {
                // Parsing follows the current culture, so text such as "03/04/2020" can read as
                // March or April depending on the machine. Both failure paths store MinValue,
                // which marks the value as not recorded.
                if (DateTime.TryParse(_xElement.Elements("Timestamp").FirstOrDefault().Value, out var timestamp))
                {
                    Timestamp = timestamp;
                }
                else
                {
                    Timestamp = DateTime.MinValue;
                }
            }
            catch
            {
                Timestamp = DateTime.MinValue;
            }
        }
    }
}
