namespace OnvifServicesLatest.Media2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver20/media/wsdl")]
    [System.Xml.Serialization.XmlRootAttribute("GetOSDOptionsResponse", Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetOSDOptionsResponse {
        
        private OSDConfigurationOptions oSDOptionsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OSDConfigurationOptions OSDOptions {
            get {
                return this.oSDOptionsField;
            }
            set {
                this.oSDOptionsField = value;
            }
        }
    }
}
