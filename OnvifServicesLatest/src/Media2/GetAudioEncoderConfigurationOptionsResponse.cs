namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetAudioEncoderConfigurationOptionsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetAudioEncoderConfigurationOptionsResponse", Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Options", IsNullable=false)]
        public OnvifServicesLatest.Media2.AudioEncoder2ConfigurationOptions[] GetAudioEncoderConfigurationOptionsResponse1;
        
        public GetAudioEncoderConfigurationOptionsResponse() {
        }
        
        public GetAudioEncoderConfigurationOptionsResponse(OnvifServicesLatest.Media2.AudioEncoder2ConfigurationOptions[] GetAudioEncoderConfigurationOptionsResponse1) {
            this.GetAudioEncoderConfigurationOptionsResponse1 = GetAudioEncoderConfigurationOptionsResponse1;
        }
    }
}
