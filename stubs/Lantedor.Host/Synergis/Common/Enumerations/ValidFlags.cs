// Stand-in for the host platform's entity field validity flags (which parts of an entity a query or update carries).
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    [Flags]
    public enum ValidFlags : long
    {
        None = 0,
        Valid = 1L << 0,
        Base = 1L << 1,
        Identity = 1L << 2,
        Name = 1L << 3,
        TypeGuid = 1L << 4,
        State = 1L << 5,
        IpAddress = 1L << 6,
        FullContact = 1L << 7,
        SerialNumber = 1L << 8,
        Configuration = 1L << 9,
        XmlData = 1L << 10,
        SpecificTable = 1L << 11,
        Deleted = 1L << 12,
        CacheFlags = 1L << 13,
        FLAG_CUSTOM_FIELDS = 1L << 14,
        Data1 = 1L << 15,
        Data6 = 1L << 16,
        Data7 = 1L << 17,
        Data8 = 1L << 18,
        Data12 = 1L << 19,
        Data15 = 1L << 20,
        Data16 = 1L << 21,
        Data23 = 1L << 22,
        RunningState = 1L << 23,
        User = 1L << 24,
        Mandated = 1L << 25,
        AllEntities = -1L,
        AreaInGatewayIn = 1L << 26,
        AreaProperties = 1L << 27,
        Articles = 1L << 28,
        AssociatedRole = 1L << 29,
        AssociatedRootArea = 1L << 30,
        Children = 1L << 31,
        EntityTypeBusinessObject = 1L << 32,
        HierarchicalParents = 1L << 33,
        IncludeCustomFields = 1L << 34,
        NamesOnly = 1L << 35,
        Parents = 1L << 36,
        RoleProperties = 1L << 37,
        Type = 1L << 38,
        ValidFlagsOnly = 1L << 39,
    }
}
