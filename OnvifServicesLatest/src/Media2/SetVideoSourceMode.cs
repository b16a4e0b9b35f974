namespace OnvifServicesLatest.Media2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver20/media/wsdl")]
    [System.Xml.Serialization.XmlRootAttribute("SetVideoSourceMode", Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class SetVideoSourceMode {
        
        private string videoSourceTokenField;
        
        private string videoSourceModeTokenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string VideoSourceToken {
            get {
                return this.videoSourceTokenField;
            }
            set {
                this.videoSourceTokenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string VideoSourceModeToken {
            get {
                return this.videoSourceModeTokenField;
            }
            set {
                this.videoSourceModeTokenField = value;
            }
        }
    }
}
