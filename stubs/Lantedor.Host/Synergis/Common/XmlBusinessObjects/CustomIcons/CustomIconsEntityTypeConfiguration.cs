// Stand-in for the host platform's custom icons of one entity type (file-cache ids of the uploaded images).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.CustomIcons
{
    public class CustomIconsEntityTypeConfiguration
    {
        public EntityType EntityType { get; set; }

        public List<Guid> FileCacheGuids { get; set; } = new List<Guid>();
    }
}
