/*
 * Checks the Talrorix descriptor layer without a unit. It covers the building of input and reader
 * descriptors from unit models, the mapping of interface type codes, the XML round trip of a
 * descriptor and the custom fields added for information the unit omits. It also checks when a
 * capability counts as supported for a firmware version string. Input builds an input model under
 * the fixed parent "/Devices/Bus/Port1/Mod2/", where only the href, friendly name, type code and
 * supervision vary, and the supervised capability is always MustBeSupervised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Interfaces.AccessManager;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Sentinel.DeviceExtension.Talrorix;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Xunit;

namespace Lantedor.AccessControl.Extensions.Talrorix.Tests
{
    public class TalrorixTests
    {
        private static SMCInputModel Input(string href, string friendlyName, string typeId, bool supervised) =>
            new SMCInputModel("desc", false, friendlyName, href, Guid.Empty, "/Devices/Bus/Port1/Mod2/", typeId, true, "Mercury",
                true, "", DeviceType.Input, true, false, false, true, false, supervised, false, ESupervisedInput.MustBeSupervised);

        [Fact]
        public void Unit_input_model_becomes_an_input_descriptor_named_after_its_module()
        {
            // With type "MR50" the module name joins the type code and the parent's last two
            // segments, "MR50-Port1-Mod2". A null friendly name falls back to "Port1 Mod2-In3",
            // and the href serves as the unique id.
            var descriptor = SMCInputDescriptor.CreateFromInputModel("SMC-1", Input("/Devices/Bus/Port1/Mod2/In3", null, "MR50", true));

            Assert.Equal("SMC-1", descriptor.DeviceSerial);
            Assert.Equal(AccessControlInterfaceType.Mercury_MR50, descriptor.InterfaceType);
            Assert.Equal("MR50-Port1-Mod2", descriptor.InterfaceModuleName);
            Assert.Equal("Port1 Mod2-In3", descriptor.FriendlyName);
            Assert.Equal(ESupervisedInput.MustBeSupervised, descriptor.Supervised);
            Assert.True(descriptor.IsLicensed);
            Assert.Equal(descriptor.Href, descriptor.UniqueID);
        }

        [Fact]
        public void Unsupervised_input_keeps_its_capability_but_is_not_supervised_and_unit_name_wins()
        {
            // A name given by the unit replaces the built one. Supervised false clears Supervised
            // but leaves SupervisedCapability as the model gave it.
            var descriptor = SMCInputDescriptor.CreateFromInputModel("SMC-1", Input("/Devices/Bus/Port1/Mod2/In3", "Front door", "SALTO", false));

            Assert.Equal(ESupervisedInput.None, descriptor.Supervised);
            Assert.Equal(ESupervisedInput.MustBeSupervised, descriptor.SupervisedCapability);
            Assert.Equal("Front door", descriptor.FriendlyName);
            Assert.Equal("Port1-Mod2", descriptor.InterfaceModuleName); // no type prefix for SALTO
        }

        [Fact]
        public void Reader_model_carries_its_reader_type_and_encryption_to_the_descriptor()
        {
            var model = new SMCReaderModel("d", false, "R", "/Devices/Bus/Port1/Mod2/Rd1", null, "/Devices/Bus/Port1/Mod2/", "AD400", true, "m",
                true, "", DeviceType.Reader, DeviceReaderType.Unknown, new List<DeviceReaderType> { DeviceReaderType.Unknown },
                DeviceReaderEncryptionStatus.Encrypted);
            var descriptor = new SMCReaderDescriptor();

            // Copies the model's encryption status and its one configurable reader type into the
            // descriptor.
            DeviceDescriptorCommon.FillReaderDescriptorFromModel("SMC-1", model, descriptor);

            Assert.Equal(DeviceReaderEncryptionStatus.Encrypted, descriptor.EncryptionStatus);
            Assert.Single(descriptor.ConfigurableReaderTypes);
            // The interface type derived for the descriptor resolves to the Mercury reader XML
            // type.
            Assert.Equal(typeof(Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury.MercuryReaderSpecificXml),
                DeviceDescriptorCommon.GetReaderXmlType(descriptor.InterfaceType));
        }

        [Fact]
        public void Reader_clone_keeps_its_mixed_mode()
        {
            var model = new SMCReaderModel("d", false, "R", "/Devices/Bus/Port1/Mod2/Rd1", null, "/Devices/Bus/Port1/Mod2/", "AD400", true, "m",
                true, "", DeviceType.Reader, DeviceReaderType.Unknown, new List<DeviceReaderType>(), DeviceReaderEncryptionStatus.Encrypted);

            // The last argument true turns mixed mode on; the clone must carry it over.
            var clone = (SMCReaderDescriptor)SMCReaderDescriptor.CreateFromReaderModel("SMC-1", model, true).Clone();

            Assert.True(clone.HandleAccessDecisionsAsMixedMode);
        }

        [Theory]
        [InlineData("MR50", "", AccessControlInterfaceType.Mercury_MR50)]
        [InlineData("Onboard", "A1610 Powered by Lantedor", AccessControlInterfaceType.Onboard_A1610)]
        [InlineData("Onboard", "", AccessControlInterfaceType.Unknown)]
        [InlineData("SynergisIX_Whatever", "", AccessControlInterfaceType.SynergisIX_Unknown)]
        [InlineData(null, "", AccessControlInterfaceType.Invalid)]
        public void Interface_type_codes_map_to_interface_types(string code, string model, AccessControlInterfaceType expected)
        {
            Assert.Equal(expected, DeviceDescriptorCommon.GetInterfaceType(code, model));
        }

        [Fact]
        public void Input_descriptor_reads_back_its_xml_and_the_old_cloudlink_root()
        {
            var original = SMCInputDescriptor.CreateFromInputModel("SMC-1", Input("/Devices/Bus/Port1/Mod2/In3", "Door", "MR50", true));
            var xml = original.XmlData;

            // Setting XmlData parses it back into the descriptor's properties.
            var copy = new SMCInputDescriptor { XmlData = xml };
            // The same XML with the old CloudLinkInput root element must still load.
            var old = new SMCInputDescriptor { XmlData = xml.Replace("<Input>", "<CloudLinkInput>").Replace("</Input>", "</CloudLinkInput>") };

            Assert.Equal(original.Href, copy.Href);
            Assert.Equal(original.InterfaceModuleName, copy.InterfaceModuleName);
            Assert.Equal(original.Href, old.Href);
        }

        [Fact]
        public void Missing_custom_fields_are_added_once_and_reported_ones_kept()
        {
            var reported = new[] { new CustomFieldDefinition { FieldName = "SpecialAccessMode", EntityType = EntityType.Door } };

            var fixedFields = DeviceDescriptorCommon.FixDescriptorCustomFieldsBecauseOfMissingInfoFromUnit(reported).ToList();

            // The Door field the unit reported stays exactly once, and the same field name is
            // added for input descriptors.
            Assert.Single(fixedFields, f => f.FieldName == "SpecialAccessMode" && f.EntityType == EntityType.Door);
            Assert.Contains(fixedFields, f => f.FieldName == "SpecialAccessMode" && f.EntityType == EntityType.InputDescriptor);
        }

        [Theory]
        [InlineData("11.4", false)]          // build unset ranks below 11.4.1686
        [InlineData("11.4.1686", true)]
        [InlineData("garbage", false)]
        public void Capability_is_supported_from_the_firmware_that_introduced_it(string firmware, bool supported)
        {
            // The capability exists in the table for every version string, so TryGetIsSupported
            // returns true even for "garbage". An unsupported result also gives the minimum
            // version 11.4.1686 in details.
            Assert.True(TalrorixCapabilities.TryGetIsSupported(firmware, SMCCapabilities.ReceiveUnitGuid, out var isSupported, out _, out var details));
            Assert.Equal(supported, isSupported);
            Assert.Equal(supported ? null : new Version(11, 4, 1686), details?.MinVersion);
        }

        [Fact]
        public void Capability_rules_before_the_table_and_unknown_capabilities()
        {
            // IsSupportedZone(1001) is answered on firmware 1.0 as unsupported.
            Assert.True(TalrorixCapabilities.TryGetIsSupported("1.0", new UnitCapabilities.IsSupportedZone(1001), out var big, out _, out _));
            Assert.False(big);
            // SimulateInitialOutputStateUpdateOnConnection is decided without details, which stay
            // null.
            Assert.True(TalrorixCapabilities.TryGetIsSupported("1.0", UnitCapabilities.SimulateInitialOutputStateUpdateOnConnection, out var simulate, out _, out var none));
            Assert.False(simulate);
            Assert.Null(none);
            // ElevatorControl is not known to the table, so even firmware 99.0 yields false from
            // the call and an unsupported result.
            Assert.False(TalrorixCapabilities.TryGetIsSupported("99.0", UnitCapabilities.ElevatorControl, out var unknown, out _, out _));
            Assert.False(unknown);
        }
    }
}
