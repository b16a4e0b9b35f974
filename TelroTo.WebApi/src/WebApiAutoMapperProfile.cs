using AutoMapper;
using TelroTo.Business.Model.Items;
using TelroTo.Core.Models;

namespace TelroTo.WebApi
{
    /// <summary>
    /// Maps what the engine answers to what the web API returns.
    /// </summary>
    public class WebApiAutoMapperProfile : Profile
    {
        public WebApiAutoMapperProfile()
        {
            // A peer asking what this service downloads learns only the gpack id.
            CreateMap<DownloadDetail, Models.CurrentDownloadInformation>()
                .ForMember(d => d.GpackItem, o => o.MapFrom(s => s.GpackItem == null ? null : new Models.GpackItemId { Id = s.GpackItem.Id }));
        }
    }
}
