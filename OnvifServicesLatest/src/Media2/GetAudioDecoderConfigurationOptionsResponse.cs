namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetAudioDecoderConfigurationOptionsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAudioDecoderConfigurationOptionsResponse", Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Options", IsNullable=false)]
        public OnvifServicesLatest.Media2.AudioEncoder2ConfigurationOptions[] GetAudioDecoderConfigurationOptionsResponse1;
        
        public GetAudioDecoderConfigurationOptionsResponse() {
        }
        
        public GetAudioDecoderConfigurationOptionsResponse(OnvifServicesLatest.Media2.AudioEncoder2ConfigurationOptions[] GetAudioDecoderConfigurationOptionsResponse1) {
            this.GetAudioDecoderConfigurationOptionsResponse1 = GetAudioDecoderConfigurationOptionsResponse1;
        }
    }
}
