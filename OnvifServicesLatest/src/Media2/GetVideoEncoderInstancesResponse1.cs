namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetVideoEncoderInstancesResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        public OnvifServicesLatest.Media2.GetVideoEncoderInstancesResponse GetVideoEncoderInstancesResponse;
        
        public GetVideoEncoderInstancesResponse1() {
        }
        
        public GetVideoEncoderInstancesResponse1(OnvifServicesLatest.Media2.GetVideoEncoderInstancesResponse GetVideoEncoderInstancesResponse) {
            this.GetVideoEncoderInstancesResponse = GetVideoEncoderInstancesResponse;
        }
    }
}
