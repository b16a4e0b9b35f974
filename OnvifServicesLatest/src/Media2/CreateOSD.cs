namespace OnvifServicesLatest.Media2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver20/media/wsdl")]
    [System.Xml.Serialization.XmlRootAttribute("CreateOSD", Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class CreateOSD {
        
        private OSDConfiguration oSDField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OSDConfiguration OSD {
            get {
                return this.oSDField;
            }
            set {
                this.oSDField = value;
            }
        }
    }
}
