namespace OnvifServicesLatest.Media2 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class SetMetadataConfigurationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        public OnvifServicesLatest.Media2.SetMetadataConfiguration SetMetadataConfiguration;
        
        public SetMetadataConfigurationRequest() {
        }
        
        public SetMetadataConfigurationRequest(OnvifServicesLatest.Media2.SetMetadataConfiguration SetMetadataConfiguration) {
            this.SetMetadataConfiguration = SetMetadataConfiguration;
        }
    }
}
