// Stand-in for the host platform's custom icons system-configuration element (icons uploaded per entity type).
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.CustomIcons
{
    public class CustomIconsConfiguration
    {
        public List<CustomIconsEntityTypeConfiguration> Configurations { get; set; } = new List<CustomIconsEntityTypeConfiguration>();
    }
}
