/*
 * Lists the outcomes and progress states of video file encryption and decryption;
 * IVideoService.GetErrorString takes one of them to build an error message.
 */
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    public enum VideoEncryptionStatus
    {
        /// <summary>
        /// Only Success is pinned to 0 and the rest count up from it, so InvalidPassword is 11, and
        /// inserting a member shifts every later value.
        /// </summary>
        [Enumeration(ResourceId = 2655)] Success = 0,
        [Enumeration(ResourceId = 7312)] InvalidSourcefile,
        [Enumeration(ResourceId = 7313)] InvalidTargetfile,
        [Enumeration(ResourceId = 7314)] Readerror,
        [Enumeration(ResourceId = 7315)] Writeerror,
        [Enumeration(ResourceId = 7311)] Filenotencrypted,
        [Enumeration(ResourceId = 1602)] Operationcanceled,
        [Enumeration(ResourceId = 1307)] OtherError,
        [Enumeration(ResourceId = 7309)] EncryptionStarted,
        [Enumeration(ResourceId = 7310)] DecryptionStarted,
        [Enumeration(ResourceId = 708)] Unknown,
        [Enumeration(ResourceId = 7387)] InvalidPassword,
    }
}
