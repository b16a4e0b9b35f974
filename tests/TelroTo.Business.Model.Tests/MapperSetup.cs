using AutoMapper;
using TelroTo.Business.Model.AutoMapper;
using TelroTo.Business.Model.SignalR;

namespace TelroTo.Business.Model.Tests
{
    /// <summary>
    /// The model's profiles in the static mapper, as the service's engine sets it up at start.
    /// </summary>
    internal static class MapperSetup
    {
        private static readonly object Lock = new object();
        private static bool _done;

        public static void Ensure()
        {
            lock (Lock)
            {
                if (_done)
                    return;
                Mapper.Initialize(cfg =>
                {
                    cfg.AddProfile<SerializationAutoMapperProfile>();
                    cfg.AddProfile<BusinessAutoMapperProfile>();
                    cfg.AddProfile<SignalRAutoMapperProfile>();
                });
                _done = true;
            }
        }
    }
}
