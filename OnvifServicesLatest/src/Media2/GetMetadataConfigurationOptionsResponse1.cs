namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetMetadataConfigurationOptionsResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        public OnvifServicesLatest.Media2.GetMetadataConfigurationOptionsResponse GetMetadataConfigurationOptionsResponse;
        
        public GetMetadataConfigurationOptionsResponse1() {
        }
        
        public GetMetadataConfigurationOptionsResponse1(OnvifServicesLatest.Media2.GetMetadataConfigurationOptionsResponse GetMetadataConfigurationOptionsResponse) {
            this.GetMetadataConfigurationOptionsResponse = GetMetadataConfigurationOptionsResponse;
        }
    }
}
