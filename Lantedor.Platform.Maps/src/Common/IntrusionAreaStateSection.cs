/*
 * Sections that group intrusion area map states; each map state names its section through
 * ParentEnumeration.
 */
using Lantedor.Synergis.Common.Enumerations;
namespace Lantedor.Platform.Maps.Common
{
    public enum IntrusionAreaStateSection
    {
        /// <summary>
        /// Hidden, like the Unknown map state that points here.
        /// </summary>
        [Enumeration(ResourceId = 708, Visible = false)]
        Unknown = 0,
        [Enumeration(ResourceId = 15492)]
        Disarmed = 1,
        [Enumeration(ResourceId = 15493)]
        Armed = 2,
        [Enumeration(ResourceId = 15494)]
        Alarms = 3,
    }
}
