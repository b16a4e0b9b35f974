using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServicesLatest.Event
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PullPoint", Namespace="http://docs.oasis-open.org/wsn/bw-2")]
    public interface PullPoint
    {
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnableToGetMessagesFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest", Name="UnableToGetMessagesFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        GetMessagesResponse1 GetMessages(GetMessagesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/GetMessagesRequest")]
        System.IAsyncResult BeginGetMessages(GetMessagesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMessagesResponse1 EndGetMessages(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnableToDestroyPullPointFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest", Name="UnableToDestroyPullPointFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        DestroyPullPointResponse1 DestroyPullPoint(DestroyPullPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/DestroyPullPointRequest")]
        System.IAsyncResult BeginDestroyPullPoint(DestroyPullPointRequest request, System.AsyncCallback callback, object asyncState);
        
        DestroyPullPointResponse1 EndDestroyPullPoint(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/Notify")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        void Notify(Notify1 request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/PullPoint/Notify")]
        System.IAsyncResult BeginNotify(Notify1 request, System.AsyncCallback callback, object asyncState);
        
        void EndNotify(System.IAsyncResult result);
    }
}
