/*
 * Two fixed, static sequences: three gpack item types and eight product GUIDs, each built once at
 * type initialization and shared by every caller.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Constants
{
    public class MandatoryUpdates
    {
        /// <summary>
        /// Typed as IEnumerable and readonly, so callers see only enumeration and the field can't
        /// be reassigned.
        /// </summary>
        public static readonly IEnumerable<GpackItemType> GpackItemTypes = new List<GpackItemType>
        {
            GpackItemType.Software,
            GpackItemType.Firmware,
            GpackItemType.FirmwareTool
        };

        /// <summary>
        /// Guid parsing ignores letter case, so the mixed upper and lower case strings parse alike.
        /// </summary>
        public static readonly IEnumerable<Guid> GenericProductIds = new List<Guid>
        {
            new Guid("50ADC92F-1EE7-48ED-B4C3-B6678832E977"), // AC
            new Guid("03e9752f-042a-457d-9f6a-be007c77a0a4"), // AC2
            new Guid("3BBA2D76-62EA-4A12-80E0-185E5412D46F"), // AV
            new Guid("5eeab660-9fcc-400a-8897-0ce0fed2936d"), // FR
            new Guid("61620b33-26a6-423e-9ccc-5d21b1f5c239"), // HID
            new Guid("9f4ec5c1-de71-4344-bee6-78e5f28959b5"), // HZ
            new Guid("2b5f0c37-da6f-47f0-9afa-c0cf719c3d42"), // LPR
            new Guid("4A2A258C-75AC-40BA-BF96-66CE71E5A0B8")  // SAFE
        };
    }
}
