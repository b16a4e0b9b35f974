using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace OnvifServicesLatest.Media {
    [Serializable()]
    [GeneratedCode("svcutil", "4.0.30319.18020")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [XmlType(AnonymousType=true, Namespace="http://www.onvif.org/ver10/media/wsdl")]
    public class GetVideoEncoderConfigurationResponse {
        
        private VideoEncoderConfiguration configurationField;
        
        /// <remarks/>
        [XmlElement(Order=0)]
        public VideoEncoderConfiguration Configuration {
            get {
                return this.configurationField;
            }
            set {
                this.configurationField = value;
            }
        }
    }
}
