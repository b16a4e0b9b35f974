namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class StartMulticastStreamingResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        public OnvifServicesLatest.Media2.StartStopMulticastStreamingResponse StartStopMulticastStreamingResponse;
        
        public StartMulticastStreamingResponse() {
        }
        
        public StartMulticastStreamingResponse(OnvifServicesLatest.Media2.StartStopMulticastStreamingResponse StartStopMulticastStreamingResponse) {
            this.StartStopMulticastStreamingResponse = StartStopMulticastStreamingResponse;
        }
    }
}
