/*
 * Wraps an SMC input descriptor for the extension framework. New device XML replaces the
 * descriptor only when it changes what the input reports: its contact type, supervision, licensing
 * or normalized specific XML.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Sentinel.Common.Config;
    using Lantedor.AccessControl.Interfaces.Devices;

    public class SMCInputExtension : InputExtensionBase
    {
        public SMCInputExtension(IOutPortOfExtensionEvents eventTarget, SMCInputDescriptor descriptor) : base(eventTarget, descriptor, descriptor.UniqueID)
        {
        }

        /// <summary>
        /// The new XML is applied to a clone, and the clone is compared with the current
        /// descriptor. If any compared property differs, the clone becomes the descriptor and the
        /// method returns true. Otherwise the original stays and the method returns false.
        /// </summary>
        public bool WithSpecificSettings(String strXmlData)
        {
            SMCInputDescriptor cloned = (Descriptor as ICloneable).Clone() as SMCInputDescriptor;
            SMCInputDescriptor original = this.Descriptor as SMCInputDescriptor;
            cloned.XmlData = strXmlData;

            if (cloned.NormallyOpen != original.NormallyOpen || cloned.Supervised != original.Supervised ||
                cloned.SupervisedCapability != original.SupervisedCapability || cloned.IsLicensed != original.IsLicensed ||
                RemoveCharactersThatAreStupid(cloned.SpecificXmlInfo) != RemoveCharactersThatAreStupid(original.SpecificXmlInfo))
            {
                this.Descriptor = cloned;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Strips carriage returns and line feeds, so that line-ending differences alone do not
        /// count as a change. For example, "&lt;a&gt;\r\n&lt;/a&gt;" and "&lt;a&gt;\n&lt;/a&gt;"
        /// both become "&lt;a&gt;&lt;/a&gt;". A null value stays null.
        /// </summary>
        private static string RemoveCharactersThatAreStupid(string xml)
        {
            return xml?.Replace("\r", "")?.Replace("\n", "");
        }
    }
}
