using System.CodeDom.Compiler;
using System.ServiceModel;

namespace OnvifServicesLatest.Media2
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(Namespace="http://www.onvif.org/ver20/media/wsdl", ConfigurationName="Media2")]
    public interface Media2
    {
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetServiceCapabilitiesResponse GetServiceCapabilities(GetServiceCapabilitiesRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetServiceCapabilitiesResponse EndGetServiceCapabilities(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/CreateProfile", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        CreateProfileResponse1 CreateProfile(CreateProfileRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/CreateProfile", ReplyAction="*")]
        System.IAsyncResult BeginCreateProfile(CreateProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateProfileResponse1 EndCreateProfile(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetProfiles", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetProfilesResponse GetProfiles(GetProfilesRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetProfiles", ReplyAction="*")]
        System.IAsyncResult BeginGetProfiles(GetProfilesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetProfilesResponse EndGetProfiles(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/AddConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        AddConfigurationResponse1 AddConfiguration(AddConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/AddConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddConfiguration(AddConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddConfigurationResponse1 EndAddConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/RemoveConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        RemoveConfigurationResponse1 RemoveConfiguration(RemoveConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/RemoveConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveConfiguration(RemoveConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveConfigurationResponse1 EndRemoveConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/DeleteProfile", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        DeleteProfileResponse1 DeleteProfile(DeleteProfileRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/DeleteProfile", ReplyAction="*")]
        System.IAsyncResult BeginDeleteProfile(DeleteProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteProfileResponse1 EndDeleteProfile(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetVideoSourceConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetVideoSourceConfigurationsResponse GetVideoSourceConfigurations(GetVideoSourceConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetVideoSourceConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfigurations(GetVideoSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceConfigurationsResponse EndGetVideoSourceConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetVideoEncoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetVideoEncoderConfigurationsResponse GetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetVideoEncoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoEncoderConfigurationsResponse EndGetVideoEncoderConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioSourceConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioSourceConfigurationsResponse GetAudioSourceConfigurations(GetAudioSourceConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioSourceConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfigurations(GetAudioSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioSourceConfigurationsResponse EndGetAudioSourceConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioEncoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioEncoderConfigurationsResponse GetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioEncoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioEncoderConfigurationsResponse EndGetAudioEncoderConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAnalyticsConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAnalyticsConfigurationsResponse GetAnalyticsConfigurations(GetAnalyticsConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAnalyticsConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAnalyticsConfigurations(GetAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAnalyticsConfigurationsResponse EndGetAnalyticsConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetMetadataConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetMetadataConfigurationsResponse GetMetadataConfigurations(GetMetadataConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetMetadataConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetMetadataConfigurations(GetMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMetadataConfigurationsResponse EndGetMetadataConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioOutputConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioOutputConfigurationsResponse GetAudioOutputConfigurations(GetAudioOutputConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioOutputConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfigurations(GetAudioOutputConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioOutputConfigurationsResponse EndGetAudioOutputConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioDecoderConfigurations", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioDecoderConfigurationsResponse GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioDecoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioDecoderConfigurationsResponse EndGetAudioDecoderConfigurations(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetVideoSourceConfiguration(SetVideoSourceConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoSourceConfiguration(SetVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetVideoSourceConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetVideoEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetVideoEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetVideoEncoderConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetAudioSourceConfiguration(SetAudioSourceConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioSourceConfiguration(SetAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetAudioSourceConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetAudioEncoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetAudioEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetAudioEncoderConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetMetadataConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetMetadataConfiguration(SetMetadataConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetMetadataConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetMetadataConfiguration(SetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetMetadataConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetAudioOutputConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetAudioDecoderConfiguration", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetAudioDecoderConfiguration(SetAudioDecoderConfigurationRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetAudioDecoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioDecoderConfiguration(SetAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetAudioDecoderConfiguration(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetVideoSourceConfigurationOptionsResponse1 GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceConfigurationOptionsResponse1 EndGetVideoSourceConfigurationOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetVideoEncoderConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetVideoEncoderConfigurationOptionsResponse GetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetVideoEncoderConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoEncoderConfigurationOptionsResponse EndGetVideoEncoderConfigurationOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioSourceConfigurationOptionsResponse1 GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioSourceConfigurationOptionsResponse1 EndGetAudioSourceConfigurationOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioEncoderConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioEncoderConfigurationOptionsResponse GetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioEncoderConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioEncoderConfigurationOptionsResponse EndGetAudioEncoderConfigurationOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetMetadataConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetMetadataConfigurationOptionsResponse1 GetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetMetadataConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMetadataConfigurationOptionsResponse1 EndGetMetadataConfigurationOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioOutputConfigurationOptionsResponse1 GetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioOutputConfigurationOptionsResponse1 EndGetAudioOutputConfigurationOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetAudioDecoderConfigurationOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetAudioDecoderConfigurationOptionsResponse GetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetAudioDecoderConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioDecoderConfigurationOptionsResponse EndGetAudioDecoderConfigurationOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetVideoEncoderInstances", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetVideoEncoderInstancesResponse1 GetVideoEncoderInstances(GetVideoEncoderInstancesRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetVideoEncoderInstances", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoEncoderInstances(GetVideoEncoderInstancesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoEncoderInstancesResponse1 EndGetVideoEncoderInstances(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetStreamUri", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetStreamUriResponse1 GetStreamUri(GetStreamUriRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetStreamUri", ReplyAction="*")]
        System.IAsyncResult BeginGetStreamUri(GetStreamUriRequest request, System.AsyncCallback callback, object asyncState);
        
        GetStreamUriResponse1 EndGetStreamUri(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/StartMulticastStreaming", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        StartMulticastStreamingResponse StartMulticastStreaming(StartMulticastStreamingRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/StartMulticastStreaming", ReplyAction="*")]
        System.IAsyncResult BeginStartMulticastStreaming(StartMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState);
        
        StartMulticastStreamingResponse EndStartMulticastStreaming(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/StopMulticastStreaming", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        StartMulticastStreamingResponse StopMulticastStreaming(StopMulticastStreamingRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/StopMulticastStreaming", ReplyAction="*")]
        System.IAsyncResult BeginStopMulticastStreaming(StopMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState);
        
        StartMulticastStreamingResponse EndStopMulticastStreaming(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetSynchronizationPoint", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetSynchronizationPointResponse1 SetSynchronizationPoint(SetSynchronizationPointRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetSynchronizationPoint", ReplyAction="*")]
        System.IAsyncResult BeginSetSynchronizationPoint(SetSynchronizationPointRequest request, System.AsyncCallback callback, object asyncState);
        
        SetSynchronizationPointResponse1 EndSetSynchronizationPoint(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetSnapshotUri", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetSnapshotUriResponse1 GetSnapshotUri(GetSnapshotUriRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetSnapshotUri", ReplyAction="*")]
        System.IAsyncResult BeginGetSnapshotUri(GetSnapshotUriRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSnapshotUriResponse1 EndGetSnapshotUri(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetVideoSourceModes", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetVideoSourceModesResponse GetVideoSourceModes(GetVideoSourceModesRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetVideoSourceModes", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceModes(GetVideoSourceModesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceModesResponse EndGetVideoSourceModes(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetVideoSourceMode", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceModeResponse1 SetVideoSourceMode(SetVideoSourceModeRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetVideoSourceMode", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoSourceMode(SetVideoSourceModeRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceModeResponse1 EndSetVideoSourceMode(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetOSDs", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetOSDsResponse GetOSDs(GetOSDsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetOSDs", ReplyAction="*")]
        System.IAsyncResult BeginGetOSDs(GetOSDsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetOSDsResponse EndGetOSDs(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/GetOSDOptions", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        GetOSDOptionsResponse1 GetOSDOptions(GetOSDOptionsRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/GetOSDOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetOSDOptions(GetOSDOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetOSDOptionsResponse1 EndGetOSDOptions(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/SetOSD", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse SetOSD(SetOSDRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/SetOSD", ReplyAction="*")]
        System.IAsyncResult BeginSetOSD(SetOSDRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndSetOSD(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/CreateOSD", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        CreateOSDResponse1 CreateOSD(CreateOSDRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/CreateOSD", ReplyAction="*")]
        System.IAsyncResult BeginCreateOSD(CreateOSDRequest request, System.AsyncCallback callback, object asyncState);
        
        CreateOSDResponse1 EndCreateOSD(System.IAsyncResult result);
        
        [OperationContract(Action="http://www.onvif.org/ver20/media/wsdl/DeleteOSD", ReplyAction="*")]
        [XmlSerializerFormat]
        [ServiceKnownType(typeof(DeviceEntity))]
        SetVideoSourceConfigurationResponse DeleteOSD(DeleteOSDRequest request);
        
        [OperationContract(AsyncPattern=true, Action="http://www.onvif.org/ver20/media/wsdl/DeleteOSD", ReplyAction="*")]
        System.IAsyncResult BeginDeleteOSD(DeleteOSDRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse EndDeleteOSD(System.IAsyncResult result);
    }
}
