using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.Common
{
    /// <summary>
    ///     Define the map icon states for Intrusion Area
    /// </summary>
    public enum IntrusionAreaMapState
    {       
        /// <summary>Unknown state</summary>
        [EnumerationAttribute(ResourceId = 708, Visible = false)]
        [Color(0xFFFFFF00)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Unknown, Type = typeof(IntrusionAreaStateSection))]
        Unknown = 0,
        ///<summary>Disarm not ready state</summary>
        [EnumerationAttribute(ResourceId = 15484)]
        [Color(0xFFBFDAB8)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Disarmed, Type = typeof(IntrusionAreaStateSection))]
        DisarmedNotReady = 1,
        ///<summary>Disarm ready state</summary>
        [EnumerationAttribute(ResourceId = 15485)]
        [Color(0xFFBFDAB8)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Disarmed, Type = typeof(IntrusionAreaStateSection))]
        DisarmedReadyToArm = 2,
        ///<summary>Arming state</summary>
        [EnumerationAttribute(ResourceId = 15486)]
        [Color(0xFFFFFF00)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        Arming = 4,
        ///<summary>Perimeter armed state</summary>
        [EnumerationAttribute(ResourceId = 15487)]
        [Color(0xFF32CD32)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        PerimeterArmed = 6,
        ///<summary>Master armed state</summary>
        [EnumerationAttribute(ResourceId = 15488)]
        [Color(0xFF32CD32)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        MasterArmed = 7,
        ///<summary>Alarm active state</summary>
        [EnumerationAttribute(ResourceId = 15489)]
        [Color(0xffff0000)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Alarms, Type = typeof(IntrusionAreaStateSection))]
        AlarmActive = 102,
        ///<summary>Alarm silenced state</summary>
        [EnumerationAttribute(ResourceId = 15490)]
        [Color(0xffff0000)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Alarms, Type = typeof(IntrusionAreaStateSection))]
        AlarmSilenced = 103,
        ///<summary>Entry delay state</summary>
        [EnumerationAttribute(ResourceId = 15491)]
        [Color(0xFFFFFF00)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        EntryDelay = 104,      
    }
}
