using System.Xml.Serialization;

namespace OnvifServicesLatest.Media
{
    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("svcutil", "4.0.30319.18020")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.onvif.org/ver10/media/wsdl")]
    public class AddAudioOutputConfiguration
    {
        [XmlElement(Order = 0)]
        public string ProfileToken { get; set; }

        [XmlElement(Order = 1)]
        public string ConfigurationToken { get; set; }
    }
}
