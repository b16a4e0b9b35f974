// Stand-in for the host platform's entity type enumeration.
using System;

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum EntityType
    {
        None = 0,
        AccessControlUnit,
        AccessPoint,
        AccessRule,
        Area,
        Badge,
        Camera,
        Cardholder,
        CardholderGroup,
        Credential,
        CredentialFormat,
        CustomFieldDefinition,
        Device,
        Directory,
        Door,
        Elevator,
        EntranceReader,
        Input,
        InputDescriptor,
        InterfaceModule,
        IntrusionArea,
        OutputDescriptor,
        Server,
        Unit,
        Visitor,
        WeeklySchedule,
        Zone,
        CustomEntity,
        CustomEntityInstance,
        Partition,
        UserTask,
        User,
    }
}
