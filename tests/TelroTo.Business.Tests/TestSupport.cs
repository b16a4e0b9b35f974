/*
 * Holds shared test helpers: one log factory, one mapping helper, and EnsureMapper. EnsureMapper
 * configures the static AutoMapper mapper with the serialization, business and SignalR profiles
 * exactly once.
 */
using AutoMapper;
using TelroTo.Business.Model.AutoMapper;
using TelroTo.Business.Model.SignalR;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

using TelroTo.Common.Xml.Serializers;

namespace TelroTo.Business.Tests
{
    /// <summary>The model's mapping profiles in the static mapper and the service's logging, as the engine sets them up.</summary>
    internal static class TestSupport
    {
        private static readonly object Lock = new object();
        private static bool _done;

        public static ILogHelperFactory Logs { get; } = new LogHelperFactory();
        public static IMappingHelper Mapping { get; } = new MappingHelper();

        public static void EnsureMapper()
        {
            // The lock and _done ensure that concurrent callers from parallel test classes
            // initialise the static mapper only once; later calls return immediately.
            lock (Lock)
            {
                if (_done) return;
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
