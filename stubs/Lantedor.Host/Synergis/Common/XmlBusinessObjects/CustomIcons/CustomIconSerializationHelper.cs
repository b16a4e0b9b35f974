// Stand-in for the host platform's custom icons serializer: the system configuration's custom icons element with the
// icons of one entity's type replaced, as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.CustomIcons
{
    public static class CustomIconSerializationHelper
    {
        /// <summary>
        /// The element of <paramref name="type"/> (when the system configuration has exactly one) with the icons of
        /// <paramref name="entity"/>'s type set to <paramref name="icons"/>, serialized.
        /// </summary>
        public static string SerializeCustomIconsData(IDatastoreProxy proxy, SystemConfigurationType type, IBOEntity entity, List<Guid> icons)
        {
            var serializer = new XmlSerializer(typeof(CustomIconsConfiguration));
            CustomIconsConfiguration configuration = null;
            var elements = proxy?.EntityManager.SystemConfiguration?.GetSystemConfigElements(type);
            string current = elements != null && elements.Count == 1 ? (string)elements[0].Data : null;
            if (!string.IsNullOrEmpty(current))
            {
                try
                {
                    using (var reader = new StringReader(current))
                    {
                        configuration = serializer.Deserialize(reader) as CustomIconsConfiguration;
                    }
                }
                catch (InvalidOperationException)
                {
                    // An unreadable element is replaced by a new one.
                }
            }

            configuration = configuration ?? new CustomIconsConfiguration();
            configuration.Configurations.RemoveAll(c => c.EntityType == entity.Type);
            configuration.Configurations.Add(new CustomIconsEntityTypeConfiguration
            {
                EntityType = entity.Type,
                FileCacheGuids = icons?.ToList() ?? new List<Guid>(),
            });

            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, configuration);
                return writer.ToString();
            }
        }
    }
}
