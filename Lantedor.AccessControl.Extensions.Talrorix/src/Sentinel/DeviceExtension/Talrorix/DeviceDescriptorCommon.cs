/*
 * Turns the input, output and reader models a controller unit reports into descriptor objects,
 * plus the lookups those descriptors need. Each fill method resolves the model's text type code
 * once with GetInterfaceType and reuses that value for the RBH cleanup in FixFriendlyName and the
 * prefix choice in PrefixNeededOnInterfaceModuleName. When no friendly name was sent, it falls
 * back to MakeFriendlyName on the href. The three Get...XmlType switches map a type to its
 * specific XML class or to null, and an extension method tops up a custom field list. No state is
 * kept between calls, so call order does not matter.
 */
namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Linq;
    using Lantedor.AccessControl.Extensions.Interfaces;
    using Lantedor.AccessControl.Extensions.Talrorix;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule.Mercury;

    /// <summary>
    /// Holds only static members and no fields, so each helper works only from its arguments, apart
    /// from writing into the descriptor passed in. Being static and non-generic also lets the
    /// custom field helper at the end be called as an extension method on an
    /// IEnumerable&lt;CustomFieldDefinition&gt;.
    /// </summary>
    public static class DeviceDescriptorCommon
    {
        /// <summary>
        /// Path prefix removed from hrefs before names are built. It keeps both slashes, so the
        /// text left starts right after "/Bus/".
        /// </summary>
        public static string SkipName => "/Devices/Bus/";

        /// <summary>
        /// Copies an input model into the descriptor. The interface type is worked out first
        /// because the name cleanup and the module-name prefix both depend on it.
        /// </summary>
        public static void FillInputDescriptorFromModel(
            string smcSerialNumber,
            SMCInputModel inputModel,
            ISMCInputDescriptor inputDescriptorToFill)
        {
            // Only the type code is passed, so unitModel stays empty. An InterfaceTypeId of
            // "Onboard" resolves to Unknown here, and a null InterfaceTypeId resolves to Invalid
            // rather than throwing.
            var interfaceType = GetInterfaceType(inputModel.InterfaceTypeId);
            // The cleaned href is used only to build InterfaceModuleName. InterfaceModuleUniqueId
            // below keeps the raw InterfaceHref, so both stay matched to what the unit reports.
            var cleanedInterfaceHref = FixFriendlyName(interfaceType, inputModel.InterfaceHref);

            // Stays empty for the six types PrefixNeededOnInterfaceModuleName excludes. For
            // example, typeId "SIM" resolves to Mercury_SIM, so InterfaceHref
            // "/Devices/Bus/Port1/Sim1/" gives the module name "Port1-Sim1" with no prefix.
            var prefix = string.Empty;

            // Unknown and Invalid are prefixed too. An "Onboard" code gives names such as
            // "Onboard-Port1", and a null code gives a prefix of just "-", because concatenating a
            // null string with "-" yields "-".
            if (PrefixNeededOnInterfaceModuleName(interfaceType))
            {
                // The prefix uses the raw type code, not the enum. For example, typeId "MR50" with
                // InterfaceHref "/Devices/Bus/Port1/Mod2/" gives the module name
                // "MR50-Port1-Mod2".
                prefix = inputModel.InterfaceTypeId + "-";
            }

            // A friendly name sent by the unit wins. Otherwise a name is built from the href with
            // SkipName removed. A null Href throws here.
            var inputFriendlyName = string.IsNullOrEmpty(inputModel.FriendlyName)
                ? MakeFriendlyName(inputModel.Href.StartsWith(SkipName) ? inputModel.Href.Substring(SkipName.Length) : inputModel.Href)
                : inputModel.FriendlyName;

            // The descriptor is changed in place and nothing is returned. Only the properties
            // assigned below are written, and any other property keeps whatever the caller left in
            // it.
            inputDescriptorToFill.DeviceSerial = smcSerialNumber;
            // Href is stored raw. Only the friendly name works on the form with SkipName removed,
            // so Href "/Devices/Bus/Port1/In3" is kept whole here while the built name starts at
            // "Port1".
            inputDescriptorToFill.Href = inputModel.Href;
            inputDescriptorToFill.Manufacturer = inputModel.Manufacturer;
            inputDescriptorToFill.Description = inputModel.Description;
            inputDescriptorToFill.IsLicensed = inputModel.Licensed;
            inputDescriptorToFill.InterfaceModuleUniqueId = inputModel.InterfaceHref;
            inputDescriptorToFill.InterfaceModuleGuid = inputModel.InterfaceGuid;
            // This is the same value that picked the prefix and the cleanup above, so the stored
            // type, the module name and the friendly name stay consistent with one another.
            inputDescriptorToFill.InterfaceType = interfaceType;
            // FixFriendlyName runs again on the final name, so a unit-supplied name also gets the
            // RBH cleanup.
            inputDescriptorToFill.FriendlyName = FixFriendlyName(interfaceType, inputFriendlyName);
            // The raw code is kept beside the resolved enum. A code that matched nothing, such as
            // "XYZ", is stored as InterfaceType Unknown with InterfaceTypeId still "XYZ".
            inputDescriptorToFill.InterfaceTypeId = inputModel.InterfaceTypeId;
            inputDescriptorToFill.SpecificXmlInfo = inputModel.SpecificXmlInfo;
            // Strip SkipName, trim the outer slashes, then turn the inner ones into dashes. The
            // StartsWith check is ordinal-sensitive only to the exact prefix, so an href without
            // the leading slash keeps its "Devices/Bus" segments. A null InterfaceHref throws.
            inputDescriptorToFill.InterfaceModuleName = prefix + (cleanedInterfaceHref.StartsWith(SkipName) ? cleanedInterfaceHref.Substring(SkipName.Length) : cleanedInterfaceHref).TrimStart('/').TrimEnd('/').Replace('/', '-');

            // The input-only fields from here on are copied without conversion, and none of them
            // affects the names built above.
            inputDescriptorToFill.CanChangeNONC = inputModel.CanChangeNONC;
            inputDescriptorToFill.SupervisedCapability = inputModel.SupervisedCapabilities;
            inputDescriptorToFill.NormallyOpen = inputModel.IsNormallyOpen;
            // Supervised holds the capability flags only when the input is supervised, and None
            // otherwise. SupervisedCapability always holds the full capabilities.
            inputDescriptorToFill.Supervised = inputModel.IsSupervised ? inputModel.SupervisedCapabilities : ESupervisedInput.None;
        }

        /// <summary>
        /// Same steps as the input version, except that the output-specific state on startup is
        /// copied instead of the input flags.
        /// </summary>
        public static void FillOutputDescriptorFromModel(
            string smcSerialNumber,
            SMCOutputModel outputModel,
            ISMCOutputDescriptor descriptor)
        {
            // Resolution goes through the same GetInterfaceType call as for inputs, so a change to
            // the code table there changes inputs, outputs and readers alike.
            var interfaceType = GetInterfaceType(outputModel.InterfaceTypeId);
            // For the RBH types this collapses a doubled Axis segment before the module name is
            // built. With typeId "A1001" and InterfaceHref "/Devices/Bus/Axis/Axis1/", the cleaned
            // href is "/Devices/Bus/Axis1/" and the module name becomes "A1001-Axis1".
            var cleanedInterfaceHref = FixFriendlyName(interfaceType, outputModel.InterfaceHref);

            var prefix = string.Empty;

            // Same rule as for inputs. Only the six excluded types skip the prefix, and the prefix
            // text is the raw InterfaceTypeId, not the enum name.
            if (PrefixNeededOnInterfaceModuleName(interfaceType))
            {
                prefix = outputModel.InterfaceTypeId + "-";
            }

            // A null Href throws here when FriendlyName is empty.
            var outputFriendlyName = string.IsNullOrEmpty(outputModel.FriendlyName)
                ? MakeFriendlyName(outputModel.Href.StartsWith(SkipName) ? outputModel.Href.Substring(SkipName.Length) : outputModel.Href)
                : outputModel.FriendlyName;

            // No input flags are set here, and StateOnStartup at the end is the only
            // output-specific field written.
            descriptor.DeviceSerial = smcSerialNumber;
            descriptor.Href = outputModel.Href;
            descriptor.Manufacturer = outputModel.Manufacturer;
            descriptor.Description = outputModel.Description;
            descriptor.IsLicensed = outputModel.Licensed;
            descriptor.InterfaceModuleUniqueId = outputModel.InterfaceHref;
            descriptor.InterfaceModuleGuid = outputModel.InterfaceGuid;
            descriptor.InterfaceType = interfaceType;
            // A name sent by the unit goes through the RBH cleanup as well. For A1601, "Axis Axis
            // Relay" becomes "Axis Relay", while for any other type the name is kept exactly as
            // sent.
            descriptor.FriendlyName = FixFriendlyName(interfaceType, outputFriendlyName);
            descriptor.InterfaceTypeId = outputModel.InterfaceTypeId;
            descriptor.SpecificXmlInfo = outputModel.SpecificXmlInfo;
            // Same module-name rule as for inputs, for example "MR50-Port1-Mod2".
            descriptor.InterfaceModuleName = prefix + (cleanedInterfaceHref.StartsWith(SkipName) ? cleanedInterfaceHref.Substring(SkipName.Length) : cleanedInterfaceHref).TrimStart('/').TrimEnd('/').Replace('/', '-');

            // Copied as is, with no conversion or default applied in this method.
            descriptor.StateOnStartup = outputModel.StateOnStartup;
        }

        /// <summary>
        /// Same steps as the input version, plus the reader type, the configurable types and the
        /// encryption status.
        /// </summary>
        public static void FillReaderDescriptorFromModel(
            string smcSerialNumber,
            SMCReaderModel readerModel,
            ISMCReaderDescriptor descriptor)
        {
            // Same resolution and prefix steps as the other two fill methods. Only the fields
            // copied at the end differ.
            var interfaceType = GetInterfaceType(readerModel.InterfaceTypeId);
            var cleanedInterfaceHref = FixFriendlyName(interfaceType, readerModel.InterfaceHref);

            var prefix = string.Empty;

            if (PrefixNeededOnInterfaceModuleName(interfaceType))
            {
                prefix = readerModel.InterfaceTypeId + "-";
            }

            // An empty or null FriendlyName falls back to the href. For example, Href
            // "/Devices/Bus/Port1/Mod2/Rdr1" is stripped to "Port1/Mod2/Rdr1", and
            // MakeFriendlyName turns it into "Port1 Mod2-Rdr1".
            var outputFriendlyName = string.IsNullOrEmpty(readerModel.FriendlyName)
                ? MakeFriendlyName(readerModel.Href.StartsWith(SkipName) ? readerModel.Href.Substring(SkipName.Length) : readerModel.Href)
                : readerModel.FriendlyName;

            // As in the other fill methods, the descriptor is written in place, and the serial is
            // the caller's value, not one taken from the model.
            descriptor.DeviceSerial = smcSerialNumber;
            descriptor.Href = readerModel.Href;
            descriptor.Manufacturer = readerModel.Manufacturer;
            descriptor.Description = readerModel.Description;
            descriptor.IsLicensed = readerModel.Licensed;
            descriptor.InterfaceModuleUniqueId = readerModel.InterfaceHref;
            descriptor.InterfaceModuleGuid = readerModel.InterfaceGuid;
            descriptor.InterfaceType = interfaceType;
            // The cleanup runs on whichever name was chosen, so a name built from the href also
            // loses doubled Axis parts for the RBH types.
            descriptor.FriendlyName = FixFriendlyName(interfaceType, outputFriendlyName);
            descriptor.InterfaceTypeId = readerModel.InterfaceTypeId;
            // Same module-name rule as for inputs. A null InterfaceHref throws.
            descriptor.InterfaceModuleName = prefix + (cleanedInterfaceHref.StartsWith(SkipName) ? cleanedInterfaceHref.Substring(SkipName.Length) : cleanedInterfaceHref).TrimStart('/').TrimEnd('/').Replace('/', '-');
            // Set after InterfaceModuleName here, unlike in the other two methods. The order does
            // not matter, because none of these assignments reads another descriptor property.
            descriptor.SpecificXmlInfo = readerModel.SpecificXmlInfo;

            // The three reader-specific values are copied without conversion or checking.
            descriptor.ReaderType = readerModel.ReaderType;
            descriptor.ConfigurableReaderTypes = readerModel.ConfigurableReaderTypes;
            descriptor.EncryptionStatus = readerModel.EncryptionStatus;
        }

        /// <summary>
        /// Returns MercuryReaderSpecificXml for the listed types and null for all others, so
        /// callers must handle null. Unlike the input and output lists, this one omits
        /// Mercury_PIM400 and includes the SallisMultiNodeBle types.
        /// </summary>
        public static Type GetReaderXmlType(AccessControlInterfaceType interfaceType)
        {
            // Each listed case falls through to the single return below, so supporting a new type
            // here takes one more case label. The input and output lists are separate switches and
            // must be changed on their own.
            switch (interfaceType)
            {
                case AccessControlInterfaceType.Mercury_MR50:
                case AccessControlInterfaceType.Mercury_MR52:
                case AccessControlInterfaceType.Mercury_MR16IN:
                case AccessControlInterfaceType.Mercury_MR16OUT:
                case AccessControlInterfaceType.Mercury_MRDT:
                case AccessControlInterfaceType.Mercury_M52RP:
                case AccessControlInterfaceType.Mercury_M52SRP:
                case AccessControlInterfaceType.Mercury_M520IN:
                case AccessControlInterfaceType.Mercury_M516DIV42:
                case AccessControlInterfaceType.Mercury_M516DIV32:
                case AccessControlInterfaceType.Mercury_M58RP:
                case AccessControlInterfaceType.Mercury_M5_2K:
                case AccessControlInterfaceType.Mercury_MR51e:
                case AccessControlInterfaceType.Mercury_EP1502:
                case AccessControlInterfaceType.Mercury_EP1501:
                case AccessControlInterfaceType.Mercury_EP4502:
                case AccessControlInterfaceType.Mercury_EP1501WithExpansion:
                case AccessControlInterfaceType.Mercury_EP2500:
                case AccessControlInterfaceType.Mercury_PW6K1IC:
                case AccessControlInterfaceType.Mercury_PW6K1IN:
                case AccessControlInterfaceType.Mercury_PW5K1IN:
                case AccessControlInterfaceType.Mercury_PW6K1DO:
                case AccessControlInterfaceType.Mercury_PW5K1DO:
                case AccessControlInterfaceType.Mercury_PW6K1R1:
                case AccessControlInterfaceType.Mercury_PW5K1R1:
                case AccessControlInterfaceType.Mercury_PW5K1R1_MAG:
                case AccessControlInterfaceType.Mercury_M5_IC:
                case AccessControlInterfaceType.Mercury_MSIC_MSICS:
                case AccessControlInterfaceType.Mercury_MSAC_MSACS:
                case AccessControlInterfaceType.Mercury_MSI8S:
                case AccessControlInterfaceType.Mercury_MSR8S:
                case AccessControlInterfaceType.Mercury_MP1501InterOnly:
                case AccessControlInterfaceType.Mercury_MP1502InterOnly:
                case AccessControlInterfaceType.Mercury_MP4502InterOnly:
                case AccessControlInterfaceType.Mercury_MP1501WithExpansionInterOnly:
                case AccessControlInterfaceType.Mercury_MP2500InterOnly:
                case AccessControlInterfaceType.Mercury_AD300:
                case AccessControlInterfaceType.Mercury_AD400:
                case AccessControlInterfaceType.SallisMultiNodeBle_SmartHandleWithoutInputs:
                case AccessControlInterfaceType.SallisMultiNodeBle_PadlockWithoutInputs:
                case AccessControlInterfaceType.SallisMultiNodeBle_CylinderWithoutInputs:
                case AccessControlInterfaceType.SallisMultiNodeBle_SmartHandleWithInputs:
                case AccessControlInterfaceType.SallisMultiNodeBle_CylinderWithInputs:
                case AccessControlInterfaceType.GatewayBle_Gateway:
                case AccessControlInterfaceType.Mercury_NDE:
                case AccessControlInterfaceType.WiQAccessDevice:
                case AccessControlInterfaceType.Mercury_PRO32IC:
                case AccessControlInterfaceType.Mercury_PRO32R2:
                case AccessControlInterfaceType.Mercury_PRO32IN:
                case AccessControlInterfaceType.Mercury_PRO32OUT:
                case AccessControlInterfaceType.Mercury_MR62e:
                case AccessControlInterfaceType.Mercury_PRO22R1:
                case AccessControlInterfaceType.Mercury_PW7K1IC:
                case AccessControlInterfaceType.Mercury_PW7K1R1:
                case AccessControlInterfaceType.Mercury_PW7K1R2:
                case AccessControlInterfaceType.Mercury_PW7K1IN:
                case AccessControlInterfaceType.Mercury_PW7K1OUT:
                case AccessControlInterfaceType.Mercury_PRO42IC:
                case AccessControlInterfaceType.Mercury_PRO42R1:
                case AccessControlInterfaceType.Mercury_PRO42R2:
                case AccessControlInterfaceType.Mercury_PRO42IN:
                case AccessControlInterfaceType.Mercury_PRO42OUT:
                case AccessControlInterfaceType.Mercury_LP1501:
                case AccessControlInterfaceType.Mercury_LP1502:
                case AccessControlInterfaceType.Mercury_LP4502:
                case AccessControlInterfaceType.Mercury_LP1501WithExpansion:
                case AccessControlInterfaceType.Mercury_LP2500:
                    // Returns the Type object itself, not an instance of it.
                    return typeof(MercuryReaderSpecificXml);
                default:
                    // Types that appear in none of the three switches, such as V_100, RBH_A1001,
                    // External, SALTO or the Onboard types, get null from all three.
                    return null;
            }
        }

        /// <summary>
        /// Returns MercuryInputSpecificXml for the listed types and null otherwise. Mercury_PIM400
        /// is accepted here.
        /// </summary>
        public static Type GetInputXmlType(AccessControlInterfaceType interfaceType)
        {
            // A membership test like the reader list. The SallisMultiNodeBle types are absent
            // here, so they get a reader XML type but null for inputs.
            switch (interfaceType)
            {
                case AccessControlInterfaceType.Mercury_MR50:
                case AccessControlInterfaceType.Mercury_MR52:
                case AccessControlInterfaceType.Mercury_MR16IN:
                case AccessControlInterfaceType.Mercury_MR16OUT:
                case AccessControlInterfaceType.Mercury_MRDT:
                case AccessControlInterfaceType.Mercury_M52RP:
                case AccessControlInterfaceType.Mercury_M52SRP:
                case AccessControlInterfaceType.Mercury_M520IN:
                case AccessControlInterfaceType.Mercury_M516DIV42:
                case AccessControlInterfaceType.Mercury_M516DIV32:
                case AccessControlInterfaceType.Mercury_M58RP:
                case AccessControlInterfaceType.Mercury_M5_2K:
                case AccessControlInterfaceType.Mercury_MR51e:
                case AccessControlInterfaceType.Mercury_EP1502:
                case AccessControlInterfaceType.Mercury_EP1501:
                case AccessControlInterfaceType.Mercury_EP4502:
                case AccessControlInterfaceType.Mercury_EP1501WithExpansion:
                case AccessControlInterfaceType.Mercury_EP2500:
                case AccessControlInterfaceType.Mercury_PW6K1IC:
                case AccessControlInterfaceType.Mercury_PW6K1IN:
                case AccessControlInterfaceType.Mercury_PW5K1IN:
                case AccessControlInterfaceType.Mercury_PW6K1DO:
                case AccessControlInterfaceType.Mercury_PW5K1DO:
                case AccessControlInterfaceType.Mercury_PW6K1R1:
                case AccessControlInterfaceType.Mercury_PW5K1R1:
                case AccessControlInterfaceType.Mercury_PW5K1R1_MAG:
                case AccessControlInterfaceType.Mercury_M5_IC:
                case AccessControlInterfaceType.Mercury_MSIC_MSICS:
                case AccessControlInterfaceType.Mercury_MSAC_MSACS:
                case AccessControlInterfaceType.Mercury_MSI8S:
                case AccessControlInterfaceType.Mercury_MSR8S:
                case AccessControlInterfaceType.Mercury_MP1501InterOnly:
                case AccessControlInterfaceType.Mercury_MP1502InterOnly:
                case AccessControlInterfaceType.Mercury_MP4502InterOnly:
                case AccessControlInterfaceType.Mercury_MP1501WithExpansionInterOnly:
                case AccessControlInterfaceType.Mercury_MP2500InterOnly:
                case AccessControlInterfaceType.Mercury_AD300:
                case AccessControlInterfaceType.Mercury_AD400:
                case AccessControlInterfaceType.Mercury_PIM400:
                case AccessControlInterfaceType.GatewayBle_Gateway:
                case AccessControlInterfaceType.Mercury_NDE:
                case AccessControlInterfaceType.WiQAccessDevice:
                case AccessControlInterfaceType.Mercury_PRO32IC:
                case AccessControlInterfaceType.Mercury_PRO32R2:
                case AccessControlInterfaceType.Mercury_PRO32IN:
                case AccessControlInterfaceType.Mercury_PRO32OUT:
                case AccessControlInterfaceType.Mercury_MR62e:
                case AccessControlInterfaceType.Mercury_PRO22R1:
                case AccessControlInterfaceType.Mercury_PW7K1IC:
                case AccessControlInterfaceType.Mercury_PW7K1R1:
                case AccessControlInterfaceType.Mercury_PW7K1R2:
                case AccessControlInterfaceType.Mercury_PW7K1IN:
                case AccessControlInterfaceType.Mercury_PW7K1OUT:
                case AccessControlInterfaceType.Mercury_PRO42IC:
                case AccessControlInterfaceType.Mercury_PRO42R1:
                case AccessControlInterfaceType.Mercury_PRO42R2:
                case AccessControlInterfaceType.Mercury_PRO42IN:
                case AccessControlInterfaceType.Mercury_PRO42OUT:
                case AccessControlInterfaceType.Mercury_LP1501:
                case AccessControlInterfaceType.Mercury_LP1502:
                case AccessControlInterfaceType.Mercury_LP4502:
                case AccessControlInterfaceType.Mercury_LP1501WithExpansion:
                case AccessControlInterfaceType.Mercury_LP2500:
                    // Every type in this list, Mercury_PIM400 and GatewayBle_Gateway included,
                    // maps to the one input XML class. No listed type gets a different class.
                    return typeof(MercuryInputSpecificXml);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns MercuryOutputSpecificXml for the listed types and null otherwise. Unlike the
        /// input list, Mercury_MSIC_MSICS is not included.
        /// </summary>
        public static Type GetOutputXmlType(AccessControlInterfaceType interfaceType)
        {
            // The switch only tests membership, so the order of the case labels has no effect on
            // the result and new labels can go anywhere in the list.
            switch (interfaceType)
            {
                case AccessControlInterfaceType.Mercury_MR50:
                case AccessControlInterfaceType.Mercury_MR52:
                case AccessControlInterfaceType.Mercury_MR16IN:
                case AccessControlInterfaceType.Mercury_MR16OUT:
                case AccessControlInterfaceType.Mercury_MRDT:
                case AccessControlInterfaceType.Mercury_M52RP:
                case AccessControlInterfaceType.Mercury_M52SRP:
                case AccessControlInterfaceType.Mercury_M520IN:
                case AccessControlInterfaceType.Mercury_M516DIV42:
                case AccessControlInterfaceType.Mercury_M516DIV32:
                case AccessControlInterfaceType.Mercury_M58RP:
                case AccessControlInterfaceType.Mercury_M5_2K:
                case AccessControlInterfaceType.Mercury_MR51e:
                case AccessControlInterfaceType.Mercury_EP1502:
                case AccessControlInterfaceType.Mercury_EP1501:
                case AccessControlInterfaceType.Mercury_EP4502:
                case AccessControlInterfaceType.Mercury_EP1501WithExpansion:
                case AccessControlInterfaceType.Mercury_EP2500:
                case AccessControlInterfaceType.Mercury_PW6K1IC:
                case AccessControlInterfaceType.Mercury_PW6K1IN:
                case AccessControlInterfaceType.Mercury_PW5K1IN:
                case AccessControlInterfaceType.Mercury_PW6K1DO:
                case AccessControlInterfaceType.Mercury_PW5K1DO:
                case AccessControlInterfaceType.Mercury_PW6K1R1:
                case AccessControlInterfaceType.Mercury_PW5K1R1:
                case AccessControlInterfaceType.Mercury_PW5K1R1_MAG:
                case AccessControlInterfaceType.Mercury_M5_IC:
                case AccessControlInterfaceType.Mercury_MSAC_MSACS:
                case AccessControlInterfaceType.Mercury_MSI8S:
                case AccessControlInterfaceType.Mercury_MSR8S:
                case AccessControlInterfaceType.Mercury_MP1501InterOnly:
                case AccessControlInterfaceType.Mercury_MP1502InterOnly:
                case AccessControlInterfaceType.Mercury_MP4502InterOnly:
                case AccessControlInterfaceType.Mercury_MP1501WithExpansionInterOnly:
                case AccessControlInterfaceType.Mercury_MP2500InterOnly:
                case AccessControlInterfaceType.Mercury_AD300:
                case AccessControlInterfaceType.Mercury_AD400:
                case AccessControlInterfaceType.Mercury_PIM400:
                case AccessControlInterfaceType.GatewayBle_Gateway:
                case AccessControlInterfaceType.Mercury_NDE:
                case AccessControlInterfaceType.WiQAccessDevice:
                case AccessControlInterfaceType.Mercury_PRO32IC:
                case AccessControlInterfaceType.Mercury_PRO32R2:
                case AccessControlInterfaceType.Mercury_PRO32IN:
                case AccessControlInterfaceType.Mercury_PRO32OUT:
                case AccessControlInterfaceType.Mercury_MR62e:
                case AccessControlInterfaceType.Mercury_PRO22R1:
                case AccessControlInterfaceType.Mercury_PW7K1IC:
                case AccessControlInterfaceType.Mercury_PW7K1R1:
                case AccessControlInterfaceType.Mercury_PW7K1R2:
                case AccessControlInterfaceType.Mercury_PW7K1IN:
                case AccessControlInterfaceType.Mercury_PW7K1OUT:
                case AccessControlInterfaceType.Mercury_PRO42IC:
                case AccessControlInterfaceType.Mercury_PRO42R1:
                case AccessControlInterfaceType.Mercury_PRO42R2:
                case AccessControlInterfaceType.Mercury_PRO42IN:
                case AccessControlInterfaceType.Mercury_PRO42OUT:
                case AccessControlInterfaceType.Mercury_LP1501:
                case AccessControlInterfaceType.Mercury_LP1502:
                case AccessControlInterfaceType.Mercury_LP4502:
                case AccessControlInterfaceType.Mercury_LP1501WithExpansion:
                case AccessControlInterfaceType.Mercury_LP2500:
                    // Reached for every listed type. There is no per-type difference inside the
                    // output list.
                    return typeof(MercuryOutputSpecificXml);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only the two RBH types are changed. The rewrite collapses a doubled "Axis" joined by a
        /// slash, a dash or a space. All other types return the input as it is, including null. For
        /// the RBH types, a null uniqueId throws.
        /// </summary>
        public static string FixFriendlyName(AccessControlInterfaceType interfaceType, string uniqueId)
        {
            // The enum comes from GetInterfaceType, so only the type codes "A1001" and "A1601"
            // ever reach the rewrite. The fill methods pass both hrefs and names through here, so
            // the same rewrite touches module names and friendly names.
            if (interfaceType == AccessControlInterfaceType.RBH_A1001 || interfaceType == AccessControlInterfaceType.RBH_A1601)
            {
                // Each Replace works on the previous result and scans left to right without
                // overlap. "Axis-Axis Axis" becomes "Axis Axis" after the dash pass and then
                // "Axis" after the space pass. "Axis/Axis/Axis" becomes "Axis/Axis", because the
                // first pair is consumed and the leftover "/Axis" no longer forms a pair.
                return uniqueId.Replace("Axis/Axis", "Axis").Replace("Axis-Axis", "Axis").Replace("Axis Axis", "Axis");
            }

            // Every other type, including Unknown and Invalid, returns the same reference
            // unchanged, so a null stays null here.
            return uniqueId;
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive, and the first branch that matches wins. Any code
        /// not listed gives Unknown, and a null code gives Invalid. unitModel only matters for
        /// "Onboard". With the default empty string, "Onboard" falls through to Unknown.
        /// </summary>
        public static AccessControlInterfaceType GetInterfaceType(string typeId, string unitModel = "")
        {
            // Null is ruled out first. As a result, the StartsWith call in the External branch
            // never meets null, and the later typeId != null tests always hold.
            if (typeId is null)
            {
                return AccessControlInterfaceType.Invalid;
            }
            else if (typeId == "V100")
            {
                return AccessControlInterfaceType.V_100;
            }
            else if (typeId == "V200")
            {
                return AccessControlInterfaceType.V_200;
            }
            else if (typeId == "V300")
            {
                return AccessControlInterfaceType.V_300;
            }
            else if (typeId == "MR50")
            {
                return AccessControlInterfaceType.Mercury_MR50;
            }
            else if (typeId == "MR52")
            {
                return AccessControlInterfaceType.Mercury_MR52;
            }
            else if (typeId == "MR16IN")
            {
                return AccessControlInterfaceType.Mercury_MR16IN;
            }
            else if (typeId == "MR16OUT")
            {
                return AccessControlInterfaceType.Mercury_MR16OUT;
            }
            else if (typeId == "MRDT")
            {
                return AccessControlInterfaceType.Mercury_MRDT;
            }
            else if (typeId == "M52RP")
            {
                return AccessControlInterfaceType.Mercury_M52RP;
            }
            else if (typeId == "M52SRP")
            {
                return AccessControlInterfaceType.Mercury_M52SRP;
            }
            else if (typeId == "M520In")
            {
                return AccessControlInterfaceType.Mercury_M520IN;
            }
            else if (typeId == "M516Do")
            {
                return AccessControlInterfaceType.Mercury_M516DIV42;
            }
            else if (typeId == "M516Dor")
            {
                return AccessControlInterfaceType.Mercury_M516DIV32;
            }
            else if (typeId == "M58RP")
            {
                return AccessControlInterfaceType.Mercury_M58RP;
            }
            else if (typeId == "M582K" || typeId == "M5-2K" || typeId == "M52K")
            {
                // Three spellings map to one type. The dashed and undashed forms are both listed
                // because matching is exact.
                return AccessControlInterfaceType.Mercury_M5_2K;
            }
            else if (typeId == "MR51e")
            {
                return AccessControlInterfaceType.Mercury_MR51e;
            }
            else if (typeId == "EP1501")
            {
                return AccessControlInterfaceType.Mercury_EP1501;
            }
            else if (typeId == "EP1502")
            {
                return AccessControlInterfaceType.Mercury_EP1502;
            }
            else if (typeId == "EP4502")
            {
                return AccessControlInterfaceType.Mercury_EP4502;
            }
            else if (typeId == "EP1501WithExpansion")
            {
                return AccessControlInterfaceType.Mercury_EP1501WithExpansion;
            }
            else if (typeId == "EP2500")
            {
                return AccessControlInterfaceType.Mercury_EP2500;
            }
            else if (typeId == "PW6K1IC")
            {
                return AccessControlInterfaceType.Mercury_PW6K1IC;
            }
            else if (typeId == "PW6K1IN")
            {
                return AccessControlInterfaceType.Mercury_PW6K1IN;
            }
            else if (typeId == "PW5K1IN")
            {
                return AccessControlInterfaceType.Mercury_PW5K1IN;
            }
            else if (typeId == "PW6K1OUT")
            {
                return AccessControlInterfaceType.Mercury_PW6K1DO;
            }
            else if (typeId == "PW5K1OUT")
            {
                return AccessControlInterfaceType.Mercury_PW5K1DO;
            }
            else if (typeId == "PW6K1R2")
            {
                return AccessControlInterfaceType.Mercury_PW6K1R1;
            }
            else if (typeId == "PW5K1R2")
            {
                return AccessControlInterfaceType.Mercury_PW5K1R1_MAG;
            }
            else if (typeId == "PW5K1R1")
            {
                return AccessControlInterfaceType.Mercury_PW5K1R1;
            }
            else if (typeId == "M5IC" || typeId == "M5-IC")
            {
                // Both spellings, with and without the dash, map to the same type.
                return AccessControlInterfaceType.Mercury_M5_IC;
            }
            else if (typeId == "MS-ICS")
            {
                return AccessControlInterfaceType.Mercury_MSIC_MSICS;
            }
            else if (typeId == "MS-ACS")
            {
                return AccessControlInterfaceType.Mercury_MSAC_MSACS;
            }
            else if (typeId == "MS-R8S")
            {
                return AccessControlInterfaceType.Mercury_MSR8S;
            }
            else if (typeId == "MS-I8S")
            {
                return AccessControlInterfaceType.Mercury_MSI8S;
            }
            else if (typeId == "Gateway Node")
            {
                // Matches the whole text only, so "Gateway Node" never reaches the later "Gateway"
                // branch, and the two codes give different types.
                return AccessControlInterfaceType.GatewayNode;
            }
            else if (typeId == "WiQGateway")
            {
                return AccessControlInterfaceType.WiQGateway;
            }
            else if (typeId == "WiQAccessDevice")
            {
                return AccessControlInterfaceType.WiQAccessDevice;
            }
            else if (typeId == "SmartHandleWithoutInputs")
            {
                return AccessControlInterfaceType.SallisMultiNodeBle_SmartHandleWithoutInputs;
            }
            else if (typeId == "PadlockWithoutInputs")
            {
                return AccessControlInterfaceType.SallisMultiNodeBle_PadlockWithoutInputs;
            }
            else if (typeId == "CylinderWithoutInputs")
            {
                return AccessControlInterfaceType.SallisMultiNodeBle_CylinderWithoutInputs;
            }
            else if (typeId == "CylinderWithInputs")
            {
                return AccessControlInterfaceType.SallisMultiNodeBle_CylinderWithInputs;
            }
            else if (typeId == "SmartHandleWithInputs")
            {
                return AccessControlInterfaceType.SallisMultiNodeBle_SmartHandleWithInputs;
            }
            else if (typeId == "PIM400")
            {
                return AccessControlInterfaceType.Mercury_PIM400;
            }
            else if (typeId == "Gateway")
            {
                return AccessControlInterfaceType.GatewayBle_Gateway;
            }
            else if (typeId == "AD300")
            {
                return AccessControlInterfaceType.Mercury_AD300;
            }
            else if (typeId == "AD400")
            {
                return AccessControlInterfaceType.Mercury_AD400;
            }
            else if (typeId == "NDE")
            {
                return AccessControlInterfaceType.Mercury_NDE;
            }
            else if (typeId == "STid-USB")
            {
                return AccessControlInterfaceType.STID_USBConfigurator;
            }
            else if (typeId == "STid-LXS")
            {
                return AccessControlInterfaceType.Mercury_LXSmartphone;
            }
            else if (typeId == "STid-W33")
            {
                // "STid-LXS" and "STid-W33" resolve to the same enum value, so only the stored
                // InterfaceTypeId still tells them apart.
                return AccessControlInterfaceType.Mercury_LXSmartphone;
            }
            else if (typeId == "NXT-EG")
            {
                return AccessControlInterfaceType.Mercury_NXT_EG;
            }
            else if (typeId == "NXT")
            {
                return AccessControlInterfaceType.Mercury_NXT;
            }
            else if (typeId == "TPL")
            {
                return AccessControlInterfaceType.Mercury_TPL;
            }
            else if (typeId == "TPL-P4")
            {
                return AccessControlInterfaceType.Mercury_TPL_P4;
            }
            else if (typeId == "SIM")
            {
                return AccessControlInterfaceType.Mercury_SIM;
            }
            else if (typeId == "CorbinRusswin")
            {
                return AccessControlInterfaceType.CORBIN_Russwin;
            }
            else if (typeId == "Persona")
            {
                return AccessControlInterfaceType.Persona_Marks_RobbinsElectronicLocks;
            }
            else if (typeId == "Sargent")
            {
                return AccessControlInterfaceType.Sargent_IechElectricLocks;
            }
            else if (typeId == "Tyco")
            {
                return AccessControlInterfaceType.AtronicsTycoElectronicLocks;
            }
            else if (typeId == "AA-other")
            {
                return AccessControlInterfaceType.AA_Other;
            }
            else if (typeId != null && typeId.Contains("Aperio"))
            {
                // A substring test, not an exact match. Any code containing "Aperio" anywhere,
                // such as "External-Aperio", resolves here before the later External and
                // SynergisIX checks can see it.
                return AccessControlInterfaceType.Aperio_AperioDevices;
            }
            else if (typeId == "SALTO" || typeId != null && typeId.Contains("Salto"))
            {
                // Matches exact "SALTO" or any code containing "Salto" with that casing. A code
                // like "SALTO-2" matches neither test, matches nothing below either, and ends as
                // Unknown.
                return AccessControlInterfaceType.SALTO;
            }
            else if (typeId == "A1001")
            {
                return AccessControlInterfaceType.RBH_A1001;
            }
            else if (typeId == "A1601")
            {
                return AccessControlInterfaceType.RBH_A1601;
            }
            else if (typeId == "AutoVu")
            {
                return AccessControlInterfaceType.Mercury_AutoVu;
            }
            else if (typeId == "OSDP" || typeId == "External-OSDP")
            {
                // Because this branch comes before the External one, "External-OSDP" resolves to
                // Mercury_OSDP instead of External. Moving it below would change that result.
                return AccessControlInterfaceType.Mercury_OSDP;
            }
            else if (typeId == "SynergisIX_AnalogExpander")
            {
                return AccessControlInterfaceType.SynergisIX_AnalogExpander;
            }
            else if (typeId == "SynergisIX_Controller")
            {
                return AccessControlInterfaceType.SynergisIX_Controller;
            }
            else if (typeId == "SynergisIX_InputExpander")
            {
                return AccessControlInterfaceType.SynergisIX_InputExpander;
            }
            else if (typeId == "SynergisIX_Keypad")
            {
                return AccessControlInterfaceType.SynergisIX_Keypad;
            }
            else if (typeId == "SynergisIX_OutputExpander")
            {
                return AccessControlInterfaceType.SynergisIX_OutputExpander;
            }
            else if (typeId == "SynergisIX_ReaderExpander")
            {
                return AccessControlInterfaceType.SynergisIX_ReaderExpander;
            }
            else if (typeId == "SynergisIX_Controller_CTRL_DIN")
            {
                return AccessControlInterfaceType.SynergisIX_Controller_CTRL_DIN;
            }
            else if (typeId == "SynergisIX_Controller_CTRL_DIN_1D")
            {
                return AccessControlInterfaceType.SynergisIX_Controller_CTRL_1D_DIN;
            }
            else if (typeId == "SynergisIX_ReaderExpander_RDM2_DIN")
            {
                return AccessControlInterfaceType.SynergisIX_ReaderExpander_RDM2_DIN;
            }
            else if (typeId?.StartsWith("SynergisIX") == true)
            {
                // Catches any remaining code that starts with "SynergisIX", so it must stay after
                // the exact SynergisIX branches. For example, "SynergisIX_Keypad2" gives
                // SynergisIX_Unknown, not Unknown.
                return AccessControlInterfaceType.SynergisIX_Unknown;
            }
            else if (typeId == "External" || typeId.StartsWith("External-"))
            {
                // Matches exact "External" or the "External-" prefix. "ExternalBus" matches
                // neither and ends as Unknown, while "External-OSDP" never gets this far.
                return AccessControlInterfaceType.External;
            }
            else if (typeId == "LP1501")
            {
                return AccessControlInterfaceType.Mercury_LP1501;
            }
            else if (typeId == "LP1502")
            {
                return AccessControlInterfaceType.Mercury_LP1502;
            }
            else if (typeId == "LP4502")
            {
                return AccessControlInterfaceType.Mercury_LP4502;
            }
            else if (typeId == "LP1501WithExpansion")
            {
                return AccessControlInterfaceType.Mercury_LP1501WithExpansion;
            }
            else if (typeId == "LP2500")
            {
                return AccessControlInterfaceType.Mercury_LP2500;
            }
            else if (typeId == "PRO32IC")
            {
                return AccessControlInterfaceType.Mercury_PRO32IC;
            }
            else if (typeId == "PRO32R2")
            {
                return AccessControlInterfaceType.Mercury_PRO32R2;
            }
            else if (typeId == "PRO32IN")
            {
                return AccessControlInterfaceType.Mercury_PRO32IN;
            }
            else if (typeId == "PRO32OUT")
            {
                return AccessControlInterfaceType.Mercury_PRO32OUT;
            }
            else if (typeId == "PRO22R1")
            {
                return AccessControlInterfaceType.Mercury_PRO22R1;
            }
            else if (typeId == "Schlage" || typeId == "SchlageIP")
            {
                // Both "Schlage" and "SchlageIP" resolve to SchlageIP.
                return AccessControlInterfaceType.SchlageIP;
            }
            else if (typeId == "PW7K1IC")
            {
                return AccessControlInterfaceType.Mercury_PW7K1IC;
            }
            else if (typeId == "PRO42IC")
            {
                return AccessControlInterfaceType.Mercury_PRO42IC;
            }
            else if (typeId == "PW7K1R1")
            {
                return AccessControlInterfaceType.Mercury_PW7K1R1;
            }
            else if (typeId == "PW7K1R2")
            {
                return AccessControlInterfaceType.Mercury_PW7K1R2;
            }
            else if (typeId == "PW7K1IN")
            {
                return AccessControlInterfaceType.Mercury_PW7K1IN;
            }
            else if (typeId == "PW7K1OUT")
            {
                return AccessControlInterfaceType.Mercury_PW7K1OUT;
            }
            else if (typeId == "PRO42R1")
            {
                return AccessControlInterfaceType.Mercury_PRO42R1;
            }
            else if (typeId == "PRO42R2")
            {
                return AccessControlInterfaceType.Mercury_PRO42R2;
            }
            else if (typeId == "PRO42IN")
            {
                return AccessControlInterfaceType.Mercury_PRO42IN;
            }
            else if (typeId == "PRO42OUT")
            {
                return AccessControlInterfaceType.Mercury_PRO42OUT;
            }
            else if (typeId == "OnboardIO")
            {
                // An exact match, so "OnboardIO" is told apart from "Onboard" and does not depend
                // on unitModel.
                return AccessControlInterfaceType.Onboard_OnboardIO;
            }
            else if (typeId == "MP1501")
            {
                return AccessControlInterfaceType.Mercury_MP1501InterOnly;
            }
            else if (typeId == "MP1502")
            {
                return AccessControlInterfaceType.Mercury_MP1502InterOnly;
            }
            else if (typeId == "MP4502")
            {
                return AccessControlInterfaceType.Mercury_MP4502InterOnly;
            }
            else if (typeId == "MP1501WithExpansion")
            {
                return AccessControlInterfaceType.Mercury_MP1501WithExpansionInterOnly;
            }
            else if (typeId == "MP2500")
            {
                return AccessControlInterfaceType.Mercury_MP2500InterOnly;
            }
            else if (typeId == "Onboard" && unitModel == "A1210 Powered by Lantedor")
            {
                // Needs both the code "Onboard" and the exact model text, compared ordinally. Any
                // other model string, including a different casing or extra spaces, skips all four
                // Onboard branches.
                return AccessControlInterfaceType.Onboard_A1210;
            }
            else if (typeId == "Onboard" && unitModel == "A1610 Powered by Lantedor")
            {
                return AccessControlInterfaceType.Onboard_A1610;
            }
            else if (typeId == "Onboard" && unitModel == "A1710 Powered by Lantedor")
            {
                return AccessControlInterfaceType.Onboard_A1710;
            }
            else if (typeId == "Onboard" && unitModel == "A1810 Powered by Lantedor")
            {
                return AccessControlInterfaceType.Onboard_A1810;
            }
            else if (typeId == "MR62e")
            {
                return AccessControlInterfaceType.Mercury_MR62e;
            }

            // Reached by every non-null code that matched nothing above, including the empty
            // string and "Onboard" with an unrecognised model.
            return AccessControlInterfaceType.Unknown;
        }

        /// <summary>
        /// Builds a readable name from an href path. Outer slashes are dropped, and a leading
        /// "Devices" segment is skipped together with the segment after it. The rest are joined by
        /// alternating separators. Example: "/Devices/Bus/Port1/Mod2/In3" gives "Port1 Mod2-In3",
        /// and "a/b/c" gives "a b-c".
        /// </summary>
        public static string MakeFriendlyName(string href)
        {
            var nameBuilder = new StringBuilder();
            // A null href throws here. The fill methods only reach this when FriendlyName is
            // empty, and they pass Href after removing SkipName.
            var names = href.TrimStart('/').TrimEnd('/').Split('/');
            // Even indexes take a space and odd ones a dash, so the output alternates " " and "-"
            // between segments.
            var separators = new[] { " ", "-" };
            // i indexes into names, starting at the first segment left after the outer slashes are
            // trimmed.
            var i = 0;

            // Skipping by two keeps i even at the start of the loop. The first join is therefore
            // always a space in both cases.
            if (names[i] == "Devices")
            {
                // The segment after "Devices" is dropped without being checked. "Devices/Foo/X/Y"
                // therefore gives "X Y", just as "Devices/Bus/X/Y" would.
                i += 2;
            }

            // Stops before the last segment. When the skip leaves i at or past the end, as with
            // "/Devices/Bus/" giving the names "Devices" and "Bus", the loop does not run and only
            // the last segment, "Bus", is returned.
            while (i < names.Length - 1)
            {
                // Empty segments are written too. A doubled slash in "a//b" therefore gives "a
                // -b", with an empty middle part.
                nameBuilder.Append(names[i]);
                // The separator depends on the absolute segment index i, not on how many segments
                // have been written so far.
                nameBuilder.Append(separators[i % 2]);

                i++;
            }

            // The last segment is written with no separator after it. For an empty href, Split
            // yields one empty segment, so the result is an empty string.
            nameBuilder.Append(names[names.Length - 1]);

            // A single segment such as "In3" has no separators at all and comes back unchanged.
            return nameBuilder.ToString();
        }

        /// <summary>
        /// Returns false only for the six listed types. Their module names carry no "TypeId-"
        /// prefix, and every other type, including Unknown and Invalid, is prefixed.
        /// </summary>
        public static bool PrefixNeededOnInterfaceModuleName(AccessControlInterfaceType type)
        {
            // Any type not among these six, including the RBH types, is prefixed, for example
            // "A1001-Axis1". Adding a type to this list removes the "TypeId-" prefix from every
            // module name the fill methods build for it.
            return !(type == AccessControlInterfaceType.Mercury_LXSmartphone ||
                     type == AccessControlInterfaceType.STID_USBConfigurator ||
                     type == AccessControlInterfaceType.Mercury_SIM ||
                     type == AccessControlInterfaceType.Sargent_IechElectricLocks ||
                     type == AccessControlInterfaceType.Aperio_AperioDevices ||
                     type == AccessControlInterfaceType.SALTO);
        }

        /// <summary>
        /// There's a couple of custom fields that are always either send by the unit or the driver but requiring them all the time but not receiving them is not comfortable as it would
        /// rely on the driver/fw to get everything right. We'd rather add it manually. This helper does just that.
        /// </summary>
        public static IEnumerable<CustomFieldDefinition> FixDescriptorCustomFieldsBecauseOfMissingInfoFromUnit(this IEnumerable<CustomFieldDefinition> customFieldsToSync)
        {
            // Only the definitions missing from customFieldsToSync go in here. A field the unit
            // already reported keeps its own type and settings and is never duplicated by this
            // helper.
            var customFieldsToAdd = new List<CustomFieldDefinition>();
            
            // Each check matches on field name and entity type together. A "SpecialAccessMode"
            // reported for doors does not count for input descriptors, and the reverse also holds.
            // Each pair is therefore filled in on its own.
            if (!customFieldsToSync.Any(cf => cf.FieldName == "SpecialAccessMode" && cf.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.InputDescriptor))
            {
                // Every definition this method adds uses GroupPriority 1 and is neither mandatory
                // nor unique. Only the field type, entity and name vary. A null customFieldsToSync
                // throws ArgumentNullException at the first Any check, before anything is added.
                customFieldsToAdd.Add(new CustomFieldDefinition {CustomFieldType = Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Boolean, EntityType = Lantedor.Synergis.Common.Enumerations.EntityType.InputDescriptor, FieldName = "SpecialAccessMode", GroupPriority = 1, IsMandatory = false, IsUnique = false});
            }

            // FieldName is compared with ==, which is ordinal and case-sensitive. A reported
            // "specialaccessmode" therefore does not count, and this definition is still added. A
            // null element in the sequence throws inside these lambdas.
            if (!customFieldsToSync.Any(cf => cf.FieldName == "SpecialAccessMode" && cf.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.Door))
            {
                customFieldsToAdd.Add(new CustomFieldDefinition {CustomFieldType = Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Boolean, EntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Door, FieldName = "SpecialAccessMode", GroupPriority = 1, IsMandatory = false, IsUnique = false});
            }

            // Only the door entity is checked for the two date fields. A date field reported for
            // another entity does not stop these from being added.
            if (!customFieldsToSync.Any(cf => cf.FieldName == "ActivationDate" && cf.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.Door))
            {
                // When the unit leaves out ActivationDate, two definitions are added under the
                // same name and entity, one typed DateTime and one typed String. The same happens
                // for ExpirationDate below. Code that reads the result keyed only by name and
                // entity will see both.
                customFieldsToAdd.Add(new CustomFieldDefinition {CustomFieldType = Sentinel.Common.Interfaces.CustomFields.CustomFieldType.DateTime, EntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Door, FieldName = "ActivationDate", GroupPriority = 1, IsMandatory = false, IsUnique = false});
                customFieldsToAdd.Add(new CustomFieldDefinition {CustomFieldType = Sentinel.Common.Interfaces.CustomFields.CustomFieldType.String, EntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Door, FieldName = "ActivationDate", GroupPriority = 1, IsMandatory = false, IsUnique = false});
            }

            // Same pair-adding rule as for ActivationDate: one DateTime and one String definition
            // are added when no ExpirationDate door field is reported.
            if (!customFieldsToSync.Any(cf => cf.FieldName == "ExpirationDate" && cf.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.Door))
            {
                customFieldsToAdd.Add(new CustomFieldDefinition {CustomFieldType = Sentinel.Common.Interfaces.CustomFields.CustomFieldType.DateTime, EntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Door, FieldName = "ExpirationDate", GroupPriority = 1, IsMandatory = false, IsUnique = false});
                customFieldsToAdd.Add(new CustomFieldDefinition {CustomFieldType = Sentinel.Common.Interfaces.CustomFields.CustomFieldType.String, EntityType = Lantedor.Synergis.Common.Enumerations.EntityType.Door, FieldName = "ExpirationDate", GroupPriority = 1, IsMandatory = false, IsUnique = false});
            }

            // PassageMode is checked against output descriptors only, and is added as an Integer
            // field.
            if (!customFieldsToSync.Any(cf => cf.FieldName == "PassageMode" && cf.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.OutputDescriptor))
            {
                // With an empty input, the result holds seven definitions in this order:
                // SpecialAccessMode for input descriptors and then for doors, ActivationDate and
                // ExpirationDate for doors with two definitions each, and finally PassageMode.
                customFieldsToAdd.Add(new CustomFieldDefinition {CustomFieldType = Sentinel.Common.Interfaces.CustomFields.CustomFieldType.Integer, EntityType = Lantedor.Synergis.Common.Enumerations.EntityType.OutputDescriptor, FieldName = "PassageMode", GroupPriority = 1, IsMandatory = false, IsUnique = false});
            }

            // The result is a lazy Concat, so the caller's sequence is never changed. The input is
            // enumerated once by every Any check above and again when the result is read, so it
            // must be safe to enumerate more than once.
            return customFieldsToSync.Concat(customFieldsToAdd);
        }
    }
}
