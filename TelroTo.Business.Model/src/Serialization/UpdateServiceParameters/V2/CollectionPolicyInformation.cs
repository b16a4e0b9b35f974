/*
 * Reads a collection policy and a timestamp from the child elements of an XML element, and
 * substitutes a default instead of throwing when either is missing or malformed. The XElement
 * constructor stores the element and then sets the policy before the timestamp. The parameterless
 * constructor leaves the policy null and the timestamp at DateTime.MinValue.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using TelroTo.Common;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    public class CollectionPolicyInformation
    {
        private readonly XElement _xElement;

        public CollectionPolicy? CollectionPolicy { get; set; }
        public DateTime Timestamp { get; set; }

        public CollectionPolicyInformation()
        {
        }

        public CollectionPolicyInformation(XElement xElement)
        {
            _xElement = xElement;
            SetCollectionPolicy();
            SetTimestamp();
        }

        private void SetCollectionPolicy()
        {
            try
            {
                // If the CollectionPolicy child is missing, FirstOrDefault returns null and
                // reading .Value throws, so the catch applies Default. Enum.TryParse also accepts
                // numeric text, so "3" parses to whatever that number maps to.
                if (System.Enum.TryParse(_xElement.Elements("CollectionPolicy").FirstOrDefault().Value,
                    out CollectionPolicy policy))
                {
                    // This mapping means NotDefined never reaches the property through this path.
                    if (policy == TelroTo.Common.CollectionPolicy.NotDefined) //obsolete value => switch back to default
                        policy = TelroTo.Common.CollectionPolicy.Default;
                    CollectionPolicy = policy;
                }
                else
                {
                    CollectionPolicy = TelroTo.Common.CollectionPolicy.Default;
                }
            }
            catch
            {
                CollectionPolicy = TelroTo.Common.CollectionPolicy.Default;
            }
        }

        private void SetTimestamp()
        {
            try
            {
                // A missing Timestamp child throws into the catch. Text that fails the
                // current-culture parse goes to the else branch. Either way the fallback is the
                // current UTC time.
                if (DateTime.TryParse(_xElement.Elements("Timestamp").FirstOrDefault().Value,
                    out DateTime timestamp))
                {
                    Timestamp = timestamp;
                }
                else
                {
                    Timestamp = DateTime.UtcNow;
                }
            }
            catch
            {
                Timestamp = DateTime.UtcNow;
            }
        }
    }
}
