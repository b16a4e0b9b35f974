/*
 * Decides whether a unit extension supports a requested capability, given the unit's firmware
 * version as a string. SMCCapabilities holds parameterless capability requests whose IdCapability
 * values, together with those from UnitCapabilities, key the CapabilityIntroductionRelease table
 * of minimum firmware versions. TryGetIsSupported parses the version, answers a fixed set of
 * capabilities directly regardless of firmware, and passes everything else to GetIsSupported.
 * GetIsSupported applies its own 2.3 threshold to AntiPassbackOnSchedule and otherwise looks the
 * capability up in the table. The boolean return says whether an answer was found at all,
 * isSupported carries the answer, and details is filled only when the firmware version is too low.
 */
using Lantedor.AccessControl.Interfaces.AccessManager;
using System;
using System.Collections.Generic;

namespace Lantedor.AccessControl.Extensions.Talrorix.Descriptors
{
    /// <summary>
    /// Each field is built once from a Capabilities value. Because they live in a separate static
    /// class, they are initialized on first access, before the table in TalrorixCapabilities reads
    /// their IdCapability.
    /// </summary>
    public static class SMCCapabilities
    {
        public static readonly UnitCapabilityRequest DynamicHardwareUI = UnitCapabilities.ParameterlessCapability.Create(Capabilities.DynamicHardwareUI);
        public static readonly UnitCapabilityRequest PeripheralHardwareUI = UnitCapabilities.ParameterlessCapability.Create(Capabilities.PeripheralHardwareUI);
        public static readonly UnitCapabilityRequest ReportZoneState = UnitCapabilities.ParameterlessCapability.Create(Capabilities.ReportZoneState);
        public static readonly UnitCapabilityRequest SupportGlobalIO = UnitCapabilities.ParameterlessCapability.Create(Capabilities.SupportGlobalIO);
        public static readonly UnitCapabilityRequest SupportDirectP2P = UnitCapabilities.ParameterlessCapability.Create(Capabilities.SupportDirectP2P);
        public static readonly UnitCapabilityRequest SupportSynergisIX = UnitCapabilities.ParameterlessCapability.Create(Capabilities.SupportSynergisIX);
        public static readonly UnitCapabilityRequest SupportGlobalAntipassback = UnitCapabilities.ParameterlessCapability.Create(Capabilities.SupportGlobalAntipassback);
        public static readonly UnitCapabilityRequest VisitorDelegations = UnitCapabilities.ParameterlessCapability.Create(Capabilities.VisitorDelegations);
        public static readonly UnitCapabilityRequest FourStateADValues = UnitCapabilities.ParameterlessCapability.Create(Capabilities.FourStateADValuesSupport);
        public static readonly UnitCapabilityRequest CardholderGroupPartialSync = UnitCapabilities.ParameterlessCapability.Create(Capabilities.CardholderGroupPartialSync);
        public static readonly UnitCapabilityRequest NotBlockingFinalize = UnitCapabilities.ParameterlessCapability.Create(Capabilities.NotBlockingFinalize);
        public static readonly UnitCapabilityRequest SetOutputRelaysReadonly = UnitCapabilities.ParameterlessCapability.Create(Capabilities.SetOutputRelaysReadonly);
        public static readonly UnitCapabilityRequest ReceiveUnitGuid = UnitCapabilities.ParameterlessCapability.Create(Capabilities.ReceiveUnitGuid);
        public static readonly UnitCapabilityRequest MercuryHostname = UnitCapabilities.ParameterlessCapability.Create(Capabilities.MercuryHostname);
        public static readonly UnitCapabilityRequest OSS = UnitCapabilities.ParameterlessCapability.Create(Capabilities.OSS);
        public static readonly UnitCapabilityRequest DeclareSupportedCustomFields = UnitCapabilities.ParameterlessCapability.Create(Capabilities.DeclareSupportedCustomFields);
        public static readonly UnitCapabilityRequest ExposeSecurityRollupVersion = UnitCapabilities.ParameterlessCapability.Create(Capabilities.ExposeSecurityRollupVersion);
        public static readonly UnitCapabilityRequest SupportNtpConfiguration = UnitCapabilities.ParameterlessCapability.Create(Capabilities.SupportNtpConfiguration);
    }

