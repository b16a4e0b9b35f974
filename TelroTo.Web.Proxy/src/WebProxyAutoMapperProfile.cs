using AutoMapper;
using BusinessModel = TelroTo.Business.Model;

namespace TelroTo.Web.Proxy
{
    /// <summary>
    /// Maps the web API's request bodies to the engine's business models.
    /// </summary>
    public class WebProxyAutoMapperProfile : Profile
    {
        public WebProxyAutoMapperProfile()
        {
            // The error code travels as its number, the enum's value.
            CreateMap<Models.SoftwareInstallationArguments, BusinessModel.SoftwareInstallationArguments>()
                .ForMember(d => d.InstallationError, o => o.MapFrom(s => (TelroTo.Common.InstallationErrorCode)s.InstallationError));
        }
    }
}
