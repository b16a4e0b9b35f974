namespace OnvifServicesLatest.PTZ {
    using System.Diagnostics;
    using System.ComponentModel;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver20/ptz/wsdl")]
    [System.Xml.Serialization.XmlRootAttribute("Capabilities", Namespace="http://www.onvif.org/ver20/ptz/wsdl")]
    public class Capabilities : object {
        
        private System.Xml.XmlElement[] anyField;
        
        private bool eFlipField;
        
        private bool eFlipFieldSpecified;
        
        private bool reverseField;
        
        private bool reverseFieldSpecified;
        
        private bool getCompatibleConfigurationsField;
        
        private bool getCompatibleConfigurationsFieldSpecified;
        
        private bool moveStatusField;
        
        private bool moveStatusFieldSpecified;
        
        private bool statusPositionField;
        
        private bool statusPositionFieldSpecified;
        
        private System.Xml.XmlAttribute[] anyAttrField;
        
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=0)]
        public System.Xml.XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool EFlip {
            get {
                return this.eFlipField;
            }
            set {
                this.eFlipField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EFlipSpecified {
            get {
                return this.eFlipFieldSpecified;
            }
            set {
                this.eFlipFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Reverse {
            get {
                return this.reverseField;
            }
            set {
                this.reverseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReverseSpecified {
            get {
                return this.reverseFieldSpecified;
            }
            set {
                this.reverseFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool GetCompatibleConfigurations {
            get {
                return this.getCompatibleConfigurationsField;
            }
            set {
                this.getCompatibleConfigurationsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GetCompatibleConfigurationsSpecified {
            get {
                return this.getCompatibleConfigurationsFieldSpecified;
            }
            set {
                this.getCompatibleConfigurationsFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool MoveStatus {
            get {
                return this.moveStatusField;
            }
            set {
                this.moveStatusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MoveStatusSpecified {
            get {
                return this.moveStatusFieldSpecified;
            }
            set {
                this.moveStatusFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool StatusPosition {
            get {
                return this.statusPositionField;
            }
            set {
                this.statusPositionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusPositionSpecified {
            get {
                return this.statusPositionFieldSpecified;
            }
            set {
                this.statusPositionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/ptz/wsdl")]
    public class GetServiceCapabilitiesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        public OnvifServicesLatest.PTZ.GetServiceCapabilities GetServiceCapabilities;
        
        public GetServiceCapabilitiesRequest() {
        }
        
        public GetServiceCapabilitiesRequest(OnvifServicesLatest.PTZ.GetServiceCapabilities GetServiceCapabilities) {
            this.GetServiceCapabilities = GetServiceCapabilities;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.onvif.org/ver20/ptz/wsdl")]
    public class GetServiceCapabilitiesResponse1 {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.onvif.org/ver20/ptz/wsdl", Order=0)]
        public OnvifServicesLatest.PTZ.GetServiceCapabilitiesResponse GetServiceCapabilitiesResponse;
        
        public GetServiceCapabilitiesResponse1() {
        }
        
        public GetServiceCapabilitiesResponse1(OnvifServicesLatest.PTZ.GetServiceCapabilitiesResponse GetServiceCapabilitiesResponse) {
            this.GetServiceCapabilitiesResponse = GetServiceCapabilitiesResponse;
        }
    }
}
