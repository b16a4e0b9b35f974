namespace OnvifServicesLatest.DeviceIO {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/deviceIO/wsdl")]
    public enum SerialPortType {
        
        RS232,
        
        RS422HalfDuplex,
        
        RS422FullDuplex,
        
        RS485HalfDuplex,
        
        RS485FullDuplex,
        
        Generic,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/deviceIO/wsdl")]
    public enum ParityBit {
        
        None,
        
        Even,
        
        Odd,
        
        Mark,
        
        Space,
        
        Extended,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/deviceIO/wsdl", ConfigurationName="DeviceIOPort")]
    public interface DeviceIOPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetServiceCapabilitiesResponse2 GetServiceCapabilities(GetServiceCapabilitiesRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesRequest1 request, System.AsyncCallback callback, object asyncState);
        
        GetServiceCapabilitiesResponse2 EndGetServiceCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputOptions", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetRelayOutputOptionsResponse GetRelayOutputOptions(GetRelayOutputOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetRelayOutputOptions(GetRelayOutputOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetRelayOutputOptionsResponse EndGetRelayOutputOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSources", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        OnvifServicesLatest.Media.GetAudioSourcesResponse GetAudioSources(OnvifServicesLatest.Media.GetAudioSourcesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSources", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSources(OnvifServicesLatest.Media.GetAudioSourcesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Media.GetAudioSourcesResponse EndGetAudioSources(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputs", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        OnvifServicesLatest.Media.GetAudioOutputsResponse GetAudioOutputs(OnvifServicesLatest.Media.GetAudioOutputsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputs", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputs(OnvifServicesLatest.Media.GetAudioOutputsRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Media.GetAudioOutputsResponse EndGetAudioOutputs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSources", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        OnvifServicesLatest.Media.GetVideoSourcesResponse GetVideoSources(OnvifServicesLatest.Media.GetVideoSourcesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSources", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSources(OnvifServicesLatest.Media.GetVideoSourcesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Media.GetVideoSourcesResponse EndGetVideoSources(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputs", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetVideoOutputsResponse GetVideoOutputs(GetVideoOutputsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputs", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoOutputs(GetVideoOutputsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoOutputsResponse EndGetVideoOutputs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetVideoSourceConfigurationResponse1 GetVideoSourceConfiguration(GetVideoSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfiguration(GetVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceConfigurationResponse1 EndGetVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetVideoOutputConfigurationResponse1 GetVideoOutputConfiguration(GetVideoOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoOutputConfiguration(GetVideoOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoOutputConfigurationResponse1 EndGetVideoOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetAudioSourceConfigurationResponse1 GetAudioSourceConfiguration(GetAudioSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfiguration(GetAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioSourceConfigurationResponse1 EndGetAudioSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetAudioOutputConfigurationResponse1 GetAudioOutputConfiguration(GetAudioOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfiguration(GetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioOutputConfigurationResponse1 EndGetAudioOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SetVideoSourceConfigurationResponse1 SetVideoSourceConfiguration(SetVideoSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoSourceConfiguration(SetVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationResponse1 EndSetVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SetVideoOutputConfigurationResponse1 SetVideoOutputConfiguration(SetVideoOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoOutputConfiguration(SetVideoOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoOutputConfigurationResponse1 EndSetVideoOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SetAudioSourceConfigurationResponse1 SetAudioSourceConfiguration(SetAudioSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioSourceConfiguration(SetAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetAudioSourceConfigurationResponse1 EndSetAudioSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SetAudioOutputConfigurationResponse1 SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetAudioOutputConfigurationResponse1 EndSetAudioOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetVideoSourceConfigurationOptionsResponse1 GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceConfigurationOptionsResponse1 EndGetVideoSourceConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetVideoOutputConfigurationOptionsResponse1 GetVideoOutputConfigurationOptions(GetVideoOutputConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoOutputConfigurationOptions(GetVideoOutputConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoOutputConfigurationOptionsResponse1 EndGetVideoOutputConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetAudioSourceConfigurationOptionsResponse1 GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioSourceConfigurationOptionsResponse1 EndGetAudioSourceConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetAudioOutputConfigurationOptionsResponse1 GetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioOutputConfigurationOptionsResponse1 EndGetAudioOutputConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputs", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetRelayOutputsResponse1 GetRelayOutputs(GetRelayOutputsRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputs", ReplyAction="*")]
        System.IAsyncResult BeginGetRelayOutputs(GetRelayOutputsRequest1 request, System.AsyncCallback callback, object asyncState);
        
        GetRelayOutputsResponse1 EndGetRelayOutputs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SetRelayOutputSettingsResponse2 SetRelayOutputSettings(SetRelayOutputSettingsRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        System.IAsyncResult BeginSetRelayOutputSettings(SetRelayOutputSettingsRequest1 request, System.AsyncCallback callback, object asyncState);
        
        SetRelayOutputSettingsResponse2 EndSetRelayOutputSettings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputState", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SetRelayOutputStateResponse2 SetRelayOutputState(SetRelayOutputStateRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputState", ReplyAction="*")]
        System.IAsyncResult BeginSetRelayOutputState(SetRelayOutputStateRequest1 request, System.AsyncCallback callback, object asyncState);
        
        SetRelayOutputStateResponse2 EndSetRelayOutputState(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetDigitalInputs", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetDigitalInputsResponse GetDigitalInputs(GetDigitalInputsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetDigitalInputs", ReplyAction="*")]
        System.IAsyncResult BeginGetDigitalInputs(GetDigitalInputsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetDigitalInputsResponse EndGetDigitalInputs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPorts", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetSerialPortsResponse GetSerialPorts(GetSerialPortsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPorts", ReplyAction="*")]
        System.IAsyncResult BeginGetSerialPorts(GetSerialPortsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSerialPortsResponse EndGetSerialPorts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPortConfigurations", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetSerialPortConfigurationResponse1 GetSerialPortConfiguration(GetSerialPortConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPortConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetSerialPortConfiguration(GetSerialPortConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSerialPortConfigurationResponse1 EndGetSerialPortConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetSerialPortConfiguration", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SetSerialPortConfigurationResponse1 SetSerialPortConfiguration(SetSerialPortConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetSerialPortConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetSerialPortConfiguration(SetSerialPortConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetSerialPortConfigurationResponse1 EndSetSerialPortConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPortConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        GetSerialPortConfigurationOptionsResponse1 GetSerialPortConfigurationOptions(GetSerialPortConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPortConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetSerialPortConfigurationOptions(GetSerialPortConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSerialPortConfigurationOptionsResponse1 EndGetSerialPortConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SendReceiveSerialCommand", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownType(typeof(ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownType(typeof(DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Document)]
        SendReceiveSerialCommandResponse1 SendReceiveSerialCommand(SendReceiveSerialCommandRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SendReceiveSerialCommand", ReplyAction="*")]
        System.IAsyncResult BeginSendReceiveSerialCommand(SendReceiveSerialCommandRequest request, System.AsyncCallback callback, object asyncState);
        
        SendReceiveSerialCommandResponse1 EndSendReceiveSerialCommand(System.IAsyncResult result);
    }
}
