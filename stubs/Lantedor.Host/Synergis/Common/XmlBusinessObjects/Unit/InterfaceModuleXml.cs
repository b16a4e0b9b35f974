// Stand-in for the host platform's XML of an interface module entity, and the type of specific settings each interface type uses.
using System;
using System.IO;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.XmlBusinessObjects.InterfaceModule;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.Unit
{
    [XmlRoot("InterfaceModule")]
    public class InterfaceModuleXml
    {
        /// <summary>The module is to be deleted once the unit has taken the change.</summary>
        public bool ToBeDeleted { get; set; }

        public static InterfaceModuleXml Deserialize(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return new InterfaceModuleXml();
            using (var reader = new StringReader(xml))
                return (InterfaceModuleXml)new XmlSerializer(typeof(InterfaceModuleXml)).Deserialize(reader);
        }

        /// <summary>The class of specific settings for an interface type; null for types that have none.</summary>
        public static Type GetXmlType(AccessControlInterfaceType type)
        {
            switch (type)
            {
                case AccessControlInterfaceType.Mercury_EP1501WithExpansion: return typeof(MercuryEP1501WithExpansionXml);
                case AccessControlInterfaceType.Mercury_EP1502: return typeof(MercuryEP1502Xml);
                case AccessControlInterfaceType.Mercury_EP2500: return typeof(MercuryEP2500Xml);
                case AccessControlInterfaceType.Mercury_EP4502: return typeof(MercuryEP4502Xml);
                case AccessControlInterfaceType.Mercury_LP1501WithExpansion: return typeof(MercuryLP1501WithExpansionXml);
                case AccessControlInterfaceType.Mercury_LP1502: return typeof(MercuryLP1502Xml);
                case AccessControlInterfaceType.Mercury_LP2500: return typeof(MercuryLP2500Xml);
                case AccessControlInterfaceType.Mercury_LP4502: return typeof(MercuryLP4502Xml);
                case AccessControlInterfaceType.Mercury_M5_IC: return typeof(MercuryM5ICXml);
                case AccessControlInterfaceType.Mercury_MSIC_MSICS: return typeof(MercuryMSICSXml);
                case AccessControlInterfaceType.MercuryLockGateway:
                case AccessControlInterfaceType.MercuryLockInterfaceFullStepMode:
                case AccessControlInterfaceType.MercuryLockInterfaceHalfStepMode:
                case AccessControlInterfaceType.MercuryLockInterfaceStrawMode:
                    return typeof(MercuryLockInterfaceXml);
            }
            var name = type.ToString();
            if (name.StartsWith("Mercury", StringComparison.Ordinal))
                return name.EndsWith("IP", StringComparison.Ordinal) ? typeof(MercuryIPInterfaceXml) : typeof(MercuryInterfaceXml);
            return null;
        }
    }
}
