// Stand-in for the host platform's request to load an entity before a page shows it (Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Epsilon.Common.Interfaces.Pages
{
    public class PrefetchQueryData
    {
        public PrefetchQueryData(Guid entityId, ValidFlags flags)
        {
            EntityId = entityId;
            Flags = flags;
        }

        public Guid EntityId { get; }

        public ValidFlags Flags { get; }

        /// <summary>The entity to load (the same id as <see cref="EntityId"/>).</summary>
        public Guid Guid => EntityId;
    }
}
