namespace OnvifServicesLatest.Device {
    using System.Diagnostics;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        
        public DeviceClient() {
        }
        
        public DeviceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DeviceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DeviceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DeviceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public GetServicesResponse GetServices(GetServicesRequest request) {
            return base.Channel.GetServices(request);
        }
        
        public System.IAsyncResult BeginGetServices(GetServicesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServices(request, callback, asyncState);
        }
        
        public GetServicesResponse EndGetServices(System.IAsyncResult result) {
            return base.Channel.EndGetServices(result);
        }
        
        public GetServiceCapabilitiesResponse1 GetServiceCapabilities(GetServiceCapabilitiesRequest request) {
            return base.Channel.GetServiceCapabilities(request);
        }
        
        public System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(request, callback, asyncState);
        }
        
        public GetServiceCapabilitiesResponse1 EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        public GetDeviceInformationResponse1 GetDeviceInformation(GetDeviceInformationRequest request) {
            return base.Channel.GetDeviceInformation(request);
        }
        
        public System.IAsyncResult BeginGetDeviceInformation(GetDeviceInformationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDeviceInformation(request, callback, asyncState);
        }
        
        public GetDeviceInformationResponse1 EndGetDeviceInformation(System.IAsyncResult result) {
            return base.Channel.EndGetDeviceInformation(result);
        }
        
        public SetSystemDateAndTimeResponse1 SetSystemDateAndTime(SetSystemDateAndTimeRequest request) {
            return base.Channel.SetSystemDateAndTime(request);
        }
        
        public System.IAsyncResult BeginSetSystemDateAndTime(SetSystemDateAndTimeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemDateAndTime(request, callback, asyncState);
        }
        
        public SetSystemDateAndTimeResponse1 EndSetSystemDateAndTime(System.IAsyncResult result) {
            return base.Channel.EndSetSystemDateAndTime(result);
        }
        
        public GetSystemDateAndTimeResponse1 GetSystemDateAndTime(GetSystemDateAndTimeRequest request) {
            return base.Channel.GetSystemDateAndTime(request);
        }
        
        public System.IAsyncResult BeginGetSystemDateAndTime(GetSystemDateAndTimeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemDateAndTime(request, callback, asyncState);
        }
        
        public GetSystemDateAndTimeResponse1 EndGetSystemDateAndTime(System.IAsyncResult result) {
            return base.Channel.EndGetSystemDateAndTime(result);
        }
        
        public SetSystemFactoryDefaultResponse1 SetSystemFactoryDefault(SetSystemFactoryDefaultRequest request) {
            return base.Channel.SetSystemFactoryDefault(request);
        }
        
        public System.IAsyncResult BeginSetSystemFactoryDefault(SetSystemFactoryDefaultRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSystemFactoryDefault(request, callback, asyncState);
        }
        
        public SetSystemFactoryDefaultResponse1 EndSetSystemFactoryDefault(System.IAsyncResult result) {
            return base.Channel.EndSetSystemFactoryDefault(result);
        }
        
        public UpgradeSystemFirmwareResponse1 UpgradeSystemFirmware(UpgradeSystemFirmwareRequest request) {
            return base.Channel.UpgradeSystemFirmware(request);
        }
        
        public System.IAsyncResult BeginUpgradeSystemFirmware(UpgradeSystemFirmwareRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpgradeSystemFirmware(request, callback, asyncState);
        }
        
        public UpgradeSystemFirmwareResponse1 EndUpgradeSystemFirmware(System.IAsyncResult result) {
            return base.Channel.EndUpgradeSystemFirmware(result);
        }
        
        public SystemRebootResponse1 SystemReboot(SystemRebootRequest request) {
            return base.Channel.SystemReboot(request);
        }
        
        public System.IAsyncResult BeginSystemReboot(SystemRebootRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSystemReboot(request, callback, asyncState);
        }
        
        public SystemRebootResponse1 EndSystemReboot(System.IAsyncResult result) {
            return base.Channel.EndSystemReboot(result);
        }
        
        public RestoreSystemResponse1 RestoreSystem(RestoreSystemRequest request) {
            return base.Channel.RestoreSystem(request);
        }
        
        public System.IAsyncResult BeginRestoreSystem(RestoreSystemRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRestoreSystem(request, callback, asyncState);
        }
        
        public RestoreSystemResponse1 EndRestoreSystem(System.IAsyncResult result) {
            return base.Channel.EndRestoreSystem(result);
        }
        
        public GetSystemBackupResponse GetSystemBackup(GetSystemBackupRequest request) {
            return base.Channel.GetSystemBackup(request);
        }
        
        public System.IAsyncResult BeginGetSystemBackup(GetSystemBackupRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemBackup(request, callback, asyncState);
        }
        
        public GetSystemBackupResponse EndGetSystemBackup(System.IAsyncResult result) {
            return base.Channel.EndGetSystemBackup(result);
        }
        
        public GetSystemLogResponse1 GetSystemLog(GetSystemLogRequest request) {
            return base.Channel.GetSystemLog(request);
        }
        
        public System.IAsyncResult BeginGetSystemLog(GetSystemLogRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemLog(request, callback, asyncState);
        }
        
        public GetSystemLogResponse1 EndGetSystemLog(System.IAsyncResult result) {
            return base.Channel.EndGetSystemLog(result);
        }
        
        public GetSystemSupportInformationResponse1 GetSystemSupportInformation(GetSystemSupportInformationRequest request) {
            return base.Channel.GetSystemSupportInformation(request);
        }
        
        public System.IAsyncResult BeginGetSystemSupportInformation(GetSystemSupportInformationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemSupportInformation(request, callback, asyncState);
        }
        
        public GetSystemSupportInformationResponse1 EndGetSystemSupportInformation(System.IAsyncResult result) {
            return base.Channel.EndGetSystemSupportInformation(result);
        }
        
        public GetScopesResponse GetScopes(GetScopesRequest request) {
            return base.Channel.GetScopes(request);
        }
        
        public System.IAsyncResult BeginGetScopes(GetScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetScopes(request, callback, asyncState);
        }
        
        public GetScopesResponse EndGetScopes(System.IAsyncResult result) {
            return base.Channel.EndGetScopes(result);
        }
        
        public SetScopesResponse1 SetScopes(SetScopesRequest request) {
            return base.Channel.SetScopes(request);
        }
        
        public System.IAsyncResult BeginSetScopes(SetScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetScopes(request, callback, asyncState);
        }
        
        public SetScopesResponse1 EndSetScopes(System.IAsyncResult result) {
            return base.Channel.EndSetScopes(result);
        }
        
        public AddScopesResponse1 AddScopes(AddScopesRequest request) {
            return base.Channel.AddScopes(request);
        }
        
        public System.IAsyncResult BeginAddScopes(AddScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddScopes(request, callback, asyncState);
        }
        
        public AddScopesResponse1 EndAddScopes(System.IAsyncResult result) {
            return base.Channel.EndAddScopes(result);
        }
        
        public RemoveScopesResponse RemoveScopes(RemoveScopesRequest request) {
            return base.Channel.RemoveScopes(request);
        }
        
        public System.IAsyncResult BeginRemoveScopes(RemoveScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveScopes(request, callback, asyncState);
        }
        
        public RemoveScopesResponse EndRemoveScopes(System.IAsyncResult result) {
            return base.Channel.EndRemoveScopes(result);
        }
        
        public GetDiscoveryModeResponse1 GetDiscoveryMode(GetDiscoveryModeRequest request) {
            return base.Channel.GetDiscoveryMode(request);
        }
        
        public System.IAsyncResult BeginGetDiscoveryMode(GetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDiscoveryMode(request, callback, asyncState);
        }
        
        public GetDiscoveryModeResponse1 EndGetDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndGetDiscoveryMode(result);
        }
        
        public SetDiscoveryModeResponse1 SetDiscoveryMode(SetDiscoveryModeRequest request) {
            return base.Channel.SetDiscoveryMode(request);
        }
        
        public System.IAsyncResult BeginSetDiscoveryMode(SetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDiscoveryMode(request, callback, asyncState);
        }
        
        public SetDiscoveryModeResponse1 EndSetDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndSetDiscoveryMode(result);
        }
        
        public GetRemoteDiscoveryModeResponse1 GetRemoteDiscoveryMode(GetRemoteDiscoveryModeRequest request) {
            return base.Channel.GetRemoteDiscoveryMode(request);
        }
        
        public System.IAsyncResult BeginGetRemoteDiscoveryMode(GetRemoteDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRemoteDiscoveryMode(request, callback, asyncState);
        }
        
        public GetRemoteDiscoveryModeResponse1 EndGetRemoteDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndGetRemoteDiscoveryMode(result);
        }
        
        public SetRemoteDiscoveryModeResponse1 SetRemoteDiscoveryMode(SetRemoteDiscoveryModeRequest request) {
            return base.Channel.SetRemoteDiscoveryMode(request);
        }
        
        public System.IAsyncResult BeginSetRemoteDiscoveryMode(SetRemoteDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRemoteDiscoveryMode(request, callback, asyncState);
        }
        
        public SetRemoteDiscoveryModeResponse1 EndSetRemoteDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndSetRemoteDiscoveryMode(result);
        }
        
        public GetDPAddressesResponse GetDPAddresses(GetDPAddressesRequest request) {
            return base.Channel.GetDPAddresses(request);
        }
        
        public System.IAsyncResult BeginGetDPAddresses(GetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDPAddresses(request, callback, asyncState);
        }
        
        public GetDPAddressesResponse EndGetDPAddresses(System.IAsyncResult result) {
            return base.Channel.EndGetDPAddresses(result);
        }
        
        public SetDPAddressesResponse1 SetDPAddresses(SetDPAddressesRequest request) {
            return base.Channel.SetDPAddresses(request);
        }
        
        public System.IAsyncResult BeginSetDPAddresses(SetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDPAddresses(request, callback, asyncState);
        }
        
        public SetDPAddressesResponse1 EndSetDPAddresses(System.IAsyncResult result) {
            return base.Channel.EndSetDPAddresses(result);
        }
        
        public GetEndpointReferenceResponse1 GetEndpointReference(GetEndpointReferenceRequest request) {
            return base.Channel.GetEndpointReference(request);
        }
        
        public System.IAsyncResult BeginGetEndpointReference(GetEndpointReferenceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEndpointReference(request, callback, asyncState);
        }
        
        public GetEndpointReferenceResponse1 EndGetEndpointReference(System.IAsyncResult result) {
            return base.Channel.EndGetEndpointReference(result);
        }
        
        public GetRemoteUserResponse1 GetRemoteUser(GetRemoteUserRequest request) {
            return base.Channel.GetRemoteUser(request);
        }
        
        public System.IAsyncResult BeginGetRemoteUser(GetRemoteUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRemoteUser(request, callback, asyncState);
        }
        
        public GetRemoteUserResponse1 EndGetRemoteUser(System.IAsyncResult result) {
            return base.Channel.EndGetRemoteUser(result);
        }
        
        public SetRemoteUserResponse1 SetRemoteUser(SetRemoteUserRequest request) {
            return base.Channel.SetRemoteUser(request);
        }
        
        public System.IAsyncResult BeginSetRemoteUser(SetRemoteUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRemoteUser(request, callback, asyncState);
        }
        
        public SetRemoteUserResponse1 EndSetRemoteUser(System.IAsyncResult result) {
            return base.Channel.EndSetRemoteUser(result);
        }
        
        public GetUsersResponse GetUsers(GetUsersRequest request) {
            return base.Channel.GetUsers(request);
        }
        
        public System.IAsyncResult BeginGetUsers(GetUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUsers(request, callback, asyncState);
        }
        
        public GetUsersResponse EndGetUsers(System.IAsyncResult result) {
            return base.Channel.EndGetUsers(result);
        }
        
        public CreateUsersResponse1 CreateUsers(CreateUsersRequest request) {
            return base.Channel.CreateUsers(request);
        }
        
        public System.IAsyncResult BeginCreateUsers(CreateUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUsers(request, callback, asyncState);
        }
        
        public CreateUsersResponse1 EndCreateUsers(System.IAsyncResult result) {
            return base.Channel.EndCreateUsers(result);
        }
        
        public DeleteUsersResponse1 DeleteUsers(DeleteUsersRequest request) {
            return base.Channel.DeleteUsers(request);
        }
        
        public System.IAsyncResult BeginDeleteUsers(DeleteUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteUsers(request, callback, asyncState);
        }
        
        public DeleteUsersResponse1 EndDeleteUsers(System.IAsyncResult result) {
            return base.Channel.EndDeleteUsers(result);
        }
        
        public SetUserResponse1 SetUser(SetUserRequest request) {
            return base.Channel.SetUser(request);
        }
        
        public System.IAsyncResult BeginSetUser(SetUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetUser(request, callback, asyncState);
        }
        
        public SetUserResponse1 EndSetUser(System.IAsyncResult result) {
            return base.Channel.EndSetUser(result);
        }
        
        public GetWsdlUrlResponse1 GetWsdlUrl(GetWsdlUrlRequest request) {
            return base.Channel.GetWsdlUrl(request);
        }
        
        public System.IAsyncResult BeginGetWsdlUrl(GetWsdlUrlRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWsdlUrl(request, callback, asyncState);
        }
        
        public GetWsdlUrlResponse1 EndGetWsdlUrl(System.IAsyncResult result) {
            return base.Channel.EndGetWsdlUrl(result);
        }
        
        public GetCapabilitiesResponse1 GetCapabilities(GetCapabilitiesRequest request) {
            return base.Channel.GetCapabilities(request);
        }
        
        public System.IAsyncResult BeginGetCapabilities(GetCapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCapabilities(request, callback, asyncState);
        }
        
        public GetCapabilitiesResponse1 EndGetCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetCapabilities(result);
        }
        
        public GetHostnameResponse1 GetHostname(GetHostnameRequest request) {
            return base.Channel.GetHostname(request);
        }
        
        public System.IAsyncResult BeginGetHostname(GetHostnameRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetHostname(request, callback, asyncState);
        }
        
        public GetHostnameResponse1 EndGetHostname(System.IAsyncResult result) {
            return base.Channel.EndGetHostname(result);
        }
        
        public SetHostnameResponse1 SetHostname(SetHostnameRequest request) {
            return base.Channel.SetHostname(request);
        }
        
        public System.IAsyncResult BeginSetHostname(SetHostnameRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetHostname(request, callback, asyncState);
        }
        
        public SetHostnameResponse1 EndSetHostname(System.IAsyncResult result) {
            return base.Channel.EndSetHostname(result);
        }
        
        public SetHostnameFromDHCPResponse1 SetHostnameFromDHCP(SetHostnameFromDHCPRequest request) {
            return base.Channel.SetHostnameFromDHCP(request);
        }
        
        public System.IAsyncResult BeginSetHostnameFromDHCP(SetHostnameFromDHCPRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetHostnameFromDHCP(request, callback, asyncState);
        }
        
        public SetHostnameFromDHCPResponse1 EndSetHostnameFromDHCP(System.IAsyncResult result) {
            return base.Channel.EndSetHostnameFromDHCP(result);
        }
        
        public GetDNSResponse1 GetDNS(GetDNSRequest request) {
            return base.Channel.GetDNS(request);
        }
        
        public System.IAsyncResult BeginGetDNS(GetDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDNS(request, callback, asyncState);
        }
        
        public GetDNSResponse1 EndGetDNS(System.IAsyncResult result) {
            return base.Channel.EndGetDNS(result);
        }
        
        public SetDNSResponse1 SetDNS(SetDNSRequest request) {
            return base.Channel.SetDNS(request);
        }
        
        public System.IAsyncResult BeginSetDNS(SetDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDNS(request, callback, asyncState);
        }
        
        public SetDNSResponse1 EndSetDNS(System.IAsyncResult result) {
            return base.Channel.EndSetDNS(result);
        }
        
        public GetNTPResponse1 GetNTP(GetNTPRequest request) {
            return base.Channel.GetNTP(request);
        }
        
        public System.IAsyncResult BeginGetNTP(GetNTPRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNTP(request, callback, asyncState);
        }
        
        public GetNTPResponse1 EndGetNTP(System.IAsyncResult result) {
            return base.Channel.EndGetNTP(result);
        }
        
        public SetNTPResponse1 SetNTP(SetNTPRequest request) {
            return base.Channel.SetNTP(request);
        }
        
        public System.IAsyncResult BeginSetNTP(SetNTPRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNTP(request, callback, asyncState);
        }
        
        public SetNTPResponse1 EndSetNTP(System.IAsyncResult result) {
            return base.Channel.EndSetNTP(result);
        }
        
        public GetDynamicDNSResponse1 GetDynamicDNS(GetDynamicDNSRequest request) {
            return base.Channel.GetDynamicDNS(request);
        }
        
        public System.IAsyncResult BeginGetDynamicDNS(GetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDynamicDNS(request, callback, asyncState);
        }
        
        public GetDynamicDNSResponse1 EndGetDynamicDNS(System.IAsyncResult result) {
            return base.Channel.EndGetDynamicDNS(result);
        }
        
        public SetDynamicDNSResponse1 SetDynamicDNS(SetDynamicDNSRequest request) {
            return base.Channel.SetDynamicDNS(request);
        }
        
        public System.IAsyncResult BeginSetDynamicDNS(SetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDynamicDNS(request, callback, asyncState);
        }
        
        public SetDynamicDNSResponse1 EndSetDynamicDNS(System.IAsyncResult result) {
            return base.Channel.EndSetDynamicDNS(result);
        }
        
        public GetNetworkInterfacesResponse GetNetworkInterfaces(GetNetworkInterfacesRequest request) {
            return base.Channel.GetNetworkInterfaces(request);
        }
        
        public System.IAsyncResult BeginGetNetworkInterfaces(GetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNetworkInterfaces(request, callback, asyncState);
        }
        
        public GetNetworkInterfacesResponse EndGetNetworkInterfaces(System.IAsyncResult result) {
            return base.Channel.EndGetNetworkInterfaces(result);
        }
        
        public SetNetworkInterfacesResponse1 SetNetworkInterfaces(SetNetworkInterfacesRequest request) {
            return base.Channel.SetNetworkInterfaces(request);
        }
        
        public System.IAsyncResult BeginSetNetworkInterfaces(SetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkInterfaces(request, callback, asyncState);
        }
        
        public SetNetworkInterfacesResponse1 EndSetNetworkInterfaces(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkInterfaces(result);
        }
        
        public GetNetworkProtocolsResponse GetNetworkProtocols(GetNetworkProtocolsRequest request) {
            return base.Channel.GetNetworkProtocols(request);
        }
        
        public System.IAsyncResult BeginGetNetworkProtocols(GetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNetworkProtocols(request, callback, asyncState);
        }
        
        public GetNetworkProtocolsResponse EndGetNetworkProtocols(System.IAsyncResult result) {
            return base.Channel.EndGetNetworkProtocols(result);
        }
        
        public SetNetworkProtocolsResponse1 SetNetworkProtocols(SetNetworkProtocolsRequest request) {
            return base.Channel.SetNetworkProtocols(request);
        }
        
        public System.IAsyncResult BeginSetNetworkProtocols(SetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkProtocols(request, callback, asyncState);
        }
        
        public SetNetworkProtocolsResponse1 EndSetNetworkProtocols(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkProtocols(result);
        }
        
        public GetNetworkDefaultGatewayResponse1 GetNetworkDefaultGateway(GetNetworkDefaultGatewayRequest request) {
            return base.Channel.GetNetworkDefaultGateway(request);
        }
        
        public System.IAsyncResult BeginGetNetworkDefaultGateway(GetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNetworkDefaultGateway(request, callback, asyncState);
        }
        
        public GetNetworkDefaultGatewayResponse1 EndGetNetworkDefaultGateway(System.IAsyncResult result) {
            return base.Channel.EndGetNetworkDefaultGateway(result);
        }
        
        public SetNetworkDefaultGatewayResponse1 SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request) {
            return base.Channel.SetNetworkDefaultGateway(request);
        }
        
        public System.IAsyncResult BeginSetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkDefaultGateway(request, callback, asyncState);
        }
        
        public SetNetworkDefaultGatewayResponse1 EndSetNetworkDefaultGateway(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkDefaultGateway(result);
        }
        
        public GetZeroConfigurationResponse1 GetZeroConfiguration(GetZeroConfigurationRequest request) {
            return base.Channel.GetZeroConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetZeroConfiguration(GetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetZeroConfiguration(request, callback, asyncState);
        }
        
        public GetZeroConfigurationResponse1 EndGetZeroConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetZeroConfiguration(result);
        }
        
        public SetZeroConfigurationResponse1 SetZeroConfiguration(SetZeroConfigurationRequest request) {
            return base.Channel.SetZeroConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetZeroConfiguration(SetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetZeroConfiguration(request, callback, asyncState);
        }
        
        public SetZeroConfigurationResponse1 EndSetZeroConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetZeroConfiguration(result);
        }
        
        public GetIPAddressFilterResponse1 GetIPAddressFilter(GetIPAddressFilterRequest request) {
            return base.Channel.GetIPAddressFilter(request);
        }
        
        public System.IAsyncResult BeginGetIPAddressFilter(GetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIPAddressFilter(request, callback, asyncState);
        }
        
        public GetIPAddressFilterResponse1 EndGetIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndGetIPAddressFilter(result);
        }
        
        public SetIPAddressFilterResponse1 SetIPAddressFilter(SetIPAddressFilterRequest request) {
            return base.Channel.SetIPAddressFilter(request);
        }
        
        public System.IAsyncResult BeginSetIPAddressFilter(SetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetIPAddressFilter(request, callback, asyncState);
        }
        
        public SetIPAddressFilterResponse1 EndSetIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndSetIPAddressFilter(result);
        }
        
        public AddIPAddressFilterResponse1 AddIPAddressFilter(AddIPAddressFilterRequest request) {
            return base.Channel.AddIPAddressFilter(request);
        }
        
        public System.IAsyncResult BeginAddIPAddressFilter(AddIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddIPAddressFilter(request, callback, asyncState);
        }
        
        public AddIPAddressFilterResponse1 EndAddIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndAddIPAddressFilter(result);
        }
        
        public RemoveIPAddressFilterResponse1 RemoveIPAddressFilter(RemoveIPAddressFilterRequest request) {
            return base.Channel.RemoveIPAddressFilter(request);
        }
        
        public System.IAsyncResult BeginRemoveIPAddressFilter(RemoveIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveIPAddressFilter(request, callback, asyncState);
        }
        
        public RemoveIPAddressFilterResponse1 EndRemoveIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndRemoveIPAddressFilter(result);
        }
        
        public GetAccessPolicyResponse1 GetAccessPolicy(GetAccessPolicyRequest request) {
            return base.Channel.GetAccessPolicy(request);
        }
        
        public System.IAsyncResult BeginGetAccessPolicy(GetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessPolicy(request, callback, asyncState);
        }
        
        public GetAccessPolicyResponse1 EndGetAccessPolicy(System.IAsyncResult result) {
            return base.Channel.EndGetAccessPolicy(result);
        }
        
        public SetAccessPolicyResponse1 SetAccessPolicy(SetAccessPolicyRequest request) {
            return base.Channel.SetAccessPolicy(request);
        }
        
        public System.IAsyncResult BeginSetAccessPolicy(SetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAccessPolicy(request, callback, asyncState);
        }
        
        public SetAccessPolicyResponse1 EndSetAccessPolicy(System.IAsyncResult result) {
            return base.Channel.EndSetAccessPolicy(result);
        }
        
        public CreateCertificateResponse1 CreateCertificate(CreateCertificateRequest request) {
            return base.Channel.CreateCertificate(request);
        }
        
        public System.IAsyncResult BeginCreateCertificate(CreateCertificateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateCertificate(request, callback, asyncState);
        }
        
        public CreateCertificateResponse1 EndCreateCertificate(System.IAsyncResult result) {
            return base.Channel.EndCreateCertificate(result);
        }
        
        public GetCertificatesResponse GetCertificates(GetCertificatesRequest request) {
            return base.Channel.GetCertificates(request);
        }
        
        public System.IAsyncResult BeginGetCertificates(GetCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCertificates(request, callback, asyncState);
        }
        
        public GetCertificatesResponse EndGetCertificates(System.IAsyncResult result) {
            return base.Channel.EndGetCertificates(result);
        }
        
        public GetCertificatesStatusResponse GetCertificatesStatus(GetCertificatesStatusRequest request) {
            return base.Channel.GetCertificatesStatus(request);
        }
        
        public System.IAsyncResult BeginGetCertificatesStatus(GetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCertificatesStatus(request, callback, asyncState);
        }
        
        public GetCertificatesStatusResponse EndGetCertificatesStatus(System.IAsyncResult result) {
            return base.Channel.EndGetCertificatesStatus(result);
        }
        
        public SetCertificatesStatusResponse1 SetCertificatesStatus(SetCertificatesStatusRequest request) {
            return base.Channel.SetCertificatesStatus(request);
        }
        
        public System.IAsyncResult BeginSetCertificatesStatus(SetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetCertificatesStatus(request, callback, asyncState);
        }
        
        public SetCertificatesStatusResponse1 EndSetCertificatesStatus(System.IAsyncResult result) {
            return base.Channel.EndSetCertificatesStatus(result);
        }
        
        public DeleteCertificatesResponse1 DeleteCertificates(DeleteCertificatesRequest request) {
            return base.Channel.DeleteCertificates(request);
        }
        
        public System.IAsyncResult BeginDeleteCertificates(DeleteCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteCertificates(request, callback, asyncState);
        }
        
        public DeleteCertificatesResponse1 EndDeleteCertificates(System.IAsyncResult result) {
            return base.Channel.EndDeleteCertificates(result);
        }
        
        public GetPkcs10RequestResponse1 GetPkcs10Request(GetPkcs10RequestRequest request) {
            return base.Channel.GetPkcs10Request(request);
        }
        
        public System.IAsyncResult BeginGetPkcs10Request(GetPkcs10RequestRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPkcs10Request(request, callback, asyncState);
        }
        
        public GetPkcs10RequestResponse1 EndGetPkcs10Request(System.IAsyncResult result) {
            return base.Channel.EndGetPkcs10Request(result);
        }
        
        public LoadCertificatesResponse1 LoadCertificates(LoadCertificatesRequest request) {
            return base.Channel.LoadCertificates(request);
        }
        
        public System.IAsyncResult BeginLoadCertificates(LoadCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadCertificates(request, callback, asyncState);
        }
        
        public LoadCertificatesResponse1 EndLoadCertificates(System.IAsyncResult result) {
            return base.Channel.EndLoadCertificates(result);
        }
        
        public GetClientCertificateModeResponse1 GetClientCertificateMode(GetClientCertificateModeRequest request) {
            return base.Channel.GetClientCertificateMode(request);
        }
        
        public System.IAsyncResult BeginGetClientCertificateMode(GetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetClientCertificateMode(request, callback, asyncState);
        }
        
        public GetClientCertificateModeResponse1 EndGetClientCertificateMode(System.IAsyncResult result) {
            return base.Channel.EndGetClientCertificateMode(result);
        }
        
        public SetClientCertificateModeResponse1 SetClientCertificateMode(SetClientCertificateModeRequest request) {
            return base.Channel.SetClientCertificateMode(request);
        }
        
        public System.IAsyncResult BeginSetClientCertificateMode(SetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetClientCertificateMode(request, callback, asyncState);
        }
        
        public SetClientCertificateModeResponse1 EndSetClientCertificateMode(System.IAsyncResult result) {
            return base.Channel.EndSetClientCertificateMode(result);
        }
        
        public GetRelayOutputsResponse GetRelayOutputs(GetRelayOutputsRequest request) {
            return base.Channel.GetRelayOutputs(request);
        }
        
        public System.IAsyncResult BeginGetRelayOutputs(GetRelayOutputsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRelayOutputs(request, callback, asyncState);
        }
        
        public GetRelayOutputsResponse EndGetRelayOutputs(System.IAsyncResult result) {
            return base.Channel.EndGetRelayOutputs(result);
        }
        
        public SetRelayOutputSettingsResponse1 SetRelayOutputSettings(SetRelayOutputSettingsRequest request) {
            return base.Channel.SetRelayOutputSettings(request);
        }
        
        public System.IAsyncResult BeginSetRelayOutputSettings(SetRelayOutputSettingsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRelayOutputSettings(request, callback, asyncState);
        }
        
        public SetRelayOutputSettingsResponse1 EndSetRelayOutputSettings(System.IAsyncResult result) {
            return base.Channel.EndSetRelayOutputSettings(result);
        }
        
        public SetRelayOutputStateResponse1 SetRelayOutputState(SetRelayOutputStateRequest request) {
            return base.Channel.SetRelayOutputState(request);
        }
        
        public System.IAsyncResult BeginSetRelayOutputState(SetRelayOutputStateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRelayOutputState(request, callback, asyncState);
        }
        
        public SetRelayOutputStateResponse1 EndSetRelayOutputState(System.IAsyncResult result) {
            return base.Channel.EndSetRelayOutputState(result);
        }
        
        public SendAuxiliaryCommandResponse1 SendAuxiliaryCommand(SendAuxiliaryCommandRequest request) {
            return base.Channel.SendAuxiliaryCommand(request);
        }
        
        public System.IAsyncResult BeginSendAuxiliaryCommand(SendAuxiliaryCommandRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendAuxiliaryCommand(request, callback, asyncState);
        }
        
        public SendAuxiliaryCommandResponse1 EndSendAuxiliaryCommand(System.IAsyncResult result) {
            return base.Channel.EndSendAuxiliaryCommand(result);
        }
        
        public GetCACertificatesResponse GetCACertificates(GetCACertificatesRequest request) {
            return base.Channel.GetCACertificates(request);
        }
        
        public System.IAsyncResult BeginGetCACertificates(GetCACertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCACertificates(request, callback, asyncState);
        }
        
        public GetCACertificatesResponse EndGetCACertificates(System.IAsyncResult result) {
            return base.Channel.EndGetCACertificates(result);
        }
        
        public LoadCertificateWithPrivateKeyResponse1 LoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request) {
            return base.Channel.LoadCertificateWithPrivateKey(request);
        }
        
        public System.IAsyncResult BeginLoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadCertificateWithPrivateKey(request, callback, asyncState);
        }
        
        public LoadCertificateWithPrivateKeyResponse1 EndLoadCertificateWithPrivateKey(System.IAsyncResult result) {
            return base.Channel.EndLoadCertificateWithPrivateKey(result);
        }
        
        public GetCertificateInformationResponse1 GetCertificateInformation(GetCertificateInformationRequest request) {
            return base.Channel.GetCertificateInformation(request);
        }
        
        public System.IAsyncResult BeginGetCertificateInformation(GetCertificateInformationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCertificateInformation(request, callback, asyncState);
        }
        
        public GetCertificateInformationResponse1 EndGetCertificateInformation(System.IAsyncResult result) {
            return base.Channel.EndGetCertificateInformation(result);
        }
        
        public LoadCACertificatesResponse1 LoadCACertificates(LoadCACertificatesRequest request) {
            return base.Channel.LoadCACertificates(request);
        }
        
        public System.IAsyncResult BeginLoadCACertificates(LoadCACertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadCACertificates(request, callback, asyncState);
        }
        
        public LoadCACertificatesResponse1 EndLoadCACertificates(System.IAsyncResult result) {
            return base.Channel.EndLoadCACertificates(result);
        }
        
        public CreateDot1XConfigurationResponse1 CreateDot1XConfiguration(CreateDot1XConfigurationRequest request) {
            return base.Channel.CreateDot1XConfiguration(request);
        }
        
        public System.IAsyncResult BeginCreateDot1XConfiguration(CreateDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDot1XConfiguration(request, callback, asyncState);
        }
        
        public CreateDot1XConfigurationResponse1 EndCreateDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndCreateDot1XConfiguration(result);
        }
        
        public SetDot1XConfigurationResponse1 SetDot1XConfiguration(SetDot1XConfigurationRequest request) {
            return base.Channel.SetDot1XConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetDot1XConfiguration(SetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDot1XConfiguration(request, callback, asyncState);
        }
        
        public SetDot1XConfigurationResponse1 EndSetDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetDot1XConfiguration(result);
        }
        
        public GetDot1XConfigurationResponse1 GetDot1XConfiguration(GetDot1XConfigurationRequest request) {
            return base.Channel.GetDot1XConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetDot1XConfiguration(GetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot1XConfiguration(request, callback, asyncState);
        }
        
        public GetDot1XConfigurationResponse1 EndGetDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetDot1XConfiguration(result);
        }
        
        public GetDot1XConfigurationsResponse GetDot1XConfigurations(GetDot1XConfigurationsRequest request) {
            return base.Channel.GetDot1XConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetDot1XConfigurations(GetDot1XConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot1XConfigurations(request, callback, asyncState);
        }
        
        public GetDot1XConfigurationsResponse EndGetDot1XConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetDot1XConfigurations(result);
        }
        
        public DeleteDot1XConfigurationResponse1 DeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request) {
            return base.Channel.DeleteDot1XConfiguration(request);
        }
        
        public System.IAsyncResult BeginDeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteDot1XConfiguration(request, callback, asyncState);
        }
        
        public DeleteDot1XConfigurationResponse1 EndDeleteDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndDeleteDot1XConfiguration(result);
        }
        
        public GetDot11CapabilitiesResponse1 GetDot11Capabilities(GetDot11CapabilitiesRequest request) {
            return base.Channel.GetDot11Capabilities(request);
        }
        
        public System.IAsyncResult BeginGetDot11Capabilities(GetDot11CapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot11Capabilities(request, callback, asyncState);
        }
        
        public GetDot11CapabilitiesResponse1 EndGetDot11Capabilities(System.IAsyncResult result) {
            return base.Channel.EndGetDot11Capabilities(result);
        }
        
        public GetDot11StatusResponse1 GetDot11Status(GetDot11StatusRequest request) {
            return base.Channel.GetDot11Status(request);
        }
        
        public System.IAsyncResult BeginGetDot11Status(GetDot11StatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot11Status(request, callback, asyncState);
        }
        
        public GetDot11StatusResponse1 EndGetDot11Status(System.IAsyncResult result) {
            return base.Channel.EndGetDot11Status(result);
        }
        
        public ScanAvailableDot11NetworksResponse ScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request) {
            return base.Channel.ScanAvailableDot11Networks(request);
        }
        
        public System.IAsyncResult BeginScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginScanAvailableDot11Networks(request, callback, asyncState);
        }
        
        public ScanAvailableDot11NetworksResponse EndScanAvailableDot11Networks(System.IAsyncResult result) {
            return base.Channel.EndScanAvailableDot11Networks(result);
        }
        
        public GetSystemUrisResponse1 GetSystemUris(GetSystemUrisRequest request) {
            return base.Channel.GetSystemUris(request);
        }
        
        public System.IAsyncResult BeginGetSystemUris(GetSystemUrisRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemUris(request, callback, asyncState);
        }
        
        public GetSystemUrisResponse1 EndGetSystemUris(System.IAsyncResult result) {
            return base.Channel.EndGetSystemUris(result);
        }
        
        public StartFirmwareUpgradeResponse1 StartFirmwareUpgrade(StartFirmwareUpgradeRequest request) {
            return base.Channel.StartFirmwareUpgrade(request);
        }
        
        public System.IAsyncResult BeginStartFirmwareUpgrade(StartFirmwareUpgradeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartFirmwareUpgrade(request, callback, asyncState);
        }
        
        public StartFirmwareUpgradeResponse1 EndStartFirmwareUpgrade(System.IAsyncResult result) {
            return base.Channel.EndStartFirmwareUpgrade(result);
        }
        
        public StartSystemRestoreResponse1 StartSystemRestore(StartSystemRestoreRequest request) {
            return base.Channel.StartSystemRestore(request);
        }
        
        public System.IAsyncResult BeginStartSystemRestore(StartSystemRestoreRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartSystemRestore(request, callback, asyncState);
        }
        
        public StartSystemRestoreResponse1 EndStartSystemRestore(System.IAsyncResult result) {
            return base.Channel.EndStartSystemRestore(result);
        }
        
        public GetStorageConfigurationsResponse GetStorageConfigurations(GetStorageConfigurationsRequest request) {
            return base.Channel.GetStorageConfigurations(request);
        }
        
        public System.IAsyncResult BeginGetStorageConfigurations(GetStorageConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStorageConfigurations(request, callback, asyncState);
        }
        
        public GetStorageConfigurationsResponse EndGetStorageConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetStorageConfigurations(result);
        }
        
        public CreateStorageConfigurationResponse1 CreateStorageConfiguration(CreateStorageConfigurationRequest request) {
            return base.Channel.CreateStorageConfiguration(request);
        }
        
        public System.IAsyncResult BeginCreateStorageConfiguration(CreateStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateStorageConfiguration(request, callback, asyncState);
        }
        
        public CreateStorageConfigurationResponse1 EndCreateStorageConfiguration(System.IAsyncResult result) {
            return base.Channel.EndCreateStorageConfiguration(result);
        }
        
        public GetStorageConfigurationResponse1 GetStorageConfiguration(GetStorageConfigurationRequest request) {
            return base.Channel.GetStorageConfiguration(request);
        }
        
        public System.IAsyncResult BeginGetStorageConfiguration(GetStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStorageConfiguration(request, callback, asyncState);
        }
        
        public GetStorageConfigurationResponse1 EndGetStorageConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetStorageConfiguration(result);
        }
        
        public SetStorageConfigurationResponse1 SetStorageConfiguration(SetStorageConfigurationRequest request) {
            return base.Channel.SetStorageConfiguration(request);
        }
        
        public System.IAsyncResult BeginSetStorageConfiguration(SetStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetStorageConfiguration(request, callback, asyncState);
        }
        
        public SetStorageConfigurationResponse1 EndSetStorageConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetStorageConfiguration(result);
        }
        
        public DeleteStorageConfigurationResponse1 DeleteStorageConfiguration(DeleteStorageConfigurationRequest request) {
            return base.Channel.DeleteStorageConfiguration(request);
        }
        
        public System.IAsyncResult BeginDeleteStorageConfiguration(DeleteStorageConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteStorageConfiguration(request, callback, asyncState);
        }
        
        public DeleteStorageConfigurationResponse1 EndDeleteStorageConfiguration(System.IAsyncResult result) {
            return base.Channel.EndDeleteStorageConfiguration(result);
        }
    }
}
