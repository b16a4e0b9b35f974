using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServicesLatest.Event
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PullPointSubscription", Namespace="http://www.onvif.org/ver10/events/wsdl")]
    public interface PullPointSubscription
    {
        [System.ServiceModel.OperationContractAttribute(ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesResponse", Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesRequest")]
        [System.ServiceModel.FaultContractAttribute(typeof(PullMessagesFaultResponse), Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessages/Fault" +
            "/PullMessagesFaultResponse", Name="PullMessagesFaultResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        PullMessagesResponse1 PullMessages(PullMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesResponse", Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/PullMessagesRequest")]
        System.IAsyncResult BeginPullMessages(PullMessagesRequest request, System.AsyncCallback callback, object asyncState);
        
        PullMessagesResponse1 EndPullMessages(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointResponse", Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointRequest")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        SetSynchronizationPointResponse1 SetSynchronizationPoint(SetSynchronizationPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointResponse", Action="http://www.onvif.org/ver10/events/wsdl/PullPointSubscription/SetSynchronizationP" +
            "ointRequest")]
        System.IAsyncResult BeginSetSynchronizationPoint(SetSynchronizationPointRequest request, System.AsyncCallback callback, object asyncState);
        
        SetSynchronizationPointResponse1 EndSetSynchronizationPoint(System.IAsyncResult result);
    }
}
