/*
 * Two enums describe intrusion area states. IntrusionAreaStateSection names the groups, and each
 * IntrusionAreaState member carries a Color value, a display resource id and a ParentEnumeration
 * attribute. That attribute links the member to its section by the section's integer value and
 * type.
 */
using Lantedor.Synergis.Common.Enumerations;
using System.Drawing;

namespace Lantedor.Platform.Windows.Data.StateColors
{
    public enum IntrusionAreaStateSection
    {
        /// <summary>
        /// Visible = false keeps the Unknown section out of listings that honor this attribute.
        /// </summary>
        [Enumeration(Visible = false, ResourceId = 708)]
        Unknown,
        [Enumeration(ResourceId = 15492)]
        Disarmed,
        [Enumeration(ResourceId = 15493)]
        Armed,
        [Enumeration(ResourceId = 15494)]
        Alarms
    }

    public enum IntrusionAreaState
    {
        [Color(0xFF808080)]
        [Enumeration(ResourceId = 708)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Unknown, Type = typeof(IntrusionAreaStateSection))]
        Unknown,

        [Color(0xFFBFDAB8)]
        [Enumeration(ResourceId = 15484)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Disarmed, Type = typeof(IntrusionAreaStateSection))]
        DisarmedNotReady,

        [Color(0xFFBFDAB8)]
        [Enumeration(ResourceId = 15485)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Disarmed, Type = typeof(IntrusionAreaStateSection))]
        DisarmedReadyToArm,

        /// <summary>
        /// From here the values are explicit, so Arming is 4 while the first three members are
        /// implicitly 0, 1 and 2; the values 3, 5 and 8 to 101 are unused.
        /// </summary>
        [Color(0xFFFFFF00)]
        [Enumeration(ResourceId = 15486)] 
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        Arming = 4,

        [Color(0xFF32CD32)]
        [Enumeration(ResourceId = 15487)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        PerimeterArmed = 6,

        [Color(0xFF32CD32)]
        [Enumeration(ResourceId = 15488)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        MasterArmed = 7,

        [Color(0xFFFF0000)]
        [Enumeration(ResourceId = 15489)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Alarms, Type = typeof(IntrusionAreaStateSection))]
        AlarmActive = 102,

        [Color(0xFFFF0000)]
        [Enumeration(ResourceId = 15490)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Alarms, Type = typeof(IntrusionAreaStateSection))]
        AlarmSilenced = 103,

        /// <summary>
        /// EntryDelay comes after the alarm values yet belongs to the Armed section, so grouping
        /// must be read from ParentEnumeration, not from numeric ranges.
        /// </summary>
        [Color(0xFFFFFF00)]
        [Enumeration(ResourceId = 15491)]
        [ParentEnumeration(Id = (int)IntrusionAreaStateSection.Armed, Type = typeof(IntrusionAreaStateSection))]
        EntryDelay = 104
    }
}
