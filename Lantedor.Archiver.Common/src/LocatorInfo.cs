/*
 * Describes where a locator can be reached: a list of endpoint strings, a certificate string, a
 * secure-communication mode and the locator's id. The defaults are an empty list, an empty
 * certificate and restricted mode.
 */
using Lantedor.VideoSurveillance.Common;
using Lantedor.VideoSurveillance.Common.Enumerations;
using System;
using System.Collections.Generic;

namespace Lantedor.Archiver.Common
{
    public class LocatorInfo : IEquatable<LocatorInfo>
    {
        public List<string> LocatorEndPoints { get; set; }

        public string Certificate { get; set; }

        public SecureCommunicationType SecureCommunication { get; set; }

        public Guid LocatorId { get; set; }

        public LocatorInfo()
        {
            LocatorEndPoints = new List<string>();
            Certificate = string.Empty;
            SecureCommunication = SecureCommunicationType.SecureCommunicationTypeRestricted;
        }

        /// <summary>
        /// LocatorId is not compared, so two instances that differ only by id are equal.
        /// </summary>
        public bool Equals(LocatorInfo other)
        {
            return ListEqualsHelper.ListEquals(LocatorEndPoints, other.LocatorEndPoints, true) &&
                   string.Equals(Certificate, other.Certificate) && SecureCommunication == other.SecureCommunication;
        }
    }
}
