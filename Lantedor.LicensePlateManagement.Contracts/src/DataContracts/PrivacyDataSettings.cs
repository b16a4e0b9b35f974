/*
 * Four boolean switches, one each for the context image, plate image, plate number and tire image.
 * The type serializes both as a data contract and as XML under the root element
 * PrivacyDataSettings, and is sealed.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [XmlRoot("PrivacyDataSettings")]
    [DataContract(Name = "PrivacyDataSettings", Namespace = "http://schemas.datacontract.org/2004/07/Lantedor.Synergis.Common.Interfaces.XmlBusinessObject")]
    public sealed class PrivacyDataSettings
    {
        [DataMember]
        public bool ContextImage { get; set; }

        [DataMember]
        public bool LicensePlateImage { get; set; }

        [DataMember]
        public bool LicensePlateNumber { get; set; }

        [DataMember]
        public bool TireImage { get; set; }

        public PrivacyDataSettings()
        {
        }

        /// <summary>
        /// Copies all four switches from the source; as they are plain booleans, the copy shares
        /// nothing with it. The argument goes through Guard.ArgumentNotNull before any field is
        /// read.
        /// </summary>
        public PrivacyDataSettings(PrivacyDataSettings privacyDataSettings)
        {
            Guard.ArgumentNotNull(privacyDataSettings, nameof(privacyDataSettings));
            LicensePlateImage = privacyDataSettings.LicensePlateImage;
            ContextImage = privacyDataSettings.ContextImage;
            TireImage = privacyDataSettings.TireImage;
            LicensePlateNumber = privacyDataSettings.LicensePlateNumber;
        }
    }
}
