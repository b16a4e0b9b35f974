/*
 * Connection settings for the remote service. Under [DataContract], only the [DataMember] strings,
 * including the timeouts kept as text, belong to the data contract; the picture, scaling and
 * rate-limit settings are plain properties outside it.
 */
using System.Runtime.Serialization;


namespace Lantedor.AccessControl.MobileCredential.Common.HIDOrigo
{
    [DataContract]
    public class HidOrigoConfiguration
    {
        [DataMember]
        public string BaseUrl { get; set; }
        [DataMember]
        public string IdpUrl { get; set; }
        [DataMember]
        public string LegacyIdpUrl { get; set; }
        [DataMember]
        public string ContentType { get; set; }
        [DataMember]
        public string ApplicationVersion { get; set; }
        [DataMember]
        public string ApplicationId { get; set; }
        [DataMember]
        public string ResourceType { get; set; }
        [DataMember]
        public string ClientRequestTimeout { get; set; }
        [DataMember]
        public string ClientAuthenticationTimeout { get; set; }
        public bool IsCardholderPictureUploadEnabled { get; set; } = true;
        public bool IsCardholderPictureUploadOnRoleStartupEnabled { get; set; }
        /// <summary>
        /// Pictures default to being scaled and cropped; the other modes are none, scale only and
        /// crop only.
        /// </summary>
        public AutoScaleMode CardholderPictureAutoScalingMode { get; set; } = AutoScaleMode.ScaleAndCrop;
        /// <summary>
        /// Null leaves the request limit unset, as does a null RequestWindow.
        /// </summary>
        public int? RequestLimit { get; set; }
        public System.TimeSpan? RequestWindow { get; set; }

        public enum AutoScaleMode
        {
            None,
            Scale,
            Crop,
            ScaleAndCrop
        }
    }
}
