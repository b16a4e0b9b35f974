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
    public class RemoveAudioDecoderConfiguration {
        
        private string profileTokenField;
        
        /// <remarks/>
        [XmlElement(Order=0)]
        public string ProfileToken {
            get {
                return this.profileTokenField;
            }
            set {
                this.profileTokenField = value;
            }
        }
    }
}
