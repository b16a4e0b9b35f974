namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetVideoEncoderConfigurationOptionsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetVideoEncoderConfigurationOptionsResponse", Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Options", IsNullable=false)]
        public OnvifServicesLatest.Media2.VideoEncoder2ConfigurationOptions[] GetVideoEncoderConfigurationOptionsResponse1;
        
        public GetVideoEncoderConfigurationOptionsResponse() {
        }
        
        public GetVideoEncoderConfigurationOptionsResponse(OnvifServicesLatest.Media2.VideoEncoder2ConfigurationOptions[] GetVideoEncoderConfigurationOptionsResponse1) {
            this.GetVideoEncoderConfigurationOptionsResponse1 = GetVideoEncoderConfigurationOptionsResponse1;
        }
    }
}