    /// <summary>
    /// Capabilities available to the Talrorix Unit extension.
    /// </summary>
    public static class TalrorixCapabilities
    {
        /// <summary>
        /// Firmware version from which each capability is available.
        /// </summary>
        public static IDictionary<Capabilities, Version> CapabilityIntroductionRelease = new Dictionary<Capabilities, Version>()
        {
            //Dynamic extension config UI requires SMC 2.3.
            { UnitCapabilities.HardAntipassback.IdCapability, new Version(2,0) },
            { UnitCapabilities.SoftAntipassback.IdCapability, new Version(2,0) },
            { UnitCapabilities.Interlock.IdCapability, new Version(2,0) },
            { UnitCapabilities.IOLinking.IdCapability, new Version(2,0) },
            { UnitCapabilities.ProducesOutputEvents.IdCapability, new Version(2,0) },
            { UnitCapabilities.InterlockAndAntiPassback.IdCapability, new Version(2,0) },
            { UnitCapabilities.ProduceOfflineEntryDetectionEvents.IdCapability, new Version(2,2) },
            { UnitCapabilities.ProduceOnlineEntryDetectionEvents.IdCapability, new Version(2,2) },
            { UnitCapabilities.FirstPersonRuleOnAccessRules.IdCapability, new Version(2,3) },
            { UnitCapabilities.FirstPersonRuleOnSchedules.IdCapability, new Version(2,3) },
            { UnitCapabilities.FullyManagesZoneArmedStatus.IdCapability, new Version(2,3) },
            { UnitCapabilities.ProduceScheduleUnlockEvents.IdCapability, new Version(2,3) },
            { UnitCapabilities.TwoManRule.IdCapability, new Version(2,3) },
            { UnitCapabilities.VisitorEscort.IdCapability, new Version(2,3) },
            { SMCCapabilities.DynamicHardwareUI.IdCapability, new Version(2,3)},

            { SMCCapabilities.PeripheralHardwareUI.IdCapability,  new Version(10, 0)},
            { SMCCapabilities.SupportGlobalIO.IdCapability,  new Version(10, 2)},
            { SMCCapabilities.SupportDirectP2P.IdCapability,  new Version(10, 2)},
            { SMCCapabilities.SupportGlobalAntipassback.IdCapability,  new Version(10, 3)},
            { SMCCapabilities.ReportZoneState.IdCapability,  new Version(10, 5)},
            { SMCCapabilities.DeclareSupportedCustomFields.IdCapability,  new Version(10, 5)},
            { UnitCapabilities.ElevatorScheduleOverride.IdCapability, new Version(10,6) },
            { SMCCapabilities.ExposeSecurityRollupVersion.IdCapability, new Version(10,6) },
            { UnitCapabilities.VisitorDelegations.IdCapability, new Version(10, 7) },
            { UnitCapabilities.MaxOccupancy.IdCapability, new Version(10, 7) },
            { UnitCapabilities.Duress.IdCapability , new Version(10, 7) },
            { SMCCapabilities.FourStateADValues.IdCapability,  new Version(10, 8)},
            { SMCCapabilities.SupportSynergisIX.IdCapability,  new Version(10, 8)},
            { UnitCapabilities.DoubleBadge.IdCapability, new Version(10,9) },
            { SMCCapabilities.CardholderGroupPartialSync.IdCapability, new Version(11,0) },
            { SMCCapabilities.NotBlockingFinalize.IdCapability, new Version(11,0) },
            { SMCCapabilities.SetOutputRelaysReadonly.IdCapability, new Version(11,0) },
            { UnitCapabilities.PasswordChange.IdCapability, new Version(11,0) },
            { UnitCapabilities.StrictAntipassbackAndTimeout.IdCapability, new Version(11, 1) },
            { UnitCapabilities.CertificateChange.IdCapability, new Version(11, 2) },
            { SMCCapabilities.SupportNtpConfiguration.IdCapability, new Version(11, 4) },
            { SMCCapabilities.ReceiveUnitGuid.IdCapability, new Version(11,4,1686) },
            { SMCCapabilities.MercuryHostname.IdCapability, new Version(11,5) },
            { SMCCapabilities.OSS.IdCapability, new Version(11,5) },
        };

