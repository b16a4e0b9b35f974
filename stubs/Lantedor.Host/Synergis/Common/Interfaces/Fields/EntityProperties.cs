// Stand-in for the host platform's names of entity option fields (Lantedor.Synergis.Common.Interfaces.Fields.EntityProperties); each name is the option's own name.
namespace Lantedor.Synergis.Common.Interfaces.Fields
{
    public static class EntityProperties
    {
        public const string OWNERPROPERTYSTR_MapEntityActionOnSelection = "MapEntityActionOnSelection";

        public const string OWNERPROPERTYSTR_MapEntityActionMonitorIdOnSelection = "MapEntityActionMonitorIdOnSelection";

        public const string OWNERPROPERTYSTR_MapEntityActionOnDoubleClick = "MapEntityActionOnDoubleClick";

        public const string OWNERPROPERTYSTR_MapEntityActionMonitorIdOnDoubleClick = "MapEntityActionMonitorIdOnDoubleClick";
    }
}
