/*
 * Holds an unchangeable snapshot of one output device's settings, including the state it takes on
 * startup, all set through the constructor and exposed as get-only properties. With returns a copy
 * in which each non-null argument replaces the matching value and each null one keeps the current
 * value.
 */
using Lantedor.Synergis.Common.Enumerations;
using System;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    public sealed class SMCOutputModel
	{
		public string Description
		{
			get;
		}

		public bool Disabled
		{
			get;
		}

		public string FriendlyName
		{
			get;
		}

		public string Href
		{
			get;
		}

		public Guid? InterfaceGuid
		{
			get;
		}

		public string InterfaceHref
		{
			get;
		}

		public string InterfaceTypeId
		{
			get;
		}

		public bool Licensed
		{
			get;
		}

		public string Manufacturer
		{
			get;
		}

		public bool OriginallyOnline
		{
			get;
		}

		public string SpecificXmlInfo
		{
			get;
		}

		/// <summary>
		/// Set only through the last constructor parameter. With keeps it unless a non-null
		/// OutputState is passed.
		/// </summary>
		public Lantedor.Synergis.Common.Enumerations.OutputState StateOnStartup
		{
			get;
		}

		public Lantedor.Synergis.Common.Enumerations.DeviceType Type
		{
			get;
		}

		public SMCOutputModel(string Description, bool Disabled, string FriendlyName, string Href, Guid? InterfaceGuid, string InterfaceHref, string InterfaceTypeId, bool Licensed, string Manufacturer, bool OriginallyOnline, string SpecificXmlInfo, Lantedor.Synergis.Common.Enumerations.DeviceType Type, Lantedor.Synergis.Common.Enumerations.OutputState StateOnStartup)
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
			this.StateOnStartup = StateOnStartup;
		}

		/// <summary>
		/// Because null means "keep", With cannot clear Description, InterfaceGuid or other
		/// nullable fields. Getting a null there requires calling the constructor directly.
		/// </summary>
		public SMCOutputModel With(string Description = null, bool? Disabled = new bool?(), string FriendlyName = null, string Href = null, Guid? InterfaceGuid = new Guid?(), string InterfaceHref = null, string InterfaceTypeId = null, bool? Licensed = new bool?(), string Manufacturer = null, bool? OriginallyOnline = new bool?(), string SpecificXmlInfo = null, Lantedor.Synergis.Common.Enumerations.DeviceType? Type = null, Lantedor.Synergis.Common.Enumerations.OutputState? StateOnStartup = new Lantedor.Synergis.Common.Enumerations.OutputState?())
		{
			// Example: With(Licensed: true) on an unlicensed output yields a new model that
			// differs only in Licensed, with the other twelve values copied.
			return new SMCOutputModel(Description ?? this.Description, (Disabled ?? this.Disabled), FriendlyName ?? this.FriendlyName, Href ?? this.Href, InterfaceGuid ?? this.InterfaceGuid, InterfaceHref ?? this.InterfaceHref, InterfaceTypeId ?? this.InterfaceTypeId, (Licensed ?? this.Licensed), Manufacturer ?? this.Manufacturer, (OriginallyOnline ?? this.OriginallyOnline), SpecificXmlInfo ?? this.SpecificXmlInfo, (Type ?? this.Type), (StateOnStartup ?? this.StateOnStartup));
		}
	}
}
