namespace OnvifServicesLatest.Media2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class SetSynchronizationPointResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        public OnvifServicesLatest.Media2.SetSynchronizationPointResponse SetSynchronizationPointResponse;
        
        public SetSynchronizationPointResponse1() {
        }
        
        public SetSynchronizationPointResponse1(OnvifServicesLatest.Media2.SetSynchronizationPointResponse SetSynchronizationPointResponse) {
            this.SetSynchronizationPointResponse = SetSynchronizationPointResponse;
        }
    }
}
