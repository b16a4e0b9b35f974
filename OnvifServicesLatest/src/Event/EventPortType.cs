using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServicesLatest.Event
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="EventPortType", Namespace="http://www.onvif.org/ver10/events/wsdl")]
    public interface EventPortType
    {
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetServiceCapabilities")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        GetServiceCapabilitiesResponse1 GetServiceCapabilities(GetServiceCapabilitiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetServiceCapabilities")]
        System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(ReplyAction="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionR" +
            "esponse", Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionR" +
            "equest")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.InvalidFilterFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="InvalidFilterFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.TopicExpressionDialectUnknownFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="TopicExpressionDialectUnknownFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.InvalidTopicExpressionFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="InvalidTopicExpressionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.TopicNotSupportedFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="TopicNotSupportedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.InvalidProducerPropertiesExpressionFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="InvalidProducerPropertiesExpressionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.InvalidMessageContentExpressionFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="InvalidMessageContentExpressionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnacceptableInitialTerminationTimeFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="UnacceptableInitialTerminationTimeFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnrecognizedPolicyRequestFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="UnrecognizedPolicyRequestFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnsupportedPolicyRequestFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="UnsupportedPolicyRequestFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.NotifyMessageNotSupportedFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="NotifyMessageNotSupportedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.SubscribeCreationFailedFaultType), Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest", Name="SubscribeCreationFailedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        CreatePullPointSubscriptionResponse1 CreatePullPointSubscription(CreatePullPointSubscriptionRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "sponse", Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/CreatePullPointSubscriptionRe" +
            "quest")]
        System.IAsyncResult BeginCreatePullPointSubscription(CreatePullPointSubscriptionRequest request, System.AsyncCallback callback, object asyncState);
        
        CreatePullPointSubscriptionResponse1 EndCreatePullPointSubscription(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(ReplyAction="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetEventPropertiesRes" +
            "ponse", Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetEventPropertiesReq" +
            "uest")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        GetEventPropertiesResponse1 GetEventProperties(GetEventPropertiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetEventPropertiesRes" +
            "ponse", Action="http://www.onvif.org/ver10/events/wsdl/EventPortType/GetEventPropertiesReq" +
            "uest")]
        System.IAsyncResult BeginGetEventProperties(GetEventPropertiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetEventPropertiesResponse1 EndGetEventProperties(System.IAsyncResult result);
    }
}
