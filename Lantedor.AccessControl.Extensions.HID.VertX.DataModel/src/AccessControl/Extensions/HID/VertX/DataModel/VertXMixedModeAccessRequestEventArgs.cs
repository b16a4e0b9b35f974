using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Credentials;
using CredentialType = Lantedor.Synergis.Common.Enumerations.CredentialType;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// Carries the host's access-request data for a VertX controller and decides whether the host
    /// may override the controller's disposition for this firmware and credential mix.
    /// </summary>
    public class VertXMixedModeAccessRequestEventArgs : MixedModeAccessRequestEventArgs
    {
        static private Version s_firmwareVersionWherePinWasFixed = new Version(2, 2, 7, 49);

        #region Constructor

        /// <summary>
        /// Inits a new instance of the MixedModeAccessRequestEventArgs class.
        /// </summary>
        /// <param name="dtEventTimestamp">Timestamp of access request.</param>
        /// <param name="eDisposition">Disposition to give to access request.</param>
        /// <param name="canBeOverriden">Can be overridden or not</param>
        /// <param name="firmwareVersion">Device firmware version</param>
        /// <param name="oCredentials">Credentials used during access request.</param>
        public VertXMixedModeAccessRequestEventArgs(DateTime dtEventTimestamp, AccessDisposition eDisposition, bool canBeOverriden,
            Version firmwareVersion, params ICredential[] oCredentials)
            : base(dtEventTimestamp, eDisposition, oCredentials)
        {
            // Starts from the caller's choice; the check below can only turn it off, never on.
            CanOverrideDisposition = canBeOverriden;

            //if we have two credential, and one is a keypad and that it's not in C4 format, we don't send the special credential that contain both data
            IEnumerable<ICredential> keypad = oCredentials.Where(x => x != null && x.CredentialType == CredentialType.Keypad);

            // Only exactly two credentials with at least one keypad entry count as card plus PIN;
            // one or three credentials keep the caller's choice.
            if ((oCredentials != null) && (oCredentials.Length == 2) && (keypad.Any()))
            {
                TKeypad keypadCredential = keypad.First() as TKeypad;

                // A keypad-typed credential that is not a TKeypad has no code to test, so the
                // caller's choice stands.
                if(keypadCredential != null)
                {
                    string keypadPincode = keypadCredential.Code;

                    // Only a four-character code on older firmware blocks the override. A null
                    // code or any other length keeps it.
                    if ((firmwareVersion < s_firmwareVersionWherePinWasFixed) && (keypadPincode != null) && (keypadPincode.Length == 4))
                    {
                        CanOverrideDisposition = false;
                    }
                }
            }
        }

        /// <summary>
        /// Inits a new instance of the MixedModeAccessRequestEventArgs class.
        /// </summary>
        /// <param name="dtEventTimestamp">Timestamp of access request.</param>
        /// <param name="eDisposition">Disposition to give to access request.</param>
        /// <param name="firmwareVersion">Device firmware version</param>
        /// <param name="oCredentials">Credentials used during access request.</param>
        public VertXMixedModeAccessRequestEventArgs(DateTime dtEventTimestamp, AccessDisposition eDisposition, Version firmwareVersion, params ICredential[] oCredentials)
            : this(dtEventTimestamp, eDisposition, true, firmwareVersion, oCredentials)
        {
        }
        #endregion
    }
}
