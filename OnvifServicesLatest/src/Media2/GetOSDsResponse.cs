namespace OnvifServicesLatest.Media2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute("GetOSDsResponse", Namespace="http://www.onvif.org/ver20/media/wsdl")]
    public class GetOSDsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetOSDsResponse", Namespace="http://www.onvif.org/ver20/media/wsdl", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("OSDs", IsNullable=false)]
        public OnvifServicesLatest.Media2.OSDConfiguration[] GetOSDsResponse1;
        
        public GetOSDsResponse() {
        }
        
        public GetOSDsResponse(OnvifServicesLatest.Media2.OSDConfiguration[] GetOSDsResponse1) {
            this.GetOSDsResponse1 = GetOSDsResponse1;
        }
    }
}
