namespace OnvifServicesLatest.Media2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.onvif.org/ver20/media/wsdl")]
    [System.Xml.Serialization.XmlRootAttribute("GetOSDOptions", Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetOSDOptions {
        
        private string configurationTokenField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ConfigurationToken {
            get {
                return this.configurationTokenField;
            }
            set {
                this.configurationTokenField = value;
            }
        }
    }
}
