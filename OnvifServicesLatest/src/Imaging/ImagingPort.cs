namespace OnvifServicesLatest.Imaging {
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://www.onvif.org/ver20/imaging/wsdl", ConfigurationName = "ImagingPort")]
    public interface ImagingPort {

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/GetServiceCapabilities", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.GetServiceCapabilitiesResponse1 GetServiceCapabilities(OnvifServicesLatest.Imaging.GetServiceCapabilitiesRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/GetServiceCapabilities", ReplyAction = "*")]
        System.IAsyncResult BeginGetServiceCapabilities(OnvifServicesLatest.Imaging.GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/GetImagingSettings", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.GetImagingSettingsResponse1 GetImagingSettings(OnvifServicesLatest.Imaging.GetImagingSettingsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/GetImagingSettings", ReplyAction = "*")]
        System.IAsyncResult BeginGetImagingSettings(OnvifServicesLatest.Imaging.GetImagingSettingsRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.GetImagingSettingsResponse1 EndGetImagingSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/SetImagingSettings", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.SetImagingSettingsResponse1 SetImagingSettings(OnvifServicesLatest.Imaging.SetImagingSettingsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/SetImagingSettings", ReplyAction = "*")]
        System.IAsyncResult BeginSetImagingSettings(OnvifServicesLatest.Imaging.SetImagingSettingsRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.SetImagingSettingsResponse1 EndSetImagingSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/GetOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.GetOptionsResponse1 GetOptions(OnvifServicesLatest.Imaging.GetOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/GetOptions", ReplyAction = "*")]
        System.IAsyncResult BeginGetOptions(OnvifServicesLatest.Imaging.GetOptionsRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.GetOptionsResponse1 EndGetOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/Move", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.MoveResponse1 Move(OnvifServicesLatest.Imaging.MoveRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/Move", ReplyAction = "*")]
        System.IAsyncResult BeginMove(OnvifServicesLatest.Imaging.MoveRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.MoveResponse1 EndMove(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/GetMoveOptions", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.GetMoveOptionsResponse1 GetMoveOptions(OnvifServicesLatest.Imaging.GetMoveOptionsRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/GetMoveOptions", ReplyAction = "*")]
        System.IAsyncResult BeginGetMoveOptions(OnvifServicesLatest.Imaging.GetMoveOptionsRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.GetMoveOptionsResponse1 EndGetMoveOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/FocusStop", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.StopResponse1 Stop(OnvifServicesLatest.Imaging.StopRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/FocusStop", ReplyAction = "*")]
        System.IAsyncResult BeginStop(OnvifServicesLatest.Imaging.StopRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.StopResponse1 EndStop(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action = "http://www.onvif.org/ver20/imaging/wsdl/GetStatus", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        OnvifServicesLatest.Imaging.GetStatusResponse1 GetStatus(OnvifServicesLatest.Imaging.GetStatusRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://www.onvif.org/ver20/imaging/wsdl/GetStatus", ReplyAction = "*")]
        System.IAsyncResult BeginGetStatus(OnvifServicesLatest.Imaging.GetStatusRequest request, System.AsyncCallback callback, object asyncState);

        OnvifServicesLatest.Imaging.GetStatusResponse1 EndGetStatus(System.IAsyncResult result);
    }
}
