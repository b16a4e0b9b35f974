using AutoMapper;

namespace TelroTo.Business.Model.AutoMapper
{
    public partial class SerializationAutoMapperProfile : Profile
    {
    }
}
