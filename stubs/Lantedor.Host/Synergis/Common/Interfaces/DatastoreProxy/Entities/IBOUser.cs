// Stand-in for the host platform's user business object.
using Lantedor.Synergis.Common.Enumerations;
using System;
using Lantedor.Serialization;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUser : IBOPrivilegedEntity
    {
        string FirstName { get; }

        string LastName { get; }

        /// <summary>The user's own XML data (preferences).</summary>
        string XmlData { get; set; }

        bool IsGranted(Privilege privilege);
        /// <summary>Whether the user is logged on somewhere (Running).</summary>
        RunningState RunningState { get; }
        /// <summary>The user's options kept as XML.</summary>

        /// <summary>The user's layouts and private tasks.</summary>
        CompressedStringContainer XmlLayouts { get; set; }

        Guid LastSelectedPartition { get; set; }

        string EmailAddress { get; }
        bool IsAdministrator { get; }
        /// <summary>The applications the user is logged on to.</summary>
        IList<Guid> ApplicationLogged { get; }
        TimeZoneInfo SelectedTimeZone { get; }

        /// <summary>The map (or area holding it) the user opens by default; empty when none is set.</summary>
        System.Guid DefaultMapId { get; }

        /// <summary>The file holding the user's picture (empty when none).</summary>
        System.Guid ThumbnailId { get; }

        /// <summary>Whether the user's report queries use each device's time zone rather than the user's.</summary>
        bool QueryUsingDeviceTimeZones { get; }
    }
}
