// Stand-in for the host platform's Lantedor.Synergis.Common.Config.IEntityTypeCollection (a list of entity types).
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Config
{
    public interface IEntityTypeCollection : IList<EntityType>
    {
    }
}
