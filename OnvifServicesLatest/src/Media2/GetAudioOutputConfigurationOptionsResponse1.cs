namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetAudioOutputConfigurationOptionsResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        public OnvifServicesLatest.Media2.GetAudioOutputConfigurationOptionsResponse GetAudioOutputConfigurationOptionsResponse;
        
        public GetAudioOutputConfigurationOptionsResponse1() {
        }
        
        public GetAudioOutputConfigurationOptionsResponse1(OnvifServicesLatest.Media2.GetAudioOutputConfigurationOptionsResponse GetAudioOutputConfigurationOptionsResponse) {
            this.GetAudioOutputConfigurationOptionsResponse = GetAudioOutputConfigurationOptionsResponse;
        }
    }
}
