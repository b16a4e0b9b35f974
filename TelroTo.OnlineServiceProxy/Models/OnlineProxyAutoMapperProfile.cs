using AutoMapper;

namespace TelroTo.OnlineServiceProxy.Models
{
    /// <summary>
    /// Mappings of the proxy's own answer models. The answers are read straight into the business
    /// models, so only the peer download models need a map of their own (to and from themselves,
    /// for copies).
    /// </summary>
    public class OnlineProxyAutoMapperProfile : Profile
    {
        public OnlineProxyAutoMapperProfile()
        {
            CreateMap<Gus.DownloadRequest, Gus.DownloadRequest>();
            CreateMap<Gus.DownloadState, Gus.DownloadState>();
            CreateMap<Gus.Download, Gus.Download>();
        }
    }
}
