/*
 * Defines the request and response pair for adding a unit to an archiver. ArchiverGuid is the only
 * request field that is a non-nullable value. Every other field is nullable or a reference, so a
 * caller can leave it unset. The response carries an error code, a set of flags naming the missing
 * information, and a request id generated for each response built in code.
 */
using System;

using System.Runtime.Serialization;

using Lantedor.Security;
using Lantedor.UnitAssistant.Interface.Routables;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Routables
{
    [DataContract]
    public class AddUnitRequest : ExtensibleDataObject
    {
        #region Properties

        [DataMember]
        public Guid ArchiverGuid { get; set; }

        [DataMember]
        public Guid? AreaGuid { get; set; }

        [DataMember]
        public ushort? CommandPort { get; set; }

        [DataMember]
        public ushort? DiscoveryPort { get; set; }

        [DataMember]
        public string HostAddress { get; set; }

        [DataMember]
        public string Manufacturer { get; set; }

        [DataMember]
        public SecureStringContainer Password { get; set; }

        [DataMember]
        public string Product { get; set; }

        [DataMember]
        public ushort? SecureCommandPort { get; set; }

        [DataMember]
        public bool? UseDefaultCredentials { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public bool? UseSsl { get; set; }

        [DataMember]
        public SpecialFeatures SpecialFeatures { get; set; }

        #endregion

        #region Overriden Methods

        public override string ToString()
        {
            // Only the manufacturer and the archiver appear in the text. A null Manufacturer
            // formats as an empty string, which gives "Add unit from  to archiver {guid}.".
            return string.Format("Add unit from {0} to archiver {1}.", Manufacturer, ArchiverGuid);
        }

        #endregion
    }

    [DataContract]
    public class AddUnitResponse : ExtensibleDataObject
    {
        #region Properties

        [DataMember]
        public ErrorCode Error { get; set; }

        [DataMember]
        public MissingInformationCode MissingInformation { get; set; }

        [DataMember]
        public Guid RequestId { get; set; }

        #endregion

        #region Constructor

        public AddUnitResponse()
        {
            // Each response constructed in code gets a new random id, so two responses never share
            // one unless the id is set explicitly.
            RequestId = Guid.NewGuid();
        }

        #endregion

        #region Response Enums
 
        /// <summary>
        /// List of possible errors
        /// </summary>
        public enum ErrorCode : long
        {
            /// <summary>
            /// None is value 0, so a response whose Error is never set reports no error.
            /// </summary>
            None,
            Unknown,
            NotImplemented,
            MissingInformation,
            ArchiverNotRunning,
            UnknownArchiverId,
            ManufacturerUnknown,
            UnknownAreaId,
            AreaNotRunning,
            UnknownProductType,
            InternalError,
            SpecialFeaturesIncorrectFormat
        }

        /// <summary>
        /// The values are powers of two so they can combine: ProductType | SpecialFeature is 3,
        /// which means both were missing.
        /// </summary>
        [Flags]
        public enum MissingInformationCode : long
        {
            /// <summary>
            /// Zero means nothing is missing, and it is also the default of an unset field.
            /// </summary>
            None = 0,
            ProductType = 1,
            SpecialFeature = (1 << 1),
        }

        #endregion
    }
}
