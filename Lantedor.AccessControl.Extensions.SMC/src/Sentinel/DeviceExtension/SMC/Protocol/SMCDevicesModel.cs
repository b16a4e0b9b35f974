/*
 * Holds the unit's devices as three immutable maps keyed by Href, built from the device-list XML.
 * Parse reads each list and maps named child elements through small helpers. These helpers turn a
 * missing element into null, false or a fallback enum, and Parse then hands the sequences to the
 * constructor, which indexes them. Malformed values are not skipped: they throw and fail the whole
 * parse.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// The devices (inputs, outputs, readers) the unit reports (HardwareInquiry), each keyed by its
    /// <c>Href</c>, the unique id the descriptors keep.
    /// </summary>
    public sealed class SMCDevicesModel
    {
        public SMCDevicesModel(IEnumerable<SMCInputModel> inputs, IEnumerable<SMCOutputModel> outputs, IEnumerable<SMCReaderModel> readers)
        {
            // ToImmutableDictionary throws when two devices of one kind share an Href or when one
            // has a null Href. Inputs, outputs and readers are separate maps, so the same Href may
            // appear in more than one of them.
            Inputs = inputs.ToImmutableDictionary(x => x.Href);
            Outputs = outputs.ToImmutableDictionary(x => x.Href);
            Readers = readers.ToImmutableDictionary(x => x.Href);
        }

        public ImmutableDictionary<string, SMCInputModel> Inputs { get; }

        public ImmutableDictionary<string, SMCOutputModel> Outputs { get; }

        public ImmutableDictionary<string, SMCReaderModel> Readers { get; }

        /// <summary>
        /// Reads the unit's answer: a <c>Devices</c> element holding <c>Inputs/Input</c>, <c>Outputs/Output</c>
        /// and <c>Readers/Reader</c> elements whose child elements are named after the model properties.
        /// </summary>
        public static SMCDevicesModel Parse(XElement devices)
        {
            // A missing list element yields no items instead of an error. For example, an answer
            // without Readers gives an empty Readers map.
            IEnumerable<XElement> Items(string list, string item) => devices.Element(list)?.Elements(item) ?? Enumerable.Empty<XElement>();

            // Arguments are passed by position, so their order must match each model constructor.
            // A missing Type falls back to the kind's own DeviceType. ConfigurableReaderTypes
            // parses each child's text whatever the child is named. Secured becomes an empty
            // string when absent, so it is never null.
            return new SMCDevicesModel(
                Items("Inputs", "Input").Select(e => new SMCInputModel(
                    Str(e, "Description"), Bool(e, "Disabled"), Str(e, "FriendlyName"), Str(e, "Href"), Guid(e, "InterfaceGuid"),
                    Str(e, "InterfaceHref"), Str(e, "InterfaceTypeId"), Bool(e, "Licensed"), Str(e, "Manufacturer"), Bool(e, "OriginallyOnline"),
                    Str(e, "SpecificXmlInfo"), Enum(e, "Type", DeviceType.Input), Bool(e, "CanChangeNONC"), Bool(e, "IsActive"), Bool(e, "IsCut"),
                    Bool(e, "IsNormallyOpen"), Bool(e, "IsShorted"), Bool(e, "IsSupervised"), Bool(e, "IsTroubleUnknown"),
                    Enum(e, "SupervisedCapabilities", default(ESupervisedInput)))),
                Items("Outputs", "Output").Select(e => new SMCOutputModel(
                    Str(e, "Description"), Bool(e, "Disabled"), Str(e, "FriendlyName"), Str(e, "Href"), Guid(e, "InterfaceGuid"),
                    Str(e, "InterfaceHref"), Str(e, "InterfaceTypeId"), Bool(e, "Licensed"), Str(e, "Manufacturer"), Bool(e, "OriginallyOnline"),
                    Str(e, "SpecificXmlInfo"), Enum(e, "Type", DeviceType.Output), Enum(e, "StateOnStartup", default(OutputState)))),
                Items("Readers", "Reader").Select(e => new SMCReaderModel(
                    Str(e, "Description"), Bool(e, "Disabled"), Str(e, "FriendlyName"), Str(e, "Href"), Guid(e, "InterfaceGuid"),
                    Str(e, "InterfaceHref"), Str(e, "InterfaceTypeId"), Bool(e, "Licensed"), Str(e, "Manufacturer"), Bool(e, "OriginallyOnline"),
                    Str(e, "SpecificXmlInfo"), Enum(e, "Type", DeviceType.Reader), Enum(e, "ReaderType", default(DeviceReaderType)),
                    (e.Element("ConfigurableReaderTypes")?.Elements() ?? Enumerable.Empty<XElement>())
                        .Select(t => (DeviceReaderType)System.Enum.Parse(typeof(DeviceReaderType), t.Value)).ToList(),
                    Enum(e, "EncryptionStatus", default(DeviceReaderEncryptionStatus)), Str(e, "Secured") ?? string.Empty)));
        }

        /// <summary>
        /// Gives null when the element is missing and an empty string when the element is empty.
        /// </summary>
        private static string Str(XElement e, string name) => e.Element(name)?.Value;

        /// <summary>
        /// A missing element means false. Present text goes to bool.Parse, which accepts true or
        /// false in any letter case and throws on anything else, an empty element included.
        /// </summary>
        private static bool Bool(XElement e, string name) => e.Element(name) is XElement v && bool.Parse(v.Value);

        /// <summary>
        /// A missing or empty element gives null. Any other text must be a valid guid, or
        /// Guid.Parse throws.
        /// </summary>
        private static Guid? Guid(XElement e, string name) => e.Element(name) is XElement v && v.Value.Length > 0 ? System.Guid.Parse(v.Value) : (Guid?)null;

        /// <summary>
        /// A missing element gives the fallback. Present text is parsed as a case-sensitive member
        /// name or a number, and an unknown name throws.
        /// </summary>
        private static T Enum<T>(XElement e, string name, T fallback) where T : struct
            => e.Element(name) is XElement v ? (T)System.Enum.Parse(typeof(T), v.Value) : fallback;
    }
}