        /// <summary>
        /// Attempts to determine whether a capability is supported based on the specified firmware version and capability request.
        /// </summary>
        /// <param name="firmwareVersion">The firmware version of the unit.</param>
        /// <param name="capability">The capability request to check for support.</param>
        /// <param name="isSupported">An output parameter indicating whether the capability is supported.</param>
        /// <returns>
        /// <c>true</c> if the support status can be determined; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// This method checks if the specified capability is supported based on the provided firmware version.
        /// If the capability is not found in the list of introduced capabilities, it returns <c>false</c>.
        /// </remarks>
        public static bool TryGetIsSupported(string firmwareVersion, UnitCapabilityRequest capability, out bool isSupported, out Version unitFirmwareVersion, out ExtensionCapabilityNotSupportedInVersionDetails details)
        {
            // Out parameters must be assigned on every path, so these are set first. Each
            // direct-answer branch below then returns with details still null and only isSupported
            // changed.
            isSupported = false;
            details = null;

            // A null, empty or malformed string fails to parse. For example, "11.5" parses to 11.5
            // but "v11" does not.
            if (!Version.TryParse(firmwareVersion, out unitFirmwareVersion))
            {
                // The 0.0 fallback is below every version in the table. Any table-driven
                // capability is then reported unsupported, with details naming its required
                // version and 0.0, and the caller also receives 0.0 through unitFirmwareVersion.
                unitFirmwareVersion = new Version(0, 0);
            }

            // From here to the final return, a fixed set of capabilities is answered without
            // looking at firmware, each branch returning true. Branches using "is" match any
            // request of that type whatever its parameters, while those using Equals match only a
            // request equal to the given instance.
            if (capability is UnitCapabilities.FirstPersonRuleScheduleOffset)
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.SupportsRelockOnClose))
            {
                isSupported = true;
                return true;
            }
            else if (capability is UnitCapabilities.SupportsRelockDelay)
            {
                isSupported = true;
                return true;
            }
            else if (capability is UnitCapabilities.FirstPersonRuleSupervisors)
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.SupportsMultiUnitHardApb))
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.SupportsInterlockOnHardAPBArea))
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.SupportsMultiUnitInterlock))
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.SynchronizeOnDeviceDataChange))
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.SynchronizeOnInterfaceModuleDataChange))
            {
                isSupported = true;
                return true;
            }
            else if (capability is UnitCapabilities.ProduceDoorForcedOpenEvents)
            {
                isSupported = true;
                return true;
            }
            else if (capability is UnitCapabilities.ProduceDoorHeldOpenEvents)
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.MaintainsProperRunningStates))
            {
                isSupported = true;
                return true;
            }
            else if (capability.Equals(UnitCapabilities.SimulateInitialOutputStateUpdateOnConnection))
            {
                // We do not want Unified to send states to the unit when it becomes online.
                isSupported = false;
                // isSupported stays false, yet the method still returns true, so the caller gets a
                // determined "not supported" rather than an unknown result.
                return true;
            }
            else if (capability is UnitCapabilities.IgnoreRexForXAfterClose)
            {
                isSupported = true;
                return true;
            }
            else if (capability is UnitCapabilities.IsSupportedZone)
            {
                // We cannot use more than 1024 zones in the device state.
                if ((capability as UnitCapabilities.IsSupportedZone).DeviceCount > 1000)
                    isSupported = false;
                else
                    isSupported = true;
                // Boundary example: a DeviceCount of 1000 gives supported and 1001 gives not
                // supported. Either way the answer is determined, so true is returned.
                return true;
            }
            else if(capability.Equals(UnitCapabilities.ServerControlledFirmwareUpgrade))
            {
                isSupported = true;
                return true;
            }
            // Anything not matched above falls through to the version-based check, and its return
            // value becomes this method's.
            return GetIsSupported(CapabilityIntroductionRelease, unitFirmwareVersion, capability, out isSupported, out details);
        }

        /// <summary>
        /// Takes the table as a parameter rather than reading the field, so the same comparison
        /// works for any capability-to-version map. It returns false only when the capability is
        /// neither AntiPassbackOnSchedule nor a key in that map.
        /// </summary>
        private static bool GetIsSupported(IDictionary<Capabilities, Version> capabilityIntroductionRelease
                                         , Version unitFirmwareVersion
                                         , UnitCapabilityRequest capability
                                         , out bool isSupported
                                         , out ExtensionCapabilityNotSupportedInVersionDetails details)
        {
            // details is replaced only when the firmware version is too low, so a supported result
            // always carries null details.
            details = null;

            // AntiPassbackOnSchedule is matched by type before the table lookup. Any request of
            // that type uses the 2.3 threshold below and never reaches the dictionary.
            if (capability is UnitCapabilities.AntiPassbackOnSchedule)
            {
                if (unitFirmwareVersion >= new Version(2, 3))
                {
                    isSupported = true;
                }
                else
                {
                    isSupported = false;
                    // details records the required version and the unit's version; for example,
                    // firmware 2.2 gives (2.3, 2.2).
                    details = new ExtensionCapabilityNotSupportedInVersionDetails(new Version(2, 3), unitFirmwareVersion);
                }
                return true;
            }

            var capabilityIntroductionVersion = default(Version);
            // The lookup uses IdCapability only, so requests that share an identifier but differ
            // in parameters get the same threshold.
            if (capabilityIntroductionRelease.TryGetValue(capability.IdCapability, out capabilityIntroductionVersion))
            {
                // System.Version compares component by component, and an absent build counts as
                // lower than any present one. Against ReportZoneState's 10.5, firmware "10.6"
                // gives true and "10.4" gives false. Against ReceiveUnitGuid's 11.4.1686, "11.4"
                // gives false while "11.4.1686" gives true.
                isSupported = unitFirmwareVersion >= capabilityIntroductionVersion;
                if (!isSupported)
                {
                    // Filled only on refusal, e.g. (10.5, 10.4) for ReportZoneState on firmware
                    // 10.4.
                    details = new ExtensionCapabilityNotSupportedInVersionDetails(capabilityIntroductionVersion, unitFirmwareVersion);
                }
                return true;
            }

            // The capability is unknown to both the code above and the table. isSupported is
            // false, details stays null, and the false return tells the caller that no answer was
            // determined.
            isSupported = false;
            return false;
        }
    }
}
