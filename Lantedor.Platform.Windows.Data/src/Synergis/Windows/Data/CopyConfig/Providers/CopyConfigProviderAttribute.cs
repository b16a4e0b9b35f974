/*
 * Attribute listing the entity types a copy-configuration provider is tagged with; the params
 * array becomes EntityTypes.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Windows.Data.CopyConfig.Providers
{
    public sealed class CopyConfigProviderAttribute : Attribute
    {
        public IList<EntityType> EntityTypes { get; private set; }

        public CopyConfigProviderAttribute(params EntityType[] entityTypes)
        {
            EntityTypes = entityTypes;
        }
    }
}
