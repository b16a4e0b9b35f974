/*
 * Holds an unchangeable snapshot of one input device's settings and status, all set through the
 * constructor and exposed as get-only properties. With produces a modified copy in which every
 * argument left null keeps the current value. A caller therefore changes only the fields it names;
 * for example, model.With(IsActive: true) copies everything else unchanged.
 */
using System;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.AccessControl.Extensions.Talrorix
{
    public sealed class SMCInputModel
	{
		public bool CanChangeNONC { get; }

        public string Description { get; }

		public bool Disabled { get; }

		public string FriendlyName { get; }

		public string Href { get; }

		public Guid? InterfaceGuid { get; }

		public string InterfaceHref { get; }

		public string InterfaceTypeId { get; }

		public bool IsActive { get; }

		public bool IsCut { get; }

		public bool IsNormallyOpen { get; }

		public bool IsShorted { get; }

		public bool IsSupervised { get; }

		public bool IsTroubleUnknown { get; }

		public bool Licensed { get; }

		public string Manufacturer { get; }

		public bool OriginallyOnline { get; }

		public string SpecificXmlInfo { get; }

        public ESupervisedInput SupervisedCapabilities { get; }

		public Lantedor.Synergis.Common.Enumerations.DeviceType Type { get; }

		/// <summary>
		/// The parameter order differs from the property order. The shared device fields come
		/// first, then Type, then the input-specific flags and SupervisedCapabilities, so
		/// positional calls must follow this signature rather than the property list.
		/// </summary>
		public SMCInputModel(string Description, bool Disabled, string FriendlyName, string Href, Guid? InterfaceGuid, string InterfaceHref, string InterfaceTypeId, bool Licensed, string Manufacturer, bool OriginallyOnline, string SpecificXmlInfo, Lantedor.Synergis.Common.Enumerations.DeviceType Type, bool CanChangeNONC, bool IsActive, bool IsCut, bool IsNormallyOpen, bool IsShorted, bool IsSupervised, bool IsTroubleUnknown, ESupervisedInput SupervisedCapabilities)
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
            this.CanChangeNONC = CanChangeNONC;
            this.IsActive = IsActive;
            this.IsCut = IsCut;
            this.IsNormallyOpen = IsNormallyOpen;
            this.IsShorted = IsShorted;
            this.IsSupervised = IsSupervised;
            this.IsTroubleUnknown = IsTroubleUnknown;
            this.SupervisedCapabilities = SupervisedCapabilities;
        }

        /// <summary>
        /// Every parameter is nullable and defaults to null, which means "keep this instance's
        /// value". As a result, With cannot set a string, InterfaceGuid or any other field to null,
        /// because null always falls back to the current value. An explicit false or an empty
        /// string is passed through, since only null triggers the fallback.
        /// </summary>
        public SMCInputModel With(string Description = null, bool? Disabled = new bool?(), string FriendlyName = null, string Href = null, Guid? InterfaceGuid = new Guid?(), string InterfaceHref = null, string InterfaceTypeId = null, bool? Licensed = new bool?(), string Manufacturer = null, bool? OriginallyOnline = new bool?(), string SpecificXmlInfo = null, Lantedor.Synergis.Common.Enumerations.DeviceType? Type = null, bool? CanChangeNONC = new bool?(), bool? IsActive = new bool?(), bool? IsCut = new bool?(), bool? IsNormallyOpen = new bool?(), bool? IsShorted = new bool?(), bool? IsSupervised = new bool?(), bool? IsTroubleUnknown = new bool?(), ESupervisedInput? SupervisedCapabilities = new ESupervisedInput?())
		{
			// The original is never modified. For example, With(Disabled: false, FriendlyName:
			// "Input A") on a disabled input yields a new model with Disabled false and the new
			// name, with the other eighteen values copied.
			return new SMCInputModel(Description ?? this.Description, (Disabled ?? this.Disabled), FriendlyName ?? this.FriendlyName, Href ?? this.Href, InterfaceGuid ?? this.InterfaceGuid, InterfaceHref ?? this.InterfaceHref, InterfaceTypeId ?? this.InterfaceTypeId, (Licensed ?? this.Licensed), Manufacturer ?? this.Manufacturer, (OriginallyOnline ?? this.OriginallyOnline), SpecificXmlInfo ?? this.SpecificXmlInfo, (Type ?? this.Type), (CanChangeNONC ?? this.CanChangeNONC), (IsActive ?? this.IsActive), (IsCut ?? this.IsCut), (IsNormallyOpen ?? this.IsNormallyOpen), (IsShorted ?? this.IsShorted), (IsSupervised ?? this.IsSupervised), (IsTroubleUnknown ?? this.IsTroubleUnknown), (SupervisedCapabilities ?? this.SupervisedCapabilities));
		}
	}
}
