/*
 * Builds a GET for the custom fields the unit wants synchronised. Each child of the answer's root
 * becomes one CustomFieldDefinition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the custom fields the unit asks to be synchronised .</summary>
    public static class GetCustomFieldsToSync
    {
        /// <summary>
        /// Every root child goes through the serializer, and a child not named CustomField makes it
        /// throw. ToList deserializes all of them during the parse.
        /// </summary>
        public static IRequestWithResponseParser<IEnumerable<CustomFieldDefinition>> Create()
            => new Request<IEnumerable<CustomFieldDefinition>>(DateTime.UtcNow, Method.Get, "/CustomFields/ToSync", RequestSettings.Default,
                new XmlElementParser<IEnumerable<CustomFieldDefinition>>(root => root.Elements().Select(e => (CustomFieldDefinition)s_serializer.Deserialize(e.CreateReader())).ToList()));

        /// <summary>
        /// Built once and shared by every request, this serializer expects CustomField as the root
        /// element name.
        /// </summary>
        private static readonly System.Xml.Serialization.XmlSerializer s_serializer =
            new System.Xml.Serialization.XmlSerializer(typeof(CustomFieldDefinition), new System.Xml.Serialization.XmlRootAttribute("CustomField"));
    }
}
