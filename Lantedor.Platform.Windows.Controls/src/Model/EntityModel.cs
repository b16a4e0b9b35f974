using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Controls.Model
{
    /// <summary>
    /// The entity a configuration view edits: its id, whether it is being added, and the
    /// partitions it belongs to.
    /// </summary>
    public class EntityModel
    {
        /// <summary>The entity's id; <see cref="Guid.Empty"/> while it does not exist yet.</summary>
        public Guid Entity { get; set; }

        /// <summary>True while the entity is being added rather than modified.</summary>
        public bool IsNew { get; set; }

        /// <summary>The partitions the entity belongs to.</summary>
        public List<Guid> Partitions { get; set; } = new List<Guid>();

        /// <summary>The entity's type.</summary>
        public Lantedor.Synergis.Common.Enumerations.EntityType EntityType { get; set; }

        /// <summary>True when the entity comes from an external system (imported, not created here).</summary>
        public bool IsImportedFromExternalSystem { get; set; }

        /// <summary>True when entity pictures are stored as JPEG, which keeps no transparency.</summary>
        public static bool SavePictureAsJpeg { get; set; }

        /// <summary>True when an edited picture keeps the bytes of the original image rather than a re-encoded copy.</summary>
        public static bool KeepRawImage { get; set; }
    }
}
