using AutoMapper;

namespace TelroTo.Business.SignalRProxy
{
    /// <summary>
    /// Mappings of the SignalR proxy. The master's messages are read straight into the business
    /// message types, so the profile adds no map; the host registers it with the other profiles.
    /// </summary>
    public class SignalRProxyAutoMapperProfile : Profile
    {
    }
}
