/*
 * Holds hardening statuses keyed by GUID, plus an AlwaysRecommendation flag; the constructor
 * starts with an empty dictionary and the flag off.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Archiver.Common.SecurityComponent
{
    public class AgentHardeningStatus
    {
        /// <summary>
        /// This is a public field, not a property, so callers can replace the dictionary itself as
        /// well as its entries.
        /// </summary>
        public Dictionary<Guid, HardeningStatus> HardeningStatuses;
        public bool AlwaysRecommendation { get; set; }

        public AgentHardeningStatus()
        {
            HardeningStatuses = new Dictionary<Guid, HardeningStatus>();
            AlwaysRecommendation = false;
        }
    }
}
