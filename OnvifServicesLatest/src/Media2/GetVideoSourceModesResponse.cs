namespace OnvifServicesLatest.Media2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute("GetVideoSourceModesResponse", Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetVideoSourceModesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetVideoSourceModesResponse", Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("VideoSourceModes", IsNullable=false)]
        public OnvifServicesLatest.Media2.VideoSourceMode[] GetVideoSourceModesResponse1;
        
        public GetVideoSourceModesResponse() {
        }
        
        public GetVideoSourceModesResponse(OnvifServicesLatest.Media2.VideoSourceMode[] GetVideoSourceModesResponse1) {
            this.GetVideoSourceModesResponse1 = GetVideoSourceModesResponse1;
        }
    }
}
