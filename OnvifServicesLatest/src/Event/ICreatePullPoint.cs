using System;
using System.ServiceModel;
using System.Xml.Serialization;

namespace OnvifServicesLatest.Event
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CreatePullPoint", Namespace="http://docs.oasis-open.org/wsn/bw-2")]
    public interface ICreatePullPoint
    {
        [System.ServiceModel.OperationContractAttribute(ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/CreatePullPoint/CreatePullPointRequest" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(OnvifServicesLatest.Event.UnableToCreatePullPointFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/CreatePullPoint/CreatePullPointRequest" +
            "", Name="UnableToCreatePullPointFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownType(typeof(ExtensibleDocumented))]
        CreatePullPointResponse1 CreatePullPoint(CreatePullPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, ReplyAction="*", Action="http://docs.oasis-open.org/wsn/bw-2/CreatePullPoint/CreatePullPointRequest" +
            "")]
        System.IAsyncResult BeginCreatePullPoint(CreatePullPointRequest request, System.AsyncCallback callback, object asyncState);
        
        CreatePullPointResponse1 EndCreatePullPoint(System.IAsyncResult result);
    }
}
