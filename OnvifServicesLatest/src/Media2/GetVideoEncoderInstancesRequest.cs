namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetVideoEncoderInstancesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        public OnvifServicesLatest.Media2.GetVideoEncoderInstances GetVideoEncoderInstances;
        
        public GetVideoEncoderInstancesRequest() {
        }
        
        public GetVideoEncoderInstancesRequest(OnvifServicesLatest.Media2.GetVideoEncoderInstances GetVideoEncoderInstances) {
            this.GetVideoEncoderInstances = GetVideoEncoderInstances;
        }
    }
}
