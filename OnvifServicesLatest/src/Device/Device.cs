namespace OnvifServicesLatest.Device {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/device/wsdl", ConfigurationName="Device")]
    public interface Device {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetServices", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetServicesResponse GetServices(OnvifServicesLatest.Device.GetServicesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetServices", ReplyAction="*")]
        System.IAsyncResult BeginGetServices(OnvifServicesLatest.Device.GetServicesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetServicesResponse EndGetServices(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetServiceCapabilitiesResponse1 GetServiceCapabilities(OnvifServicesLatest.Device.GetServiceCapabilitiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(OnvifServicesLatest.Device.GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDeviceInformation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDeviceInformationResponse1 GetDeviceInformation(OnvifServicesLatest.Device.GetDeviceInformationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDeviceInformation", ReplyAction="*")]
        System.IAsyncResult BeginGetDeviceInformation(OnvifServicesLatest.Device.GetDeviceInformationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDeviceInformationResponse1 EndGetDeviceInformation(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetSystemDateAndTime", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetSystemDateAndTimeResponse1 SetSystemDateAndTime(OnvifServicesLatest.Device.SetSystemDateAndTimeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetSystemDateAndTime", ReplyAction="*")]
        System.IAsyncResult BeginSetSystemDateAndTime(OnvifServicesLatest.Device.SetSystemDateAndTimeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetSystemDateAndTimeResponse1 EndSetSystemDateAndTime(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemDateAndTime", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetSystemDateAndTimeResponse1 GetSystemDateAndTime(OnvifServicesLatest.Device.GetSystemDateAndTimeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetSystemDateAndTime", ReplyAction="*")]
        System.IAsyncResult BeginGetSystemDateAndTime(OnvifServicesLatest.Device.GetSystemDateAndTimeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetSystemDateAndTimeResponse1 EndGetSystemDateAndTime(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetSystemFactoryDefault", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetSystemFactoryDefaultResponse1 SetSystemFactoryDefault(OnvifServicesLatest.Device.SetSystemFactoryDefaultRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetSystemFactoryDefault", ReplyAction="*")]
        System.IAsyncResult BeginSetSystemFactoryDefault(OnvifServicesLatest.Device.SetSystemFactoryDefaultRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetSystemFactoryDefaultResponse1 EndSetSystemFactoryDefault(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/UpgradeSystemFirmware", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.UpgradeSystemFirmwareResponse1 UpgradeSystemFirmware(OnvifServicesLatest.Device.UpgradeSystemFirmwareRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/UpgradeSystemFirmware", ReplyAction="*")]
        System.IAsyncResult BeginUpgradeSystemFirmware(OnvifServicesLatest.Device.UpgradeSystemFirmwareRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.UpgradeSystemFirmwareResponse1 EndUpgradeSystemFirmware(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SystemReboot", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SystemRebootResponse1 SystemReboot(OnvifServicesLatest.Device.SystemRebootRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SystemReboot", ReplyAction="*")]
        System.IAsyncResult BeginSystemReboot(OnvifServicesLatest.Device.SystemRebootRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SystemRebootResponse1 EndSystemReboot(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/RestoreSystem", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.RestoreSystemResponse1 RestoreSystem(OnvifServicesLatest.Device.RestoreSystemRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/RestoreSystem", ReplyAction="*")]
        System.IAsyncResult BeginRestoreSystem(OnvifServicesLatest.Device.RestoreSystemRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.RestoreSystemResponse1 EndRestoreSystem(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemBackup", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetSystemBackupResponse GetSystemBackup(OnvifServicesLatest.Device.GetSystemBackupRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetSystemBackup", ReplyAction="*")]
        System.IAsyncResult BeginGetSystemBackup(OnvifServicesLatest.Device.GetSystemBackupRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetSystemBackupResponse EndGetSystemBackup(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemLog", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetSystemLogResponse1 GetSystemLog(OnvifServicesLatest.Device.GetSystemLogRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetSystemLog", ReplyAction="*")]
        System.IAsyncResult BeginGetSystemLog(OnvifServicesLatest.Device.GetSystemLogRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetSystemLogResponse1 EndGetSystemLog(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemSupportInformation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetSystemSupportInformationResponse1 GetSystemSupportInformation(OnvifServicesLatest.Device.GetSystemSupportInformationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetSystemSupportInformation", ReplyAction="*")]
        System.IAsyncResult BeginGetSystemSupportInformation(OnvifServicesLatest.Device.GetSystemSupportInformationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetSystemSupportInformationResponse1 EndGetSystemSupportInformation(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetScopes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetScopesResponse GetScopes(OnvifServicesLatest.Device.GetScopesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetScopes", ReplyAction="*")]
        System.IAsyncResult BeginGetScopes(OnvifServicesLatest.Device.GetScopesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetScopesResponse EndGetScopes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetScopes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetScopesResponse1 SetScopes(OnvifServicesLatest.Device.SetScopesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetScopes", ReplyAction="*")]
        System.IAsyncResult BeginSetScopes(OnvifServicesLatest.Device.SetScopesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetScopesResponse1 EndSetScopes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/AddScopes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.AddScopesResponse1 AddScopes(OnvifServicesLatest.Device.AddScopesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/AddScopes", ReplyAction="*")]
        System.IAsyncResult BeginAddScopes(OnvifServicesLatest.Device.AddScopesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.AddScopesResponse1 EndAddScopes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/RemoveScopes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.RemoveScopesResponse RemoveScopes(OnvifServicesLatest.Device.RemoveScopesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/RemoveScopes", ReplyAction="*")]
        System.IAsyncResult BeginRemoveScopes(OnvifServicesLatest.Device.RemoveScopesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.RemoveScopesResponse EndRemoveScopes(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDiscoveryMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDiscoveryModeResponse1 GetDiscoveryMode(OnvifServicesLatest.Device.GetDiscoveryModeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDiscoveryMode", ReplyAction="*")]
        System.IAsyncResult BeginGetDiscoveryMode(OnvifServicesLatest.Device.GetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDiscoveryModeResponse1 EndGetDiscoveryMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetDiscoveryMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetDiscoveryModeResponse1 SetDiscoveryMode(OnvifServicesLatest.Device.SetDiscoveryModeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetDiscoveryMode", ReplyAction="*")]
        System.IAsyncResult BeginSetDiscoveryMode(OnvifServicesLatest.Device.SetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetDiscoveryModeResponse1 EndSetDiscoveryMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetRemoteDiscoveryMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetRemoteDiscoveryModeResponse1 GetRemoteDiscoveryMode(OnvifServicesLatest.Device.GetRemoteDiscoveryModeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetRemoteDiscoveryMode", ReplyAction="*")]
        System.IAsyncResult BeginGetRemoteDiscoveryMode(OnvifServicesLatest.Device.GetRemoteDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetRemoteDiscoveryModeResponse1 EndGetRemoteDiscoveryMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetRemoteDiscoveryMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetRemoteDiscoveryModeResponse1 SetRemoteDiscoveryMode(OnvifServicesLatest.Device.SetRemoteDiscoveryModeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetRemoteDiscoveryMode", ReplyAction="*")]
        System.IAsyncResult BeginSetRemoteDiscoveryMode(OnvifServicesLatest.Device.SetRemoteDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetRemoteDiscoveryModeResponse1 EndSetRemoteDiscoveryMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDPAddresses", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDPAddressesResponse GetDPAddresses(OnvifServicesLatest.Device.GetDPAddressesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDPAddresses", ReplyAction="*")]
        System.IAsyncResult BeginGetDPAddresses(OnvifServicesLatest.Device.GetDPAddressesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDPAddressesResponse EndGetDPAddresses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetDPAddresses", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetDPAddressesResponse1 SetDPAddresses(OnvifServicesLatest.Device.SetDPAddressesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetDPAddresses", ReplyAction="*")]
        System.IAsyncResult BeginSetDPAddresses(OnvifServicesLatest.Device.SetDPAddressesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetDPAddressesResponse1 EndSetDPAddresses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetEndpointReference", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetEndpointReferenceResponse1 GetEndpointReference(OnvifServicesLatest.Device.GetEndpointReferenceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetEndpointReference", ReplyAction="*")]
        System.IAsyncResult BeginGetEndpointReference(OnvifServicesLatest.Device.GetEndpointReferenceRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetEndpointReferenceResponse1 EndGetEndpointReference(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetRemoteUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetRemoteUserResponse1 GetRemoteUser(OnvifServicesLatest.Device.GetRemoteUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetRemoteUser", ReplyAction="*")]
        System.IAsyncResult BeginGetRemoteUser(OnvifServicesLatest.Device.GetRemoteUserRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetRemoteUserResponse1 EndGetRemoteUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetRemoteUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetRemoteUserResponse1 SetRemoteUser(OnvifServicesLatest.Device.SetRemoteUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetRemoteUser", ReplyAction="*")]
        System.IAsyncResult BeginSetRemoteUser(OnvifServicesLatest.Device.SetRemoteUserRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetRemoteUserResponse1 EndSetRemoteUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetUsers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetUsersResponse GetUsers(OnvifServicesLatest.Device.GetUsersRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetUsers", ReplyAction="*")]
        System.IAsyncResult BeginGetUsers(OnvifServicesLatest.Device.GetUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetUsersResponse EndGetUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/CreateUsers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.CreateUsersResponse1 CreateUsers(OnvifServicesLatest.Device.CreateUsersRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/CreateUsers", ReplyAction="*")]
        System.IAsyncResult BeginCreateUsers(OnvifServicesLatest.Device.CreateUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.CreateUsersResponse1 EndCreateUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/DeleteUsers", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.DeleteUsersResponse1 DeleteUsers(OnvifServicesLatest.Device.DeleteUsersRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/DeleteUsers", ReplyAction="*")]
        System.IAsyncResult BeginDeleteUsers(OnvifServicesLatest.Device.DeleteUsersRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.DeleteUsersResponse1 EndDeleteUsers(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetUser", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetUserResponse1 SetUser(OnvifServicesLatest.Device.SetUserRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetUser", ReplyAction="*")]
        System.IAsyncResult BeginSetUser(OnvifServicesLatest.Device.SetUserRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetUserResponse1 EndSetUser(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetWsdlUrl", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetWsdlUrlResponse1 GetWsdlUrl(OnvifServicesLatest.Device.GetWsdlUrlRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetWsdlUrl", ReplyAction="*")]
        System.IAsyncResult BeginGetWsdlUrl(OnvifServicesLatest.Device.GetWsdlUrlRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetWsdlUrlResponse1 EndGetWsdlUrl(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetCapabilitiesResponse1 GetCapabilities(OnvifServicesLatest.Device.GetCapabilitiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetCapabilities(OnvifServicesLatest.Device.GetCapabilitiesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetCapabilitiesResponse1 EndGetCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetHostname", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetHostnameResponse1 GetHostname(OnvifServicesLatest.Device.GetHostnameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetHostname", ReplyAction="*")]
        System.IAsyncResult BeginGetHostname(OnvifServicesLatest.Device.GetHostnameRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetHostnameResponse1 EndGetHostname(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetHostname", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetHostnameResponse1 SetHostname(OnvifServicesLatest.Device.SetHostnameRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetHostname", ReplyAction="*")]
        System.IAsyncResult BeginSetHostname(OnvifServicesLatest.Device.SetHostnameRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetHostnameResponse1 EndSetHostname(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetHostnameFromDHCP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetHostnameFromDHCPResponse1 SetHostnameFromDHCP(OnvifServicesLatest.Device.SetHostnameFromDHCPRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetHostnameFromDHCP", ReplyAction="*")]
        System.IAsyncResult BeginSetHostnameFromDHCP(OnvifServicesLatest.Device.SetHostnameFromDHCPRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetHostnameFromDHCPResponse1 EndSetHostnameFromDHCP(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDNS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDNSResponse1 GetDNS(OnvifServicesLatest.Device.GetDNSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDNS", ReplyAction="*")]
        System.IAsyncResult BeginGetDNS(OnvifServicesLatest.Device.GetDNSRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDNSResponse1 EndGetDNS(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetDNS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetDNSResponse1 SetDNS(OnvifServicesLatest.Device.SetDNSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetDNS", ReplyAction="*")]
        System.IAsyncResult BeginSetDNS(OnvifServicesLatest.Device.SetDNSRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetDNSResponse1 EndSetDNS(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetNTP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetNTPResponse1 GetNTP(OnvifServicesLatest.Device.GetNTPRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetNTP", ReplyAction="*")]
        System.IAsyncResult BeginGetNTP(OnvifServicesLatest.Device.GetNTPRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetNTPResponse1 EndGetNTP(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetNTP", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetNTPResponse1 SetNTP(OnvifServicesLatest.Device.SetNTPRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetNTP", ReplyAction="*")]
        System.IAsyncResult BeginSetNTP(OnvifServicesLatest.Device.SetNTPRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetNTPResponse1 EndSetNTP(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDynamicDNS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDynamicDNSResponse1 GetDynamicDNS(OnvifServicesLatest.Device.GetDynamicDNSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDynamicDNS", ReplyAction="*")]
        System.IAsyncResult BeginGetDynamicDNS(OnvifServicesLatest.Device.GetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDynamicDNSResponse1 EndGetDynamicDNS(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetDynamicDNS", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetDynamicDNSResponse1 SetDynamicDNS(OnvifServicesLatest.Device.SetDynamicDNSRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetDynamicDNS", ReplyAction="*")]
        System.IAsyncResult BeginSetDynamicDNS(OnvifServicesLatest.Device.SetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetDynamicDNSResponse1 EndSetDynamicDNS(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkInterfaces", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetNetworkInterfacesResponse GetNetworkInterfaces(OnvifServicesLatest.Device.GetNetworkInterfacesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkInterfaces", ReplyAction="*")]
        System.IAsyncResult BeginGetNetworkInterfaces(OnvifServicesLatest.Device.GetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetNetworkInterfacesResponse EndGetNetworkInterfaces(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkInterfaces", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetNetworkInterfacesResponse1 SetNetworkInterfaces(OnvifServicesLatest.Device.SetNetworkInterfacesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkInterfaces", ReplyAction="*")]
        System.IAsyncResult BeginSetNetworkInterfaces(OnvifServicesLatest.Device.SetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetNetworkInterfacesResponse1 EndSetNetworkInterfaces(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkProtocols", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetNetworkProtocolsResponse GetNetworkProtocols(OnvifServicesLatest.Device.GetNetworkProtocolsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkProtocols", ReplyAction="*")]
        System.IAsyncResult BeginGetNetworkProtocols(OnvifServicesLatest.Device.GetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetNetworkProtocolsResponse EndGetNetworkProtocols(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkProtocols", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetNetworkProtocolsResponse1 SetNetworkProtocols(OnvifServicesLatest.Device.SetNetworkProtocolsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkProtocols", ReplyAction="*")]
        System.IAsyncResult BeginSetNetworkProtocols(OnvifServicesLatest.Device.SetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetNetworkProtocolsResponse1 EndSetNetworkProtocols(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkDefaultGateway", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetNetworkDefaultGatewayResponse1 GetNetworkDefaultGateway(OnvifServicesLatest.Device.GetNetworkDefaultGatewayRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetNetworkDefaultGateway", ReplyAction="*")]
        System.IAsyncResult BeginGetNetworkDefaultGateway(OnvifServicesLatest.Device.GetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetNetworkDefaultGatewayResponse1 EndGetNetworkDefaultGateway(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkDefaultGateway", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetNetworkDefaultGatewayResponse1 SetNetworkDefaultGateway(OnvifServicesLatest.Device.SetNetworkDefaultGatewayRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetNetworkDefaultGateway", ReplyAction="*")]
        System.IAsyncResult BeginSetNetworkDefaultGateway(OnvifServicesLatest.Device.SetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetNetworkDefaultGatewayResponse1 EndSetNetworkDefaultGateway(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetZeroConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetZeroConfigurationResponse1 GetZeroConfiguration(OnvifServicesLatest.Device.GetZeroConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetZeroConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetZeroConfiguration(OnvifServicesLatest.Device.GetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetZeroConfigurationResponse1 EndGetZeroConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetZeroConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetZeroConfigurationResponse1 SetZeroConfiguration(OnvifServicesLatest.Device.SetZeroConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetZeroConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetZeroConfiguration(OnvifServicesLatest.Device.SetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetZeroConfigurationResponse1 EndSetZeroConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetIPAddressFilter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetIPAddressFilterResponse1 GetIPAddressFilter(OnvifServicesLatest.Device.GetIPAddressFilterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetIPAddressFilter", ReplyAction="*")]
        System.IAsyncResult BeginGetIPAddressFilter(OnvifServicesLatest.Device.GetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetIPAddressFilterResponse1 EndGetIPAddressFilter(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetIPAddressFilter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetIPAddressFilterResponse1 SetIPAddressFilter(OnvifServicesLatest.Device.SetIPAddressFilterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetIPAddressFilter", ReplyAction="*")]
        System.IAsyncResult BeginSetIPAddressFilter(OnvifServicesLatest.Device.SetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetIPAddressFilterResponse1 EndSetIPAddressFilter(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/AddIPAddressFilter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.AddIPAddressFilterResponse1 AddIPAddressFilter(OnvifServicesLatest.Device.AddIPAddressFilterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/AddIPAddressFilter", ReplyAction="*")]
        System.IAsyncResult BeginAddIPAddressFilter(OnvifServicesLatest.Device.AddIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.AddIPAddressFilterResponse1 EndAddIPAddressFilter(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/RemoveIPAddressFilter", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.RemoveIPAddressFilterResponse1 RemoveIPAddressFilter(OnvifServicesLatest.Device.RemoveIPAddressFilterRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/RemoveIPAddressFilter", ReplyAction="*")]
        System.IAsyncResult BeginRemoveIPAddressFilter(OnvifServicesLatest.Device.RemoveIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.RemoveIPAddressFilterResponse1 EndRemoveIPAddressFilter(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetAccessPolicy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetAccessPolicyResponse1 GetAccessPolicy(OnvifServicesLatest.Device.GetAccessPolicyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetAccessPolicy", ReplyAction="*")]
        System.IAsyncResult BeginGetAccessPolicy(OnvifServicesLatest.Device.GetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetAccessPolicyResponse1 EndGetAccessPolicy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetAccessPolicy", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetAccessPolicyResponse1 SetAccessPolicy(OnvifServicesLatest.Device.SetAccessPolicyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetAccessPolicy", ReplyAction="*")]
        System.IAsyncResult BeginSetAccessPolicy(OnvifServicesLatest.Device.SetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetAccessPolicyResponse1 EndSetAccessPolicy(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/CreateCertificate", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.CreateCertificateResponse1 CreateCertificate(OnvifServicesLatest.Device.CreateCertificateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/CreateCertificate", ReplyAction="*")]
        System.IAsyncResult BeginCreateCertificate(OnvifServicesLatest.Device.CreateCertificateRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.CreateCertificateResponse1 EndCreateCertificate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetCertificates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetCertificatesResponse GetCertificates(OnvifServicesLatest.Device.GetCertificatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetCertificates", ReplyAction="*")]
        System.IAsyncResult BeginGetCertificates(OnvifServicesLatest.Device.GetCertificatesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetCertificatesResponse EndGetCertificates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetCertificatesStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetCertificatesStatusResponse GetCertificatesStatus(OnvifServicesLatest.Device.GetCertificatesStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetCertificatesStatus", ReplyAction="*")]
        System.IAsyncResult BeginGetCertificatesStatus(OnvifServicesLatest.Device.GetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetCertificatesStatusResponse EndGetCertificatesStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetCertificatesStatus", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetCertificatesStatusResponse1 SetCertificatesStatus(OnvifServicesLatest.Device.SetCertificatesStatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetCertificatesStatus", ReplyAction="*")]
        System.IAsyncResult BeginSetCertificatesStatus(OnvifServicesLatest.Device.SetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetCertificatesStatusResponse1 EndSetCertificatesStatus(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/DeleteCertificates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.DeleteCertificatesResponse1 DeleteCertificates(OnvifServicesLatest.Device.DeleteCertificatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/DeleteCertificates", ReplyAction="*")]
        System.IAsyncResult BeginDeleteCertificates(OnvifServicesLatest.Device.DeleteCertificatesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.DeleteCertificatesResponse1 EndDeleteCertificates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetPkcs10Request", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetPkcs10RequestResponse1 GetPkcs10Request(OnvifServicesLatest.Device.GetPkcs10RequestRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetPkcs10Request", ReplyAction="*")]
        System.IAsyncResult BeginGetPkcs10Request(OnvifServicesLatest.Device.GetPkcs10RequestRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetPkcs10RequestResponse1 EndGetPkcs10Request(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/LoadCertificates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.LoadCertificatesResponse1 LoadCertificates(OnvifServicesLatest.Device.LoadCertificatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/LoadCertificates", ReplyAction="*")]
        System.IAsyncResult BeginLoadCertificates(OnvifServicesLatest.Device.LoadCertificatesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.LoadCertificatesResponse1 EndLoadCertificates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetClientCertificateMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetClientCertificateModeResponse1 GetClientCertificateMode(OnvifServicesLatest.Device.GetClientCertificateModeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetClientCertificateMode", ReplyAction="*")]
        System.IAsyncResult BeginGetClientCertificateMode(OnvifServicesLatest.Device.GetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetClientCertificateModeResponse1 EndGetClientCertificateMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetClientCertificateMode", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetClientCertificateModeResponse1 SetClientCertificateMode(OnvifServicesLatest.Device.SetClientCertificateModeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetClientCertificateMode", ReplyAction="*")]
        System.IAsyncResult BeginSetClientCertificateMode(OnvifServicesLatest.Device.SetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetClientCertificateModeResponse1 EndSetClientCertificateMode(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetRelayOutputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetRelayOutputsResponse GetRelayOutputs(OnvifServicesLatest.Device.GetRelayOutputsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetRelayOutputs", ReplyAction="*")]
        System.IAsyncResult BeginGetRelayOutputs(OnvifServicesLatest.Device.GetRelayOutputsRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetRelayOutputsResponse EndGetRelayOutputs(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetRelayOutputSettingsResponse1 SetRelayOutputSettings(OnvifServicesLatest.Device.SetRelayOutputSettingsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        System.IAsyncResult BeginSetRelayOutputSettings(OnvifServicesLatest.Device.SetRelayOutputSettingsRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetRelayOutputSettingsResponse1 EndSetRelayOutputSettings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetRelayOutputState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetRelayOutputStateResponse1 SetRelayOutputState(OnvifServicesLatest.Device.SetRelayOutputStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetRelayOutputState", ReplyAction="*")]
        System.IAsyncResult BeginSetRelayOutputState(OnvifServicesLatest.Device.SetRelayOutputStateRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetRelayOutputStateResponse1 EndSetRelayOutputState(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SendAuxiliaryCommand", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SendAuxiliaryCommandResponse1 SendAuxiliaryCommand(OnvifServicesLatest.Device.SendAuxiliaryCommandRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SendAuxiliaryCommand", ReplyAction="*")]
        System.IAsyncResult BeginSendAuxiliaryCommand(OnvifServicesLatest.Device.SendAuxiliaryCommandRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SendAuxiliaryCommandResponse1 EndSendAuxiliaryCommand(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetCACertificates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetCACertificatesResponse GetCACertificates(OnvifServicesLatest.Device.GetCACertificatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetCACertificates", ReplyAction="*")]
        System.IAsyncResult BeginGetCACertificates(OnvifServicesLatest.Device.GetCACertificatesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetCACertificatesResponse EndGetCACertificates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/LoadCertificateWithPrivateKey", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.LoadCertificateWithPrivateKeyResponse1 LoadCertificateWithPrivateKey(OnvifServicesLatest.Device.LoadCertificateWithPrivateKeyRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/LoadCertificateWithPrivateKey", ReplyAction="*")]
        System.IAsyncResult BeginLoadCertificateWithPrivateKey(OnvifServicesLatest.Device.LoadCertificateWithPrivateKeyRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.LoadCertificateWithPrivateKeyResponse1 EndLoadCertificateWithPrivateKey(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetCertificateInformation", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetCertificateInformationResponse1 GetCertificateInformation(OnvifServicesLatest.Device.GetCertificateInformationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetCertificateInformation", ReplyAction="*")]
        System.IAsyncResult BeginGetCertificateInformation(OnvifServicesLatest.Device.GetCertificateInformationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetCertificateInformationResponse1 EndGetCertificateInformation(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/LoadCACertificates", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.LoadCACertificatesResponse1 LoadCACertificates(OnvifServicesLatest.Device.LoadCACertificatesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/LoadCACertificates", ReplyAction="*")]
        System.IAsyncResult BeginLoadCACertificates(OnvifServicesLatest.Device.LoadCACertificatesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.LoadCACertificatesResponse1 EndLoadCACertificates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/CreateDot1XConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.CreateDot1XConfigurationResponse1 CreateDot1XConfiguration(OnvifServicesLatest.Device.CreateDot1XConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/CreateDot1XConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginCreateDot1XConfiguration(OnvifServicesLatest.Device.CreateDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.CreateDot1XConfigurationResponse1 EndCreateDot1XConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetDot1XConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetDot1XConfigurationResponse1 SetDot1XConfiguration(OnvifServicesLatest.Device.SetDot1XConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetDot1XConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetDot1XConfiguration(OnvifServicesLatest.Device.SetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetDot1XConfigurationResponse1 EndSetDot1XConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDot1XConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDot1XConfigurationResponse1 GetDot1XConfiguration(OnvifServicesLatest.Device.GetDot1XConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDot1XConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetDot1XConfiguration(OnvifServicesLatest.Device.GetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDot1XConfigurationResponse1 EndGetDot1XConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDot1XConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDot1XConfigurationsResponse GetDot1XConfigurations(OnvifServicesLatest.Device.GetDot1XConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDot1XConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetDot1XConfigurations(OnvifServicesLatest.Device.GetDot1XConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDot1XConfigurationsResponse EndGetDot1XConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/DeleteDot1XConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.DeleteDot1XConfigurationResponse1 DeleteDot1XConfiguration(OnvifServicesLatest.Device.DeleteDot1XConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/DeleteDot1XConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginDeleteDot1XConfiguration(OnvifServicesLatest.Device.DeleteDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.DeleteDot1XConfigurationResponse1 EndDeleteDot1XConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDot11Capabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDot11CapabilitiesResponse1 GetDot11Capabilities(OnvifServicesLatest.Device.GetDot11CapabilitiesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDot11Capabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetDot11Capabilities(OnvifServicesLatest.Device.GetDot11CapabilitiesRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDot11CapabilitiesResponse1 EndGetDot11Capabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetDot11Status", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetDot11StatusResponse1 GetDot11Status(OnvifServicesLatest.Device.GetDot11StatusRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetDot11Status", ReplyAction="*")]
        System.IAsyncResult BeginGetDot11Status(OnvifServicesLatest.Device.GetDot11StatusRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetDot11StatusResponse1 EndGetDot11Status(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/ScanAvailableDot11Networks", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.ScanAvailableDot11NetworksResponse ScanAvailableDot11Networks(OnvifServicesLatest.Device.ScanAvailableDot11NetworksRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/ScanAvailableDot11Networks", ReplyAction="*")]
        System.IAsyncResult BeginScanAvailableDot11Networks(OnvifServicesLatest.Device.ScanAvailableDot11NetworksRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.ScanAvailableDot11NetworksResponse EndScanAvailableDot11Networks(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetSystemUris", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetSystemUrisResponse1 GetSystemUris(OnvifServicesLatest.Device.GetSystemUrisRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetSystemUris", ReplyAction="*")]
        System.IAsyncResult BeginGetSystemUris(OnvifServicesLatest.Device.GetSystemUrisRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetSystemUrisResponse1 EndGetSystemUris(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/StartFirmwareUpgrade", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.StartFirmwareUpgradeResponse1 StartFirmwareUpgrade(OnvifServicesLatest.Device.StartFirmwareUpgradeRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/StartFirmwareUpgrade", ReplyAction="*")]
        System.IAsyncResult BeginStartFirmwareUpgrade(OnvifServicesLatest.Device.StartFirmwareUpgradeRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.StartFirmwareUpgradeResponse1 EndStartFirmwareUpgrade(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/StartSystemRestore", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.StartSystemRestoreResponse1 StartSystemRestore(OnvifServicesLatest.Device.StartSystemRestoreRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/StartSystemRestore", ReplyAction="*")]
        System.IAsyncResult BeginStartSystemRestore(OnvifServicesLatest.Device.StartSystemRestoreRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.StartSystemRestoreResponse1 EndStartSystemRestore(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetStorageConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetStorageConfigurationsResponse GetStorageConfigurations(OnvifServicesLatest.Device.GetStorageConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetStorageConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetStorageConfigurations(OnvifServicesLatest.Device.GetStorageConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetStorageConfigurationsResponse EndGetStorageConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/CreateStorageConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.CreateStorageConfigurationResponse1 CreateStorageConfiguration(OnvifServicesLatest.Device.CreateStorageConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/CreateStorageConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginCreateStorageConfiguration(OnvifServicesLatest.Device.CreateStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.CreateStorageConfigurationResponse1 EndCreateStorageConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/GetStorageConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.GetStorageConfigurationResponse1 GetStorageConfiguration(OnvifServicesLatest.Device.GetStorageConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/GetStorageConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetStorageConfiguration(OnvifServicesLatest.Device.GetStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.GetStorageConfigurationResponse1 EndGetStorageConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/SetStorageConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.SetStorageConfigurationResponse1 SetStorageConfiguration(OnvifServicesLatest.Device.SetStorageConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/SetStorageConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetStorageConfiguration(OnvifServicesLatest.Device.SetStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.SetStorageConfigurationResponse1 EndSetStorageConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/device/wsdl/DeleteStorageConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OnvifServicesLatest.Device.DeviceEntity))]
        OnvifServicesLatest.Device.DeleteStorageConfigurationResponse1 DeleteStorageConfiguration(OnvifServicesLatest.Device.DeleteStorageConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/device/wsdl/DeleteStorageConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginDeleteStorageConfiguration(OnvifServicesLatest.Device.DeleteStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        OnvifServicesLatest.Device.DeleteStorageConfigurationResponse1 EndDeleteStorageConfiguration(System.IAsyncResult result);
    }
}
