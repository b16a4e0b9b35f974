/*
 * Holds one reader device's settings: the shared device fields plus its current reader type, the
 * reader types it can be switched to, its encryption status and a Secured string. Every property
 * except EncryptionStatus is fixed at construction. With builds a new model from this one, taking
 * each non-null argument in place of the current value.
 */
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    /// <summary>
    /// Unlike the input and output models, this class is not sealed and has one settable property,
    /// so an instance may change after construction.
    /// </summary>
    public class SMCReaderModel
    {
        #region Properties accessors

        public string Description { get; }

        public bool Disabled { get; }

        public string FriendlyName { get; }

        public string Href { get; }

        public Guid? InterfaceGuid { get; }

        public string InterfaceHref { get; }

        public string InterfaceTypeId { get; }

        public bool Licensed { get; }

        public string Manufacturer { get; }

        public bool OriginallyOnline { get; }

        public string SpecificXmlInfo { get; }

        public DeviceType Type { get; }

        public string Secured { get; }

        public DeviceReaderType ReaderType { get; }

        /// <summary>
        /// The constructor stores the list reference it is given, and With passes the same
        /// reference on when no list is supplied. The original and its copies therefore share one
        /// list, and a change made through any of them shows in all.
        /// </summary>
        public List<DeviceReaderType> ConfigurableReaderTypes { get; }

        /// <summary>
        /// This is the only property with a setter. With copies whatever value it holds when With
        /// is called, and later sets on either object do not affect the other.
        /// </summary>
        public DeviceReaderEncryptionStatus EncryptionStatus { get; set; }


        /// <summary>
        /// Secured is the last parameter and is optional, so callers that omit it get its default.
        /// </summary>
        public SMCReaderModel(string Description, bool Disabled, string FriendlyName, string Href, Guid? InterfaceGuid, string InterfaceHref, string InterfaceTypeId, bool Licensed, string Manufacturer, bool OriginallyOnline, string SpecificXmlInfo, DeviceType Type, DeviceReaderType ReaderType, List<DeviceReaderType> ConfigurableReaderTypes, DeviceReaderEncryptionStatus EncryptionStatus, string Secured = "")
        {
            this.Description = Description;
            this.Disabled = Disabled;
            this.FriendlyName = FriendlyName;
            this.Href = Href;
            this.InterfaceGuid = InterfaceGuid;
            this.InterfaceHref = InterfaceHref;
            this.InterfaceTypeId = InterfaceTypeId;
            this.Licensed = Licensed;
            this.Manufacturer = Manufacturer;
            this.OriginallyOnline = OriginallyOnline;
            this.SpecificXmlInfo = SpecificXmlInfo;
            this.Type = Type;
            this.Secured = Secured;
            this.ReaderType = ReaderType;
            this.ConfigurableReaderTypes = ConfigurableReaderTypes;
            this.EncryptionStatus = EncryptionStatus;
        }

        #endregion

        /// <summary>
        /// As in the other models, null means "keep the current value", so With cannot reset a
        /// field to null. In particular, ConfigurableReaderTypes cannot be dropped this way.
        /// </summary>
        public SMCReaderModel With(string Description = null, bool? Disabled = new bool?(), string FriendlyName = null, string Href = null, Guid? InterfaceGuid = new Guid?(), string InterfaceHref = null, string InterfaceTypeId = null, bool? Licensed = new bool?(), string Manufacturer = null, bool? OriginallyOnline = new bool?(), string SpecificXmlInfo = null, DeviceType? Type = null, DeviceReaderType? ReaderType = null, List<DeviceReaderType> ConfigurableReaderTypes = null, DeviceReaderEncryptionStatus? EncryptionStatus = null)
		{
			// ReaderType and EncryptionStatus arrive as nullable enums, so any value given,
			// including the enum's zero value, replaces the current one; only an omitted argument
			// keeps it.
			return new SMCReaderModel(Description ?? this.Description, (Disabled ?? this.Disabled), FriendlyName ?? this.FriendlyName, Href ?? this.Href, InterfaceGuid ?? this.InterfaceGuid, InterfaceHref ?? this.InterfaceHref, InterfaceTypeId ?? this.InterfaceTypeId, (Licensed ?? this.Licensed), Manufacturer ?? this.Manufacturer, (OriginallyOnline ?? this.OriginallyOnline), SpecificXmlInfo ?? this.SpecificXmlInfo, (Type ?? this.Type), (ReaderType ?? this.ReaderType), ConfigurableReaderTypes ?? this.ConfigurableReaderTypes, EncryptionStatus ?? this.EncryptionStatus, "");
		}
    }
}
