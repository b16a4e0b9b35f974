using System;

namespace Lantedor.VideoSurveillance.Interfaces.Ptz
{
    /// <summary>
    /// serializable bag for ptz protocols
    /// </summary>
    [Serializable]
    public class SupportedProtocol : IComparable
    {
        // ReSharper disable InconsistentNaming

        /// <summary>
        /// Name of the protocol
        /// </summary>
        public string ProtocolName { get; set; }

        /// <summary>
        /// Id of protocol, as it was used by legacy encoder via MRoute.
        /// </summary>
        public int LegacyProtocolId { get; set; }
        // ReSharper restore InconsistentNaming

        /// <summary>
        /// Constructor
        /// </summary>
        public SupportedProtocol()
        {
            // A default instance is named "None" with legacy id 0.
            ProtocolName = "None";
            LegacyProtocolId = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SupportedProtocol(string inProtocolName, int legacyID)
        {
            ProtocolName = inProtocolName;
            LegacyProtocolId = legacyID;
        }

        ///<inheritdoc />
        public int CompareTo(object obj)
        {
            // Anything that is not a SupportedProtocol compares as equal, so mixed lists sort
            // without throwing.
            var protocol = obj as SupportedProtocol;
            if (protocol != null)
            {
                // Ordering is by name only, case and culture sensitive; a null name throws here.
                return ProtocolName.CompareTo(protocol.ProtocolName);
            }

            return 0;
        }

        ///<inheritdoc />
        public override bool Equals(object obj)
        {
            // Equality ignores LegacyProtocolId, so two protocols with the same name but different
            // ids are equal.
            return obj is SupportedProtocol && ProtocolName.Equals(((SupportedProtocol)obj).ProtocolName);
        }

        ///<inheritdoc />
        public override int GetHashCode()
        {
            // The hash uses only the name, keeping it consistent with Equals.
            return ProtocolName.GetHashCode();
        }

        ///<inheritdoc />
        public override string ToString() => ProtocolName;
    }
}
